/*
 * Wraps the NGUI TweenAlpha component on a GameObject, copying the stored delay, duration and
 * from/to alpha onto it. The component is looked up again on every access, so every method except
 * the constructor needs a TweenAlpha attached.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimTweenAlpha
{
	private GameObject gameObject;
	private float delay;
	private float duration;
	private float to;
	private float from;
	
	public AnimTweenAlpha(GameObject gameObject, float delay, float duration, float to, float from)
	{
		this.gameObject = gameObject;
		this.delay = delay;
		this.duration = duration;
		this.to = to;
		this.from = from;
		
		// Settings are applied only if the component already exists; otherwise call Init after
		// adding one.
		if (tweenAlpha != null)
			Init();
	}
	
	private TweenAlpha tweenAlpha {
		get {
			return gameObject.GetComponent<TweenAlpha>();
		}
	}
	
	public void SetDelay(float delay)
	{
		tweenAlpha.delay = delay;
	}
	
	public float GetDelay()
	{
		return tweenAlpha.delay;
	}
	
	public void SetCallback(EventDelegate callback)
	{	
		// Replacing the list drops earlier callbacks, so only this one runs when the tween
		// finishes.
		tweenAlpha.onFinished = new List<EventDelegate>();
		tweenAlpha.AddOnFinished(callback);
	}
	
	public void ResetCallback()
	{
		tweenAlpha.onFinished = new List<EventDelegate>();
	}
		
	public void Init()
	{
		tweenAlpha.delay = delay;
		tweenAlpha.duration = duration;
		tweenAlpha.to = to;
		tweenAlpha.from = from;
	}
	
	public void Reset()
	{
		tweenAlpha.ResetToBeginning();
	}
	
	public void Play(bool forward = true)
	{
		tweenAlpha.Play(forward);
	}
}
