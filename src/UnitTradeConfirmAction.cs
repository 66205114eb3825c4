/*
 * Confirms trading medals for a unit. Create puts an Arena/UnitConfirm panel under the given
 * parent. Init stores the trade and its masterUnit before the base Init. UpdateUI shows a unit
 * doll and the names of the skills its job learns. OK starts ArenaController.TradeExecute with the
 * trade and 1, then destroys the panel.
 */
using UnityEngine;

public class UnitTradeConfirmAction : CommonWindowAction {
	private MasterUnitModel unit;
	private MasterArenaTradeMedalModel trade;

	public static GameObject Create(GameObject parent, int depth, MasterArenaTradeMedalModel trade) {
		GameObject panel = GameView.CreatePanel("Arena/UnitConfirm", parent, depth);
		panel.AddComponent<UnitTradeConfirmAction>();
		panel.GetComponent<UnitTradeConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<UnitTradeConfirmAction>().Init(trade);
		panel.GetComponent<UnitTradeConfirmAction>().UpdateUI();
		panel.GetComponent<UnitTradeConfirmAction>().PlayWindow();

		return panel;
	}

	protected override string title {
		get {
			return "メダル交換確認";
		}
	}

	protected override string detail {
		get {
			return unit.name + "を獲得します。\nよろしいでしょうか？";
		}
	}

	public void Init(MasterArenaTradeMedalModel trade) {
		this.trade = trade;
		// detail and UpdateUI both read unit, so it is taken from the trade before Init() runs.
		unit = trade.masterUnit;
		Init();
	}

	public void UpdateUI () {

		// The doll is created at the same offset as in the gacha confirm, but ShowRank is not
		// called.
		GameObject ud = MasterUnitDollAction.Create(Window, unit, 0, 135);

		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		foreach (MasterSkillModel ms in unit.masterJob.learnSkill) { 
			list.Add(ms.name);
		}
		// Skill names are shown one per line; a job with no learned skills leaves the label empty.
		CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", list.ToArray());
	}

	public override void ActionOK() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(trade, 1));
		Destroy(gameObject);
	}
}
