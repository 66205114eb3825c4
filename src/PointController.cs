/*
 * Runs the point-shop actions: List builds the shop screen, the Confirm methods check a limit flag
 * on UserModel.myUser and then either warn or open a confirmation dialog, and the Execute methods
 * send the charge or extension request and report the outcome. Every request follows the same
 * steps: GameApi is started on this component and awaited until isDone, then a transport error
 * gets ThrowError plus FatalError and a false status gets WarningError alone, and on success
 * SetDataForUser stores the reply in shared state. Input is off while each method runs and is
 * switched back on at every exit.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ポイント屋
/// </summary>
public class PointController : CommonController
{
	/// <summary>
	/// 一覧
	/// </summary>
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		// The shop panel is created after Refresh and before the fade-in, so it is in place when
		// the screen becomes visible.
		PointListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ＡＰ回復確認
	/// </summary>
	public IEnumerator ConfirmForAp()
	{
		GameCore.instance.ActiveClick(false);

		// When stamina is already at its maximum only the warning appears; otherwise the recovery
		// dialog opens, and no server call is made either way.
		if(UserModel.myUser.isMaxAp)
		{
			WarningAction.Create("警告", "スタミナが満タンです！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		yield return null;
		WarningAction.CreateForRecoverAp();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// AP回復実行
	/// </summary>
	public IEnumerator ExecuteApCharge()
	{
		GameCore.instance.ActiveClick(false);

		// The full-stamina check runs again here, so no charge is sent if stamina filled up after
		// the dialog opened.
		if(UserModel.myUser.isMaxAp)
		{
			WarningAction.Create("警告", "スタミナが満タンです！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/ap_charge");
		gameApi.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		// A false status calls only WarningError, without the ThrowError used in the transport
		// branch above.
		if(webApi.GetBool("status") == false){
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);
		
		yield return null;
		WarningAction.Create("完了", "スタミナが全回復しました！", 220);
		
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// BP回復確認
	/// </summary>
	public IEnumerator ConfirmForBp()
	{
		GameCore.instance.ActiveClick(false);
		
		if(UserModel.myUser.isMaxBp)
		{
			WarningAction.Create("警告", "バトルポイントが満タンです！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		WarningAction.CreateForRecoverBp();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// BP回復実行
	/// </summary>
	public IEnumerator ExecuteBpCharge()
	{
		// The request goes out without a limit check here; the isMaxBp check lives in
		// ConfirmForBp.
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/bp_charge");
		gameApi.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);
		
		yield return null;
		WarningAction.Create("完了", "バトルポイントが全回復しました！", 220);
		
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ユニット拡張確認
	/// </summary>
	public IEnumerator ConfirmForExtendUnit()
	{
		GameCore.instance.ActiveClick(false);
		
		// The three extend confirmations share this shape: a maximum flag on myUser gives the same
		// warning, and otherwise a dialog specific to the type opens.
		if(UserModel.myUser.isExtendMaxForUnit)
		{
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		WarningAction.CreateForExtendUnit();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 道具拡張確認
	/// </summary>
	public IEnumerator ConfirmForExtendItem()
	{
		GameCore.instance.ActiveClick(false);
		
		if(UserModel.myUser.isExtendMaxForItem)
		{
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		WarningAction.CreateForExtendItem();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// フレンド拡張確認
	/// </summary>
	public IEnumerator ConfirmForExtendFriend()
	{
		GameCore.instance.ActiveClick(false);
		
		if(UserModel.myUser.isExtendMaxForFriend)
		{
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		WarningAction.CreateForExtendFriend();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 拡張実行
	/// </summary>
	public IEnumerator ExecuteExtend(int type)
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		// The type selects the scene: 1 for units, 2 for items, 3 for friends. Any other value
		// adds no scene parameter and later shows no completion message, yet the request is still
		// sent, and shared data is still stored on success.
		if(type == 1){
			gameApi.AddParam("scene", "extend/execute_unit");
		}else if(type == 2){
			gameApi.AddParam("scene", "extend/execute_item");
		}else if(type == 3){
			gameApi.AddParam("scene", "extend/execute_friend");
		}
		gameApi.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);
		
		yield return null;
		// The same type value picks the matching completion message; type 2, for example, reports
		// that item slots were extended.
		if(type == 1){
			WarningAction.Create("ユニット枠拡張完了", "ユニット枠を拡張しました！", 220);
		}else if(type == 2){
			WarningAction.Create("道具枠拡張完了", "道具枠を拡張しました！", 220);
		}else if(type == 3){
			WarningAction.Create("フレンド枠完了", "フレンド枠を拡張しました！", 220);
		}

		yield return null;
		GameCore.instance.ActiveClick(true);
	}
}
