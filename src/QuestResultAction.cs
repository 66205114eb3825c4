/*
 * Plays the results screen shown after a quest: gained user, unit and job experience, rank and
 * level changes, dropped items and newly obtained units. Create (or CreateForDebug) builds the
 * panel, then Init snapshots the pre-reward values and UpdateUI draws them. Play runs three
 * coroutines at once that move those snapshot values toward the rewards one frame at a time and
 * redraw the labels. The Button handler applies the server result, then switches to the item and
 * unit pages, and Button2 leaves for the home, dungeon end or lobby screen. The fields named
 * "before" start as the pre-reward values and hold the animated values as the count-up runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class QuestResultAction : CommonAction
{
	/// <summary>
	/// Server response parsed in Init; holds the add_* amounts, optional user_unit and user_job
	/// data, and the add_user_unit_id list.
	/// </summary>
	private JsonObject result;
	private bool isDebug;

	// 計算用変数
	private int beforeUserRank;
	/// <summary>
	/// Experience needed for the next rank at the displayed rank; ExecuteExp sets it to -1 when the
	/// level table has no next entry, which ends rank-ups.
	/// </summary>
	private int beforeUserNeed;
	private int beforeUserExp;
	/// <summary>
	/// Remaining amounts still to be counted up; the Execute coroutines write their remaining
	/// totals back here so UpdateGetExp shows them shrinking.
	/// </summary>
	private int addExp;
	private int addUnitExp;
	private int addJobExp;
	private bool isPlayExp;
	private bool isPlayUnitExp;
	private bool isPlayUnitJobExp;

	/// <summary>
	/// Drop list read by UpdateDropItem, as comma- or underscore-separated entries; "0:0" entries
	/// are skipped.
	/// </summary>
	private string items = string.Empty;
	private string units = string.Empty;

	/// <summary>
	/// Lookup cache used by GetCache, keyed by parent name joined with the child path.
	/// </summary>
	private Dictionary<string, GameObject> cacheObject = new Dictionary<string, GameObject>();

	public static QuestResultAction instance = null;
	/// <summary>
	/// Destroys the previously registered component, then builds a new panel. Init must run before
	/// UpdateUI because UpdateUI reads the snapshot and reward fields that Init fills.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, string json)
	{
		DestroyImmediate(QuestResultAction.instance);
		GameObject result = GameView.CreatePanel("Battle/Result", parent, depth);
		QuestResultAction.instance = result.AddComponent<QuestResultAction>();
		result.GetComponent<QuestResultAction>().Init(json);
		result.GetComponent<QuestResultAction>().UpdateUI();
		return result;
	}

	/// <summary>
	/// Same build order as Create, but InitForDebug supplies a fixed response and fixed drops
	/// instead of a server result.
	/// </summary>
	public static GameObject CreateForDebug(GameObject parent, int depth)
	{
		DestroyImmediate(QuestResultAction.instance);
		GameObject result = GameView.CreatePanel("Battle/Result", parent, depth);
		QuestResultAction.instance = result.AddComponent<QuestResultAction>();
		result.GetComponent<QuestResultAction>().InitForDebug();
		result.GetComponent<QuestResultAction>().UpdateUI();
		return result;
	}

	/// <summary>
	/// Each Selection property searches MainPanel again on every access; nothing is cached.
	/// </summary>
	private GameObject Selection1
	{
		get { return CustomGameObject.FindChild(this.MainPanel, "Selection1"); }
	}

	private GameObject Selection2
	{
		get { return CustomGameObject.FindChild(this.MainPanel, "Selection2"); }
	}

	private GameObject Selection3
	{
		get { return CustomGameObject.FindChild(this.MainPanel, "Selection3"); }
	}

	private GameObject Selection4
	{
		get { return CustomGameObject.FindChild(this.MainPanel, "Selection4"); }
	}

	private GameObject Selection5
	{
		get { return CustomGameObject.FindChild(this.MainPanel, "Selection5"); }
	}

	private MasterDungeonModel masterDungeon
	{
		get
		{
			return GameBattle.masterDungeon;
		}
	}

	public void InitForDebug()
	{
		// Fixed response with user, unit and job experience amounts and an empty add_user_unit_id
		// list, so the drop-unit page stays at its "None" state.
		this.result = new JsonObject("{\"add_user_exp\": 1000,\"add_unit_exp\": 1000,\"add_user_unit_id\": [],\"add_job_exp\": 222,\"add_money\": 0,\"add_rank_point\": 0,\"add_medal\": 0,\"info_tips\": {\"id\": 1,\"title\": \"ヘルプを見てみよう\",\"detail\": \"わからないことがあったらメニューのヘルプを見てみよう！\",\"type\": 1,\"status\": 1,\"update\": \"2016-02-14 12:46:27\",\"create\": \"0000-00-00 00:00:00\"},\"user_arena_battle_rank\": {\"id\": 2,\"user_id\": 58,\"rank\": 2,\"now_point\": 100,\"max_point\": 100,\"now_medal\": 7,\"now_bp\": 4,\"battle_type\": 0,\"battle_id\": 0,\"battle_lastdate\": \"2016-02-26 21:15:45\",\"first_stone_flg\": 1,\"status\": 1,\"create\": \"2016-02-18 12:29:51\",\"update\": \"2016-03-03 10:55:49\"},\"user_dungeon_action\": {\"id\": 4,\"user_id\": 58,\"master_dungeon_id\": 1011,\"user_unit_temp_id\": 0,\"party_number\": 1,\"continue_count\": 0,\"quest_clear_count\": 1,\"enemy_count\": 3,\"turn\": 4,\"use_items\": \"\",\"user_exp_rate\": 0,\"unit_exp_rate\": 0,\"job_exp_rate\": 0,\"money_rate\": 0,\"event_rate\": 0,\"status\": 1,\"create\": \"2016-02-18 12:19:01\",\"update\": \"2016-02-18 12:19:01\"},\"user_arena_action\": {\"id\": 18,\"user_id\": 58,\"type\": 0,\"mode\": 0,\"token\": \"0\",\"party_number\": 0,\"troops\": \"\",\"items\": \"\",\"units\": \"\",\"moneys\": \"\",\"status\": 1,\"create\": \"2016-02-24 22:00:37\",\"update\": \"2016-02-26 21:19:43\"},\"user_status\": {\"id\": 58,\"user_id\": 58,\"name\": \"\t\tテストユーザー\",\"game_money\": 1596,\"game_point\": 0,\"now_ap\": 0,\"level\": 18,\"exp\": 561,\"free_stone\": 1844,\"pay_stone\": 0,\"is_limit_break\": 1,\"last_ap_heal\": \"2000-01-01 00:00:00\",\"tutorial\": 1,\"status\": 1,\"create\": \"2016-02-18 12:18:38\",\"update\": \"2016-03-03 10:55:49\"},\"user_quest_action\": {\"id\": 3,\"user_id\": 58,\"master_quest_id\": 0,\"token\": \"0\",\"party_number\": 0,\"troops\": \"\",\"items\": \"\",\"units\": \"\",\"moneys\": \"\",\"status\": 1,\"create\": \"2016-02-18 12:24:55\",\"update\": \"2016-02-18 12:24:55\"},\"status\": true,\"maintenance\": false,\"now_date\": \"2016/03/03 10:55:49\",\"r_code\": \"BxbM\",\"login_num\": -1}");
		this.items = "5100:5,5100:3,5100:1";

		// GameBattle.units is replaced by an empty list; the three units below go only into the
		// local list for the snapshot. This needs at least six owned units, because index 5 is
		// read.
		GameBattle.units = new List<GameBattle.Unit>();
		List<GameBattle.Unit> unitList = new List<GameBattle.Unit>();
		unitList.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[0], 1, true));
		unitList.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[1], 2, true));
		unitList.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[5], 3, true));

		// Only the first four units get a snapshot, matching the four Unit slots on screen.
		for (int i = 0; i < 4; ++i)
		{
			if (unitList.Count <= i)
				continue;

			GameBattle.Unit unit = unitList[i];
			UserUnitModel unitModel = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });
			unit.unitBeforeLv = unitModel.lv;
			unit.unitBeforeExp = unitModel.exp;
			unit.jobBeforeExp = unitModel.nowUserJob.exp;
			unit.jobBeforeLv = unitModel.nowUserJob.level;
		}

		this.beforeUserRank = UserModel.myUser.level;
		this.beforeUserNeed = UserModel.myUser.needExp;
		this.beforeUserExp = UserModel.myUser.exp;

		this.addExp = this.result.GetInt("add_user_exp");
		this.addUnitExp = this.result.GetInt("add_unit_exp");
		this.addJobExp = this.result.GetInt("add_job_exp");

		// Puts MainPanel one depth above this panel and the scroll panel two above, so the
		// scrolling item list draws over the main panel.
		this.MainPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
		CustomGameObject.FindChild(this.Selection5, "ScrollPanel").GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 2;

		this.isDebug = true;
	}

	/// <summary>
	/// Snapshots happen before UserUnitModel.Set and UserJobModel.Set at the end. Running the Sets
	/// first would make the "before" values equal the rewarded ones, and nothing would be left to
	/// animate.
	/// </summary>
	public void Init(string result)
	{
		this.MainPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
		CustomGameObject.FindChild(this.Selection5, "ScrollPanel").GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 2;

		this.isDebug = false;
		this.result = new JsonObject(result);
		this.items = UserModel.myUser.questItems;
		this.units = UserModel.myUser.questUnits;

		// Each unit's current level and experience for both the unit and its job are copied into
		// the battle unit as the animation start point.
		List<GameBattle.Unit> unitList = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; ++i)
		{
			if (unitList.Count <= i)
				continue;

			GameBattle.Unit unit = unitList[i];
			UserUnitModel unitModel = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });
			unit.unitBeforeLv = unitModel.lv;
			unit.unitBeforeExp = unitModel.exp;
			unit.jobBeforeExp = unitModel.nowUserJob.exp;
			unit.jobBeforeLv = unitModel.nowUserJob.level;
		}

		// User rank, needed and current experience come from the local user before the result is
		// applied by SetDataForUser in Action_1.
		this.beforeUserRank = UserModel.myUser.level;
		this.beforeUserNeed = UserModel.myUser.needExp;
		this.beforeUserExp = UserModel.myUser.exp;


		GameBattle.masterDungeon.PlayBGM();

		// A missing key gives whatever GetInt returns by default; with zero the matching Execute
		// loop never runs.
		this.addExp = this.result.GetInt("add_user_exp");
		this.addUnitExp = this.result.GetInt("add_unit_exp");
		this.addJobExp = this.result.GetInt("add_job_exp");

		// もしかしたらレベルアップしちゃったユニットとかがあるかもしれないので
		if (this.result.GetObject("user_unit") != null)
			UserUnitModel.Set(this.result.GetObject("user_unit"));
		if (this.result.GetObject("user_job") != null)
			UserJobModel.Set(this.result.GetObject("user_job"));
	}

	/**	イベント登録	*/
	public void UpdateUI()
	{
		// Button starts Action1 and Button2 starts Action2; the third argument is passed through
		// to GameView.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel, "Button"), this.Action1, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel, "Button2"), this.Action2, 1);
		UpdateRank();
		UpdateGetExp();
		UpdateDropItem();

		// Slots 1 to 4 are filled by party position; a slot with no unit is hidden.
		UpdateUnitInfo(1);
		UpdateUnitInfo(2);
		UpdateUnitInfo(3);
		UpdateUnitInfo(4);

		this.UpdateBg();

		// ノーマルはじめ
		CustomGameObject.FindChild(MainPanel, "Button").SetActive(true);
	}

	/**	背景	*/
	public void UpdateBg()
	{
		// デバッグはスルー
		if (this.isDebug)
			return;

		// Takes the background atlas from the dungeon just played and shows its "main" sprite; the
		// debug path leaves the background as built.
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = this.masterDungeon.bgAtlas;
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}

	/**	リザルトプレイヤー	*/
	private void UpdateRank()
	{
		// When the displayed rank matches the user's level, only that number is shown. Otherwise
		// the user's level is shown, then the displayed rank in yellow through NGUI color markup.
		if (this.beforeUserRank == UserModel.myUser.level)
			CustomGameObject.FindChild(this.Selection1, "Rank").GetComponent<UILabel>().text = this.beforeUserRank.ToString();
		else
			CustomGameObject.FindChild(this.Selection1, "Rank").GetComponent<UILabel>().text = UserModel.myUser.level + "→[FFFF00]" + this.beforeUserRank + "[-]";

		// Remaining experience label, e.g. needed 100 and current 60 gives "あと40"; the slider is
		// filled 60 of 100.
		CustomGameObject.FindChild(this.Selection1, "Exp").GetComponent<UILabel>().text = "あと" + (this.beforeUserNeed - this.beforeUserExp);
		GameView.UpdateSlider(CustomGameObject.FindChild(this.Selection1, "ExpBase"), this.beforeUserExp, this.beforeUserNeed);

		MasterLevelModel nowLevelStatus = MasterLevelModel.GetNowLevelStatus(UserModel.myUser.level);
		MasterLevelModel beforeLevelStatus = MasterLevelModel.GetNowLevelStatus(this.beforeUserRank);

		// A line is added for each limit (units, items, friends) that is higher at the displayed
		// rank than at the user's current level; with no such limit the Detail label becomes
		// empty.
		List<string> texts = new List<string>();
		if (nowLevelStatus.unit_count < beforeLevelStatus.unit_count)
			texts.Add("-最大ユニット所持数が [FFFF00]" + beforeLevelStatus.unit_count + "[-] になりました-");
		if (nowLevelStatus.item_count < beforeLevelStatus.item_count)
			texts.Add("-最大道具所持数が [FFFF00]" + beforeLevelStatus.item_count + "[-] になりました-");
		if (nowLevelStatus.friend_count < beforeLevelStatus.friend_count)
			texts.Add("-最大フレンド数が [FFFF00]" + beforeLevelStatus.friend_count + "[-] になりました-");

		CustomGameObject.FindChild(this.Selection1, "Detail").GetComponent<UILabel>().text = string.Join("\n", texts.ToArray());
	}


	/**	獲得したEXP情報	*/
	private void UpdateGetExp()
	{
		// Selection1, Selection2 and Selection3 show the remaining user, unit and job experience;
		// these drop to 0 as the coroutines run.
		CustomGameObject.FindChild(this.Selection1, "Value").GetComponent<UILabel>().text = this.addExp.ToString();
		CustomGameObject.FindChild(this.Selection2, "Value").GetComponent<UILabel>().text = this.addUnitExp.ToString();
		CustomGameObject.FindChild(this.Selection3, "Value").GetComponent<UILabel>().text = this.addJobExp.ToString();
	}

	/**	獲得したユニット情報	*/
	private void UpdateUnitInfo(int index)
	{
		GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(this.MainPanel, "Selection3"), "Unit" + index);
		// Slot numbers match partyMember, not list order, so a party with gaps still lands each
		// unit in its own slot.
		GameBattle.Unit unit = GameBattle.GetUnitByPlayers().Find((GameBattle.Unit x) => { return x.partyMember == index; });
		if (unit == null)
		{
			obj.SetActive(false);
			return;
		}

		// Shows the unit's full-body sprite from its atlas; MakePixelPerfect resizes the widget to
		// the sprite's native size.
		CustomGameObject.FindChild(obj, "Unit").GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		CustomGameObject.FindChild(obj, "Unit").GetComponent<UISprite>().spriteName = "full_" + unit.unitImageId;
		CustomGameObject.FindChild(obj, "Unit").GetComponent<UISprite>().MakePixelPerfect();


		UpdateUnitForUnit(unit);
		UpdateUnitForJob(unit);
	}

	/// <summary>
	/// Returns a cached child or searches for it and stores the result. A stored entry that
	/// compares equal to null, such as a destroyed object, is searched again.
	/// </summary>
	private GameObject GetCache(GameObject parent, string path)
	{
		GameObject obj =
			this.cacheObject.ContainsKey(parent.name + path) ?
				this.cacheObject[parent.name + path] :
				null;

		if (obj == null)
		{
			obj = CustomGameObject.FindChild(parent, path);
			this.cacheObject[parent.name + path] = obj;
		}

		return obj;
	}

	/**	ユニットの計算とか(共通)	*/
	private void UpdateUnitForUnit(GameBattle.Unit unit)
	{
		// Draws the unit's level and experience from the animated "before" values; ExecuteUnitExp
		// calls this after every step.
		GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(this.MainPanel, "Selection3"), "Unit" + unit.partyMember);
		UserUnitModel userUnit = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });

		// When unitLv differs from the displayed level, the label shows unitLv then the displayed
		// level in yellow; the label is only written when the text actually changes.
		if (unit.unitLv != unit.unitBeforeLv)
		{
			string text = "Lv." + unit.unitLv + "→[FFFF00]" + unit.unitBeforeLv + "[-]";
			string oldText = CustomGameObject.FindChild(obj, "Lv").GetComponent<UILabel>().text;
			if (text != oldText)
				CustomGameObject.FindChild(obj, "Lv").GetComponent<UILabel>().text = text;
		}
		else
		{
			string text = "Lv." + unit.unitBeforeLv + String.Empty;
			string oldText = CustomGameObject.FindChild(obj, "Lv").GetComponent<UILabel>().text;
			if (text != oldText)
				CustomGameObject.FindChild(obj, "Lv").GetComponent<UILabel>().text = text;
		}



		// The next level entry is matched by displayed level plus one and the unit's rarity.
		// Without one, or once the unit's maxLv is reached, the max-level text and an empty 0 of 1
		// slider are shown.
		MasterLevelUnitModel nextLv = MasterLevelUnitModel.Find((MasterLevelUnitModel x) => { return x.level == unit.unitBeforeLv + 1 && x.rare == userUnit.rare; });
		if (nextLv != null && userUnit.maxLv > unit.unitBeforeLv)
		{
			// E.g. next level needs 50 and the displayed experience is 20, giving "あと30" and a
			// slider at 20 of 50.
			CustomGameObject.FindChild(obj, "Exp").GetComponent<UILabel>().text = "あと" + (nextLv.needExp - unit.unitBeforeExp) + String.Empty;
			GameView.UpdateSlider(CustomGameObject.FindChild(obj, "ExpBase"), unit.unitBeforeExp, nextLv.needExp);
		}
		else
		{
			CustomGameObject.FindChild(obj, "Exp").GetComponent<UILabel>().text = "最大Lvです";
			GameView.UpdateSlider(CustomGameObject.FindChild(obj, "ExpBase"), 0, 1);

		}
	}

	/**	ユニットの計算とか(クラス)	*/
	private void UpdateUnitForJob(GameBattle.Unit unit)
	{
		// Job version of UpdateUnitForUnit, redrawn by ExecuteUnitJobExp after every step.
		GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(this.MainPanel, "Selection3"), "Unit" + unit.partyMember);
		UserUnitModel userUnit = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });

		// Compares the stored job level to the displayed one; when they are equal the LearnSkill
		// label is also cleared.
		if (userUnit.nowUserJob.level != unit.jobBeforeLv)
		{
			string text = "熟練度." + userUnit.nowUserJob.level + "→[FFFF00]" + unit.jobBeforeLv + "[-]";
			string oldText = CustomGameObject.FindChild(obj, "JobLv").GetComponent<UILabel>().text;
			if (text != oldText)
				CustomGameObject.FindChild(obj, "JobLv").GetComponent<UILabel>().text = "熟練度." + userUnit.nowUserJob.level + "→[FFFF00]" + unit.jobBeforeLv + "[-]";
		}
		else
		{
			CustomGameObject.FindChild(obj, "JobLv").GetComponent<UILabel>().text = "熟練度." + unit.jobBeforeLv;
			CustomGameObject.FindChild(obj, "LearnSkill").GetComponent<UILabel>().text = string.Empty;
		}

		// The next job level is matched by the main job's rarity, and the cap comes from the
		// current master job's maxLevel.
		MasterLevelJobModel nextLv = MasterLevelJobModel.Find((MasterLevelJobModel x) => { return x.level == unit.jobBeforeLv + 1 && x.rare == userUnit.mainJob.rare; });
		if (nextLv != null && userUnit.nowMasterJob.maxLevel > unit.jobBeforeLv)
		{
			CustomGameObject.FindChild(obj, "JobExp").GetComponent<UILabel>().text = "あと" + (nextLv.needExp - unit.jobBeforeExp) + String.Empty;
		}
		else
		{
			CustomGameObject.FindChild(obj, "JobExp").GetComponent<UILabel>().text = "最大熟練度です";
		}
	}

	/**	ドロップしたアイテム情報	*/
	private void UpdateDropItem()
	{
		GameObject scr = CustomGameObject.FindChild(this.Selection5, "ScrollPanel");
		GameObject common = CustomGameObject.FindChild(scr, "Objects");

		// E.g. "5100:5,5100:3,5100:1" splits into three entries, each becoming one button with its
		// index. An empty items string splits into one empty entry, which passes this filter.
		string[] dropItems = this.items.Split(new char[] { ',', '_' });
		List<string> itemList = new List<string>();
		foreach (string item in dropItems)
		{
			if (item != "0:0")
				itemList.Add(item);
		}

		// With nothing to show, the scroll panel and its window are hidden and the ItemNone child
		// stays as it is.
		if (itemList.Count < 1)
		{
			scr.SetActive(false);
			CustomGameObject.FindChild(this.Selection5, "Window").SetActive(false);
			return;
		}

		CustomGameObject.FindChild(Selection5, "ItemNone").SetActive(false);
		for (int i = 0; i < itemList.Count; ++i)
		{
			// Every button gets a drag-scroll component pointing at the scroll view, so dragging
			// over an item scrolls the list.
			GameObject obj = ItemDropButtonAction.Generate(common, itemList[i], i);
			obj.name = "Show" + i;
			obj.AddComponent<UIDragScrollView>().scrollView = scr.GetComponent<UIScrollView>();
		}

		// The window gets the same drag-scroll link, so drags in the gaps between items also
		// scroll; EndPos is then hidden.
		CustomGameObject.FindChild(this.Selection5, "Window").AddComponent<UIDragScrollView>().scrollView = scr.GetComponent<UIScrollView>();
		CustomGameObject.FindChild(scr, "EndPos").SetActive(false);
	}

	/**	もっていないユニット情報	*/
	public void UpdateDropUnit()
	{
		// Returns early on a null or empty list, leaving the "None" child active.
		List<int> dropUnitIds = this.result.GetListToInt("add_user_unit_id");
		if (dropUnitIds == null || dropUnitIds.Count < 1)
			return;

		CustomGameObject.FindChild(this.Selection4, "None").SetActive(false);
		for (int i = 0; i < dropUnitIds.Count; ++i)
		{
			// Lays units out five per row, 110 apart across and 160 apart down. E.g. i = 6 is
			// column 1, row 1, giving x = -110 and y = -260.
			DefaultDollAction.CreateNonPartyLabel(Selection4, dropUnitIds[i], -220 + (i % 5) * 110, -100 - (i / 5) * 160);
		}
	}

	public void Action()
	{
		// Stops any count-up animation still running so it does not redraw the pages that are
		// being hidden.
		this.StopAllCoroutines();
		this.UpdateDropUnit();

		// Switches from the experience pages (1 to 3) to the unit and item pages (4 and 5), and
		// swaps Button for Button2.
		GameObject scr = CustomGameObject.FindChild(this.Selection5, "ScrollPanel");
		Selection1.SetActive(false);
		Selection2.SetActive(false);
		Selection3.SetActive(false);
		Selection4.SetActive(true);
		Selection5.SetActive(true);
		CustomGameObject.FindChild(MainPanel, "Button").SetActive(false);
		CustomGameObject.FindChild(MainPanel, "Button2").SetActive(true);

		// The scroll view is reset after Selection5 is shown, so it starts at its first position.
		// Clicks are turned back on here after Action1 turned them off.
		scr.GetComponent<UIScrollView>().ResetPosition();
		GameCore.instance.ActiveClick(true);
	}

	public void Action1()
	{
		// Input stays off until Action finishes after the server data step, so the button cannot
		// be pressed twice.
		GameCore.instance.ActiveClick(false);
		this.StartCoroutine(Action_1());
	}

	private IEnumerator Action_1()
	{
		// DungeonActionによるAPが一時停止して残りAPの計算がおかしい＆Junction呼出し前にDungeonActionのUpdateがUIを再描画する（同一オブジェクト）ので先に変数を更新してしまう。
		// The local user values are set before the junction coroutine starts.
		GameValue.SetDataForUser(result);
		// Waits for the junction coroutine to finish before changing pages.
		yield return StartCoroutine(GameData.JunctionForUser(result));
		Action();
	}

	/// <summary>
	/// The debug screen goes back to home. Otherwise, once nowSection is past sectionCount the
	/// dungeon ends, or else it returns to the lobby.
	/// </summary>
	public void Action2()
	{
		if (this.isDebug)
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		else
			// 本当はダンジョンコントローラに帰ってきた時点でどっちに行くか決める予定だったが...
			if (GameBattle.nowSection > GameBattle.sectionCount)
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
			else
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
	}

	/**	リザルト実行部	*/
	public void Play()
	{
		// The three count-ups run side by side, each one step per frame, and share the reward
		// fields and SE flags.
		StartCoroutine(ExecuteExp());
		StartCoroutine(ExecuteUnitExp());
		StartCoroutine(ExecuteUnitJobExp());
	}

	/// <summary>
	/// True while the user-experience count-up is not running; only checks isPlayExp.
	/// </summary>
	private bool isPlaySeForUnitExp { get { return this.isPlayExp == false && this.isPlayExp == false; } }
	/// <summary>
	/// True only while neither the user nor the unit count-up is running, so at most one of the
	/// three animations plays the tick sound at a time.
	/// </summary>
	private bool isPlaySeForJobExp { get { return this.isPlayUnitExp == false && this.isPlayExp == false; } }

	public IEnumerator ExecuteExp()
	{
		// Counts in steps of 11 while more than 11 remain, then by 1. E.g. 25 goes 11, 11, then 1,
		// 1, 1, which takes five frames.
		int totalExp = this.addExp;

		yield return null;

		int count = 0;
		while (totalExp > 0)
		{
			isPlayExp = true;
			int addExp = 0;
			if (totalExp > 11) addExp = 11; else addExp = 1;

			totalExp -= addExp;
			this.beforeUserExp = this.beforeUserExp + addExp;

			bool isLevelUp = false;
			// Repeats so one step can cross several ranks; each rank-up subtracts the old need and
			// loads the need for the rank after the new one. A need of -1 at the end of the table
			// stops it, and experience keeps adding up without rank-ups.
			while (this.beforeUserNeed > 0 && this.beforeUserNeed <= this.beforeUserExp)
			{
				isLevelUp = true;
				this.beforeUserRank++;

				this.beforeUserExp = this.beforeUserExp - this.beforeUserNeed;

				MasterLevelModel level = MasterLevelModel.GetNowLevelStatus(this.beforeUserRank + 1);
				this.beforeUserNeed = level != null ? level.need_exp : -1;
			}

			if (isLevelUp)
			{
				GameObject Selection1 = CustomGameObject.FindChild(MainPanel, "Selection1");
				TweenEffectAction.Play("RankUp", CustomGameObject.FindChild(Selection1, "ExpBase"));
			}

			this.addExp = totalExp;
			UpdateGetExp();
			UpdateRank();

			// The sound plays on steps 0, 3, 6 and so on.
			if (count % 3 == 0)
				GameCore.instance.PlaySE(81);
			count++;
			yield return null;
		}
		isPlayExp = false;
		yield return null;
	}

	public IEnumerator ExecuteUnitExp()
	{
		int totalExp = this.addUnitExp;

		// The same step amount is added to each of the first four units in the list every frame.
		List<GameBattle.Unit> _units = GameBattle.GetUnitByPlayers();

		int count = 0;
		yield return null;
		while (totalExp > 0)
		{
			isPlayUnitExp = true;
			int addExp = 0;
			if (totalExp > 11) addExp = 11; else addExp = 1;

			totalExp -= addExp;

			for (int i = 0; i < 4; ++i)
			{
				if (_units.Count <= i)
					continue;

				GameBattle.Unit unit = _units[i];
				UserUnitModel userUnit = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });

				unit.unitBeforeExp = unit.unitBeforeExp + addExp;

				// The next-level threshold is fetched once per step, for the displayed level plus
				// one and the unit's rarity; the loop also stops at the unit's maxLv.
				MasterLevelUnitModel level = MasterLevelUnitModel.GetLv(unit.unitBeforeLv + 1, userUnit.rare);

				bool isLevelUp = false;
				while (level != null && level.needExp <= unit.unitBeforeExp && userUnit.maxLv > unit.unitBeforeLv)
				{
					isLevelUp = true;
					unit.unitBeforeLv++;
					unit.unitBeforeExp = unit.unitBeforeExp - level.needExp;
				}

				if (isLevelUp)
				{
					GameObject Unit = CustomGameObject.FindChild(CustomGameObject.FindChild(MainPanel, "Selection3"), "Unit" + unit.partyMember);
					TweenEffectAction.Play("LevelUp", CustomGameObject.FindChild(Unit, "ExpBase"));
				}

				UpdateUnitForUnit(unit);
			}

			this.addUnitExp = totalExp;
			UpdateGetExp();

			// Sound steps are only counted while the user count-up is idle, so the step count
			// starts once it has finished.
			if (isPlaySeForUnitExp)
			{
				if (count % 3 == 0)
					GameCore.instance.PlaySE(81);
				count++;
			}
			yield return null;
		}
		isPlayUnitExp = false;
		yield return null;
	}

	public IEnumerator ExecuteUnitJobExp()
	{
		int totalExp = this.addJobExp;

		List<GameBattle.Unit> _units = GameBattle.GetUnitByPlayers();

		int count = 0;
		yield return null;
		while (totalExp > 0)
		{
			isPlayUnitJobExp = true;
			int addExp = 0;
			if (totalExp > 11) addExp = 11; else addExp = 1;

			totalExp -= addExp;

			for (int i = 0; i < 4; ++i)
			{
				if (_units.Count <= i)
					continue;

				GameBattle.Unit unit = _units[i];
				UserUnitModel userUnit = UserUnitModel.Find((UserUnitModel x) => { return x.id == unit.masterId; });

				unit.jobBeforeExp = unit.jobBeforeExp + addExp;

				// Found by the same rarity match as UpdateUnitForJob; the loop below stops at the
				// master job's maxLevel.
				MasterLevelJobModel level = MasterLevelJobModel.Find((MasterLevelJobModel x) => { return x.level == unit.jobBeforeLv + 1 && x.rare == userUnit.mainJob.rare; });

				bool isLevelUp = false;
				while (level != null && level.needExp <= unit.jobBeforeExp && userUnit.nowMasterJob.maxLevel > unit.jobBeforeLv)
				{
					isLevelUp = true;
					// The displayed job level jumps to the matched entry's level, and that entry's
					// need is subtracted.
					unit.jobBeforeLv = level.level;
					unit.jobBeforeExp = unit.jobBeforeExp - level.needExp;
				}

				if (isLevelUp)
				{
					GameObject Unit = CustomGameObject.FindChild(CustomGameObject.FindChild(MainPanel, "Selection3"), "Unit" + unit.partyMember);
					// On a job level-up, the skill for the new level is looked up and its name
					// shown with the "SkillLearn" effect on the unit's sprite.
					MasterSkillModel skill = userUnit.nowMasterJob.GetDisplayLearnSkillOne(unit.jobBeforeLv);
					TweenEffectAction.Play("LevelUp", CustomGameObject.FindChild(Unit, "JobPoint"));
					TweenEffectAction.Play("SkillLearn", CustomGameObject.FindChild(Unit, "Sprite"), skill.name + "を覚えた！");
				}

				UpdateUnitForJob(unit);
			}

			this.addJobExp = totalExp;
			UpdateGetExp();

			if (isPlaySeForJobExp)
			{
				if (count % 3 == 0)
					GameCore.instance.PlaySE(81);
				count++;
			}
			yield return null;
		}
		isPlayUnitJobExp = false;
		yield return null;
	}
}
