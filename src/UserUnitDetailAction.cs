/*
 * Builds and refreshes a detail panel for one unit, which may be a UserUnitModel or a
 * GameUnitModel. Either model is kept in an untyped field and cast to InterfaceModel by every
 * updater. Create removes the previously registered component, builds the panel, then calls Init
 * and UpdateUI in that order. Init sets panel depths, wires the tab and back buttons and selects
 * tab 1, and UpdateUI then fills every section. Four tab panels switch by swapping their depths.
 * Tabs 3 and 4 share one scroll list of reused rows under Objects, and a GameUnitModel gets no
 * action buttons, no lock handler and an empty item list.
 */
using UnityEngine;
using System.Collections.Generic;
public class UserUnitDetailAction : UnitCommonAction {
	/// <summary>
	/// Holds whichever model Init received. Every reader casts it to InterfaceModel, and the action
	/// handlers cast it to UserUnitModel, so it is null until Init runs.
	/// </summary>
	public object unit;
	/// <summary>
	/// Set from userUnitId for a GameUnitModel and from id for a UserUnitModel.
	/// </summary>
	public int userUnitId;
	/// <summary>
	/// Selected tab number, -1 until a tab action runs. Init always moves it to 1 through
	/// ActionTabButton1. UpdateUI shows the skill list only when it is 3; any other value takes the
	/// item list.
	/// </summary>
	private int selectButton = -1;
	/// <summary>
	/// Most recently created component. Create destroys this component before building a new panel.
	/// </summary>
	public static UserUnitDetailAction instance = null;
	// ゲームオブジェクトを生成
	public static GameObject Create(GameObject parent,int depth,UserUnitModel userUnit) {
		// とりあえずそのまま自身を破壊
		DestroyImmediate(instance);
		// パネルを作成
		GameObject panel = GameView.CreatePanel("Unit/Detail",parent,depth);
		// ウィンドウパネル
		instance = panel.AddComponent<UserUnitDetailAction>();
		// 設定
		panel.GetComponent<UserUnitDetailAction>().Init(userUnit);
		// 初期化
		panel.GetComponent<UserUnitDetailAction>().UpdateUI();
		// UpdateUI has to follow Init, because each updater casts the unit field, which Init has
		// just filled.
		return panel;
	}
	// ゲームオブジェクトを生成
	public static GameObject Create(GameObject parent,int depth,GameUnitModel userUnit) {
		// とりあえずそのまま自身を破壊
		DestroyImmediate(instance);
		// パネルを作成
		GameObject panel = GameView.CreatePanel("Unit/Detail",parent,depth);
		// ウィンドウパネル
		instance = panel.AddComponent<UserUnitDetailAction>();
		// 設定
		panel.GetComponent<UserUnitDetailAction>().Init(userUnit);
		// 初期化
		panel.GetComponent<UserUnitDetailAction>().UpdateUI();
		// Same steps as the UserUnitModel overload. Passing a GameUnitModel makes later exact-type
		// checks hide its user-only parts.
		return panel;
	}
	
	// ヘッダー部
	protected override GameObject Header {
		get {
			// Looked up by name on every access and never cached, like the other panel properties
			// here. Renaming a child object in the prefab breaks the lookup.
			return TopPanel.FindChild ("Header");
		}
	}
	// アンカー部トップ
	GameObject TopPanel {
		get {
			// TopAnchor comes from the base class. The tab panels below hang directly under it, as
			// siblings of TopPanel.
			return TopAnchor.FindChild("TopPanel");
		}
	}
	// アンカー部中間情報
	GameObject Tab1Panel {
		get {
			return TopAnchor.FindChild("Tab1Panel");
		}
	}
	// アンカー部中間情報
	GameObject Tab2Panel {
		get {
			return TopAnchor.FindChild("Tab2Panel");
		}
	}
	// アンカー部中間情報
	GameObject Tab3Panel {
		get {
			return TopAnchor.FindChild("Tab3Panel");
		}
	}
	// アンカー部中間情報
	GameObject Tab4Panel {
		get {
			return TopAnchor.FindChild("Tab4Panel");
		}
	}
	// ユニットパラメーター
	GameObject ParamsInfo {
		get {
			// The stat table and equipment list live on the first tab's panel.
			return Tab1Panel.FindChild ("ParamsInfo");
		}
	}
	// ユニット情報
	GameObject UnitInfo {
		get {
			return TopPanel.FindChild ("UnitInfo");
		}
	}
	// ユニット設定
	GameObject JobInfo {
		get {
			return Tab2Panel.FindChild ("JobInfo");
		}
	}
	// ユニット設定
	GameObject ListInfo {
		get {
			// Unlike the other lookups, this one searches MainPanel rather than TopAnchor.
			return this.MainPanel.FindChild ("ListInfo");
		}
	}
	
