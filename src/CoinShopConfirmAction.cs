/*
 * Asks the player to confirm buying one shop entry with premium coins and, on OK, starts the
 * purchase and closes. Init stores the entry before the detail text is built from it.
 */
using UnityEngine;

public class CoinShopConfirmAction : CommonWindowAction
{
    private MasterItemShopModel masterShop;

	public static GameObject Create(int depth, MasterItemShopModel masterShop)
	{
		var g = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		g.AddComponent<CoinShopConfirmAction>();
		g.GetComponent<CoinShopConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<CoinShopConfirmAction>().Init(masterShop);
		g.GetComponent<CoinShopConfirmAction>().UpdateUI();
		g.GetComponent<CoinShopConfirmAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
			return "購入確認";
		}
	}

	protected override string detail {
		get {
            // Items show name, quantity and price, for example goodValue 10 and sellValue 50 give
            // "Name×10" then "魔金貨50で購入しますか？"; units show only name and price, and an entry that is
            // neither gives empty text.
            if(masterShop.isItem) {
	    	    return
                    masterShop.masterItem.name + "×" + masterShop.goodValue +
                    "\n\n" +
                    "魔金貨" + masterShop.sellValue + "で購入しますか？";
            } else if(masterShop.isUnit) {
                return
                    masterShop.masterUnit.name + 
                    "\n\n" +
                    "魔金貨" + masterShop.sellValue + "で購入しますか？";
            }
            return string.Empty;
		}
	}

	protected override string buttonTextOK {
		get {
			return "購入する";
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

    public void Init(MasterItemShopModel masterShop)
    {
        this.masterShop = masterShop;
        Init();
    }
    
	public void UpdateUI()
	{
		
	}

	public override void ActionOK ()
	{
		// Runs on GameCore.instance so the purchase continues after this window is destroyed.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Execute(masterShop));
		Destroy(this.gameObject);
	}

	public override void ActionNG()
	{
		base.ActionNG();
	}
}
