/*
 * Drives the arena top screen: the player's rank, promotion points with a gauge, medal and ticket
 * counts, the menu buttons and a paged message box. Create builds the "Arena/Top" prefab; Init
 * sets the panel depths and hides the message panel; UpdateUI wires the buttons and fills in the
 * info, background, footer and header. The message button runs ExecuteMessage, which fetches
 * strings from the server into messages; each tap then advances page until the last message closes
 * the panel. The other buttons start ArenaController or GachaController coroutines on GameCore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaTopAction : CommonAction {

    public static ArenaTopAction instance = null;
    int page = 0;
    List<string> messages = new List<string>();

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Arena/Top", parent, depth);
        instance = obj.AddComponent<ArenaTopAction>();
        obj.GetComponent<ArenaTopAction>().Init();
        obj.GetComponent<ArenaTopAction>().UpdateUI();
        return obj;
    }

    public override void UpdateHeader() {
        // Lamp n is lit when arenaNowBp is greater than n-1, the same rule the rival list uses.
        Header.FindChild("BpBase/Bp1").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 0) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp2").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 1) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp3").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 2) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp4").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 3) ? "header_bp_on" : "header_bp_off";
        Header.FindChild("BpBase/Bp5").GetComponent<UISprite>().spriteName = (UserModel.myUser.arenaNowBp > 4) ? "header_bp_on" : "header_bp_off";
        UpdateBackButton();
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

    private GameObject MessagePanel {
        get {
            return BottomAnchor.FindChild("MessagePanel");
        }
    }

    public void ActionMessage() {
        // Resets the page and the list before each fetch so that earlier messages do not carry
        // over.
        page = 0;
        messages = new List<string>();
        StartCoroutine(ExecuteMessage());
    }

    public IEnumerator ExecuteMessage() {
        // Input is blocked while the request runs; each exit below turns it back on.
        GameCore.instance.ActiveClick(false);
        yield return null;

        GameApi api = new GameApi();
        api.AddParam("scene", "message/arena");
        api.AddParam("game_key", GameValue.gameKey);
        // The request runs as its own coroutine, and this loop checks isDone once per frame.
        StartCoroutine(api.Execute());
        while(!api.isDone) {
            yield return null;
        }

        if(api.isError) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        JsonObject result = new JsonObject(api.result);
        // A false status is handled like a transport error: input is re-enabled and nothing is
        // shown.
        if(!result.GetBool("status")) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        // UpdateMessage reads messages[0], so an empty message list from the server ends here.
        messages = result.GetListToString("message");
        if(messages.Count == 0) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        yield return null;

        // The panel is shown before the first message is written into it.
        MessagePanel.SetActive(true);
        UpdateMessage();
        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    private void UpdateMessage() {
        // page always stays below messages.Count here, because NextMessage checks the bound before
        // calling this.
        MessagePanel.FindChild("Label").GetComponent<UILabel>().text = messages[page];
        GameView.UpdateButtonAction(MessagePanel.FindChild("Sprite"), NextMessage, 1);
    }

    public void NextMessage() {
        // Advances and then either shows the next string or closes the panel. With 3 messages,
        // taps move page to 1 and then 2, and the third tap makes page 3, which hides the panel.
        page++;
        if(messages.Count > page) {
            UpdateMessage();
        } else {
            MessagePanel.SetActive(false);
        }
    }

    public void Init() {
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        TopAnchor.FindChild("TopPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
        BottomAnchor.FindChild("BottomPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 4;
        // The message panel is at +5, above every other panel of this screen.
        MessagePanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 5;
        MessagePanel.SetActive(false);
    }

    public void UpdateUI() {
        GameObject info = BottomAnchor.FindChild("BottomPanel/Info");
        GameView.UpdateButtonAction(info.FindChild("Message"), ActionMessage, 1);
        UpdateButtons();
        UpdateInfo();
        UpdateBg();
        UpdateFooter();
        UpdateHeader();
    }

    private void UpdateButtons() {
        GameObject buttons = Objects;
        // Buttons 1 and 2 are bound by controller and method name strings; Buttons 3 and 4 are
        // hidden.
        GameView.UpdateButtonAction(buttons.FindChild("Button1"), "Arena", "LoadRivals", 1);
        GameView.UpdateButtonAction(buttons.FindChild("Button2"), "Arena", "RankUpBattleInfo", 1);
        buttons.FindChild("Button3").SetActive(false);
        buttons.FindChild("Button4").SetActive(false);
        GameView.UpdateButtonAction(TopAnchor.FindChild("TopPanel/Button1"), ActionMedal, 1);
        GameView.UpdateButtonAction(TopAnchor.FindChild("TopPanel/Button2"), ActionTicket, 1);
        GameView.UpdateButtonAction(TopAnchor.FindChild("TopPanel/Button3"), ActionInfo, 1);
    }

    public void ActionInfo() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Infomation());
    }

    public void ActionMedal() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadMedal());
    }

    public void ActionTicket() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad(4));
    }

    private void UpdateInfo() {
        GameObject info = BottomAnchor.FindChild("BottomPanel/Info");
        info.FindChild("Rank/Value").GetComponent<UILabel>().text = UserModel.myUser.arenaBattleRank + "";
        info.FindChild("Point/Value").GetComponent<UILabel>().text = UserModel.myUser.arenaNowPoint + " / " + UserModel.myUser.arenaMaxPoint;
        // Guards the division so that a maximum of 0 leaves the slider value as it was.
        if(UserModel.myUser.arenaMaxPoint > 0) {
            info.FindChild("Gage").GetComponent<UISlider>().value = (float)UserModel.myUser.arenaNowPoint / (float)UserModel.myUser.arenaMaxPoint;
        }
        // The gauge is shown only when both values are at least 1. For example, now 30 and max 100
        // give value 0.3 and a visible gauge, while now 0 hides it.
        info.FindChild("Gage").GetComponent<UISlider>().alpha = (UserModel.myUser.arenaNowPoint < 1 || UserModel.myUser.arenaMaxPoint < 1) ? 0.0f : 1.0f;
        info.FindChild("Medal/Value").GetComponent<UILabel>().text = "×" + UserModel.myUser.arenaMedal + "";
        info.FindChild("Ticket/Value").GetComponent<UILabel>().text = "×" + UserModel.myUser.arenaTicket + "";
    }

    private void UpdateBg() {
        gameObject.FindChild("Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
        gameObject.FindChild("Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
