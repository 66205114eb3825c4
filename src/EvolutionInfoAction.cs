/*
 * Shows the evolution preview for the chosen unit: each required item with the count owned, each
 * stat before and after, and the two unit figures. Create builds the panel, runs InitDepth and
 * then UpdateUI, which fills the buttons, items, stats and footer. Two lookups are used: userUnit
 * finds the unit by GameValue.selectUserUnitId and also feeds evol, while selectUserUnit comes
 * from UserUnitModel.GetSelect and drives the stat numbers and the button state. The OK button is
 * bound only when selectUserUnit.isEvolution is true, and ActionEvol checks isEvolution again on
 * userUnit before going on.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvolutionInfoAction : CommonAction {

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 作成
	public static GameObject Create(GameObject parent , int depth) {
		GameObject g;
		// The prefab is created as a panel at the given depth before this component is added to
		// it.
		g = GameView.CreatePanel("Evolution/Info" , parent,depth);
		g.AddComponent<EvolutionInfoAction>();
		g.GetComponent<EvolutionInfoAction>().InitDepth();
		g.GetComponent<EvolutionInfoAction>().UpdateUI();
		return g;
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// オブジェクト取得
	// ウィンドウ
	GameObject Window2 { get { return CustomGameObject.FindChild(Objects,"Window2"); } }

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// データ取得
	// ユニット
	UserUnitModel userUnit { get { return UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId); } }
	// 進化情報
	MasterUnitEvolutionModel evol { get { return MasterUnitEvolutionModel.Find(x => x.masterUnitId == userUnit.masterUnitId); } }
	
	// 選択情報
	UserUnitModel selectUserUnit { get { return UserUnitModel.GetSelect(); } }
	// ボタン
	GameObject Buttons { get { return CustomGameObject.FindChild(BottomAnchor,"DetailWindow/Buttons"); } }
	// ステータス
	GameObject Status { get { return CustomGameObject.FindChild(TopAnchor,"Info/Status"); } }
	// インフォメーション
	GameObject Info { get { return CustomGameObject.FindChild(TopAnchor,"Info/Info"); } }
	// ユニット
	GameObject Units { get { return Objects; } }

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 表示処理
	// 全開示
	public void UpdateUI() {
		// 戻るボタン設定
		UpdateBackButton("Evolution" , "Base");
		// ボタン表示
		UpdateButtonUI();
		// デフォルトアイテム
		UpdateItemUI();
		// ステータス
		UpdateStatusUI();

		// The footer is refreshed before the two unit figures are created.
		UpdateFooter();

		// デフォルトユニット
		EvolutionBaseDollAction.Create(CustomGameObject.FindChild(TopAnchor,"Info"),userUnit.id, -220 , 20);
		// 強化後ユニット
		EvolutionInfoDollAction.Create(CustomGameObject.FindChild(TopAnchor,"Info"),userUnit.id, -50 , 20);
	}
	// ステータス表示
	public void UpdateStatusUI() {
		// Lv
		UpdateSt(CustomGameObject.FindChild(Info,"LvSt"),selectUserUnit.lv,1);
		// HP
		UpdateSt(CustomGameObject.FindChild(Status,"HpSt"),selectUserUnit.GetLvHp(selectUserUnit.lv,0)+selectUserUnit.addHp,(int)(evol.evolutionUnit.hp*0.15f)+selectUserUnit.addHp);
		// MP
		UpdateSt(CustomGameObject.FindChild(Status,"MpSt"),selectUserUnit.GetLvMp(selectUserUnit.lv,0)+selectUserUnit.addMp,(int)(evol.evolutionUnit.mp*0.15f)+selectUserUnit.addMp);
		// ATK
		UpdateSt(CustomGameObject.FindChild(Status,"AtkSt"),selectUserUnit.GetLvAtk(selectUserUnit.lv,0)+selectUserUnit.addAtk,(int)(evol.evolutionUnit.atk*0.15f)+selectUserUnit.addAtk);
		// DEF
		UpdateSt(CustomGameObject.FindChild(Status,"DefSt"),selectUserUnit.GetLvDef(selectUserUnit.lv,0)+selectUserUnit.addDef,(int)(evol.evolutionUnit.def*0.15f)+selectUserUnit.addDef);
		// MAT
		UpdateSt(CustomGameObject.FindChild(Status,"MatSt"),selectUserUnit.GetLvMat(selectUserUnit.lv,0)+selectUserUnit.addMat,(int)(evol.evolutionUnit.mat*0.15f)+selectUserUnit.addMat);
		// MDF
		UpdateSt(CustomGameObject.FindChild(Status,"MdfSt"),selectUserUnit.GetLvMdf(selectUserUnit.lv,0)+selectUserUnit.addMdf,(int)(evol.evolutionUnit.mdf*0.15f)+selectUserUnit.addMdf);
		// SPD
		UpdateSt(CustomGameObject.FindChild(Status,"SpdSt"),selectUserUnit.GetLvSpd(selectUserUnit.lv,0)+selectUserUnit.addSpd,(int)(evol.evolutionUnit.spd*0.15f)+selectUserUnit.addSpd);
		// プラス
		UpdatePlus(CustomGameObject.FindChild(Status,"HpSt"),selectUserUnit.addHp);
		// UpdatePlus is called without its third argument, so each stat shows its plain "+value"
		// when positive and nothing otherwise.
		UpdatePlus(CustomGameObject.FindChild(Status,"MpSt"),selectUserUnit.addMp);
		UpdatePlus(CustomGameObject.FindChild(Status,"AtkSt"),selectUserUnit.addAtk);
		UpdatePlus(CustomGameObject.FindChild(Status,"DefSt"),selectUserUnit.addDef);
		UpdatePlus(CustomGameObject.FindChild(Status,"MatSt"),selectUserUnit.addMat);
		UpdatePlus(CustomGameObject.FindChild(Status,"MdfSt"),selectUserUnit.addMdf);
		UpdatePlus(CustomGameObject.FindChild(Status,"SpdSt"),selectUserUnit.addSpd);
	}
	// アイテムリスト
	public void UpdateItemUI() {
		// A positive item id has to exist in MasterItemModel, because the name is read from the
		// result of Find directly; the label reads as name × required (owned).
		if ( evol.item_id_1 > 0 ) {
			CustomGameObject.FindChild(Window2,"Items/Item1").GetComponent<UILabel>().text = MasterItemModel.Find(x => x.id == evol.item_id_1).name+"×"+evol.item_count_1+"(所持："+UserItemModel.GetItemsCount(evol.item_id_1)+")";
		} else {
			CustomGameObject.FindChild(Window2,"Items/Item1").GetComponent<UILabel>().text = string.Empty;
		}
		// The label turns red whenever the owned count is below the required count, and this check
		// runs even when the slot is empty.
		CustomGameObject.FindChild(Window2,"Items/Item1").GetComponent<UILabel>().color = UserItemModel.GetItemsCount(evol.item_id_1) < evol.item_count_1 ? Color.red : Color.white;
		
		if ( evol.item_id_2 > 0 ) {
			CustomGameObject.FindChild(Window2,"Items/Item2").GetComponent<UILabel>().text = MasterItemModel.Find(x => x.id == evol.item_id_2).name+"×"+evol.item_count_2+"(所持："+UserItemModel.GetItemsCount(evol.item_id_2)+")";
		} else {
			CustomGameObject.FindChild(Window2,"Items/Item2").GetComponent<UILabel>().text = string.Empty;
		}
		CustomGameObject.FindChild(Window2,"Items/Item2").GetComponent<UILabel>().color = UserItemModel.GetItemsCount(evol.item_id_2) < evol.item_count_2 ? Color.red : Color.white;

		if ( evol.item_id_3 > 0 ) {
			CustomGameObject.FindChild(Window2,"Items/Item3").GetComponent<UILabel>().text = MasterItemModel.Find(x => x.id == evol.item_id_3).name+"×"+evol.item_count_3+"(所持："+UserItemModel.GetItemsCount(evol.item_id_3)+")";
		} else {
			CustomGameObject.FindChild(Window2,"Items/Item3").GetComponent<UILabel>().text = string.Empty;
		}
		CustomGameObject.FindChild(Window2,"Items/Item3").GetComponent<UILabel>().color = UserItemModel.GetItemsCount(evol.item_id_3) < evol.item_count_3 ? Color.red : Color.white;

		if ( evol.item_id_4 > 0 ) {
			CustomGameObject.FindChild(Window2,"Items/Item4").GetComponent<UILabel>().text = MasterItemModel.Find(x => x.id == evol.item_id_4).name+"×"+evol.item_count_4+"(所持："+UserItemModel.GetItemsCount(evol.item_id_4)+")";
		} else {
			CustomGameObject.FindChild(Window2,"Items/Item4").GetComponent<UILabel>().text = string.Empty;
		}
		CustomGameObject.FindChild(Window2,"Items/Item4").GetComponent<UILabel>().color = UserItemModel.GetItemsCount(evol.item_id_4) < evol.item_count_4 ? Color.red : Color.white;
	}
	// ボタン表示
	public void UpdateButtonUI() {
		// 決定ボタンの色設定
		if ( selectUserUnit.isEvolution ) {
			// Only an evolvable unit gets ActionEvol bound; otherwise the button is grayed and the
			// label shows a red notice using NGUI color markup.
			GameView.UpdateButtonAction(CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor,"DetailWindow"),"Buttons/ButtonOK"),new GameCore.Callback(ActionEvol),1);
		} else {
			GameView.UpdateAllColor(CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor,"DetailWindow"),"Buttons/ButtonOK"),Color.gray);
			CustomGameObject.FindChild(BottomAnchor,"DetailWindow/Label").GetComponent<UILabel>().text = "[ff0000]条件を満たしていません！[-]";
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 内部関数
	// ステータス表示
	void UpdateSt( GameObject obj , int before , int after ) {
		CustomGameObject.FindChild(obj , "Before").GetComponent<UILabel>().text = before+"";
		// The after value is shown in yellow with its marker only when it is higher than the
		// before value. For example, an evolved hp of 1000 with addHp 20 gives an after value of
		// 150 + 20 = 170, which appears only if the current hp plus 20 is below 170.
		if ( before < after ) {
			CustomGameObject.FindChild(obj , "st1").SetActive(true);
			CustomGameObject.FindChild(obj , "After").GetComponent<UILabel>().text = "[FFFF00]"+after+"[-]";
		} else {
			CustomGameObject.FindChild(obj , "st1").SetActive(false);
			CustomGameObject.FindChild(obj , "After").GetComponent<UILabel>().text = "";
		}
	}
	// プラス表示
	void UpdatePlus( GameObject obj , int value , int plus = 0 ) {
		// With a positive plus, the sum is capped at GameValue.maxPlusValue and shown in yellow;
		// for example, a value of 8, plus 5 and a maximum of 10 show "+10".
		if ( plus > 0 ) {
			int value2 = value+plus;
			if ( value2 > GameValue.maxPlusValue ) value2 = GameValue.maxPlusValue;
			CustomGameObject.FindChild(obj , "Plus").GetComponent<UILabel>().text = "[FFFF00]+"+value2+"[-]";
		} else if ( value > 0 && plus < 1 ) {
			CustomGameObject.FindChild(obj , "Plus").GetComponent<UILabel>().text = "+"+value+"";
		} else {
			CustomGameObject.FindChild(obj , "Plus").GetComponent<UILabel>().text = "";
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// ボタン処理
	// 決定
	public void ActionEvol() {
		// 強化
		if ( userUnit.isEvolution ) {
			// Clears the skill picks that the extend screen adds to before it is loaded.
			GameValue.selectList = new List<int>();
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().ExtendInfo());
		} else {
			// A unit that fails the check gets a warning instead of the extend screen.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Warning());
		}
	}
}
