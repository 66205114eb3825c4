/*
 * Shows the list of medal trade items. Create builds the "Arena/Medal" prefab; Init sets the panel
 * depths, points the back button at the arena top and hides the bottom panel. UpdateUI fills in
 * the header's medal count, the footer, the list and the background. UpdateList reuses rows named
 * "Show"+i or generates new ones, stacks them downwards and moves EndPos below the last row.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaTradeListAction : CommonAction {

    public static ArenaTradeListAction instance = null;

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Arena/Medal", parent, depth);
        instance = obj.AddComponent<ArenaTradeListAction>();
        obj.GetComponent<ArenaTradeListAction>().Init();
        obj.GetComponent<ArenaTradeListAction>().UpdateUI();
        return obj;
    }

    GameObject BottomPanel {
        get {
            return BottomAnchor.FindChild("BottomPanel");
        }
    }

    GameObject Window {
        get {
            return BottomPanel.FindChild("Window");
        }
    }

    GameObject Buttons {
        get {
            return Window.FindChild("Buttons");
        }
    }

    /// <summary>
    /// Each access calls MasterArenaTradeMedalModel.Open again, and UpdateList reads it several
    /// times for every row.
    /// </summary>
    List<MasterArenaTradeMedalModel> trades {
        get {
            return MasterArenaTradeMedalModel.Open();
        }
    }

    public void Init() {
        SetDepth();
        UpdateBackButton("Arena", "Top");
        BottomPanel.SetActive(false);
    }

    private void SetDepth() {
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        BottomPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
    }

    public void UpdateUI() {
        UpdateHeader();
        UpdateFooter();
        UpdateList();
        UpdateMainBg();
    }

    public override void UpdateMainBg() {
        gameObject.FindChild("Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
        gameObject.FindChild("Bg").GetComponent<UISprite>().spriteName = "main";
    }

    public override void UpdateHeader()
    {
        Header.FindChild("Medal/Num").GetComponent<UILabel>().text = UserModel.myUser.arenaMedal + "";
    }

    ///<summary>
    ///Updates the list
    ///</summary>
    private void UpdateList() {
        // lastObj is the row placed most recently; each new row is stacked under it.
        GameObject lastObj = null;
        for(int i = 0; i < trades.Count; i++) {
            GameObject obj = Objects.FindChild("Show" + i);
            if(obj == null) {
                obj = ArenaButtonMedalAction.Generate(Objects, trades[i]);
                // When a row cannot be generated it is skipped: its "Show" index is left unused
                // and lastObj stays on the previous row.
                if(obj == null) continue;
                obj.name = "Show" + i;
                obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
            } else {
                // An existing row is re-enabled and refreshed with the trade at the same index.
                obj.SetActive(true);
                obj.GetComponent<ArenaButtonMedalAction>().Setting(trades[i]);
                obj.GetComponent<ArenaButtonMedalAction>().UpdateUI();
            }
            // The first row's centre is 466 - margin - height/2, and each later row's centre is
            // the previous centre - margin - half of each height. With margin 10 and height 200:
            // 466-10-100=356, then 356-10-100-100=146.
            obj.SetPositionY((lastObj == null ? 466f : lastObj.LocalPosition().y) - obj.GetComponent<ArenaButtonMedalAction>().margin - (lastObj == null ? 0 : (int)(lastObj.GetComponent<ArenaButtonMedalAction>().height / 2)) - (int)(obj.GetComponent<ArenaButtonMedalAction>().height / 2));
            lastObj = obj;

            // EndPos sits below the current last row by half its height, its margin, 100 and the
            // difference baseHeight - gameHeight; continuing the example: 146-100-10-100=-64,
            // minus that difference.
            ScrollPanel.FindChild("EndPos").SetPositionY(obj.LocalPosition().y - (int)(obj.GetComponent<ArenaButtonMedalAction>().height / 2) - obj.GetComponent<ArenaButtonMedalAction>().margin - 100.0f - (GameValue.baseHeight - GameValue.gameHeight));
        }
    }
}
