/*
 * Coin purchase list panel. Create replaces the static instance and sets depths, back button,
 * footer and the free and paid coin counts in the header. It generates one CoinButtonAction row
 * per pack in MasterStoneModel.shops, and only then sets up scrolling, after all rows exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinListAction : CommonAction
{
    public static CoinListAction instance = null;

    public CoinListAction()
    {
    }

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Coin/List", parent, depth);
        instance = obj.AddComponent<CoinListAction>();

        instance.InitDepth();
        instance.UpdateUI();

        instance.SettingScroll();

        return obj;
    }

    /// <summary>
    /// The header lives under TopAnchor's TopPanel here, not at the base class's location.
    /// </summary>
    protected override GameObject Header
    {
        get { return FindChild(TopAnchor, "TopPanel/Header"); }
    }

    public override void UpdateHeader()
    {
        FindChild(Header, "FreeStone/Num").GetComponent<UILabel>().text = "" + UserModel.myUser.gameFreeCoin + "";
        FindChild(Header, "PayStone/Num").GetComponent<UILabel>().text = "" + UserModel.myUser.gamePayCoin + "";
    }

    public void UpdateUI()
    {
        UpdateBackButton("Point", "List");
        UpdateFooter();
        UpdateHeader();

        UpdateListUI();
    }

    void UpdateListUI()
    {
        var i = 0;

        // The index follows shop order, giving each row's name and line position.
        foreach(var stone in MasterStoneModel.shops) {
            GenerateButton(stone, i);
            i++;
        }
    }

    public void GenerateButton(MasterStoneModel stone, int i)
    {
        GameObject obj = CoinButtonAction.Generate(Objects, stone, i);
        obj.name = "List" + i;

        obj.AddComponent<UIDragScrollView>();
        obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
        // Each row moves EndPos to its own endPos, so after the loop the marker matches the last
        // row.
        FindChild(ScrollPanel, "EndPos").SetPositionY(obj.GetComponent<CoinButtonAction>().endPos);
    }
}
