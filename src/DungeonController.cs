/*
 * Controls the dungeon flow. Lobby prepares GameBattle and shows the lobby, Info and EndConfirm
 * open windows, and End reports the finished run to the server. End saves the dungeon just played
 * into GameWorld.lastChallengeDungeon. It then shows the result screen when clear_flag is set, or
 * calls Route otherwise. Route reads that saved dungeon to choose between returning to the world's
 * dungeon screen and going home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DungeonController : CommonController {


	// ======================================================
	// ロビー

	/** ロビー */
	public IEnumerator Lobby () {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

		GameCore.instance.Refresh ();
		yield return null;

		// InitDungeonBegin runs after Refresh and before the lobby is created.
		GameBattle.InitDungeonBegin ();

		yield return null;
		DungeonLobbyAction.Create (GameCore.instance.Main, 1);

		// リムルチュートリアル
		switch (UserModel.myUser.tutorialPoint) {
		case TutorialGuideAction.Phase.RimuruPhase3MoveQuest:
			TutorialGuideAction.Create (GameCore.instance.Main, 100);
			break;
		case TutorialGuideAction.Phase.ModalPhase1MoveDungeon:
			TutorialGuideAction.Create (GameCore.instance.Main, 100);
			break;
		}

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		GameCore.instance.ActiveClick (true);
	}


	// ======================================================
	// 情報

	/** 情報見る */
	public IEnumerator Info (int masterDungeonId) {
		GameCore.instance.ActiveClick (false);

		yield return null;
		DungeonInfoWindowAction.Create (GameCore.instance.Main, 3500, masterDungeonId);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	// ======================================================
	// 終了

	/** 終了確認 */
	public IEnumerator EndConfirm () {

		GameCore.instance.ActiveClick (false);

		yield return null;
		DungeonEndAction.Create (GameCore.instance.Main, 3500);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}


	/** ダンジョンを終了する */
	public IEnumerator End () {

		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "dungeon/end");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		StartCoroutine (gameApi.Execute ());

		GameCore.instance.ActiveNowLoad (true, "通信中...");
		while (!gameApi.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		// A transport error produces an empty JsonObject in place of the parsed response, and a
		// false status leads to RertyError with RetryStatus.DungeonEnd.
		JsonObject result = (!gameApi.isError) ? new JsonObject (gameApi.result) : new JsonObject();
		if (!result.GetBool ("status")) {
			this.RertyError (GameRetry.RetryStatus.DungeonEnd, 0);
			yield break;
		}
		if (result.GetBool ("maintenance")) {
			this.MaintenaceError (0);
			yield break;
		}

		yield return null;
		// The current dungeon is copied out of GameBattle before the user data is replaced; the
		// result screen and Route both read it.
		DungeonResultAction.masterDungeon = GameBattle.masterDungeon;
		GameWorld.lastChallengeDungeon = GameBattle.masterDungeon;
		yield return null;

		// データ最新化
		yield return GameCore.instance.StartCoroutine (GameData.JunctionForUser (result));
		GameValue.SetDataForUser (result);

		// クリアしてたら
		if (result.GetBool ("clear_flag")) {

			GameCore.instance.ActiveClick (false);
			yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (90));

			GameCore.instance.Refresh ();
			yield return null;

			GameCore.instance.PlayBGM (GameValue.bgmMenu);
			// The result screen receives the unparsed response string, not the JsonObject.
			DungeonResultAction.Create (GameCore.instance.Main, 1, gameApi.result);
			yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

			DungeonResultAction.instance.Play ();

			yield return null;
			GameCore.instance.ActiveClick (true);

		} else {
			// クリアできてない場合
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController> ().Route ());
		}
	}


	/** ダンジョンをクリアしていなかったらエリア画面へ戻る */
	public IEnumerator Route () {

		// クリアしてないのでエリア画面に戻る
		if (GameWorld.lastChallengeDungeon != null) {
			
			// clearDungeonId is set only when isFirstClear is true; otherwise it keeps its
			// previous value.
			if (GameWorld.isFirstClear) {
				GameWorld.clearDungeonId = GameWorld.lastChallengeDungeon.id;
			}

			// ワールドによってルート分岐
			MasterWorldModel master_world = GameWorld.lastChallengeDungeon.masterWorld;

			// アイテム制限を超えていたら帰還
			if (UserModel.myUser.isOverItem) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromNonTitle ());

			} else if (master_world.conditionType == 6 && UserModel.myUser.GetNowGuerrillaNo (master_world.extendValue) <= 0) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromNonTitle ());

			} else if (master_world.conditionType == 7 && UserModel.myUser.GetNowRotationGuerrillaNo (master_world.extendValue) <= 0) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromNonTitle ());

			} else if (UserModel.myUser.isOverUnit) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromNonTitle ());
			} else {
				// 通常、可変アップデートはそのままいける
				GameValue.selectWorld = GameWorld.lastChallengeDungeon.masterWorldId;
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().Dungeon ());
			}
			
		} else {
			// もどれないならホームに返す
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromNonTitle ());
		}
		// The next screen runs as its own coroutine on GameCore.instance, so Route itself finishes
		// after this single yield.
		yield return null;

	}


}
