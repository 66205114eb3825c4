/*
 * Drives the fusion confirmation screen for the selected unit, with materials taken from the ids
 * in GameValue.selectList. Create builds the panel, stacks the main and title panels above the
 * given depth, and calls UpdateUI. UpdateUI wires the buttons, shows the experience and stat
 * preview, and fills ten material slots. Most values are computed by properties that resolve each
 * listed id again with UserUnitModel.Find. afterLv and afterNeedExp are cached on first read, so
 * they keep the material list as it was at that time.
 */
using UnityEngine;

public class UnitFusionInfoAction : CommonAction {
	/// <summary>
	/// -1 means the value has not been computed yet. Once computed, it is never reset for the life
	/// of this component.
	/// </summary>
	private int _afterLv = -1;
	/// <summary>
	/// The cache is trusted only for values above -1. A negative result, such as when no next-level
	/// row exists, is recomputed on every read.
	/// </summary>
	private int _afterNeedExp = -1;

	public static GameObject Create(GameObject parent, int depth) {
		// The footer tab is selected before the window is built.
		GameCore.instance.SetSelectFooter(3);

		// ウィンドウの生成
		GameObject window = GameView.CreatePanel("Unit/FusionInfo", parent, depth);

		// コントローラースクリプトの追加
		window.AddComponent<UnitFusionInfoAction>();

		// 本体ウィンドウの深度を調整
		window.GetComponent<UnitFusionInfoAction>().MainPanel
			.GetComponent<UIPanel>().depth = depth + 1;

		// タイトルの深度の調整
		window.GetComponent<UnitFusionInfoAction>().TitlePanel
			.GetComponent<UIPanel>().depth = depth + 2;
		
		// Drawing happens last because it reaches MainPanel, which must exist with its depths
		// already set.
		window.GetComponent<UnitFusionInfoAction>().UpdateUI();

		return window;
	}

	/// <summary>
	/// Each read asks for the current selection again, so every figure on this screen is for
	/// whichever unit is selected at that moment.
	/// </summary>
	private UserUnitModel selectUserUnit {
		get {
			return UserUnitModel.GetSelect();
		}
	}

	public void UpdateUI() {
		UpdateConfirmButton();
		UpdateInfo();
		UpdateUnits();
		UpdateBack("Unit", "FusionBase");
		SettingText("強化合成：確認画面");
	}

	private GameObject Window1 {
		get {
			return CustomGameObject.FindChild(MainPanel,"Window1");
		}
	}
	private GameObject Window2 {
		get {
			return CustomGameObject.FindChild(MainPanel,"Window2");
		}
	}
	private GameObject Window3 {
		get {
			return CustomGameObject.FindChild(MainPanel,"Window3");
		}
	}
	private GameObject Buttons {
		get {
			return CustomGameObject.FindChild(MainPanel,"Buttons");
		}
	}
	private GameObject Status {
		get {
			return CustomGameObject.FindChild(Window3,"Status");
		}
	}
	private GameObject Info {
		get {
			return CustomGameObject.FindChild(Window1,"Info");
		}
	}
	private GameObject Units {
		get {
			return CustomGameObject.FindChild(Window2,"Units");
		}
	}

