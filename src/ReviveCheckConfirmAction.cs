/*
 * Asks whether to revive after a party wipe by spending coins. Create builds a Warning panel, sets
 * the inner panel one depth above it, then runs Init, UpdateUI and PlayWindow. The consume and
 * coin values are re-read on every access. OK either requests the revive or opens coin purchase,
 * depending on whether the held coins cover the cost. NG goes to the battle result. Both buttons
 * destroy the panel.
 */
using UnityEngine;

public class ReviveCheckConfirmAction : CommonWindowAction {

	public static GameObject Create(int depth) {
		GameObject panel = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		panel.AddComponent<ReviveCheckConfirmAction>();
		panel.GetComponent<ReviveCheckConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<ReviveCheckConfirmAction>().Init();
		panel.GetComponent<ReviveCheckConfirmAction>().UpdateUI();
		panel.GetComponent<ReviveCheckConfirmAction>().PlayWindow();

		return panel;
	}

	/// <summary>
	/// Not cached: each read queries the master define value "CONSUME_REVIVE_BATTLE" again.
	/// </summary>
	private int consume { get { return MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE"); } }
	private int coin { get { return UserModel.myUser.gameCoin; } }

	protected override string title {
	get {
		return "全滅しました";
	}
	}

	protected override string detail {
	get {
			string text = "魔金貨を使用して復活することが可能です。\n復活しますか？\n\n";
			text += "魔金貨使用量 [FFFF00] " + consume + " [-]枚 \n\n";
			text += "所持魔金貨 [00FF00] " + coin + " [-]枚 \n"; 
			// When a continue limit is set, the remaining count is shown instead of the shortage
			// warning; for example, max 3 with 1 used shows 2. The shortage line only appears when
			// there is no limit.
			if (GameBattle.continueMaxCount > 0) {
				text += " あと[FF0000]" + (GameBattle.continueMaxCount - GameBattle.continueCount) + "[-]回復活できます";
			}
			else if (consume > coin) {
				text += " [FF0000]魔金貨が足りません！[-]";
			}
		    return text;
		}
	}

	protected override string buttonTextOK {
		get {
			// A cost equal to the held coins counts as enough, matching the check in ActionOK.
			if (consume <= coin) return "復活する";
			return "魔金貨購入";
		}
	}

	protected override string buttonTextNG {
		get {
		return "復活しない";
		}
	}

	public override void Init() {
		base.Init();
	}

	public override void ActionOK() {
		if (consume <= coin) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmReserveRevive());
		}
		else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		Destroy(gameObject);
	}

	public override void ActionNG() {
		// Declining passes 2 to BattleController.Result and then closes the panel.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(2));
		Destroy(gameObject);
	}

	public void UpdateUI () {
	}
}
