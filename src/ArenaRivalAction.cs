/*
 * Lists rival players for arena battles. Create builds the "Arena/List" prefab, Init stacks the
 * child panels' depths above the root panel, and UpdateUI fills in the background, one button for
 * each rival in GameValue.Rivals, the header's battle-point lamps and the footer. Tapping a rival
 * is handled by that rival's RivalButtonAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRivalAction : CommonAction {

    public static ArenaRivalAction instance = null;

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Arena/List", parent, depth);
        instance = obj.AddComponent<ArenaRivalAction>();
        obj.GetComponent<ArenaRivalAction>().Init();
        obj.GetComponent<ArenaRivalAction>().UpdateUI();
        return obj;
    }

    protected override GameObject Header {
        get {
            return TopAnchor.FindChild("TopPanel/Header");
        }
    }

    protected override GameObject Footer {
        get {
            return BottomAnchor.FindChild("BottomPanel/Footer");
        }
    }

    public override void UpdateHeader() {
        // Lamp n is lit when arenaNowBp is greater than n-1. For example, arenaNowBp 3 lights
        // Bp1–Bp3 and leaves Bp4–Bp5 off; any value of 5 or more lights all five.
        Header.FindChild("BpBase/Bp1").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 0) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp2").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 1) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp3").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 2) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp4").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 3) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp5").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 4) ? "header_bp_on" : "header_bp_off";
        UpdateBackButton("Arena", "Top");
    }

    public void Init() {
        // Depths relative to the root are: scroll +1, main +2, top +3, bottom +4, so the header
        // and footer draw over the scrolling list.
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        TopAnchor.FindChild("TopPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
        BottomAnchor.FindChild("BottomPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 4;
    }

    public void UpdateUI() {
        UpdateBg();
        UpdateRival();
        UpdateListUI();
        UpdateHeader();
        UpdateFooter();
    }

    private void UpdateRival() {
    }

    private void UpdateListUI() {
        List<object> rivals = GameValue.Rivals.GetList();

        for (int i = 0; i < rivals.Count; i++) {
            // Generate positions each button from its index i.
            GameObject obj = RivalButtonAction.Generate(Objects, rivals[i], i);
            obj.name = "List" + i;
            obj.AddComponent<UIDragScrollView>();
            obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
            // EndPos is overwritten on every pass, so it ends up at the last button's endPos and
            // marks how far the list scrolls; with no rivals it is left unchanged.
            ScrollPanel.FindChild("EndPos").SetPositionY(obj.GetComponent<RivalButtonAction>().endPos);
        }
    }

    private void UpdateBg() {
        gameObject.FindChild("Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
        gameObject.FindChild("Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
