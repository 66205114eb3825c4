/*
 * Runs the startup data chain. Execute requests game/download, stores the master data and the
 * download URL, and then either hands MasterData to a NetworkDownloadAction as its callback or
 * starts MasterData directly. MasterData requests game/master_data, stores master and info data,
 * and starts UserController.Login. Both responses are decrypted with CustomString.DecryptString,
 * and a transport error or a false status stops the chain at FatalError or WarningError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DownloadController : CommonController {
	

	/** 実行 */
	public IEnumerator Execute () {
		GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "game/download");
		api.AddParam ("game_key", GameValue.gameKey);
		StartCoroutine (api.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");

		// Api通信エラー
		if (api.isError) {
			this.ThrowError (api.result);
			this.FatalError (0);
			yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}

		JsonObject result = new JsonObject (CustomString.DecryptString (api.result));

		// データなし
		if (!result.GetBool ("status")) {
			this.WarningError (0);
			yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}

		GameValue.SetDataForMaster (result);
		// DlUrl is set before the branch, so it is already stored when either path below runs.
		GameDefine.DlUrl = result.GetString ("url");

		if (MasterDownloadModel.CheckNewDownload ()) {
			GameObject obj = NetworkDownloadAction.Create (GameCore.instance.Front, 350);
			// MasterData is assigned as a method group, not invoked; the download action holds it
			// as callbackScene, and Play is called only after the assignment.
			obj.GetComponent<NetworkDownloadAction> ().callbackScene = GameCore.instance.LoadC<DownloadController> ().MasterData;
			obj.GetComponent<NetworkDownloadAction> ().Play ();
		} else {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DownloadController> ().MasterData ());
		}
	}


	/** マスターデータ取得 */
	public IEnumerator MasterData () {
		GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "game/master_data");
		api.AddParam ("game_key", GameValue.gameKey);
		StartCoroutine (api.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");

		// Api通信エラー
		if (api.isError) {
			this.ThrowError (api.result);
			this.FatalError (0);
			yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}

		// 復号
		JsonObject result = new JsonObject (CustomString.DecryptString (api.result));

		// データなし
		if (!result.GetBool ("status")) {
			this.WarningError (0);
			yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}

		// ステータス取得
		GameValue.SetDataForMaster (result);
		yield return null;
		// Master data is stored before info data, one frame apart, and Login starts only after
		// both are stored.
		GameValue.SetDataForInfo (result);
		yield return null;

		// 次へ
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().Login ());
	}


}
