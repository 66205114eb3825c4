/*
 * Opens menu screens: List fades out, rebuilds the main layer with the menu list and menu music,
 * then fades in, while Help, Beginner and Commerce each open a web view window at a URL looked up
 * in MasterDefineModel by key, with input off until each step ends.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// メニュー
/// </summary>
public class MenuController : CommonController
{
	/// <summary>
	/// メニュー
	/// </summary>
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);

		// Refresh runs only after the fade-out completes, so the clearing happens while the screen
		// is covered.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		MenuListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ヘルプ
	/// </summary>
	public IEnumerator Help()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		WebViewWindowAction.Create(GameCore.instance.Main, "ヘルプ", string.Empty, MasterDefineModel.GetValueToString("HELP_URL"), 35000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 初心者ミッション
	/// </summary>
	public IEnumerator Beginner()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		// The beginner URL is a format template, and the player's gameKey is inserted at its
		// placeholder before the window opens.
		WebViewWindowAction.Create(GameCore.instance.Main, "初心者ミッション", string.Empty, string.Format(MasterDefineModel.GetValueToString("BEGINNER_URL"), UserModel.myUser.gameKey), 35000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 特定商取引法
	/// </summary>
	public IEnumerator Commerce()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		WebViewWindowAction.Create(GameCore.instance.Main, "特定商取引法", string.Empty, MasterDefineModel.GetValueToString("INFO_COMMERCE_URL"), 35000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
}
