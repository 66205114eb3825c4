/*
 * Drives the evolution screens. Base shows the evolution screen and, on a first visit, chains
 * First and TutorialFarst in the same way as the crystal screen. Info and ExtendInfo open further
 * screens, and Warning, WarningExtend and ConfirmExtend show dialogs. Execute reads the unit and
 * skill choices left in GameValue.selectUserUnitId and GameValue.selectList, posts them to the
 * server, stores the user data and then plays the evolution animation screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EvolutionController : CommonController {


	// ======================================================
	// 進化

	/** 進化 */
	public IEnumerator Base () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		EvolutionBaseAction.Create (GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		// まだ見いるかチェック
		if (UserModel.myUser.isFirstForEvolution) {
			// The first-visit chain starts on this controller, while First later starts
			// TutorialFarst on GameCore.instance.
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
		api.AddParam ("type", "evolution");
		StartCoroutine (api.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		JsonObject result = (!api.isError) ? new JsonObject (api.result) : new JsonObject ();
		// A failed first-access record only re-enables clicks; no retry or warning is shown, and
		// the tutorial is skipped.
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

		GameCore.instance.StartCoroutine (this.TutorialFarst ());
	}


	public IEnumerator TutorialFarst () {
		GameCore.instance.ActiveClick (false);
		yield return null;

		TutorialFirstAccessAction.Create (1000, "unit_evolution");
		GameCore.instance.ActiveClick (true);
	}


	/** リミットブレイク情報表示 */
	public IEnumerator Info () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		EvolutionInfoAction.Create (GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		GameCore.instance.ActiveClick (true);
	}


	/** 拡張情報表示 */
	public IEnumerator ExtendInfo () {

		GameCore.instance.ActiveClick (false);
		// ExtendInfo uses its own FadeAction overlay instead of FadeStart and FadeEnd: it waits
		// for isComplete when fading in, and for the object to be destroyed after fading out.
		GameObject Fade = FadeAction.Create (GameCore.instance.Front, 200, 0.1f);
		Fade.GetComponent<FadeAction> ().Play (true);
		while (!Fade.GetComponent<FadeAction> ().isComplete) {
			yield return null;
		}
		yield return null;
		GameCore.instance.Refresh ();
		yield return null;

		EvolutionExtendAction.Create (GameCore.instance.Main, 1);

		yield return null;
		Fade.GetComponent<FadeAction> ().Play (false);
		while (Fade != null) {
			yield return null;
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** 警告 */
	public IEnumerator Warning () {

		GameCore.instance.ActiveClick (false);

		yield return null;
		// Both warnings show a fixed message: Warning reports unmet conditions, and WarningExtend
		// reports that no skill is set.
		WarningAction.Create ("警告", "条件を満たしていません！", 220);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** 警告拡張 */
	public IEnumerator WarningExtend () {

		GameCore.instance.ActiveClick (false);

		yield return null;
		WarningAction.Create ("警告", "スキルが設定されていません！", 220);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** エボルブ拡張 */
	public IEnumerator ConfirmExtend () {

		GameCore.instance.ActiveClick (false);

		yield return null;
		WarningAction.CreateForEvolExtendConfirm ();

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** 進化実行 */
	public IEnumerator Execute () {

		GameCore.instance.ActiveClick (false);

		// The selected unit is looked up first, because its masterUnitId picks the evolution
		// record that is sent with the request.
		UserUnitModel userUnit = UserUnitModel.Find (x => {
			return x.id == GameValue.selectUserUnitId;
		});

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "evolution/execute");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_unit_id", GameValue.selectUserUnitId);
		gameApi.AddParam ("master_unit_evolution_id", MasterUnitEvolutionModel.Find (x => {
			return x.masterUnitId == userUnit.masterUnitId;
		}).id);
		// Each chosen skill becomes a numbered parameter starting at 0; a selectList of [31, 44]
		// sends master_skill_id_0=31 and master_skill_id_1=44, and an empty list sends none.
		for (int i = 0; i < GameValue.selectList.Count; i++) {
			gameApi.AddParam ("master_skill_id_" + i, GameValue.selectList [i]);
		}
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");

		JsonObject result = (!gameApi.isError) ? new JsonObject (gameApi.result) : new JsonObject();
		if (!result.GetBool ("status")) {
			// Unlike the crystal and equip calls, no GameRetry fields are set before RertyError is
			// called.
			this.RertyError (GameRetry.RetryStatus.EvolutionExecute, 0);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}

		yield return null;
		GameValue.SetDataForUser (result);
		yield return null;

		// After the data is stored, the screen fades out and is cleared. The execute screen is
		// then built from the masterUnitId captured before the request, and Play starts one frame
		// after the fade-in ends.
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		EvolutionExecuteAction.Create (GameCore.instance.Main, 1, userUnit.masterUnitId);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		yield return null;
		EvolutionExecuteAction.instance.Play ();
	}
		

}
