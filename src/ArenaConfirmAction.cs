/*
 * Confirms an arena rank battle for the currently selected party. The detail text checks the party
 * (none selected, or CheckArena failing), and ActionOK repeats the same checks, so an invalid
 * party leaves the window open with a red warning instead of starting the battle. UpdateParty
 * rewrites the detail label after the base refresh, so the warning follows party changes.
 */
using UnityEngine;

public class ArenaConfirmAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		var g = GameView.CreatePanel("Window/ArenaConfirm", parent, depth);
		g.AddComponent<ArenaConfirmAction>();
		g.GetComponent<ArenaConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ArenaConfirmAction>().Init();
		g.GetComponent<ArenaConfirmAction>().UpdateUI();
		g.GetComponent<ArenaConfirmAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
			return "パーティ確認";
		}
	}

	protected override string detail {
		get {
			if(UserPartyModel.GetNowSelect() == null) {
				return "[FF0000]パーティが有効ではありません！[-]";
			}
			// 武器、アビリティのダブり確認
			if(UserPartyModel.GetNowSelect().CheckArena() == false) {
				return "[FF0000]同一ユニットがパーティにいます！[-]";
			}
			return "挑戦しますか？";
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

	public void UpdateUI()
	{
		UpdateParty();
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
		// Shows current over maximum arena points, for example 3 and 5 give "3/5".
		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = string.Format("{0}/{1}", UserModel.myUser.arenaNowPoint, UserModel.myUser.arenaMaxPoint);
	}

	public override void UpdateParty()
	{
		base.UpdateParty();
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
	}

	public override void ActionOK ()
	{
		if(UserPartyModel.GetNowSelect() == null) {
			return;
		}
		// 武器、アビリティのダブり確認
		if(UserPartyModel.GetNowSelect().CheckArena() == false) {
			return;
		}

		// The battle coroutine runs on GameCore.instance so it is not stopped by the Destroy that
		// follows.
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<ArenaController>().RankBattle()
			);
		
		Destroy(this.gameObject);
	}
}
