/*
 * Shown when server communication fails. Create builds a Warning panel one depth below its inner
 * panel, then runs Init, UpdateUI and PlayWindow. UpdateUI switches the window to SingleMode. NG
 * starts MainController.Title and then runs the base ActionNG. OK is not overridden here, so the
 * "リトライ" button keeps the base behaviour.
 */
using UnityEngine;

public class WarningBackTitleAction : CommonWindowAction {

	public static GameObject Create(int depth) {
		GameObject panel = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		panel.AddComponent<WarningBackTitleAction>();
		panel.GetComponent<WarningBackTitleAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<WarningBackTitleAction>().Init();
		panel.GetComponent<WarningBackTitleAction>().UpdateUI();
		panel.GetComponent<WarningBackTitleAction>().PlayWindow();

		return panel;
	}

	protected override string title {
	get {
		return "サーバー通信エラー";
	}
	}

	protected override string detail {
	get {
		return "[FF0000]通信に失敗しました[-]\n\n※接続ができない場合、時間をおいてから確認してください。";
		}
	}

	protected override string buttonTextOK {
		get {
		return "リトライ";
		}
	}

	protected override string buttonTextNG {
		get {
		return "タイトルへ";
		}
	}

	public void UpdateUI () {
		SingleMode();
	}

	public override void ActionNG() {
		// The title coroutine is started before the base ActionNG runs.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}
