/*
 * Coin shop trade list panel with a hidden bottom window. Init sets the layer depths, back button
 * and title, hides the bottom panel, and prepares scrolling. UpdateUI then fills the coin header
 * and footer and lays out one CoinShopButtonAction per shop. Entries stack downward by their own
 * heights and margins, and the scroll end marker follows the latest entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShopTradeListAction : CommonAction
{
    public static CoinShopTradeListAction instance = null;

    public CoinShopTradeListAction()
    {
    }

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("CoinShop/Trade", parent, depth);
        instance = obj.AddComponent<CoinShopTradeListAction>();

        instance.Init();

        instance.UpdateUI();

        return obj;
    }

    GameObject BottomPanel
    {
        get { return FindChild(BottomAnchor, "BottomPanel"); }
    }

    GameObject Window
    {
        get { return FindChild(BottomPanel, "Window"); }
    }

    GameObject Buttons
    {
        get { return FindChild(Window, "Buttons"); }
    }

    public override GameObject ScrollPanel
    {
        get { return FindChild(MainPanel, "ScrollPanel"); }
    }

    public List<MasterItemShopModel> shops
    {
        // Every MasterItemShopModel is included, with no filter.
        get { return MasterItemShopModel.FindAll (x => true);}
    }

    public void Init()
    {
        SetDepth();
        UpdateBackButton("Point", "List");
        SettingTitle("魔金貨ショップ");
        BottomPanel.SetActive(false);
        InitScrollPanel();
    }

    void SetDepth()
    {
        // Scroll panel at base + 1, main panel at base + 2 and bottom window at base + 3, so the
        // bottom window draws over the list.
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        BottomPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
    }

    public void UpdateUI()
    {
        UpdateHeader();
        UpdateFooter();
        UpdateList();
        UpdateMainBg();
    }

    public override void UpdateMainBg()
    {
    }

    public override void UpdateHeader()
    {
        FindChild(Header, "Stone/Num").GetComponent<UILabel>().text = "" + UserModel.myUser.gameCoin + "";
    }

    void UpdateList()
    {
        GameObject lastObject = null;

        for (int i = 0; i < shops.Count; i++)
        {
            // Rows are found again by the name "Show" + i, so a refresh updates existing entries
            // in place rather than duplicating them.
            GameObject obj = FindChild(Objects, "Show" + i);

            if (obj == null)
            {
                obj = CoinShopButtonAction.Generate(Objects, shops[i]);
                // A shop with neither item nor unit flag produces no row and leaves lastObject
                // unchanged, so the next row stacks on the previous one.
                if(obj == null)continue;

                obj.name = "Show" + i;
                obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
            }
            else
            {
                obj.SetActive(true);
                obj.GetComponent<CoinShopButtonAction>().Setting(shops[i]);
                obj.GetComponent<CoinShopButtonAction>().UpdateUI();
            }

            if (lastObject != null)
            {
                // Each row goes below the previous one by half its height, plus its margin, plus
                // half this row's height. For example, a previous row at y = 200 with height 160
                // and margin 20, above a 160-high row, gives 200 - 100 - 80 = 20.
                obj.SetPositionY(lastObject.LocalPosition().y - (lastObject.GetComponent<CoinShopButtonAction>().height / 2 + lastObject.GetComponent<CoinShopButtonAction>().margin) - obj.GetComponent<CoinShopButtonAction>().height / 2);
            }
            else
            {
                // The first row sits 10 below the header, measured from the top edge at gameHeight
                // / 2.
                obj.SetPositionY((GameValue.gameHeight / 2) - Header.GetComponent<UISprite>().height - obj.GetComponent<CoinShopButtonAction>().height / 2 - 10);
            }

            // Sets EndPos below the current row, its margin and half the footer, so after the loop
            // it marks the end of the last row.
            FindChild(ScrollPanel, "EndPos").SetPositionY(obj.LocalPosition().y - (obj.GetComponent<CoinShopButtonAction>().height / 2 + obj.GetComponent<CoinShopButtonAction>().margin) - (Footer.GetComponent<UISprite>().height / 2) - 10);

            lastObject = obj;
        }
    }
}