	private int depth {
		get {
			// Base depth that all child panel depths are offset from: TopPanel +10, ScrollPanel
			// +20, the selected tab +8 and the other tabs +7.
			return gameObject.GetComponent<UIPanel>().depth;
		}
	}
	public void Init(GameUnitModel userUnit) {
		// Keeps the top area above the tabs and the scroll list above both, whatever depth Create
		// gave the panel.
		TopPanel.GetComponent<UIPanel>().depth = depth + 10;
		ScrollPanel.GetComponent<UIPanel>().depth = depth + 20;
		// The two models expose the id under different members: userUnitId here, id in the
		// UserUnitModel overload.
		userUnitId = userUnit.userUnitId;
		unit = userUnit;
		UpdateTabButton();
		UpdateBackButton("Unit","DetailClose");
		// Selects tab 1 and hides the scroll panel before UpdateUI runs. UpdateUI still fills the
		// item rows, so they are ready when tab 4 is opened.
		ActionTabButton1();
		UpdateButtons();
	}
	public void Init(UserUnitModel userUnit) {
		TopPanel.GetComponent<UIPanel>().depth = depth + 10;
		ScrollPanel.GetComponent<UIPanel>().depth = depth + 20;
		userUnitId = userUnit.id;
		unit = userUnit;
		UpdateTabButton();
		UpdateBackButton("Unit","DetailClose");
		ActionTabButton1();
		UpdateButtons();
	}
	// UIアップデート
	public void UpdateUI() {
		// Each updater reads the unit independently, so these calls have no ordering dependency
		// among themselves.
		UpdateUnit();
		UpdateParamsInfo();
		UpdateUnitInfo();
		UpdateJobInfo();
		// Example: after ActionTabButton3, selectButton is 3, so skill rows are rebuilt. With 1, 2
		// or 4 the item rows are rebuilt instead.
		if(selectButton == 3) {
			UpdateSkillInfo();
		} else {
			UpdateItemInfo();
		}
		UpdateCrystal ();
		UpdateUnitFavorite ();
	}

	public void UpdateCrystal() {
		InterfaceModel u = (InterfaceModel)unit;
		// The crystal badge shows only when the unit has a crystal job, and it carries that job's
		// name.
		if (u.crystalJob != null) {
			TopPanel.FindChild ("Crystal").SetActive (true);
			TopPanel.FindChild ("Crystal/Label").GetComponent<UILabel> ().text = u.crystalJob.name;
		} else {
			TopPanel.FindChild ("Crystal").SetActive (false);
		}
	}

