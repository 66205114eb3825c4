/*
 * Confirms the team name during the tutorial. detail shows GameValue.tempString, so that value
 * must already hold the chosen name when Create runs. OK starts TutorialController.ExecuteRename,
 * and NG keeps the base behaviour.
 */
using UnityEngine;

public class TutorialNameConfirmAction : CommonWindowAction {

	public static GameObject Create(int depth) {
		GameObject panel = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		panel.AddComponent<TutorialNameConfirmAction>();
		panel.GetComponent<TutorialNameConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<TutorialNameConfirmAction>().Init();
		panel.GetComponent<TutorialNameConfirmAction>().UpdateUI();
		panel.GetComponent<TutorialNameConfirmAction>().PlayWindow();

		return panel;
	}

	protected override string title {
	get {
		return "確認";
	}
	}

	protected override string detail {
	get {
		return "[FFFF00]" + GameValue.tempString + "団[-]\n\n団名はこれでよろしいでしょうか？";
		}
	}

	public void UpdateUI () {
	}

	/// <summary>
	/// Unlike the other confirm windows, this ActionOK does not destroy the panel.
	/// </summary>
	public override void ActionOK() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().ExecuteRename());
	}
}
