/*
 * Confirms a unit pick from the gacha. Create puts an Arena/UnitConfirm panel under the given
 * parent. Init(unit) stores the unit before the base Init. UpdateUI adds a unit doll with its rank
 * and lists the skills the unit's job learns, then PlayWindow runs and the render queues are
 * fixed. OK calls GachaController.Decide and NG calls Execute(1, true); both destroy the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitGachaConfirmAction : CommonWindowAction {
	private MasterUnitModel unit;

	public static GameObject Create(GameObject parent, int depth, MasterUnitModel unit) {
		GameObject panel = GameView.CreatePanel("Arena/UnitConfirm", parent, depth);
		panel.AddComponent<UnitGachaConfirmAction>();
		panel.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<UnitGachaConfirmAction>().Init(unit);
		panel.GetComponent<UnitGachaConfirmAction>().UpdateUI();
		panel.GetComponent<UnitGachaConfirmAction>().PlayWindow();

		// Both panels switch to explicit render queues: 3095 for the outer panel and 3100 for the
		// main panel, so the main panel's content draws after the outer one.
		panel.GetComponent<UnitGachaConfirmAction>().GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		panel.GetComponent<UnitGachaConfirmAction>().GetComponent<UIPanel>().startingRenderQueue = 3095;
		panel.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		panel.GetComponent<UnitGachaConfirmAction>().MainPanel.GetComponent<UIPanel>().startingRenderQueue = 3100;

		return panel;
	}

	protected override string title {
		get {
			return "確定確認";
		}
	}

	protected override string detail {
		get {
			return unit.name + "で確定します。\nよろしいでしょうか？";
		}
	}

	public void Init(MasterUnitModel unit) {
		// The unit is stored before Init(), because detail reads unit.name.
		this.unit = unit;
		Init();
	}

	public void UpdateUI () {

		GameObject ud = MasterUnitDollAction.Create(Window, unit, 0, 135);
		ud.GetComponent<MasterUnitDollAction>().ShowRank();

		// Joins the names of the skills the job learns, one per line; an empty learnSkill list
		// leaves the label empty.
		List<string> list = new List<string>();
		foreach (MasterSkillModel ms in unit.masterJob.learnSkill) { 
			list.Add(ms.name);
		}
		CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", list.ToArray());
	}

	public override void ActionOK() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Decide());
		Destroy(gameObject);
	}

	public override void ActionNG() {
		// Declining does not just close; it calls GachaController.Execute with 1 and true.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Execute(1, true));
		Destroy(gameObject);
	}
}
