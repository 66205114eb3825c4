/*
 * Shows the full unit list screen. Create replaces any earlier instance, hides the party strip,
 * draws and counts the sorted units and wires the sort button. Tapping a unit opens its detail
 * through UnitController.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitListNewAction : UnitCommonAction {
	public static UnitListNewAction instance = null;

	public static GameObject Create(GameObject parent, int depth) {
		DestroyImmediate(instance);
		GameObject panel = GameView.CreatePanel("Unit/List", parent, depth);
		instance = panel.AddComponent<UnitListNewAction>();
		instance.UpdateUI();
		return panel;
	}

	public void UpdateUI() {
		Party.SetActive(false);
		SettingTitle("ユニット一覧");
		UpdateBackButton("Unit", "Top");
		UpdateFooter();
		UpdateList();
		UpdateCount();
		SettingScroll();
		InitDepth();
		UpdateSort();
	}

	public override void ActionUnitSelect(object param) {
		UserUnitModel userUnit = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}
}
