/*
 * Opens world map screens and starts dungeons as coroutines. The screen methods share one
 * sequence: clicks off, fade out, GameCore.instance.Refresh, build the list window, play the menu
 * BGM, fade in, clicks on. Tutorial steps 3, 4 and 5 add a guide window on the matching screen.
 * Helper ensures a helper list exists before showing it. Execute sends the dungeon start request
 * and moves to the dungeon lobby.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// No.5
/// ワールドマップ管理クラス
/// </summary>
public class WorldController : CommonController
{
	/// <summary>
	/// ワールドマップ一覧
	/// </summary>
	public IEnumerator NormalWorld()
	{
		GameCore.instance.ActiveClick(false);
		
		// Refresh only runs after the fade-out coroutine finishes, because it is yielded on.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		GameCore.instance.Refresh();
		
		yield return null;
		
		// クエスト選択ボタン
		WorldListAction.Create(GameCore.instance.Main, 1);
		
		// チュートリアル
		if (UserModel.myUser.tutorialPoint == 3) {
			TutorialGuideAction.Create(GameCore.instance.Main, 100);
		}
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ワールドマップ一覧（イベント）
	/// </summary>
	public IEnumerator EventWorld()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		GameCore.instance.Refresh();
		
		yield return null;
		
		// クエスト選択ボタン
		WorldEventListAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ワールドマップ一覧（ダンジョン）
	/// </summary>
	public IEnumerator Dungeon()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		GameCore.instance.Refresh();
		
		yield return null;
		
		// クエスト選択ボタン
		DungeonListAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		// チュートリアル
		if (UserModel.myUser.tutorialPoint == 4) {
			TutorialGuideAction.Create(GameCore.instance.Main, 100);
		}
		
		yield return null;
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		yield return null;
		
		// The release window is opened after the fade-in, over the visible screen.
		if (GameWorld.isFirstClear) {
			ReleaseWorldWindowAction.Create(GameCore.instance.Main, 100);
		}
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ヘルパー編成
	/// </summary>
	/// <returns>The helper.</returns>
	public IEnumerator Helper()
	{
		GameCore.instance.ActiveClick(false);
		
		// Tutorial step 5 uses the fixed helper data in GameTutorial.annachan. Otherwise the
		// server is asked only when no helpers are cached yet.
		if (UserModel.myUser.tutorialPoint == 5) {
			JsonObject json = new JsonObject(GameTutorial.annachan);
			GameUnitModel.SetHelper(json.GetObject("user_unit_temp"));
			
		} else if (GameUnitModel.GetHelpers().Count < 1) {
			
			GameApi api = new GameApi();
			api.AddParam("scene", "battle/helpers");
			api.AddParam("game_key", GameValue.gameKey);
			
			StartCoroutine(api.Execute());
			
			GameCore.instance.ActiveNowLoad(true, "通信中...");
			while (!api.isDone) {
				yield return null;
			}
			
			GameCore.instance.ActiveNowLoad(false, "通信中...");
			
			// A transport error is not handled separately; an empty JsonObject goes through the
			// same status check.
			JsonObject json = (!api.isError) ? new JsonObject(api.result) : new JsonObject();
			
			// Status is checked before maintenance, so a reply with a false status and maintenance
			// set goes to retry.
			if (!json.GetBool("status")) {
				RertyError(GameRetry.RetryStatus.WorldHelper, 0);
				yield break;
			}
			
			// メンテナンス
			if (json.GetBool("maintenance")) {
				MaintenaceError(0);
				yield break;
			}
			
			yield return null;
			
			GameUnitModel.SetHelper(json.GetObject("user_unit_temp"));
		}
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		GameCore.instance.Refresh();
		yield return null;
		
		HelperListAction.Create(GameCore.instance.Main, 1);
		
		// SettingScroll runs only after the list update coroutine has finished.
		yield return StartCoroutine(HelperListAction.instance.UpdateListAsync());
		HelperListAction.instance.SettingScroll();
		
		if (UserModel.myUser.tutorialPoint == 5) {
			TutorialGuideAction.Create(GameCore.instance.Main, 100);
		}
		
		yield return null;
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// ダンジョン決定確認
	/// </summary>
	public IEnumerator DungeonConfirm()
	{
		GameCore.instance.ActiveClick(false);
		
		MasterQuestModel masterQuest = MasterQuestModel.Find(x => x.id == GameValue.selectQuest);
		
		GameObject main = DungeonConfirmAction.Create(GameCore.instance.Main, 220);
		// The new window is hidden for its first frame and shown on the next.
		main.SetActive(false);
		yield return null;
		main.SetActive(true);
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// パーティが保存されていない場合
	/// </summary>
	public IEnumerator WarningNonParty()
	{
		GameCore.instance.ActiveClick(false);
		
		GameObject main = WarningAction.Create(GameCore.instance.Main, 30000);
		// The warning window is switched to its no-party content right after creation.
		main.GetComponent<WarningAction>().UpdateNonParty();
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// スタート
	/// </summary>
	public IEnumerator Execute()
	{
		GameCore.instance.ActiveClick(false);
		
		GameBattle.Refresh();
		
		// Tutorial step 6 replaces the helpers with the fixed tutorial helper and selects index 0
		// for the lookup below.
		if (UserModel.myUser.tutorialPoint == 6) {
			JsonObject tutorialJson = new JsonObject(GameTutorial.annachan);
			GameUnitModel.SetHelper(tutorialJson.GetObject("user_unit_temp"));
			GameValue.selectHelper = 0;
		}
		
		GameApi api = new GameApi();
		api.AddParam("scene", "dungeon/begin");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("master_dungeon_id", GameValue.selectDungeon);
		// A negative selectHelper sends -1 for no helper. Otherwise the helper at that index
		// supplies its id; for example, selectHelper 2 sends the third helper's id.
		api.AddParam("user_unit_temp_id", (GameValue.selectHelper >= 0) ? GameUnitModel.GetHelpers()[GameValue.selectHelper].id : -1);
		api.AddParam("party_number", GameValue.selectParty);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone) {
			yield return null;
		}
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		JsonObject json = (!api.isError) ? new JsonObject(api.result) : new JsonObject();
		
		if (!json.GetBool("status")) {
			// Both failures retry with the WorldExecute status. On success the user data is
			// applied one frame later, and the dungeon lobby starts through GameCore.instance.
			RertyError(GameRetry.RetryStatus.WorldExecute, 0);
			yield break;
		}
		
		// メンテナンス
		if (json.GetBool("maintenance")) {
			MaintenaceError(0);
			yield break;
		}
		
		// 全体精算
		yield return null;
		GameValue.SetDataForUser(json);
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
	}
}
