/*
 * Button behaviour on top of the UIButton and UIButtonScale components that the attributes
 * require. A click runs the first callback that is set: the plain callback, then callbackParam
 * with setParam, then a controller method found by reflection. Holding the button for more than a
 * second fires the long-press callback. It also flags the press so that the click that follows the
 * release is swallowed. While the button is held and a leave callback is set, that callback fires
 * repeatedly on a frame counter. Releasing the button clears the press state through Reset.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIButtonScale))]
public class ButtonAction : CommonObjectAction
{
	public enum ButtonSetting
	{
		Free,
		ResizeCollider,
	}

	public ButtonSetting Setting;

	public int SE;
	public int LongPushSE;

	public bool scale_format = true;
	public bool color_format = true;

	public string targetName = string.Empty;
	public string targetMethod = string.Empty;

	public GameCore.Callback callback;
	public GameCore.Callback callback_long;
	public GameCore.Callback callback_leave;

	public GameCore.CallbackAndParam callbackParam;
	public GameCore.CallbackAndParam callbackParamLong;
	public GameCore.CallbackAndParam callbackParamLeave;

	public object setParam;
	public object setParamLong;
	public object setParamLeave;

	int leaveCount = 0;
	bool is_push = false;
	bool is_long = false;
	float time;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		// ResizeCollider tries UISprite, then UITexture, then UILabel, and resizes only with the
		// first one found.
		if (Setting == ButtonSetting.ResizeCollider) {
			if (gameObject.GetComponent<UISprite>() != null)
				gameObject.GetComponent<UISprite>().ResizeCollider();
			else if (gameObject.GetComponent<UITexture>() != null)
				gameObject.GetComponent<UITexture>().ResizeCollider();
			else if (gameObject.GetComponent<UILabel>() != null)
				gameObject.GetComponent<UILabel>().ResizeCollider();
		}

		UIButton buttonColor = gameObject.GetComponent<UIButton>();

		// Keeps the pressed tint's colour but forces it fully opaque.
		if(color_format) {
			Color col = new Color(1, 1, 1);
			col = buttonColor.pressed;
			buttonColor.pressed = new Color(col.r, col.g, col.b, 1f);
		}

		// Hover uses the default colour, so hovering shows no tint change.
		buttonColor.hover = new Color (buttonColor.defaultColor.r, buttonColor.defaultColor.g, buttonColor.defaultColor.b, buttonColor.defaultColor.a);

		UIButtonScale scale = gameObject.GetComponent<UIButtonScale>();

		// Pressed scale is cleared only when scale_format is set, but hover scale is always set to
		// 1 below.
		if (scale_format && scale != null)
		{
			scale.hover = new Vector3 (1, 1, 1);
			scale.pressed = new Vector3 (1, 1, 1);
		}

		if (scale != null)
		{
			scale.hover = new Vector3(1, 1, 1);
		}

		// Adds OnClickResult only when no click handler is registered, so calling Init again does
		// not add it twice.
		if (buttonColor.onClick.Count < 1)
		{
			buttonColor.onClick.Add(new EventDelegate(OnClickResult));
		}
	}

	void OnPress(bool flg)
	{
		if (flg)
		{
			is_push = true;
			is_long = false;
		}
		else
		{
			Reset();
		}
	}

	void Update()
	{
		if (is_push)
		{
			time += Time.deltaTime;
		}

		// Time builds up only while pressed. Past 1.0 s the long callback fires once, because
		// is_push is cleared and the time is reset.
		if (callback_long != null || callbackParamLong != null)
			if (time > 1.0f)
			{
				time = 0.0f;
				is_push = false;

				if (SE > 0)
				{
					SoundManager.Instance.PlaySE(LongPushSE);
				}

				if (callback_long != null) {
					callback_long();
				} else if (callbackParamLong != null) {
					callbackParamLong(setParamLong);
				}

				is_long = true;
			}

		// The counter goes up once per frame while held. It fires at 10 and restarts at 1, so
		// later fires come every 9 frames, and it is set back to 1 whenever nothing is held.
		if ((callback_leave != null || callbackParamLeave != null) && is_push)
		{
			leaveCount++;
			if (leaveCount >= 10)
			{
				leaveCount=1;
				if (callback_leave != null) {
					callback_leave();
				} else if (callbackParamLeave != null) {
					callbackParamLeave(setParamLeave);
				}
			}
		}
		else
		{
			leaveCount = 1;
		}
	}

	void OnClickResult()
	{
		// A long press has already been handled, so the click raised on release is dropped once.
		if(is_long) {
			is_long = false;
			return;
		}

		if (SE > 0)
		{
			SoundManager.Instance.PlaySE(SE);
		}

		if (callback != null) {
			callback();
		} else if(callbackParam != null) {
           callbackParam(setParam);
		} else if(targetName != string.Empty && targetMethod != string.Empty) {
			ReflectResult();
		}
	}

	/// <summary>
	/// Looks up the component named targetName + "Controller" on GameCore's Controllers object and
	/// adds it if it is missing. It then calls the public method named targetMethod with no
	/// arguments and runs the returned IEnumerator as a coroutine.
	/// </summary>
	public void ReflectResult() {
		Component cinstance = GameCore.instance.Controllers.GetComponent(targetName + "Controller");

		//なかったら作る
		if(cinstance == null) {
			cinstance = GameCore.instance.Controllers.AddComponent(targetName + "Controller");
			if(cinstance == null)return;
		}

		Type cType = Type.GetType(targetName + "Controller");
		System.Reflection.MethodInfo method = cType.GetMethod(targetMethod);
		if(method == null)return;

		GameCore.instance.StartCoroutine(method.Invoke(cinstance, new object[] {}) as IEnumerator);
	}

	public void Reset()
	{
		leaveCount = 0;
		time = 0.0f;
		is_push = false;
	}
}
