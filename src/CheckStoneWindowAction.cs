/*
 * Shows the player's paid and free coin counts in a close-only window with explanatory notes; the
 * OK button text is empty and the close button goes through the base NG handling.
 */
using UnityEngine;

// 魔金貨確認モーダル
public class CheckStoneWindowAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/CheckStoneWarning", GameCore.instance.Main, depth);
		g.AddComponent<CheckStoneWindowAction>();
		g.GetComponent<CheckStoneWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<CheckStoneWindowAction>().Init();
		g.GetComponent<CheckStoneWindowAction>().UpdateUI();
		g.GetComponent<CheckStoneWindowAction>().PlayWindow();
		return g;
	}

    protected override string title {
        get {
	    	return "魔金貨確認";
        }
    }

    protected override string detail {
        get {
			// The leading color tag has no closing tag, so the whole note is tinted yellow.
			return "[FFFF00]※購入いただいた未使用魔金貨数をご確認いただけます。" +
                "\n※購入分を除く魔金貨はボーナス魔金貨として表示します。" +
                "\n※魔金貨購入時のボーナス分はボーナス魔金貨として表示します。" +
                "\n※魔金貨の使用時にはボーナス魔金貨から消費されます。";
        }
    }

	protected override string buttonTextOK {
		get {
			return string.Empty;
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

	public void UpdateUI()
	{
		// Paid coins go to Stone1Value and free coins to Stone2Value, each followed by the counter
		// suffix, for example 120 gives "120枚".
		CustomGameObject.FindChild(Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
		CustomGameObject.FindChild(Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
		SingleMode();
	}

	public override void ActionNG()
	{
		base.ActionNG();
	}
}
