/*
 * Builds and animates the dungeon result screen from a server JSON string. Create replaces any
 * previous instance, parses the data in Init and fills the rank, stone counts and up to four
 * reward slots in UpdateUI. The static masterDungeon must be set beforehand because UpdateUI and
 * UpdateBg read it. Reward icons and the continue button start hidden, and Play reveals them one
 * by one on timed coroutines that check the same reward lists. Pressing the button runs Action,
 * which chooses the next screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonResultAction : CommonAction
{
	/// <summary>
	/// Most recent result screen; Create passes it to DestroyImmediate before replacing it.
	/// </summary>
	public static DungeonResultAction instance = null;

	public static GameObject Create(GameObject parent, int depth, string data)
	{//ダンジョンリザルト
		GameObject.DestroyImmediate(instance);

		GameObject go = GameView.CreatePanel("Dungeon/Result", parent, depth);
		instance = go.AddComponent<DungeonResultAction> ();

		// Init must come before UpdateUI, since every property UpdateUI reads comes from the
		// parsed json.
		go.GetComponent<DungeonResultAction> ().Init (data);
		go.GetComponent<DungeonResultAction> ().UpdateUI ();

		return go;
	}

	/// <summary>
	/// Must be set by the caller before Create. It supplies the dungeon id, campaign state and
	/// background atlas.
	/// </summary>
	public static MasterDungeonModel masterDungeon;

	private JsonObject json;

	public void Init(string data)
	{
		// Keeps the main content panel one depth above this screen's own panel, whatever depth
		// Create assigned.
		MainPanel.GetComponent<UIPanel> ().depth = base.gameObject.GetComponent<UIPanel> ().depth + 1;

		this.json = new JsonObject (data);

		// Publishes the first-clear flag globally as soon as the data is parsed, before any UI is
		// drawn.
		GameWorld.isFirstClear = firstClear;
	}

	private bool clearRankS {
		get {
			return this.json.GetBool ("s_clear_flag");
		}
	}
	private bool clearRankA {
		get {
			return this.json.GetBool ("a_clear_flag");
		}
	}

	private bool firstClear {
		get {
			return this.json.GetBool ("first_clear_flag");
		}
	}
	private bool firstClearS {
		get {
			return this.json.GetBool ("s_clear_reward_first");
		}
	}

	private int addStoneNormal {
		get {
			return this.json.GetInt ("normal_add_stone");
		}
	}
	private int addStoneBoss {
		get {
			return this.json.GetInt ("boss_add_stone");
		}
	}
	private int addStoneFirstClear {
		get {
			return this.json.GetInt ("first_clear_stone");
		}
	}
	/// <summary>
	/// Sum shown in the total row, e.g. 10 normal + 5 boss + 20 first-clear gives 35.
	/// </summary>
	private int addTotalStone {
		get {
			return addStoneNormal + addStoneBoss + addStoneFirstClear;
		}
	}

	private GameRewardModel firstClearReward;
	private GameRewardModel treasureReward;
	private GameRewardModel bonusReward;
	private GameRewardModel rankSReward;

	public void UpdateUI()
	{
		//ランク
		GameObject s1 = MainPanel.FindChild ("Selection1");
		// S wins over A; with neither flag set the rank falls back to B.
		GameView.UpdateAllSprite (s1.FindChild ("Rank"), clearRankS ? "rank_s" : (clearRankA ? "rank_a" : "rank_b"));
		//魔法石
		GameObject s2 = MainPanel.FindChild ("Selection2");
		s2.FindChild ("Selection1/Result").GetComponent<UILabel> ().text = addStoneNormal + " 枚";
		s2.FindChild ("Selection1/Result").GetComponent<UILabel> ().applyGradient = clearRankS;
		s2.FindChild ("Selection1/Bonus").SetActive (clearRankS);
		// The triple-rate campaign takes priority over the double-rate one; with neither set the
		// text is empty.
		s2.FindChild ("Selection1/BonusAdd").GetComponent<UILabel> ().text = masterDungeon.masterWorld.coinThreeRateCampaign != null ? "魔金貨キャンペーン ×3" : (masterDungeon.masterWorld.coinRateCampaign != null ? "魔金貨キャンペーン ×2" : string.Empty);
		// Without an S rank the bonus badge is hidden, and the campaign text is repositioned to y
		// 1.07.
		if (!clearRankS)
			s2.FindChild ("Selection1/BonusAdd").SetPositionY (1.07f);
		s2.FindChild ("Selection2/Result").GetComponent<UILabel> ().text = addStoneBoss + " 枚";
		s2.FindChild ("Selection2/Result").GetComponent<UILabel> ().applyGradient = clearRankS;
		s2.FindChild ("Selection2/Bonus").SetActive (clearRankS);
		s2.FindChild ("Selection2/BonusAdd").GetComponent<UILabel> ().text = masterDungeon.masterWorld.coinThreeRateCampaign != null ? "魔金貨キャンペーン ×3" : (masterDungeon.masterWorld.coinRateCampaign != null ? "魔金貨キャンペーン ×2" : string.Empty);
		if (!clearRankS)
			s2.FindChild ("Selection2/BonusAdd").SetPositionY (1.07f);
		s2.FindChild ("Selection3/Result").GetComponent<UILabel> ().text = addStoneFirstClear + " 枚";
		// The first-clear and total rows ignore rank: first-clear is never highlighted or badged,
		// and the total always uses the gradient.
		s2.FindChild ("Selection3/Result").GetComponent<UILabel> ().applyGradient = false;
		s2.FindChild ("Selection3/Bonus").SetActive (false);
		s2.FindChild ("Selection4/Result").GetComponent<UILabel> ().text = addTotalStone + " 枚";
		s2.FindChild ("Selection4/Result").GetComponent<UILabel> ().applyGradient = true;
		s2.FindChild ("Selection4/Bonus").SetActive (false);
		//トレジャー
		GameObject s3 = MainPanel.FindChild ("Selection3");
		// Collects each reward model built below. Only the first entry of each reward list is
		// shown, except treasure_reward, whose second entry fills the Add slot.
		List<GameRewardModel> rewardGroup = new List<GameRewardModel> ();

		List<object> firstClearRewardList = this.json.GetList ("first_clear_reward");
		// Three states. A reward exists: its icon is prepared but hidden until Play. No reward on
		// a repeat clear: the box shows the opened sprite with the obtained label. No reward on a
		// first clear: the slot is left blank.
		if (firstClearRewardList.Count > 0) {
			JsonObject jsonFirst = new JsonObject (firstClearRewardList [0]);
			GameRewardModel first = new GameRewardModel (jsonFirst.GetInt ("type"), jsonFirst.GetInt ("id"), jsonFirst.GetInt ("value"));
			rewardGroup.Add (first);
			s3.FindChild ("First/Icon").GetComponent<UISprite>().spriteName = first.spriteName;
			s3.FindChild ("First/Icon").GetComponent<UISprite>().MakePixelPerfect();
			s3.FindChild ("First/Icon").SetActive (false);
			s3.FindChild ("Drop1").GetComponent<UILabel> ().text = first.displayNameType2;
		} else if (!this.firstClear) {
			s3.FindChild ("First/Light").SetActive (false);
			s3.FindChild ("First/Icon").SetActive (false);
			s3.FindChild ("First/Box").GetComponent<UISprite>().spriteName = "obj_f_121";
			s3.FindChild ("Drop1").GetComponent<UILabel> ().text = "取得済み";
		} else {
			s3.FindChild ("Drop1").GetComponent<UILabel> ().text = string.Empty;
			s3.FindChild ("First/Light").SetActive (false);
			s3.FindChild ("First/Icon").SetActive (false);
		}

		List<object> clearSRewardList = this.json.GetList ("s_clear_reward");
		if (clearSRewardList.Count > 0) {
			JsonObject jsonRankS = new JsonObject (clearSRewardList [0]);
			GameRewardModel rankS = new GameRewardModel (jsonRankS.GetInt ("type"), jsonRankS.GetInt ("id"), jsonRankS.GetInt ("value"));
			rewardGroup.Add (rankS);
			s3.FindChild ("RankS/Icon").GetComponent<UISprite>().spriteName = rankS.spriteName;
			s3.FindChild ("RankS/Icon").GetComponent<UISprite>().MakePixelPerfect();
			s3.FindChild ("RankS/Icon").SetActive (false);
			s3.FindChild ("Drop2").GetComponent<UILabel> ().text = rankS.displayNameType2;
		} else if (UserDungeonModel.Find (x => x.masterDungeonId == (masterDungeon.id)) != null && !UserDungeonModel.Find (x => x.masterDungeonId == (masterDungeon.id)).isClearS) {
			s3.FindChild ("RankS/Light").SetActive (false);
			s3.FindChild ("RankS/Icon").SetActive (false);
			s3.FindChild ("Drop2").GetComponent<UILabel> ().text = "未取得";
		} else if (!this.firstClearS) {
			s3.FindChild ("RankS/Light").SetActive (false);
			s3.FindChild ("RankS/Icon").SetActive (false);
			s3.FindChild ("RankS/Box").GetComponent<UISprite>().spriteName = "obj_f_121";
			s3.FindChild ("Drop2").GetComponent<UILabel> ().text = "取得済み";
		} else {
			s3.FindChild ("Drop2").GetComponent<UILabel> ().text = string.Empty;
			s3.FindChild ("RankS/Light").SetActive (false);
			s3.FindChild ("RankS/Icon").SetActive (false);
		}

		List<object> treasureRewardList = this.json.GetList ("treasure_reward");
		if (treasureRewardList.Count > 0) {
			JsonObject jsonTreasure = new JsonObject (treasureRewardList [0]);
			GameRewardModel treasure = new GameRewardModel (jsonTreasure.GetInt ("type"), jsonTreasure.GetInt ("id"), jsonTreasure.GetInt ("value"));
			rewardGroup.Add (treasure);
			s3.FindChild ("Normal/Icon").GetComponent<UISprite>().spriteName = treasure.spriteName;
			s3.FindChild ("Normal/Icon").GetComponent<UISprite>().MakePixelPerfect();
			s3.FindChild ("Normal/Icon").SetActive (false);
			s3.FindChild ("Drop3").GetComponent<UILabel> ().text = treasure.displayNameType2;
		} else {
			s3.FindChild ("Drop3").GetComponent<UILabel> ().text = string.Empty;
			s3.FindChild ("Normal/Light").SetActive (false);
			s3.FindChild ("Normal/Icon").SetActive (false);
		}

		// A second treasure entry fills the Add slot; entries beyond the second are not displayed.
		if (treasureRewardList.Count > 1) {
			JsonObject jsonBonus = new JsonObject (treasureRewardList [1]);
			GameRewardModel bonus = new GameRewardModel (jsonBonus.GetInt ("type"), jsonBonus.GetInt ("id"), jsonBonus.GetInt ("value"));
			rewardGroup.Add (bonus);
			s3.FindChild ("Add/Icon").GetComponent<UISprite>().spriteName = bonus.spriteName;
			s3.FindChild ("Add/Icon").GetComponent<UISprite>().MakePixelPerfect();
			s3.FindChild ("Add/Icon").SetActive (false);
			s3.FindChild ("Drop4").GetComponent<UILabel> ().text = bonus.displayNameType2;
		} else {
			s3.FindChild ("Drop4").GetComponent<UILabel> ().text = string.Empty;
			s3.FindChild ("Add/Light").SetActive (false);
			s3.FindChild ("Add/Icon").SetActive (false);
		}

		// The button is wired now but stays hidden until ButtonShow enables it after the reveals.
		GameView.UpdateButtonAction(MainPanel.FindChild("Button"), Action, GameView.ButtonType.NO);
		MainPanel.FindChild("Button").SetActive(false);

		UpdateBg();
	}

	/// <summary>
	/// Reveals slots in the same order and under the same list checks as UpdateUI. Timing starts at
	/// 1 second and adds 0.5 per revealed slot. With all four rewards the slots open at 1.0, 1.5,
	/// 2.0 and 2.5 s and the button appears at 3.0 s; with none, the button appears at 1.0 s.
	/// </summary>
	public void Play()
	{
		GameObject treasures = MainPanel.FindChild("Selection3");
		List<object> firstClearRewardList = this.json.GetList ("first_clear_reward");
		float time = 1.0f;
		if(firstClearRewardList.Count>0){
			StartCoroutine(TreasureAnim(treasures.FindChild("First"), time));
			time += 0.5f;
		}
		List<object> clearSRewardList = this.json.GetList ("s_clear_reward");
		if(clearSRewardList.Count>0){
			StartCoroutine(TreasureAnim(treasures.FindChild("RankS"), time));
			time += 0.5f;
		}
		List<object> treasureRewardList = this.json.GetList ("treasure_reward");
		if(treasureRewardList.Count>0){
			StartCoroutine(TreasureAnim(treasures.FindChild("Normal"), time));
			time += 0.5f;
		}
		if(treasureRewardList.Count>1){
			StartCoroutine(TreasureAnim(treasures.FindChild("Add"), time));
			time += 0.5f;
		}
		StartCoroutine(ButtonShow(time));
	}

	private IEnumerator TreasureAnim(GameObject treasure, float time)
	{
		// A zero or negative delay reveals at once, without waiting a frame.
		if(time>0.0f)
			yield return new WaitForSeconds (time);
		GameCore.instance.PlaySE(5);
		// Swaps the closed box for the opened sprite and shows the glow, icon and light that
		// UpdateUI left off.
		treasure.FindChild("Box").GetComponent<UISprite>().spriteName = "obj_f_121";
		treasure.FindChild("BoxLight").SetActive(true);
		treasure.FindChild("Icon").SetActive(true);
		treasure.FindChild("Light").SetActive(true);
	}

	private IEnumerator ButtonShow(float time)
	{
		yield return new WaitForSeconds (time);
		MainPanel.FindChild ("Button").SetActive (true);
	}

	public void UpdateBg()
	{
		// The background comes from the dungeon's own atlas and always uses its sprite named main.
		base.gameObject.FindChild("Bg").GetComponent<UISprite>().atlas = masterDungeon.bgAtlas;
		base.gameObject.FindChild("Bg").GetComponent<UISprite>().spriteName = "main";
	}

	public void Action()
	{
		// When tutorialPoint is 10, the tutorial home transition replaces all other navigation.
		if (tutorialPoint == 10) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromTutorial ());
			return;
		}
		try{
			// The normal path shows the tips window; if that call throws, the catch block picks
			// the next screen instead.
			InfoTipsWindowAction.CreateForWin(GameCore.instance.Main, 500, InfoTipsWindowAction.temp);
		}catch(System.Exception e_){
			// Takes the first helper unit, if any. A real user who is not yet a friend leads to
			// the friend controller's Battle flow; anything else leads to the dungeon route.
			GameBattle.Unit u = GameBattle.GetUnitByHelper().Find(x=>true);
			if(u!=null&&u.userId>0&&!UserFriendModel.CheckFriend(u.userId))
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Battle(u.userId));
			else
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
		}
	}
}
