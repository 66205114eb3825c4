/*
 * Confirms an arena rank-up battle and shows the enemy troops named in an underscore-separated id
 * string. Checks run in a fixed order: enough points (checkPlayRankUpBattle), then a selected
 * party, then CheckArena. The first failure becomes the red detail text and also makes ActionOK
 * return without starting the battle. Without enough points the window is put into single mode.
 */
using System;
using UnityEngine;

public class ArenaRankUpInfoAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth, string troops)
	{
		var g = GameView.CreatePanel("Window/ArenaRankUpInfo", parent, depth);
		g.AddComponent<ArenaRankUpInfoAction>();
		g.GetComponent<ArenaRankUpInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ArenaRankUpInfoAction>().Init(troops);
		g.GetComponent<ArenaRankUpInfoAction>().UpdateUI();
		g.GetComponent<ArenaRankUpInfoAction>().PlayWindow();
		return g;
	}

    protected override string title {
        get {
            return "ランクアップバトル";
        }
    }

    protected override string detail {
        get {
			if(UserModel.myUser.checkPlayRankUpBattle == false) {
				return "[FF0000]ポイントが足りません！[-]";
			}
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

	public void Init(string troops)
	{
        // "12_34_56" yields three dolls at x -180, -60 and 60, all at y 220; a piece int.Parse
        // cannot read, such as the empty one in "12__34", throws a FormatException.
        string[] troopList = troops.Split('_');
        int no = 1;
        foreach(string troopNo in troopList) {
            EnemyDollAction.Create(Window, int.Parse(troopNo), -180 + (no - 1) * 120, 220);
            no ++;
        }
        Init();

        if(!UserModel.myUser.checkPlayRankUpBattle) {
            // ソロプレイのみ
            SingleMode();
        }
	}

	public void UpdateUI()
	{
		UpdateParty();
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = string.Format("{0}/{1}", UserModel.myUser.arenaNowPoint, UserModel.myUser.arenaMaxPoint);
	}

	public override void UpdateParty()
	{
		base.UpdateParty();
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
	}

	public override void ActionOK ()
	{
		if(UserModel.myUser.checkPlayRankUpBattle == false) {
			return;
		}
		if(UserPartyModel.GetNowSelect() == null) {
			return;
		}
		// 武器、アビリティのダブり確認
		if(UserPartyModel.GetNowSelect().CheckArena() == false) {
			return;
		}

		// Started on GameCore.instance so the coroutine outlives this window's Destroy.
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<ArenaController>().RankUpBattle()
			);
		
		Destroy(this.gameObject);
	}
}
