/*
 * Shows a full-screen black or white fade panel and plays its alpha tween forward or backward. A
 * forward play sets isComplete when it finishes, and a reverse play destroys the whole panel one
 * frame after it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeAction : CommonAction
{
	/// <summary>
	/// 生成する
	/// </summary>
	public static GameObject Create(GameObject parent, int depth=9000, float time=0.1f)
	{
		GameObject obj = GameView.CreatePanel("Fade/Fade", parent, depth);
		// The prefab must already carry a FadeAction, because GetComponent is used here instead of
		// AddComponent.
		obj.GetComponent<FadeAction>().animTweenAlpha = new AnimTweenAlpha(CustomGameObject.FindChild(obj, "Tex"), 0f, time, 1f, 0f);
		return obj;
	}
	public static GameObject CreateForWhite(GameObject parent, int depth=9000, float time=0.1f)
	{
		GameObject obj = GameView.CreatePanel("Fade/FadeW", parent, depth);
		obj.GetComponent<FadeAction>().animTweenAlpha = new AnimTweenAlpha(CustomGameObject.FindChild(obj, "Tex"), 0f, time, 1f, 0f);
		return obj;
	}


	public AnimTweenAlpha animTweenAlpha;
	public bool is_complete;

	
	public bool isComplete { get { return is_complete; } }
	
	public void Reset()
	{
		animTweenAlpha.Reset();
	}
	public void Play(bool forward = true)
	{
		StartCoroutine(_Play(forward));
	}
	
	IEnumerator _Play(bool forward = true)
	{
		yield return null;
		if (forward)
		{
			// A forward play only marks completion, leaving the panel on screen until a reverse
			// play removes it.
			EventDelegate eventDel = new EventDelegate (CallbackToPlayback);
			animTweenAlpha.SetCallback(eventDel);
		}
		else
		{
			EventDelegate eventDel = new EventDelegate (CallbackToReversePlayback);
			animTweenAlpha.SetCallback(eventDel);
		}
		yield return null; // 1フレーム空けないとSingle TweenerがNullになっている場合がある
		animTweenAlpha.Play(forward);
	}
	
	void CallbackToPlayback()
	{
		is_complete = true;
	}
	
	void CallbackToReversePlayback()
	{
		// Destruction is put off by one frame through a coroutine rather than done inside the
		// tween callback.
		StartCoroutine(EndDelete());
	}

	IEnumerator EndDelete()
	{
		yield return null;
		Destroy(gameObject);
	}
}
