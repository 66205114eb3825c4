/*
 * Builds the top-level screens: Confirm clears the main layer and runs a new confirmation panel,
 * and Title covers the screen with a fade object, refreshes, builds the title panel and fades back
 * before starting the plugin and the music.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MainController : CommonController
{
	/// <summary>
	/// インフォメーション
	/// </summary>
	public IEnumerator Confirm()
	{
		GameCore.instance.ActiveClick(false);

		CustomGameObject.AllClearChild(GameCore.instance.Main);
		yield return null;

		GameObject confirm = GameView.CreatePanel("Main/Confirm", GameCore.instance.Main, 1);
		confirm.GetComponent<MainConfirmAction>().Init();
		yield return null;
		GameCore.instance.ActiveClick(true);
		// Execute runs after input is switched back on, so the panel is already clickable when it
		// starts.
		confirm.GetComponent<MainConfirmAction>().Execute();
	}
	
	/// <summary>
	/// タイトル
	/// </summary>
	public IEnumerator Title()
	{
		GameCore.instance.ActiveClick(false);
		
		var Fade = FadeAction.Create(GameCore.instance.Front, 200, 0.1f);
		Fade.GetComponent<FadeAction>().Play(true);
		while(!Fade.GetComponent<FadeAction>().isComplete){
			yield return null;
		}
		yield return null;
		GameCore.instance.Refresh();
		yield return null;
		
		var title = MainTitleAction.Create(GameCore.instance.Main, 1);
		title.GetComponent<MainTitleAction>().UpdateUI();
		yield return null;

		Fade.GetComponent<FadeAction>().Play(false);
		// This loop ends only once Unity's null comparison reports the fade object destroyed, not
		// when isComplete turns true.
		while(Fade != null){
			yield return null;
		}
		yield return null;
		
		GamePlugin.StartPt();

		GameCore.instance.ActiveClick(true);
		GameCore.instance.PlayBGM(14);
	}
}
