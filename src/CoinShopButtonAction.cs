/*
 * One entry in the coin shop trade list, for either an item or a unit. Generate picks the prefab
 * by the shop's type, stores the shop, borrows the UIPanel from the parent's Parent(), and fills
 * the labels. Both kinds show the price in red when the user's gameCoin is below it. They also
 * show a limited-time note when the end date is under 30 days away. The tap handler opens
 * CoinShopController's confirm step only when the price is affordable.
 */
using UnityEngine;
using System;

public class CoinShopButtonAction : CommonObjectAction
{
    MasterItemShopModel shop;

    public CoinShopButtonAction()
    {
    }

    public static GameObject Generate(GameObject parent, MasterItemShopModel shop)
    {
        GameObject obj = null;

        if (shop.isItem)
            obj = GameView.CreateParts("Arena/ButtonTradeItem", parent);
        // Checked after isItem, so a shop flagged as both gets the unit prefab. A shop flagged as
        // neither makes Generate return null.
        if (shop.isUnit)
            obj = GameView.CreateParts("Arena/ButtonTradeUnit", parent);

        if (obj == null)return null;

        obj.AddComponent<CoinShopButtonAction>();
        obj.GetComponent<CoinShopButtonAction>().Setting(shop);
        obj.GetComponent<CoinShopButtonAction>().uiPanel = parent.Parent().GetComponent<UIPanel>();
        obj.GetComponent<CoinShopButtonAction>().UpdateUI();
        return obj;
    }

    public void Setting(MasterItemShopModel shop)
    {
        this.shop = shop;
    }

    public override int margin
    {
        get { return 20; }
    }

    public override int topHideY
    {
        get { return 768; }
    }

    public void UpdateUI()
    {
        if (shop.isItem)
            UpdateItemUI();
        else if (shop.isUnit)
            UpdateUnitUI();
    }

    /// <summary>
    /// Returns a coloured "until month/day" note only when fewer than 30 days' seconds (2,592,000)
    /// remain before end_time, and an empty string otherwise. A shop ending in 10 days gets the
    /// note; one ending in 40 days does not.
    /// </summary>
    private string GetEndDateText(string end_time)
    {
        var text = string.Empty;

        var limitDay = XDate.GetUnixTime (end_time) - XDate.NowUnixTime;

        // An end time already past gives a negative value, which also passes this check.
        if (limitDay < 60 * 60 * 24 * 30) {
            text = "[ffff00]〜" + XDate.GetDate (end_time).Month + "/" + XDate.GetDate (end_time).Day + "まで期間限定！[-]";
        }

        return text;
    }
        
    public void UpdateItemUI()
    {
        FindChild(gameObject, "GoldIcon").GetComponent<UISprite>().spriteName = "gacha_coin_btn";

        FindChild(gameObject, "Name").GetComponent<UILabel>().text = shop.masterItem.name;
        FindChild(gameObject, "Detail").GetComponent<UILabel>().text = shop.detail;
        // The item type is zero-padded to two digits, so type 5 selects sprite "item_icon_05".
        FindChild(gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + shop.masterItem.type.ToString("D2");
        FindChild(gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + shop.masterItem.haveCount + ")";

        if(shop.sellValue <= UserModel.myUser.gameCoin) {
            FindChild(gameObject, "Gold").GetComponent<UILabel>().text = shop.sellValue.ToString();
        } else {
            FindChild(gameObject, "Gold").GetComponent<UILabel>().text = "[FF0000]" + shop.sellValue.ToString() + "[-]";
        }

        if (GetEndDateText (shop.endDate) != string.Empty) {
            FindChild (gameObject, "EndInfo").SetActive (true);
            FindChild (gameObject, "EndInfo/Text").GetComponent<UILabel> ().text = GetEndDateText (shop.endDate);
        } else {
            FindChild (gameObject, "EndInfo").SetActive (false);
        }

        GameView.UpdateButtonAction(gameObject, Action);
    }

    public void UpdateUnitUI()
    {
        // Places the unit doll at a fixed offset of (-210, 15) inside the entry.
        GameObject dollObj = MasterUnitDollAction.Create(gameObject, shop.masterUnit, -210, 15);

        FindChild(gameObject, "Name").GetComponent<UILabel>().text = shop.masterUnit.name;
        FindChild(gameObject, "Rank").GetComponent<UISprite>().spriteName = shop.masterUnit.rankSpriteName();
        FindChild(gameObject, "St1").GetComponent<UILabel>().text = "Lv.1";
        FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "";

        if(shop.sellValue <= UserModel.myUser.gameCoin) {
            FindChild(gameObject, "Gold").GetComponent<UILabel>().text = shop.sellValue.ToString();
        } else {
            FindChild(gameObject, "Gold").GetComponent<UILabel>().text = "[FF0000]" + shop.sellValue.ToString() + "[-]";
        }

        FindChild(gameObject, "Count").GetComponent<UILabel>().text = "";

        if (GetEndDateText (shop.endDate) != string.Empty) {
            FindChild (gameObject, "EndInfo").SetActive (true);
            FindChild (gameObject, "EndInfo/Text").GetComponent<UILabel> ().text = GetEndDateText (shop.endDate);
        } else {
            FindChild (gameObject, "EndInfo").SetActive (false);
        }

        GameView.UpdateButtonAction(gameObject, Action);
    }

    public void Action()
    {
        // A tap on an unaffordable entry does nothing, matching the red price label.
        if (shop.sellValue <= UserModel.myUser.gameCoin) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().Confirm(shop));
        }
    }
}
