/*
 * Lists the selected user unit's skills and lets the player pick some of them, up to a slot limit,
 * recording each chosen skill id in GameValue.selectList. Create builds the panel and then runs
 * InitDepth, InitFixedIndex, UpdateUI and the back button setup in that order. UpdateList creates
 * one row per skill, named "Show" plus its index, and binds a tap on it to ActionSkill with that
 * index. ActionSkill toggles the pick in three parallel lists and redraws through UpdateListUI and
 * UpdateFooter. The OK button goes on to the confirm step when at least one skill is picked and to
 * a warning otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvolutionExtendAction : CommonAction {

	/// <summary>
	/// Row indices currently picked; kept in step with selectSkills and GameValue.selectList.
	/// </summary>
	List<int> selectIndex = new List<int>();
	/// <summary>
	/// Rows that cannot be toggled; InitFixedIndex adds nothing, so CheckFixed is false for every
	/// row.
	/// </summary>
	List<int> fixedIndex = new List<int>();
	/// <summary>
	/// Skill ids currently picked, used to block picking a second row that carries the same skill
	/// id.
	/// </summary>
	List<int> selectSkills = new List<int>();

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 作成
	public static GameObject Create(GameObject parent , int depth) {
		GameObject g;
		g = GameView.CreatePanel("Skill/Info" , parent,depth);
		g.name = "SkillList";
		g.AddComponent<EvolutionExtendAction>();
		g.GetComponent<EvolutionExtendAction>().InitDepth();
		g.GetComponent<EvolutionExtendAction>().InitFixedIndex();
		g.GetComponent<EvolutionExtendAction>().UpdateUI();
		g.GetComponent<EvolutionExtendAction>().UpdateBackButton("Evolution" , "Info");
		return g;
	}

	// ユニット
	UserUnitModel baseUnit { get { return UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId); } }

	// ベーススキル
	List<MasterSkillModel> baseSkills { get { return baseUnit.validDupSkills2; } }

	// 表示スキル
	List<MasterSkillModel> allSkills { get { 
		// ベースのスキル
		List<MasterSkillModel> sort1 = new List<MasterSkillModel>();
		// A new list is built from baseUnit on every access, so each use in the loops below looks
		// the unit up again.
		sort1.AddRange(baseSkills);

		return sort1;
	} }

	// 固定確認
	bool CheckFixed(int index) {
		return fixedIndex.Contains(index);
	}
	// 選択確認
	bool CheckSelect(int index ) {
		return selectIndex.Contains(index);
	}
	// 選択スキル確認
	bool CheckSelectSkill(int id ) {
		return selectSkills.Contains(id);
	}

	int plusSkillSlot {
		get {
			// Adds one extra slot while the unit's releaseSkillSlot is below the
			// MAX_RELEASE_SKILL_SLOT define; for example, a define of 3 and a releaseSkillSlot of
			// 2 give 1.
			if ( MasterDefineModel.GetValueToInt("MAX_RELEASE_SKILL_SLOT") > baseUnit.releaseSkillSlot ) return 1;
			return 0;
		}
	}
	// 選択可能確認
	bool CheckPossileSelect() {
		// With maxSkillSlot 4 and one extra slot, picks are allowed while fewer than 5 are
		// selected.
		return selectIndex.Count < baseUnit.maxSkillSlot + plusSkillSlot;
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 固定情報初期化
	void InitFixedIndex() {
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 表示処理
	// 全開示
	public void UpdateUI() {
		UpdateList();
		UpdateFooter();

		// UpdateUI runs when the panel is created; picks refresh only the list state and footer.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BottomAnchor,"DetailWindow/Buttons/ButtonOK"), new GameCore.Callback(ActionButton),1);

		// 矢印消去
		CustomGameObject.FindChild(TopAnchor,"Info/Arrow").SetActive(false);

		// ユニット
		DefaultDollAction.CreateNonPartyLabel(CustomGameObject.FindChild(TopAnchor,"Info"),baseUnit.id, -138 , 20);
	}
	// リスト表示
	void UpdateList()
	{
		for ( int i = 0 ; i < allSkills.Count ; i ++ ) {
			// アイテム
			GameObject item = SkillSelectAction.Generate(Objects,allSkills[i],i);
			item.name = "Show"+i;
			item.AddComponent<UIDragScrollView>().scrollView = scrollView;

			// EndPos is moved to each row's endPos in turn, so after the loop it marks the bottom
			// of the last row.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),item.GetComponent<SkillSelectAction>().endPos);

			// ボタン有効化
			GameView.UpdateButtonAction(item, new GameCore.CallbackAndParam(ActionSkill) , i , 1);

		}

		UpdateListUI();
	}
	// リスト更新
	void UpdateListUI()
	{
		// 選択人数
		CustomGameObject.FindChild(BottomAnchor,"DetailWindow/Label").GetComponent<UILabel>().text = "スキル設定数 "+selectIndex.Count+"/"+(baseUnit.maxSkillSlot + plusSkillSlot);

		// Row states are checked in a fixed precedence: fixed, selected, limit reached, same skill
		// already picked, duplicate count at maximum, otherwise selectable. Because of this order,
		// picked rows still read "選択中" once the limit is reached.
		for ( int i = 0 ; i < allSkills.Count ; i ++ ) {
			GameObject item = CustomGameObject.FindChild(Objects,"Show"+i);
			int index = i;
			MasterSkillModel skill = allSkills[index];
			// 選択済同一
			GameSkillModel dup = new GameSkillModel(baseUnit,skill.id,true);

			if ( CheckFixed(index) ) {
				// 固定
				// 色
				GameView.UpdateAllColor(item,Color.gray);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("固定");
			} else if ( CheckSelect(index) ) {
				// 選択中
				// 色
				GameView.UpdateAllColor(item,Color.gray);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("選択中");
				// Only picked rows get the number background sprite, resized to 94 by 40.
				GameView.UpdateAllSprite(CustomGameObject.FindChild(item,"Option") , "unit_select_number_bg");
				CustomGameObject.FindChild(item,"Option").GetComponent<UIWidget>().SetDimensions(94,40);
			} else if ( !CheckPossileSelect() ) {
				// 選択人数上限
				// 色
				GameView.UpdateAllColor(item,Color.gray);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("選択上限");
			} else if ( CheckSelectSkill(skill.id) ) {
				// 選択スキル
				// 色
				GameView.UpdateAllColor(item,Color.gray);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("同一制限");
			} else if ( dup.count >= GameValue.maxDupSkill ) {
				// 最大量
				// 色
				GameView.UpdateAllColor(item,Color.gray);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("＋上限");
			} else {
				// 選択可能
				// 色
				GameView.UpdateAllColor(item,Color.white);
				GameView.UpdateAllColor(CustomGameObject.FindChild(item,"Option"),Color.white);
				// 文字
				item.GetComponent<SkillSelectAction>().SetOption("");
			}
		}
	}

	public void ActionButton() {
		// The confirm and warning coroutines run on GameCore's instance rather than on this panel.
		if ( selectIndex.Count > 0 ) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().ConfirmExtend());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().WarningExtend());
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 操作処理
	// スキル選択
	public void ActionSkill(object param) {
		int index = (int)param;

		// 選択可能スキル
		MasterSkillModel skill = allSkills[index];
		// 選択済同一
		GameSkillModel dup = new GameSkillModel(baseUnit,skill.id,true);

		// Tapping a fixed row has no effect.
		if ( CheckFixed(index) ) {
			// 固定はなにもしない
		} else if ( CheckSelect(index) ) {
			GameValue.selectList.Remove(skill.id);
			selectIndex.Remove(index);
			selectSkills.Remove(skill.id);
			UpdateListUI();
			UpdateFooter();
		} else if ( CheckPossileSelect() && dup.count < GameValue.maxDupSkill && !CheckSelectSkill(skill.id) ) {
			GameValue.selectList.Add(skill.id);
			selectIndex.Add(index);
			selectSkills.Add(skill.id);
			UpdateListUI();
			UpdateFooter();
		}
	}
}
