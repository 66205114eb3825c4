/*
 * Confirms selling the unit ids in GameValue.selectList. detail adds a red warning when any
 * selected unit has a rarity of 3 or more. OK starts UnitSellController.Execute and destroys the
 * panel, and NG defers to the base.
 */
using UnityEngine;

public class UnitSellConfirmAction : CommonWindowAction {

	public static GameObject Create(int depth) {
		GameObject panel = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		panel.AddComponent<UnitSellConfirmAction>();
		panel.GetComponent<UnitSellConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<UnitSellConfirmAction>().Init();
		panel.GetComponent<UnitSellConfirmAction>().UpdateUI();
		panel.GetComponent<UnitSellConfirmAction>().PlayWindow();

		return panel;
	}

	protected override string title {
	get {
		return "確認";
	}
	}

	protected override string detail {
	get {
			bool exist = false;
			// The loop stops at the first unit that qualifies. Ids with no matching UserUnitModel
			// are skipped.
			foreach (int userUnitId in GameValue.selectList) {
				UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);

				if (userUnit != null && userUnit.rare >= 3) {
					exist = true;
					break;
				}
			}

			if (exist) return "売却します。\nよろしいでしょうか？\n\n[FF0000]B以上のユニットが含まれています！[-]";
		    return "売却します。\nよろしいでしょうか？";
		}
	}

	protected override string buttonTextOK {
		get {
			return "売却する";
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

	public void UpdateUI () {
	}

	public override void ActionOK() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().Execute());
		Destroy(gameObject);
	}

	public override void ActionNG() {
		base.ActionNG();
	}
}
