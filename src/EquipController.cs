/*
 * Handles unit equipment. Unit opens the equipment info screen for a unit, and Auto opens the
 * auto-equip window over it. Close destroys the info screen and refreshes whichever of the unit
 * detail and home screens exist. Execute sends up to five equipment slots to the server and
 * redraws the info screen from the stored response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EquipController : CommonController {


	// ======================================================
	// 情報

	/** 装備情報を見る */
	public IEnumerator Unit (UserUnitModel userUnit) {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (20000));

		EquipInfoAction.Create (GameCore.instance.Main, 2500, userUnit);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}


	/** 装備情報を自動でつけるウィンドウを開く */
	public IEnumerator Auto (UserUnitModel userUnit) {

		GameCore.instance.ActiveClick (false);

		yield return null;
		EquipAutoWindowAction.Create (GameCore.instance.Main, 5500, userUnit);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** 装備情報を閉じる */
	public IEnumerator Close () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (20000));

		Object.Destroy (EquipInfoAction.instance.gameObject);
		// Either screen may be absent, so each one is refreshed only when its instance is
		// non-null.
		if (UserUnitDetailAction.instance != null) {
			UserUnitDetailAction.instance.UpdateUI ();
		}
		if (HomeMainAction.instance != null) {
			HomeMainAction.instance.UpdateUnitInfo ();
		}

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}


	// ======================================================
	// 装備実行

	/** 装備実行 */
	public IEnumerator Execute (UserUnitModel userUnit, params int[] equips) {
		// Slots missing from equips are sent as -1, and entries past the fifth are not sent; for
		// example, equips {12, 7} sends equip_1=12, equip_2=7 and -1 for equip_3 to equip_5.
		int equip1 = (equips.Length > 0) ? equips [0] : -1;
		int equip2 = (equips.Length > 1) ? equips [1] : -1;
		int equip3 = (equips.Length > 2) ? equips [2] : -1;
		int equip4 = (equips.Length > 3) ? equips [3] : -1;
		int equip5 = (equips.Length > 4) ? equips [4] : -1;

		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "equip/execute");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		// A null unit sends user_unit_id 0.
		gameApi.AddParam ("user_unit_id", (userUnit == null) ? 0 : userUnit.id);
		gameApi.AddParam ("equip_1", equip1);
		gameApi.AddParam ("equip_2", equip2);
		gameApi.AddParam ("equip_3", equip3);
		gameApi.AddParam ("equip_4", equip4);
		gameApi.AddParam ("equip_5", equip5);
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		GameRetry.userUnit = userUnit;
		// GameRetry keeps the equips array as it was passed, not the padded slot values.
		GameRetry.equips = equips;

		JsonObject result = (!gameApi.isError) ? new JsonObject (gameApi.result) : new JsonObject();
		if (!result.GetBool ("status")) {
			// Status is checked before maintenance, and both failure paths return without
			// re-enabling clicks here.
			this.RertyError (GameRetry.RetryStatus.EquipExecute, 0);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}

		yield return null;
		GameValue.SetDataForUser (result);
		yield return null;
		// Equipment status is reloaded on the unit after the new user data is stored, and before
		// the info screen is reset and redrawn.
		userUnit.ReloadEquipStatus ();

		yield return null;
		EquipInfoAction.instance.Reset ();
		EquipInfoAction.instance.UpdateUI ();

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


}
