/*
 * A second confirmation before reviving with coins. Create builds a Warning panel, places the
 * inner panel one depth higher, then runs Init, UpdateUI and PlayWindow. OK reserves the revive.
 * NG hands control back to BattleController.ConfirmRevive. Both buttons destroy the panel.
 */
using UnityEngine;

public class ReviveConfirmAction : CommonWindowAction {

	public static GameObject Create(int depth) {
		GameObject panel = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		panel.AddComponent<ReviveConfirmAction>();
		panel.GetComponent<ReviveConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<ReviveConfirmAction>().Init();
		panel.GetComponent<ReviveConfirmAction>().UpdateUI();
		panel.GetComponent<ReviveConfirmAction>().PlayWindow();

		return panel;
	}

	protected override string title {
	get {
		return "復活確認";
	}
	}

	protected override string detail {
	get {
			// The cost is read fresh each time the detail text is built.
			int consume = MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE");
		return "[FFFF00]魔金貨" + consume + "枚[-]を使って復活します。\n\nよろしいでしょうか？";
		}
	}

	protected override string buttonTextOK {
		get {
		return "復活する";
		}
	}

	protected override string buttonTextNG {
		get {
		return "復活しない";
		}
	}

	public override void ActionOK() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ReserveRevive());
		Destroy(gameObject);
	}

	public override void ActionNG() {
		// Declining does not end the battle here; it restarts the ConfirmRevive coroutine.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmRevive());
		Destroy(gameObject);
	}

	public void UpdateUI () {
	}
}
