/*
 * Debug and preview coroutines. EffectEdit, PlaySound and UnitEdit open tool screens behind their
 * own FadeAction overlay instead of GameCore's FadeStart and FadeEnd. ExecuteUnitEdit and Gacha
 * post debug requests and report failures through ApiError. LoadMasterAnimation fetches an
 * encrypted master animation list and stores it with SetDataForMaster. QuestResult, GachaExecute,
 * ComposeExecute and EvolutionExecute build result screens through each action's CreateForDebug
 * and then call Play. Every method starts by blocking input with ActiveClick(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DebugController : CommonController {


	/** 動的エフェクト編集 */
	public IEnumerator EffectEdit () {
		GameCore.instance.ActiveClick (false);

		// A FadeAction is created on the Front layer and played in, and the loop waits for
		// isComplete before the screen is swapped.
		GameObject Fade = FadeAction.Create (GameCore.instance.Front, 90, 0.1f);
		Fade.GetComponent<FadeAction> ().Play (true);
		while (!Fade.GetComponent<FadeAction> ().isComplete) {
			yield return null;
		}
		yield return null;
		GameCore.instance.Refresh ();
		yield return null;

		DebugEffectEditAction.Create (GameCore.instance.Main, 1);

		yield return null;
		Fade.GetComponent<FadeAction> ().Play (false);
		// After Play(false), the loop waits until the fade object has been destroyed. Unity's
		// overloaded null comparison reports a destroyed GameObject as null, so input stays
		// blocked until then.
		while (Fade != null) {
			yield return null;
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** 音再生 */
	public IEnumerator PlaySound () {
		GameCore.instance.ActiveClick (false);

		// This is the same fade-in, refresh, create and fade-out sequence as EffectEdit; only the
		// screen that is created differs.
		GameObject Fade = FadeAction.Create (GameCore.instance.Front, 90, 0.1f);
		Fade.GetComponent<FadeAction> ().Play (true);
		while (!Fade.GetComponent<FadeAction> ().isComplete) {
			yield return null;
		}
		yield return null;
		GameCore.instance.Refresh ();
		yield return null;

		DebugPlaySoundAction.Create (GameCore.instance.Main, 1);

		yield return null;
		Fade.GetComponent<FadeAction> ().Play (false);
		while (Fade != null) {
			yield return null;
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** ユニット編集 */
	public IEnumerator UnitEdit () {

		GameCore.instance.ActiveClick (false);

		// UnitEdit repeats that sequence for the unit edit screen, which ExecuteUnitEdit later
		// resets and redraws.
		GameObject Fade = FadeAction.Create (GameCore.instance.Front, 90, 0.1f);
		Fade.GetComponent<FadeAction> ().Play (true);
		while (!Fade.GetComponent<FadeAction> ().isComplete) {
			yield return null;
		}
		yield return null;
		GameCore.instance.Refresh ();
		yield return null;

		DebugUnitEditAction.Create (GameCore.instance.Main, 1);

		yield return null;
		Fade.GetComponent<FadeAction> ().Play (false);
		while (Fade != null) {
			yield return null;
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** バグ注意IDリング位置調整実行 */
	public IEnumerator ExecuteUnitEdit (int id, int w, int h, int x, int y) {

		GameCore.instance.ActiveClick (false);
		// GameBattle.Refresh is called before the request, and the request coroutine is started on
		// GameCore.instance instead of on this controller.
		GameBattle.Refresh ();

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "debug/edit_unit");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		// The five integers are sent as id, width, height, x and y, in the order of this method's
		// parameters.
		gameApi.AddParam ("id", id);
		gameApi.AddParam ("width", w);
		gameApi.AddParam ("height", h);
		gameApi.AddParam ("x", x);
		gameApi.AddParam ("y", y);
		GameCore.instance.StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		// Unlike the retry-based controllers, a transport error and a false status both go to
		// ApiError with the raw result.
		if (gameApi.isError) {
			this.ApiError (gameApi.result);
			yield break;
		}
		JsonObject result = new JsonObject (gameApi.result);
		if (!result.GetBool ("status")) {
			this.ApiError (gameApi.result);
			yield break;
		}
		// The response is stored as master data, and then the edit screen is reset and redrawn so
		// that it shows the updated values.
		GameValue.SetDataForMaster (result);

		DebugUnitEditAction.instance.Reset ();
		DebugUnitEditAction.instance.UpdateUI ();
		yield return null;

		GameCore.instance.ActiveClick (true);
	}


	/** ガチャ */
	public IEnumerator Gacha () {
		
		GameCore.instance.ActiveClick (false);
		GameBattle.Refresh ();

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "gacha/debug_execute");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		GameCore.instance.StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		if (gameApi.isError) {
			this.ApiError (gameApi.result);
			yield break;
		}
		JsonObject result = new JsonObject (gameApi.result);
		if (!result.GetBool ("status")) {
			this.ApiError (gameApi.result);
			yield break;
		}
		// Gacha stores its response as user data rather than master data.
		GameValue.SetDataForUser (result);

		yield return null;

		GameCore.instance.ActiveClick (true);
	}


	/** アニメーション最新取得 */
	public IEnumerator LoadMasterAnimation () {

		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "admin/get_master_animation_list");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");

		// Api通信エラー
		if (gameApi.isError) {
			// On a transport error, ThrowError receives the raw result before FatalError runs;
			// clicks are re-enabled one frame later before returning.
			this.ThrowError (gameApi.result);
			this.FatalError (0);
			yield return null;

			GameCore.instance.ActiveClick (true);
			yield break;
		}

		// The response body goes through CustomString.DecryptString before parsing, unlike
		// ExecuteUnitEdit and Gacha, which parse it directly.
		JsonObject result = new JsonObject (CustomString.DecryptString (gameApi.result));

		// データなし
		if (!result.GetBool ("status")) {
			// A false status shows WarningError and stores nothing.
			this.WarningError (0);
			yield return null;

			GameCore.instance.ActiveClick (true);
			yield break;
		}

		GameValue.SetDataForMaster (result);
		yield return null;

		GameCore.instance.ActiveClick (true);
	}


	/** ダミー用画面 */
	public IEnumerator QuestResult () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		// Clicks are re-enabled before Play, which runs one frame after the fade has ended.
		QuestResultAction.CreateForDebug (GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		GameCore.instance.ActiveClick (true);

		yield return null;
		QuestResultAction.instance.Play ();
	}


	/** ダミー用画面 */
	public IEnumerator GachaExecute () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		// Play starts one frame after FadeEnd; ComposeExecute and EvolutionExecute below follow
		// the same order.
		GachaExecuteAction.CreateForDebug (GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		yield return null;
		GachaExecuteAction.instance.Play ();
	}


	/** ダミー用画面 */
	public IEnumerator ComposeExecute () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		ComposeExecuteAction.CreateForDebug (GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		yield return null;
		ComposeExecuteAction.instance.Play ();
	}


	/** ダミー用画面 */
	public IEnumerator EvolutionExecute () {

		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		EvolutionExecuteAction.CreateForDebug (GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		yield return null;
		EvolutionExecuteAction.instance.Play ();
	}


}
