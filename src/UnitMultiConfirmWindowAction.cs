/*
 * Shows a confirmation window for selling the units listed in GameValue.selectList. Create builds
 * the panel and places the main panel one level above the given depth. UpdateSellUI wires the OK
 * and NG callbacks, sets the title and button, and fills up to ten slots while adding up the sale
 * total. The message includes a red warning when any unit's job rarity is 3 or more. OK and NG
 * both just destroy the window.
 */
using UnityEngine;

public class UnitMultiConfirmWindowAction : CommonUnitWindowAction {

	public static GameObject Create(GameObject parent, int depth) {
		// ウィンドウの生成
		GameObject window = GameView.CreatePanel("Unit/MultiUnitConfirm", parent, depth);
		
		// コントローラースクリプトの追加
		window.AddComponent<UnitMultiConfirmWindowAction>();
		
		// 本体ウィンドウの深度を調整
		window.GetComponent<UnitMultiConfirmWindowAction>().MainPanel
			.GetComponent<UIPanel>().depth = depth + 1;
		
		return window;
	}

	public void UpdateSellUI() {
		callbackOK = ActionOK;
		callbackNG = ActionNG;

		SettingTitle("売却確認");

		UpdateConfirmButton();

		UpdateUnitsForSell();
	}

	public void UpdateUnitsForSell() {
		int count = 0;
		int total = 0;
		for (int i = 0; i < 10; i++) {
			string key = (i+1)+string.Empty;
			// Slot i shows selectList[i], and items past the tenth are neither shown nor counted
			// in the total.
			UserUnitModel unit = GameValue.selectList.Count > i ? UserUnitModel.Find((UserUnitModel x) => { return x.id == GameValue.selectList[i]; }) : null;
			if (unit != null) {
				CustomGameObject.FindChild(Window, "Units/" + key).GetComponent<UnitFrameAction>().SettingId(unit.id);
				CustomGameObject.FindChild(Window, "Units/" + key).GetComponent<UnitFrameAction>().SettingForUser();
				GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Units/" + key), ActionDetail, unit, 1);

				// count holds the highest job rarity seen, not a number of units.
				if (unit.masterUnit.masterJob.rare > count) {
					count = unit.masterUnit.masterJob.rare;
				}
				total += unit.sell;
			} else {
				// Empty slots are hidden rather than drawn blank.
				CustomGameObject.FindChild(Window, "Units/" + key).SetActive(false);
			}
		}

		// For example, rarities 1 and 3 with sale values 100 and 300 give a count of 3, so the
		// message shows "合計400G" with the warning.
		if (count > 2) {
			SettingDetail("合計"+total+"G\n\n[FF0000]☆3以上のユニットが含まれています！[-]\nよろしいでしょうか？");
		} else {
			SettingDetail("合計"+total+"Gで売却します\nよろしいでしょうか？");
		}
	}

	public void ActionDetail(object param) {
		UserUnitModel unit = param as UserUnitModel;
		// The detail coroutine is started on GameCore.instance rather than on this window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(unit));
	}
	
	public void ActionOK() {
		Destroy(gameObject);
	}
	
	public void ActionNG() {
		Destroy(gameObject);
	}
}