	// タブボタン更新
	public void UpdateTabButton() {
		// Every tab has a child named Tab, and its click runs the matching tab action.
		GameView.UpdateButtonAction (Tab1Panel.FindChild ("Tab"), ActionTabButton1,1);
		GameView.UpdateButtonAction (Tab2Panel.FindChild ("Tab"), ActionTabButton2,1);
		GameView.UpdateButtonAction (Tab3Panel.FindChild ("Tab"), ActionTabButton3,1);
		GameView.UpdateButtonAction (Tab4Panel.FindChild ("Tab"), ActionTabButton4,1);
	}
	// ジョブ情報更新
	public void UpdateJobInfo() {
		InterfaceModel u = (InterfaceModel)unit;
		JobInfo.FindChild ("Name").GetComponent<UILabel> ().text = u.nowMasterJob.name;
		JobInfo.FindChild ("Lv").GetComponent<UILabel> ().text = "熟練度." + u.mainJobLv;
		// This is an exact type check, so only a GameUnitModel itself gets a blank Next label. Any
		// other model reads nowUserJob.
		if(typeof(GameUnitModel) == u.GetType()) {
			JobInfo.FindChild ("Next").GetComponent<UILabel> ().text = string.Empty;
		}else if(u.nowUserJob.isMaxLv) {
			JobInfo.FindChild ("Next").GetComponent<UILabel> ().text = "最大熟練度に到達しています";
		} else {
			// Shows the remaining experience to the next mastery level, appended after a fixed
			// prefix.
			JobInfo.FindChild ("Next").GetComponent<UILabel> ().text = "次の熟練度アップまで　" + u.nowUserJob.nextExp + string.Empty;
		}
		JobInfo.FindChild ("Detail").GetComponent<UILabel> ().text = u.baseMasterJob.detail;
		GameObject GrowParam = JobInfo.FindChild ("GrowParam");
		// Each growth stat of the master unit is drawn as a rank into its Value child. Only the HP
		// call passes the extra true argument.
		UpdateStatusRank(GrowParam.FindChild ("HpParam/Value"),u.masterUnit.hp,true);
		UpdateStatusRank(GrowParam.FindChild ("MpParam/Value"),u.masterUnit.mp);
		UpdateStatusRank(GrowParam.FindChild ("AtkParam/Value"),u.masterUnit.atk);
		UpdateStatusRank(GrowParam.FindChild ("DefParam/Value"),u.masterUnit.def);
		UpdateStatusRank(GrowParam.FindChild ("SpdParam/Value"),u.masterUnit.spd);
		UpdateStatusRank(GrowParam.FindChild ("MatParam/Value"),u.masterUnit.mat);
		UpdateStatusRank(GrowParam.FindChild ("MdfParam/Value"),u.masterUnit.mdf);
		GameObject LearnSkills = JobInfo.FindChild ("LearnSkills");
		// Fetches the skills valid for the current job up to its maxLevel and for the unit's
		// element.
		List<MasterJobSkillModel> jobSkills = MasterJobSkillModel.GetValidJobSkills(u.nowMasterJob.id,u.nowMasterJob.maxLevel,u.element);
		// There are seven fixed label slots, Name1 to Name7, and skills past the seventh are not
		// shown. Example: 3 skills at levels 1, 5 and 10 with mainJobLv 5 shows the first two
		// plainly. The third is greyed with NGUI colour markup, and slots 4 to 7 are blanked.
		for(int i = 0; i < 7; i++) {
			int index = i + 1;
			GameObject Name = LearnSkills.FindChild ("Name" + index);
			if(jobSkills.Count > i) {
				if(u.mainJobLv >= jobSkills[i].lv) {
					Name.GetComponent<UILabel> ().text = jobSkills [i].masterSkill.name;
				}else {
					Name.GetComponent<UILabel> ().text = "[666666]" + jobSkills [i].masterSkill.name + "[-]";
				}
			} else {
				Name.GetComponent<UILabel> ().text = string.Empty;
			}
		}
	}
	// リスト情報更新
	public void UpdateListInfo() {
		if(selectButton == 3) {
		} else if(selectButton == 4) {
		} else if(selectButton == 5) {
		}
	}
	// スキル情報
	public void UpdateSkillInfo() {
		// Builds one row per valid skill in the shared Objects container, creating rows on first
		// use and reusing them by name afterwards.
		InterfaceModel m = (InterfaceModel)unit;
		List<MasterSkillModel> skills = m.validSkills;
		// Objects holds both skill and item rows, so everything is hidden first. Only the current
		// list's rows are switched back on.
		for(int i = 0; i < Objects.transform.childCount; i++) {
			Objects.transform.GetChild(i).gameObject.SetActive(false);
		}
		for(int i = 0; i < skills.Count; i++) {
			MasterSkillModel skill = skills [i];
			// Rows are found by name and reused, so they are generated only the first time an
			// index is needed. The end marker follows the last row.
			GameObject Info = Objects.FindChild ("SkillInfo" + i);
			// A fresh GameSkillModel is built on every refresh. The row's click handler receives
			// it and later passes it to SkillDetailConfirm.
			GameSkillModel gameSkil = new GameSkillModel (m, skill.id, false);
			if(Info == null) {
				Info = SkillDetailAction.Generate(Objects,gameSkil,i);
				Info.name = "SkillInfo" + i;
				// New rows get a drag handler bound to scrollView, so dragging a row scrolls the
				// list.
				Info.AddComponent<UIDragScrollView>().scrollView = scrollView;
			}
			ScrollPanel.FindChild("EndPos").SetPositionY(Info.GetComponent<SkillDetailAction>().endPos);
			GameView.UpdateButtonAction(Info,ActionButtonSkill,gameSkil,1);
			Info.SetActive(true);
			Info.GetComponent<SkillDetailAction>().Setting(gameSkil,i);
			Info.GetComponent<SkillDetailAction>().UpdateUI();
		}
		// Runs after every row is placed and the end marker has moved, so the scroll bounds cover
		// the whole list.
		SettingScroll();
	}
	// スキルボタン
	public void ActionButtonSkill(object param) {
		// The click parameter is converted with as, so anything other than a GameSkillModel
		// reaches the coroutine as null.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().SkillDetailConfirm(param as GameSkillModel));
	}
	// アイテム更新
	public void UpdateItemInfo() {
		// This local shadows the field, and the cast lets it be type-checked below.
		InterfaceModel unit = (InterfaceModel)this.unit;
		List<UserItemModel> items = new List<UserItemModel>();
		// A GameUnitModel keeps the empty list, so tab 4 shows no rows for it. The UserUnitModel
		// cast inside the click handler is therefore reached only for user units.
		if(typeof(GameUnitModel) != unit.GetType()) {
			items = UserItemModel.GetUseUnit ();
		}
		for(int i = 0; i < Objects.transform.childCount; i++) {
			Objects.transform.GetChild(i).gameObject.SetActive(false);
		}
		for(int i = 0; i < items.Count; i++) {
			// Declared inside the loop, so each row's handler captures its own item rather than
			// the last one.
			UserItemModel item = items [i];
			GameObject Info = Objects.FindChild ("ItemInfo" + i);
			if(Info == null) {
				Info = ItemDetailAction.Generate(Objects,item,i);
				Info.name = "ItemInfo" + i;
				Info.AddComponent<UIDragScrollView>().scrollView = scrollView;
			}
			ScrollPanel.FindChild("EndPos").SetPositionY(Info.GetComponent<ItemDetailAction>().endPos);
			GameView.UpdateButtonAction(Info, delegate() {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().CheckUseItem ((UserUnitModel)unit, item));
			});
			Info.SetActive(true);
			Info.GetComponent<ItemDetailAction>().Setting(item,i);
			Info.GetComponent<ItemDetailAction>().UpdateUI();
		}
		SettingScroll();
	}
	// ウィンドウボタン
	public void ActionButtonWindow(object param) {
		// Dispatches on the selected tab. With 4 the parameter is treated as a UserItemModel and
		// handed to UseItem.
		if(selectButton == 3) {
		} else if(selectButton == 4) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().UseItem((UserUnitModel)unit,param as UserItemModel));
		} else if(selectButton == 5) {
			InterfaceModel unit = (InterfaceModel)this.unit;
			UserUnitBookModel book = param as UserUnitBookModel;
			if (book.masterUnitId != unit.crystal) {
				if(book.transCount - UserUnitModel.GetEquipCrystalCount(book.masterUnitId) <= 0) {
					return;
				}
			}
		}
	}
	public void UpdateUnitFavorite() {
		InterfaceModel u = (InterfaceModel)unit;
		// A favorite value of 0 shows the unlocked sprite, and any other value shows the locked
		// one.
		if (u.favorite == 0) {
			GameView.UpdateAllSprite (Header.FindChild ("Lock/Sprite"), "unit_rock_off");
		} else {
			GameView.UpdateAllSprite (Header.FindChild ("Lock/Sprite"), "unit_rock");
		}
	}
	// ユニット情報更新
	public void UpdateUnitInfo() {
		InterfaceModel unit = (InterfaceModel)this.unit;
		Header.FindChild ("Title").GetComponent<UILabel> ().text = unit.name;
		// The power badge is hidden when powerUpCount is 0 or less, though its label text is still
		// set.
		Header.FindChild ("Power").SetActive (unit.powerUpCount > 0);
		Header.FindChild ("Power/Label").GetComponent<UILabel> ().text = unit.powerUpCount.ToString();
		UnitInfo.FindChild ("LvValue").GetComponent<UILabel> ().text = unit.lv + string.Empty;
		UnitInfo.FindChild ("LvTail").GetComponent<UILabel> ().text = "/MAX" + unit.maxLv + string.Empty;

		// At max level the remaining-experience number is hidden. The experience slider is fed exp
		// and nextExp in both branches.
		if (unit.isMaxLv) {
			UnitInfo.FindChild ("Exp1").GetComponent<UILabel> ().text = "最大レベルです";
			UnitInfo.FindChild ("Exp2").SetActive(false);
			GameView.UpdateSlider(UnitInfo.FindChild ("ExpBase"),unit.exp,unit.nextExp);
		} else {
			UnitInfo.FindChild ("Exp1").GetComponent<UILabel> ().text = "次Lvまで";
			UnitInfo.FindChild ("Exp2").SetActive(true);
			UnitInfo.FindChild ("Exp2").GetComponent<UILabel> ().text = string.Empty + unit.nextExp + string.Empty;
			GameView.UpdateSlider(UnitInfo.FindChild ("ExpBase"),unit.exp,unit.nextExp);
		}
		// Rarity 1 to 6 maps to ranks d, c, b, a, s and ss. Any other value leaves the sprite as
		// it was.
		if(unit.rare == 1) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_d";
		} else if(unit.rare == 2) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_c";
		} else if(unit.rare == 3) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_b";
		} else if(unit.rare == 4) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_a";
		} else if(unit.rare == 5) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_s";
		} else if(unit.rare == 6) {
			Header.FindChild ("RankLabel/Sprite").GetComponent<UISprite> ().spriteName = "rank_ss";
			// Only the ss branch sets this x position. No other branch moves the sprite back.
			CustomGameObject.SetPositionX (Header.FindChild ("RankLabel/Sprite"), 151.96f);
		}
		UnitInfo.FindChild ("PerLabel/Value").GetComponent<UILabel> ().text = unit.masterPersonality.name;
		// The element is padded to two digits, so element 3 selects unit_zokusei_03.
		UnitInfo.FindChild ("ElementLabel/Sprite").GetComponent<UISprite> ().spriteName = "unit_zokusei_" + unit.element.ToString("D2");
		UnitInfo.FindChild ("TypeLabel/Value").GetComponent<UILabel> ().text = GameWord.GetUnitTypeName(unit.masterUnit.type);
		// The lock toggle gets a handler only for user units, which matches the UserUnitModel cast
		// inside it.
		if (typeof(GameUnitModel) != unit.GetType()) {
			GameView.UpdateButtonAction(Header.FindChild("Lock"),delegate() {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Favorite((UserUnitModel)unit));
			});
		}
	}
	// ユニット更新
	public void UpdateUnit() {
		InterfaceModel unit = (InterfaceModel)this.unit;
		TopPanel.FindChild ("Unit").GetComponent<UISprite> ().atlas = unit.uiAtlasFull;
		TopPanel.FindChild ("Unit").GetComponent<UISprite> ().spriteName = unit.fullSptiteName;
		// Resets the sprite to its native size before scaling. Scaling first would be undone by
		// this call.
		TopPanel.FindChild ("Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		// Width and height are multiplied by GameValue.enemyUnitScale and truncated. Example: 300
		// wide at scale 0.8 gives 240.
		TopPanel.FindChild ("Unit").GetComponent<UISprite> ().width = (int)(TopPanel.FindChild ("Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		TopPanel.FindChild ("Unit").GetComponent<UISprite> ().height = (int)(TopPanel.FindChild ("Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);
	}
	// ボタン更新
	public void UpdateButtons() {
		InterfaceModel unit = (InterfaceModel)this.unit;
		// The three action buttons cast the unit to UserUnitModel, so they are hidden for a
		// GameUnitModel and wired only otherwise.
		if (typeof(GameUnitModel) == unit.GetType()) {
			TopPanel.FindChild ("Buttons").SetActive (false);
		} else {
			TopPanel.FindChild ("Buttons").SetActive (true);
			GameView.UpdateButtonAction (TopPanel.FindChild ("Buttons/Button1"), ActionButton1);
			GameView.UpdateButtonAction (TopPanel.FindChild ("Buttons/Button2"), ActionButton2);
			GameView.UpdateButtonAction (TopPanel.FindChild ("Buttons/Button3"), ActionButton3);
		}
	}
	// パラメーター情報更新
	private void UpdateParamsInfo() {
		InterfaceModel unit = (InterfaceModel)this.unit;
		// HP関連
		string param = "StHp";
		// Each stat row fills Val1 to Val5 from the unit's fixed, base, equip, skill and add
		// values in that order, and clears Val6.
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedHp.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.hp.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipHp.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillHp.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addHp.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// MP関連
		param = "StMp";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedMp.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.mp.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipMp.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillMp.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addMp.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// ATK関連
		param = "StAtk";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedAtk.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.atk.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipAtk.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillAtk.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addAtk.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// DEF関連
		param = "StDef";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedDef.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.def.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipDef.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillDef.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addDef.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// MAT関連
		param = "StMat";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedMat.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.mat.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipMat.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillMat.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addMat.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// MDF関連
		param = "StMdf";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedMdf.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.mdf.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipMdf.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillMdf.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addMdf.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// SPD関連
		param = "StSpd";
		ParamsInfo.FindChild (param + "/Val1").GetComponent<UILabel> ().text = unit.fixedSpd.ToString ();
		ParamsInfo.FindChild (param + "/Val2").GetComponent<UILabel> ().text = unit.spd.ToString ();
		ParamsInfo.FindChild (param + "/Val3").GetComponent<UILabel> ().text = unit.equipSpd.ToString ();
		ParamsInfo.FindChild (param + "/Val4").GetComponent<UILabel> ().text = unit.skillSpd.ToString ();
		ParamsInfo.FindChild (param + "/Val5").GetComponent<UILabel> ().text = unit.addSpd.ToString ();
		ParamsInfo.FindChild (param + "/Val6").GetComponent<UILabel> ().text = string.Empty;
		// 装備品表示
		for(int i = 0; i < 16; i++) {
			int index = i + 1;
			GameObject uiEquip = ParamsInfo.FindChild ("EquipList/" + index);
			if(uiEquip != null) {
				if(unit.GetValidEquipItem().Count > i) {
					uiEquip.SetActive(true);
					int itemId = unit.GetValidEquipItem()[i];
					uiEquip.GetComponent<UISprite>().spriteName = "item_icon_" + itemId.ToString("D2");
				}else {
					uiEquip.SetActive(false);
				}
			}
		}
		// 装備
		ParamsInfo.FindChild ("Equip1/Val1").GetComponent<UILabel> ().text = unit.equip_1 == null? "[666666]装備なし[-]":unit.equip_1.name;
		ParamsInfo.FindChild ("Equip2/Val1").GetComponent<UILabel> ().text = unit.equip_2 == null? "[666666]装備なし[-]":unit.equip_2.name;
		ParamsInfo.FindChild ("Equip3/Val1").GetComponent<UILabel> ().text = unit.equip_3 == null? "[666666]装備なし[-]":unit.equip_3.name;
		ParamsInfo.FindChild ("Equip4/Val1").GetComponent<UILabel> ().text = unit.equip_4 == null? "[666666]装備なし[-]":unit.equip_4.name;
		ParamsInfo.FindChild ("Equip5/Val1").GetComponent<UILabel> ().text = unit.equip_5 == null? "[666666]装備なし[-]":unit.equip_5.name;
	}
	// ボタンアクション
	public void ActionButton1() {
		// Reached only from the buttons UpdateButtons shows for non-GameUnitModel units, so the
		// cast matches.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EquipController>().Unit((UserUnitModel)unit));
	}
	// ボタンアクション
	public void ActionButton2() {
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CrystalController>().Info((UserUnitModel)unit));
	}
	// ボタンアクション
	public void ActionButton3() {
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().RenameWindow((UserUnitModel)unit));
	}
	// ボタンアクション
	public void ActionTabButton1() {
		// The selected tab is raised one depth above the others, so its panel draws on top.
		selectButton = 1;
		Tab1Panel.GetComponent<UIPanel> ().depth = depth + 8;
		Tab2Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab3Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab4Panel.GetComponent<UIPanel> ().depth = depth + 7;
		// Tabs 1 and 2 show fixed content, so the scroll list is hidden. Tabs 3 and 4 show it and
		// rebuild its rows.
		ScrollPanel.SetActive(false);
	}
	// ボタンアクション
	public void ActionTabButton2() {
		selectButton = 2;
		Tab1Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab2Panel.GetComponent<UIPanel> ().depth = depth + 8;
		Tab3Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab4Panel.GetComponent<UIPanel> ().depth = depth + 7;
		ScrollPanel.SetActive(false);
	}
	// ボタンアクション
	public void ActionTabButton3() {
		selectButton = 3;
		Tab1Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab2Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab3Panel.GetComponent<UIPanel> ().depth = depth + 8;
		Tab4Panel.GetComponent<UIPanel> ().depth = depth + 7;
		ScrollPanel.SetActive(true);
		// Rebuilds the rows on every switch, because tab 4 shares the same row container.
		UpdateSkillInfo();
	}
	// ボタンアクション
	public void ActionTabButton4() {
		selectButton = 4;
		Tab1Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab2Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab3Panel.GetComponent<UIPanel> ().depth = depth + 7;
		Tab4Panel.GetComponent<UIPanel> ().depth = depth + 8;
		ScrollPanel.SetActive(true);
		// Rebuilds the item rows so they reflect the current items when the tab opens.
		UpdateItemInfo();
	}
}
