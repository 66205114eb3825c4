/*
 * Opens a rename dialog for one unit. Create sets the inner panel one depth above the outer one
 * and makes the cancel callback close the window. It then shrinks the window to 0.001 scale and
 * plays its TweenScale.
 */
using UnityEngine;

public class UnitRenameAction : CommonWindowAction {
	public UserUnitModel userUnit;

	public static GameObject Create(int depth, UserUnitModel userUnit) {
		GameObject panel = GameView.CreatePanel ("Unit/UnitRenameWindow", GameCore.instance.Main, depth);
		panel.AddComponent<UnitRenameAction>();
		panel.GetComponent<UnitRenameAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<UnitRenameAction>().userUnit = userUnit;
		panel.GetComponent<UnitRenameAction>().UpdateUI();
		panel.GetComponent<UnitRenameAction>().callbackNG = panel.GetComponent<UnitRenameAction>().ActionClose;
		panel.GetComponent<UnitRenameAction>().UpdateConfirmButton();
		CustomGameObject.SetScale(panel.GetComponent<UnitRenameAction>().Window, 0.001f);
		panel.GetComponent<UnitRenameAction>().Window.GetComponent<TweenScale>().Play();
		return panel;
	}

	public void UpdateUI() {
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Input/Button"), ActionRename);
	}

	public void ActionRename() {
		// An empty name does nothing. Otherwise the text in GameValue.tempString is sent to
		// UnitController's Rename coroutine for this unit.
		if (GameValue.tempString == string.Empty) {
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Rename(userUnit, GameValue.tempString));
	}
}
