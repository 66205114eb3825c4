/*
 * Handles party editing: Edit shows the unit list for editing, Confirm and RemoveConfirm only open
 * confirmation windows for a unit, and UpdateParty sends the change to the server and then redraws
 * the edit list from the updated shared data. UpdateParty reads the party number from
 * GameValue.selectParty, so that value must be set first, and it expects
 * UnitListPartyEditAction.instance to exist.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ユニット
/// </summary>
public class PartyController : CommonController
{
	/// <summary>
	/// 変更
	/// </summary>
	public IEnumerator Edit()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		UnitListPartyEditAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 変更確認
	/// </summary>
	public IEnumerator Confirm(UserUnitModel userUnit)
	{
		GameCore.instance.ActiveClick(false);
		
		GameObject main = PartyEditConfirmWindowAction.Create(GameCore.instance.Main, 200, userUnit);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 外し確認
	/// </summary>
	public IEnumerator RemoveConfirm(UserUnitModel userUnit)
	{
		GameCore.instance.ActiveClick(false);
		
		GameObject main = PartyRejectConfirmAction.Create(GameCore.instance.Main, 200, userUnit);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// パーティ更新
	/// </summary>
	public IEnumerator UpdateParty(UserUnitModel userUnit, int selectMember)
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "unit/update_party");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("number", GameValue.selectParty);
		gameApi.AddParam("member", selectMember);
		// A null unit is sent as user_unit_id 0; the slot goes in as member and the party as
		// number.
		gameApi.AddParam("user_unit_id", userUnit == null ? 0 : userUnit.id);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		// Transport errors and a false status both go to ApiError and end the coroutine at once.
		if(gameApi.isError){
			ApiError(gameApi.result);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			ApiError(gameApi.result);
			yield break;
		}

		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		// The edit list is redrawn only after SetDataForUser has stored the reply.
		UnitListPartyEditAction.instance.UpdateUI();
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
}
