/*
 * Runs the user-related server flows as coroutines: account creation, full data load, login check,
 * renaming and a debug battle exit, plus Route, which picks the first screen after login. Each
 * request follows one pattern. Clicks are disabled, and the GameApi coroutine is started and
 * polled each frame behind a loading indicator. A transport error goes to ThrowError and
 * FatalError, a false status goes to WarningError, and both re-enable clicks one frame later.
 * Create chains to DataLoad and then to the download controller, and Login chains to Route.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユーザー管理クラス
/// </summary>
public class UserController : CommonController
{
	/// <summary>
	/// ユーザー作成
	/// </summary>
	public IEnumerator Create()
	{
		// 端末にデータ保存されている場合は作らない
		if (GameValue.isCreateUser)
			yield break;
		
		// Nothing runs when a user is already stored on the device. selectParty is set to 1 before
		// the request, so it holds even if creation fails.
		GameCore.instance.ActiveClick(false);
		
		// 選択パーティはチュートリアルも含めて最初は選択肢の2
		UserModel.myUser.selectParty = 1;
		
		GameApi api = new GameApi();
		api.AddParam("scene", "user/create");
		// The request runs on this controller while the loop below polls isDone once per frame.
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if (api.isError) {
			// Api通信エラー
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = new JsonObject(api.result);
		
		if (!json.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject resUser = new JsonObject(json.GetObject("user"));
		
		// The key is stored on UserModel.myUser, but DataLoad sends GameValue.gameKey, not this
		// field.
		UserModel.myUser.gameKey = resUser.GetString("game_key");
		
		// プラグイン
		GamePlugin.SendRegist();
		
		yield return null;
		
		// The next step runs through GameCore.instance on the controller LoadC returns, and clicks
		// are not re-enabled on this success path.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().DataLoad());
	}
	
	/// <summary>
	/// データの読み込み
	/// </summary>
	public IEnumerator DataLoad()
	{
		// Loads the full user state into GameValue, then hands over to the download controller's
		// Execute.
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "user/data_load");
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if (api.isError) {
			// Api通信エラー
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = new JsonObject(api.result);
		
		if (!json.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 全データをセット
		GameValue.SetDataForUser(json);
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DownloadController>().Execute());
	}
	
	/// <summary>
	/// ログインエラーチェック
	/// </summary>
	public IEnumerator Login()
	{
		// Checks the login with the server. On success it stores the helper money and login time,
		// applies the login settings and user data, then starts Route.
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "user/check_total_login");
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if (api.isError) {
			// Api通信エラー
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = new JsonObject(api.result);
		
		if (!json.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GameLogin.addMoney = json.GetInt("helper_money");
		// The date makes a round trip through its string form, so the ToString output of
		// XDate.NowDate has to be parseable by DateTime.Parse.
		GameLogin.lastLoginDate = System.DateTime.Parse(XDate.NowDate.ToString());
		
		GameLogin.SettingInfo(json);
		
		// 全データをセット
		GameValue.SetDataForUser(json);
		
		GameCore.instance.StartCoroutine(Route());
	}
	
	public IEnumerator Route()
	{
		// No request is made here; the loading indicator is shown for a single frame only.
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		yield return null;
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		GameCore.instance.ActiveClick(false);
		
		// バージョン切れチェック
		if (GameLogin.versionStatus != 1 && GameLogin.versionStatus != 3) {
			// Reached for every version status except 1 and 3, for example 2. The route stops here
			// with clicks re-enabled.
			AppVersionWindowAction.Create(GameCore.instance.Main, 90000);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// メンテナンスチェック
		if (GameLogin.isMaintenace) {
			MaintenanceWindowAction.Create(GameCore.instance.Main, 80000);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// The checks run in order: version, maintenance, tutorial step, then unfinished battles,
		// so a user mid-tutorial never reaches the battle retry prompts.
		if (UserModel.myUser.tutorialPoint > 0) {
			
			// チュートリアル中
			int point = UserModel.myUser.tutorialPoint;
			// Each tutorial step resumes its own screen. Steps 6 to 10 also look at the quest and
			// dungeon flags to resume mid-battle or at the result. Step 11 only logs and later
			// values match no branch, so no screen starts and clicks stay disabled.
			if (point == 1) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Name());
				
			} else if (point == 2) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTutorial());
				
			} else if (point == 3) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
				
			} else if (point == 4) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon());
				
			} else if (point == 5) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
				
			} else if (point == 6) {
				if (UserModel.myUser.isDungeon) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
				} else {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute());
				}
				
			} else if (point == 7) {
				// masterQuest is only passed on when no quest is in progress.
				MasterQuestModel masterQuest = MasterQuestModel.Find(x => x.id == 10111);
				
				if (UserModel.myUser.isQuest) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
				} else {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(masterQuest));
				}
			} else if (point == 8) {
				if (UserModel.myUser.isQuest) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(1));
				} else {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
				}
				
			} else if (point == 9) {
				MasterQuestModel masterQuest = MasterQuestModel.Find(x => x.id == 10113);
				
				if (UserModel.myUser.isQuest) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
				} else {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(masterQuest));
				}
				
			} else if (point == 10) {
				
				if (UserModel.myUser.isQuest) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(1));
				} else if (UserModel.myUser.isDungeon) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
				} else {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTutorial());
				}
				
			} else if (point == 11) {
				// 2B終了
				Debug.Log("次");
			}
			
		} else {
			
			// Rank battles are checked before quests and dungeons, and they restore the selected
			// party from arenaPartyNumber before offering the retry.
			if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) {
				
				GameValue.selectParty = UserModel.myUser.arenaPartyNumber;
				
				// バトル中
				WarningAction.CreateForBattleRetry();
				GameCore.instance.ActiveClick(true);
				
			} else if (UserModel.myUser.isQuest) {
				
				// バトル中
				WarningAction.CreateForBattleRetry();
				GameCore.instance.ActiveClick(true);
				
			} else if (UserModel.myUser.isDungeon) {
				
				// A finished dungeon goes straight to its end screen. With 3 sections, nowSection
				// 4 passes, while nowSection 3 still offers a retry.
				if (GameBattle.nowSection > GameBattle.sectionCount) {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
				} else {
					WarningAction.CreateForDungeonRetry();
					GameCore.instance.ActiveClick(true);
				}
			} else {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
			}
			
		}
	}
	
	/// <summary>
	/// ユーザー設定の読み込み
	/// </summary>
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		// Info and RenameConfirm only open a window between two frame waits.
		UserInfoWindowAction.Create(230);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	
	
	/// <summary>
	/// 名前変更
	/// </summary>
	public IEnumerator RenameConfirm()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		WarningAction.CreateForRename(300);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 名前変更実行
	/// </summary>
	public IEnumerator ExecuteRename()
	{
		GameCore.instance.ActiveClick(false);
		
		// Battle state is cleared before the request. The new name comes from GameValue.tempString
		// and is URL-escaped before sending.
		GameBattle.Refresh();
		
		GameApi api = new GameApi();
		api.AddParam("scene", "user/rename");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("name", WWW.EscapeURL(GameValue.tempString));
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if (api.isError) {
			// Api通信エラー
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = new JsonObject(api.result);
		
		if (!json.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 全データをセット
		GameValue.SetDataForUser(json);
		
		yield return null;
		
		// The header is only refreshed when a home screen instance exists.
		if (HomeMainAction.instance != null) {
			HomeMainAction.instance.UpdateHeader();
		}
		
		WarningAction.Create("名前変更完了", "団名を変更しました！", 500);
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	
	
	/// <summary>
	/// デバッグ用バトル終了
	/// </summary>
	public IEnumerator BattleEnd()
	{
		// Debug flow that sends battle_end, applies the returned user data and reports the exit in
		// a window.
		Debug.Log("BattleEnd");
		
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "user/battle_end");
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if (api.isError) {
			// Api通信エラー
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = new JsonObject(api.result);
		
		if (!json.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 全データをセット
		GameValue.SetDataForUser(json);
		
		WarningAction.Create("デバッグ", "バトルを脱出しました！", 500);
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
}