	public void UpdateConfirmButton() {
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonOK"), ActionOK, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonNG"), ActionNG, 1);
	}

	private bool isSelectForMaterial {
		get {
			return GameValue.selectList.Count > 0;
		}
	}

	/// <summary>
	/// Sums each material's fusion experience for the base unit's element, and ids that do not
	/// resolve are skipped. For example, materials worth 100 and 250 give 350.
	/// </summary>
	private int getExp {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.GetFusionExp(selectUserUnit.element);
				}
			}
			return value;
		}
	}

	public void UpdateInfo() {
		CustomGameObject.FindChild(Info, "Name").GetComponent<UILabel>().text = selectUserUnit.name;
		CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(selectUserUnit.id);
		CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Info, "Frame"), ActionDetail, selectUserUnit, 1);

		CustomGameObject.FindChild(Info, "Option").SetActive(false);
		CustomGameObject.FindChild(Info, "Button").SetActive(false);

		CustomGameObject.FindChild(Info, "GetExp/value").GetComponent<UILabel>().text = getExp.ToString();

		// A unit whose level after fusion reaches maxLv is shown as capped: no experience target, an
		// empty gauge and the after-gauge hidden.
		if (selectUserUnit.maxLv <= afterLv) {
			CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "最大Lvです";
			CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = string.Empty;
			GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);

			CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
		} else {
			// With afterLv 10, this shows "Lv.11まで".
			CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "Lv."+(afterLv+1)+"まで";
			CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = afterNeedExp + "必要";

			// 次Lvまでの必要経験値ゲージの更新
			GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), selectUserUnit.exp, selectUserUnit.nextLevel.needExp);
			if (selectUserUnit.lv < afterLv) {
				// 限界突破のケース
				var nextLevelInfo = MasterLevelUnitModel.Find((MasterLevelUnitModel x) => { return x.level == afterLv+1 && x.rare == selectUserUnit.rare; });
				// newNeedExp - afterNeedExp is the surplus already earned toward afterLv+1. For
				// example, with a need of 500 and 200 still required, the after gauge shows 300 of
				// 500.
				int newNeedExp = nextLevelInfo.needExp;
				GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
				GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), newNeedExp - afterNeedExp, newNeedExp);
			} else {
				// When the level does not change, the after gauge shows progress inside the
				// current level's requirement, which is nextLevel.needExp minus what is still
				// needed.
				GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), selectUserUnit.nextLevel.needExp - afterNeedExp, selectUserUnit.nextLevel.needExp);
			}
		}

		#region HP
		// The level row uses the same before and after rendering as the stats.
		UpdateSt(CustomGameObject.FindChild(Info, "LvSt"), selectUserUnit.lv, afterLv);
		// Before uses power-up 0 and the unit's own bonuses; after uses the level reached, the
		// power-ups added by same-unit materials, and the unit's own bonuses plus the materials' bonus sum.
		UpdateSt(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.GetLvHp(selectUserUnit.lv, 0) + selectUserUnit.addHp, selectUserUnit.GetLvHp(afterLv, addPowerUp) + selectUserUnit.addHp + addHp);
		UpdateSt(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.GetLvMp(selectUserUnit.lv, 0) + selectUserUnit.addMp, selectUserUnit.GetLvMp(afterLv, addPowerUp) + selectUserUnit.addMp + addMp);
		UpdateSt(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.GetLvAtk(selectUserUnit.lv, 0) + selectUserUnit.addAtk, selectUserUnit.GetLvAtk(afterLv, addPowerUp) + selectUserUnit.addAtk + addAtk);
		UpdateSt(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.GetLvDef(selectUserUnit.lv, 0) + selectUserUnit.addDef, selectUserUnit.GetLvDef(afterLv, addPowerUp) + selectUserUnit.addDef + addDef);
		UpdateSt(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.GetLvMat(selectUserUnit.lv, 0) + selectUserUnit.addMat, selectUserUnit.GetLvMat(afterLv, addPowerUp) + selectUserUnit.addMat + addMat);
		UpdateSt(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.GetLvMdf(selectUserUnit.lv, 0) + selectUserUnit.addMdf, selectUserUnit.GetLvMdf(afterLv, addPowerUp) + selectUserUnit.addMdf + addMdf);
		UpdateSt(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.GetLvSpd(selectUserUnit.lv, 0) + selectUserUnit.addSpd, selectUserUnit.GetLvSpd(afterLv, addPowerUp) + selectUserUnit.addSpd + addSpd);
		#endregion
		#region plus
		// Each stat's plus shows the unit's bonus combined with the materials' bonus, capped at
		// maxPlusValue.
		UpdatePlus(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.addHp, addHp);
		UpdatePlus(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.addMp, addMp);
		UpdatePlus(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.addAtk, addAtk);
		UpdatePlus(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.addDef, addDef);
		UpdatePlus(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.addMat, addMat);
		UpdatePlus(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.addMdf, addMdf);
		UpdatePlus(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.addSpd, addSpd);
		#endregion
		
			if (afterPowerUpCount > selectUserUnit.powerUpCount) {
				CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = "[FFFF00]"+afterPowerUpCount+"[-]/"+GameValue.maxPowerUp;
				// The new level cap is normalLvMax plus 4 per power-up. For example, normalLvMax
				// 50 with 2 power-ups shows "(MAX LV.… → 58)".
				CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV."+selectUserUnit.maxLv+" → "+(selectUserUnit.normalLvMax+(afterPowerUpCount*4))+")";
			} else {
				CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = afterPowerUpCount+"/"+GameValue.maxPowerUp;
				CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV."+selectUserUnit.maxLv+")";
			}
	}

	/// <summary>
	/// The before value is always shown. The after value and the st1 marker appear only when the
	/// after value is strictly greater, so an equal or lower value shows nothing.
	/// </summary>
	private void UpdateSt(GameObject obj, int before, int after) {
		CustomGameObject.FindChild(obj,"Before").GetComponent<UILabel>().text = before+string.Empty;
		if (before < after) {
			CustomGameObject.FindChild(obj,"st1").SetActive(true);
			CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]"+after+"[-]";
		} else {
			CustomGameObject.FindChild(obj,"st1").SetActive(false);
			CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// When materials add a bonus, the sum is capped and drawn in yellow. For example, value 90,
	/// plus 20 and a cap of 99 give "+99". With no added bonus, the existing bonus is shown
	/// plainly, and a value of zero or less clears the label.
	/// </summary>
	private void UpdatePlus(GameObject obj, int value, int plus) {
		if (plus > 0) {
			int total = value + plus;
			
			if (total > GameValue.maxPlusValue) {
				total = GameValue.maxPlusValue;
			}
			CustomGameObject.FindChild(obj,"Plus").GetComponent<UILabel>().text = "[FFFF00]+"+total+"[-]";
		} else if (value > 0 && plus < 1) {
			CustomGameObject.FindChild(obj,"Plus").GetComponent<UILabel>().text = "+"+value+string.Empty;
		} else {
			CustomGameObject.FindChild(obj,"Plus").GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Counts materials that share the base unit's master unit id. This count is not capped and is
	/// passed to the GetLv stat calls.
	/// </summary>
	private int addPowerUp {
		get {
			int count = 0;
			foreach (var userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null && target.masterUnitId == selectUserUnit.masterUnitId) {
					count ++;
				}
			}
			return count;
		}
	}

	private int afterLv {
		get {
			if (_afterLv == -1) {
				// A unit already at max level keeps its level. Otherwise, the level is read from
				// the total experience after fusion for the unit's rarity.
				if (selectUserUnit.isMaxLv) {
					_afterLv = selectUserUnit.lv;
				} else {
					_afterLv = MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getExp, selectUserUnit.rare);
				}
			}
			return _afterLv;
		}
	}

	private int afterNeedExp {
		get {
			if (_afterNeedExp > -1) {
				return _afterNeedExp;
			}
			// needExp is the requirement for afterLv+1, or 0 when that row is missing. The
			// experience past the total for afterLv is subtracted from it. For example, a total of
			// 1000+500 against 1300 at afterLv leaves 200 over, and a need of 400 gives 200.
			var nextLv = MasterLevelUnitModel.Find((MasterLevelUnitModel x) => { return x.level == afterLv+1 && x.rare == selectUserUnit.rare; });
			int needExp = nextLv == null ? 0 : nextLv.needExp;
			_afterNeedExp = needExp - (selectUserUnit.totalExp + getExp - MasterLevelUnitModel.GetTotalExpCastLv(afterLv, selectUserUnit.rare));
			return _afterNeedExp;
		}
	}

	/// <summary>
	/// Sums one bonus stat across the resolved materials. The other add properties below repeat
	/// this pattern for their own stats.
	/// </summary>
	private int addHp {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addHp;
				}
			}
			return value;
		}
	}
	private int addMp {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addMp;
				}
			}
			return value;
		}
	}
	private int addAtk {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addAtk;
				}
			}
			return value;
		}
	}
	private int addDef {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addDef;
				}
			}
			return value;
		}
	}
	private int addSpd {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addSpd;
				}
			}
			return value;
		}
	}
	private int addMat {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addMat;
				}
			}
			return value;
		}
	}
	private int addMdf {
		get {
			int value = 0;
			foreach (int userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null) {
					value += target.addMdf;
				}
			}
			return value;
		}
	}

	/// <summary>
	/// Starts from the unit's current power-ups, adds one per same-master material, and caps at
	/// maxPowerUp. For example, 3 plus 2 with a cap of 4 gives 4.
	/// </summary>
	private int afterPowerUpCount {
		get {
			int count = selectUserUnit.powerUpCount;
			foreach (var userUnitId in GameValue.selectList) {
				var target = UserUnitModel.Find((UserUnitModel x) => { return x.id == userUnitId; });
				if (target != null && target.masterUnitId == selectUserUnit.masterUnitId) {
					count ++;
				}
			}
			if (count > GameValue.maxPowerUp) {
				count = GameValue.maxPowerUp;
			}
			return count;
		}
	}

	public void UpdateUnits() {
		// Slots are named "1" to "10", and slot i shows selectList[i], so entries past the tenth
		// are not displayed.
		for (int i = 0; i < 10 /* UI配置分の箱数 */; i++) {
			string key = (i+1)+string.Empty;
			// Find runs immediately inside this iteration, so the lambda reads the current i.
			UserUnitModel unit = GameValue.selectList.Count > i ? UserUnitModel.Find((UserUnitModel x) => { return x.id == GameValue.selectList[i]; }) : null;
			if (unit != null) {
				// ドールを更新する
				CustomGameObject.FindChild(Units, key).GetComponent<UnitFrameAction>().SettingId(unit.id);
				CustomGameObject.FindChild(Units, key).GetComponent<UnitFrameAction>().SettingForFusionInfo();
				
				GameView.UpdateButtonAction(CustomGameObject.FindChild(Units, key), ActionOK, 1);
				// Filled slots respond to a tap with ActionOK and to a long press with the unit's
				// detail. Empty slots only get the tap.
				GameView.UpdateLongButtonAction(CustomGameObject.FindChild(Units, key), ActionDetail, unit, 1);
			} else {
				CustomGameObject.FindChild(Units, key).GetComponent<UnitFrameAction>().SettingForEmpty();
				GameView.UpdateButtonAction(CustomGameObject.FindChild(Units, key), ActionOK, 1);
			}
		}
	}

	public void ActionDetail(object param) {
		// The as cast gives null for any payload that is not a UserUnitModel.
		UserUnitModel unit = param as UserUnitModel;
	}

	public void ActionOK() {
	}

	public void ActionNG() {
		// The branch depends on whether materials are selected, but both paths only write a debug
		// log.
		if (isSelectForMaterial) {
			// 警告文
			Debug.Log("Todo:警告追加");
		} else {
			// 警告文
			Debug.Log("Todo:警告追加");
		}
	}
}
