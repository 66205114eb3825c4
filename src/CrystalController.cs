/*
 * Drives the crystal screens as Unity coroutines: each method blocks input with
 * ActiveClick(false), optionally fades, builds or tears down a UI action object, and then
 * re-enables input. Base opens the crystal list and, when the user has not seen it before, chains
 * First, which records the first access on the server and then shows the tutorial through
 * TutorialFarst. Execute and Equip post to the server and wait for the response. On success they
 * store it with GameValue.SetDataForUser and refresh the screen; on failure they pass to the retry
 * or maintenance handlers, with the arguments saved in GameRetry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CrystalController : CommonController {


	// ======================================================
	// クリスタル情報表示

	/** クリスタル情報表示 */
	public IEnumerator Info (UserUnitModel userUnit) {

		// Input stays blocked for the whole fade and screen build, so a second tap cannot start an
		// overlapping transition; Close uses the same bracket around teardown.
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (20000));

		CrystalInfoAction.Create (GameCore.instance.Main, 2500, userUnit);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}


	/** クリスタル情報を閉じる */
	public IEnumerator Close () {
		
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (20000));

		// The info object is destroyed while the screen is faded, and the unit detail screen
		// beneath is redrawn afterwards from current data.
		Object.Destroy (CrystalInfoAction.instance.gameObject);
		UserUnitDetailAction.instance.UpdateUI ();

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}


	// ======================================================
	// クリスタル

	/** クリスタル */
	public IEnumerator Base () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		// Refresh runs before the base screen is created, with one frame yielded between the two
		// steps.
		GameCore.instance.Refresh ();
		yield return null;

		CrystalBaseAction.Create (GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		// まだ見いるかチェック
		if (UserModel.myUser.isFirstForCrystal) {
			StartCoroutine (this.First ());
		} else {
			GameCore.instance.ActiveClick (true);
		}
	}


	/** はじめて見る処理 */
	public IEnumerator First () {
		
		GameCore.instance.ActiveClick (false);
		yield return null;

		GameApi api = new GameApi ();
		api.AddParam ("scene", "tutorial/first_access");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("type", "crystal");
		StartCoroutine (api.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		// On a transport error an empty JsonObject is checked instead of parsing api.result. A
		// failed first-access record is not retried: clicks come back and the tutorial is skipped.
		JsonObject result = (!api.isError) ? new JsonObject (api.result) : new JsonObject ();
		if (!result.GetBool ("status")) {
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}
		yield return null;
		GameValue.SetDataForUser (result);
		yield return null;

		// The tutorial coroutine is started on GameCore.instance rather than on this controller.
		GameCore.instance.StartCoroutine (this.TutorialFarst ());
	}


	public IEnumerator TutorialFarst () {
		GameCore.instance.ActiveClick (false);
		yield return null;

		TutorialFirstAccessAction.Create (1000, "unit_crystal");
		GameCore.instance.ActiveClick (true);
	}


	/** クリスタル確認 */
	public IEnumerator Confirm (UserUnitModel userUnit=null) {

		GameCore.instance.ActiveClick (false);

		GameObject main = CrystalConfirmAction.Create (GameCore.instance.Main, 200, userUnit);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** クリスタルメイン */
	public IEnumerator Execute (UserUnitModel userUnit=null) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "trans/execute");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_unit_id", userUnit.id);
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		// GameRetry.userUnit is filled after the request but before the status check, so
		// RertyError with RetryStatus.CrystalExecute finds the unit this call used.
		GameRetry.userUnit = userUnit;

		JsonObject result = (!gameApi.isError) ? new JsonObject (gameApi.result) : new JsonObject();
		// Status is checked before maintenance, so the maintenance flag is read only from a
		// response whose status is true; both failure paths return without calling
		// ActiveClick(true).
		if (!result.GetBool ("status")) {
			this.RertyError (GameRetry.RetryStatus.CrystalExecute, 0);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}

		yield return null;
		GameValue.SetDataForUser (result);
		yield return null;
		// The base screen is reset and redrawn only after SetDataForUser has stored the new user
		// data.
		CrystalBaseAction.instance.Reset ();
		CrystalBaseAction.instance.UpdateUI ();
		yield return null;

		WarningAction.Create ("クリスタル化完了", "クリスタル化が完了しました！", 30000);

		GameCore.instance.ActiveClick (true);

	}


	// ======================================================
	// クリスタル装備

	/** クリスタル編集 */
	public IEnumerator Equip (UserUnitModel userUnit, int crystal) {

		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "unit/crystal");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_unit_id", userUnit.id);
		gameApi.AddParam ("crystal", crystal);
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		GameRetry.userUnit = userUnit;
		// Both the unit and the crystal value are saved for the retry before the response is
		// examined.
		GameRetry.crystal = crystal;

		JsonObject result = (!gameApi.isError) ? new JsonObject (gameApi.result) : new JsonObject();
		if (!result.GetBool ("status")) {
			this.RertyError (GameRetry.RetryStatus.CrystalEquip, 0);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}

		yield return null;
		GameValue.SetDataForUser (result);
		// The local unit gets the new crystal value before its status and skill status are
		// reloaded, so both reloads see it.
		userUnit.crystal = crystal;
		userUnit.ReloadStatus ();
		userUnit.ReloadSkillStatus ();

		yield return null;
		CrystalInfoAction.instance.UpdateUI ();

		yield return null;

		// A crystal value above zero shows the equipped message, and zero or less shows the
		// removed message; for example, Equip(unit, 0) ends with the removal text.
		WarningAction.Create ("クリスタル装備完了", (crystal > 0) ? "装備しました" : "外しました", 40000);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}


}
