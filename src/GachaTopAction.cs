/*
 * Builds the gacha top screen: Create spawns the panel, Init maps the requested type to the ticket
 * kinds to list, and UpdateUI refreshes the currency header, the footer and the gacha list. The
 * three tab buttons rewrite selectType and selectTypeList and call UpdateUI again, so every tab
 * switch destroys and regenerates all gacha entries. Type 4 is the tab that lists both SP1 and SP2
 * entries and builds them with GachaButtonAction2 instead of GachaButtonAction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャトップ画面
/// </summary>
public class GachaTopAction : CommonAction {

    // UI(参照用データ)
    GameObject TopPanel{
        // Panels are looked up by child name on every access, so renaming a child in the prefab
        // breaks these properties.
        get{ return CustomGameObject.FindChild(TopAnchor, "TopPanel");}
    }
    GameObject Window {
        get{ return CustomGameObject.FindChild(TopPanel, "Window");}
    }
    GameObject Buttons {
        get{ return CustomGameObject.FindChild(Window, "Buttons");}
    }

    /// <summary>
    /// Holds the most recently created screen; Create removes the previous one's component before
    /// replacing it.
    /// </summary>
    public static GachaTopAction instance = null;
    protected override GameObject Header {
        get {
            return CustomGameObject.FindChild(TopPanel, "Header");
        }
    }

    public static GameObject Create(GameObject parent, int depth, int type = (int)GachaModel.TicketKind.Gem){
        DestroyImmediate(instance);

        // オブジェクト生成
        GameObject obj = GameView.CreatePanel("Gacha/Top", parent, depth);

        instance = obj.AddComponent<GachaTopAction>();
        // Init must run before UpdateUI, because UpdateList reads the selectType and
        // selectTypeList values that Init sets.
        obj.GetComponent<GachaTopAction>().Init(type);
        obj.GetComponent<GachaTopAction>().UpdateUI();

        return obj;
    }

    /// <summary>
    /// selectType picks the highlighted tab and the entry prefab, while selectTypeList holds the
    /// ticket kinds whose gacha entries are listed; both start on Gem.
    /// </summary>
    int selectType = (int)GachaModel.TicketKind.Gem;
    List<int> selectTypeList = new List<int>() { (int)GachaModel.TicketKind.Gem };

    public void Init(int type){
        selectType = type;
        SetDepth();
        // Type 4 sends the back button to the arena top screen; every other type uses the default
        // back target.
        if (type == 4){
            UpdateBackButton("Arena", "Top");
        }else{
            UpdateBackButton();
        }
        // A type other than Ticket, Gem or 4 changes selectType but leaves selectTypeList at its
        // previous value.
        if (type == 1){
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.Ticket };
        }else if (type == (int)GachaModel.TicketKind.Gem){
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.Gem };
	    }else if (type == 4){
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.SP1, (int)GachaModel.TicketKind.SP2 };
        }
    }

    /// <summary>
    /// ガチャデータ取得
    /// </summary>
    /// <value>The info gacha.</value>
    List<InfoGachaModel> infoGacha {
        get{
			List<InfoGachaModel> data = new List<InfoGachaModel>();
			// Entries are grouped by kind in selectTypeList order, so for type 4 all SP1 entries
			// come before SP2 entries; the list is rebuilt on each access.
			foreach(int selectType in selectTypeList){
				data.AddRange(InfoGachaModel.FindAll(x => x.type == selectType));
			}
			return data;
        }
    }

    private void SetDepth(){
        // Depths are offsets from the root panel: with a root depth of 10 the scroll panel gets
        // 11, the main panel 12 and the top panel 13, keeping the top layer above the list.
        MainPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 2;
        ScrollPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
        TopPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 3;
    }
    
    public void UpdateUI()
    {
        UpdateHeader();
        UpdateFooter();
        UpdateList();
    }

    /// <summary>
    /// Updates the header.
    /// </summary>
    public override void UpdateHeader(){
        // Concatenating with string.Empty turns the numeric balances into label text.
        CustomGameObject.FindChild(Header, "Stone/Num").GetComponent<UILabel>().text = UserModel.myUser.gameCoin + string.Empty;
        CustomGameObject.FindChild(Header, "Gold/Num").GetComponent<UILabel>().text = UserModel.myUser.gameMoney + string.Empty;
    }

    void UpdateList(){

        // ボタン色処理
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button1"), selectType == (int)GachaModel.TicketKind.Gem ? "btn_blue_new" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button2"), selectType == (int)GachaModel.TicketKind.Ticket ? "btn_blue_new" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button3"), selectType == 4 ? "btn_blue_new" : "btn_black_new");

        // ボタンイベント処理
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button1"), delegate () {
            // Each tab handler replaces both selection fields and then rebuilds the whole screen,
            // which also re-registers these handlers.
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.Gem };
            selectType = (int)GachaModel.TicketKind.Gem;
            UpdateUI();
            return;
        }, (int)GameDefine.SE.Select);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button2"), delegate () {
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.Ticket };
            selectType = (int)GachaModel.TicketKind.Ticket;
            UpdateUI();
            return;
        }, (int)GameDefine.SE.Select);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button3"), delegate () {
            selectTypeList = new List<int>() { (int)GachaModel.TicketKind.SP1, (int)GachaModel.TicketKind.SP2 };
            selectType = 4;
            UpdateUI();
            return;
        }, (int)GameDefine.SE.Select);

        // コンテンツ削除
        int count = Objects.transform.childCount;
        // Destroy is deferred until the end of the frame, so the old entries still exist while the
        // new ones are generated below.
        foreach(Transform child in Objects.transform)
        {
            Destroy(child.gameObject);
        }

        // コンテンツ生成
        for(int i = 0; i < infoGacha.Count; i++)
        {
            GameObject obj = CustomGameObject.FindChild(Objects, "Show" + i);
            // Types other than 4 use GachaButtonAction entries; type 4 uses GachaButtonAction2.
            if (selectType != 4)
            {
                // オブジェクト生成
                obj = GachaButtonAction.Generate(Objects, infoGacha[i], i);
                obj.name = "Show" + i;

                // endPos設定
                CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<GachaButtonAction>().endPos);
            }
            else
            {
                // オブジェクト生成
                obj = GachaButtonAction2.Generate(Objects, infoGacha[i], i);
                obj.name = "Show" + i;

                // endPos設定
                CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<GachaButtonAction2>().endPos);
            }

        }

    }

}
