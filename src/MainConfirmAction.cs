/*
 * Fades the "Text" child with AnimTweenAlpha; Init must run before Execute because it creates the
 * tween. When the tween finishes, End waits three seconds and then starts MainController.Title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainConfirmAction : CommonAction
{
	public AnimTweenAlpha animText;

	public void Init()
	{
		animText= new AnimTweenAlpha (CustomGameObject.FindChild(gameObject, "Text"), 0.0f, 0.5f, 1.0f, 0.0f);
		animText.SetCallback (new EventDelegate(End));
	}

	public void Execute()
	{
		animText.Play(true);
	}
	
	private void End()
	{
		StartCoroutine(ExecuteEnd());
	}
	
	private IEnumerator ExecuteEnd()
	{
		yield return new WaitForSeconds(3.0f);
		// タイトル画面に遷移
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
	}
}
