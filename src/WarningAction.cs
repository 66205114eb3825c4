/*
 * Builds and drives the game's modal confirmation and warning dialogs. Each static factory
 * instantiates a window prefab under GameCore's main object and attaches a WarningAction. It then
 * lifts the inner panel one depth above the window, fills the title and detail text, assigns
 * callbackOK and callbackNG, and calls UpdateConfirmButton before playing the open animation.
 * UpdateConfirmButton reads the two callbacks to decide which buttons stay visible and to bind
 * them, so the callbacks must be set before it runs. The Action methods are the button handlers:
 * most start a coroutine on a controller fetched through GameCore and then close this window.
 * Coin-priced dialogs compare a master-defined cost with the user's coin count and bind OK only
 * when the cost is affordable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inherited members callbackOK, callbackNG, Buttons, Window, MainPanel, SettingTitle,
/// SettingDetail, PlayWindow and ActionClose carry the dialog state. This class only decides what
/// they hold and when the buttons are rebound.
/// </summary>
public class WarningAction : CommonWindowAction {
    public WarningAction(){
    }

    // ===========================================================================
    // 警告
    // ===========================================================================
    public static GameObject Create(GameObject parent, int depth) {
        // Bare variant: it positions the panel and starts the TweenScale on Window directly
        // instead of calling PlayWindow, but it sets no text and no callbacks. The caller must
        // follow up with UpdateUI or one of the Update presets below, which all end by calling
        // UpdateConfirmButton.
        GameObject window = GameView.CreatePanel("Window/Warning", parent, depth);
        window.AddComponent<WarningAction>();
        // The inner panel sits one step above the window's own depth so it sorts over the window;
        // with depth 100, the window is at 100 and MainPanel at 101.
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        // アニメ
        window.GetComponent<WarningAction>().Window.GetComponent<TweenScale>().Play();
        return window;
    }

    /// <summary>
    /// Text-only warning parented to GameCore's main object at depth 220 unless another depth is
    /// given. UpdateUI binds OK to closing, and NG stays only if callbackNG already holds a
    /// delegate.
    /// </summary>
    public static GameObject Create(string title, string detail, int depth = 220) {
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        window.GetComponent<WarningAction>().UpdateUI(title, detail);
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    /// <summary>
    /// Sets both texts and points OK at ActionClose, leaving callbackNG untouched. If callbackNG is
    /// null, UpdateConfirmButton then hides NG and centers OK, so the presets below give a
    /// one-button notice in that case.
    /// </summary>
    public void UpdateUI(string title, string detail) {
        SettingTitle(title);
        SettingDetail(detail);
        callbackOK = ActionClose;
        UpdateConfirmButton();
    }

    // アイテム購入完了
    public void UpdateItemBuyComplete() {
        // Each preset only passes a fixed title and message to UpdateUI.
        UpdateUI("完了", "購入が完了しました！");
    }

    // ユニット未選択
    public void UpdateNonSelectForUnit() {
        UpdateUI("警告", "ユニットが選択されていません！");
    }

    // ユニット売却完了
    public void UpdateSellComplete() {
        UpdateUI("完了", "売却が完了しました！");
    }

    // パーティにユニット未配置
    public void UpdateNonParty() {
        UpdateUI("警告", "パーティにユニットがいません！");
    }

    // テスト融合完了
    public void UpdateTestFusion() {
        // Same shape as UpdateUI, but OK runs ActionTestFusionComplete, which only closes the
        // window.
        SettingTitle("テスト用");
        SettingDetail("融合が完了しました！");
        callbackOK = ActionTestFusionComplete;
        UpdateConfirmButton();
    }

    // ガチャ実行確認
    public void UpdateGachaSingle() {
        // Looks up the gacha chosen in GameValue.selectInfoGachaId. The next lines read its fields
        // directly, so a matching selection must exist before this runs.
        InfoGachaModel gacha = InfoGachaModel.Find(x => x.id == GameValue.selectInfoGachaId);
        SettingTitle(gacha.infoGachaUi.title);
        SettingDetail(gacha.warningSingleDetail);
        // もう1度遊ばないをデフォルト.
        callbackNG = ActionClose;
        // OK is bound to the draw only when both the single-draw count check and the consume check
        // pass. Otherwise callbackOK keeps whatever it held, and if that is null,
        // UpdateConfirmButton hides OK and centers the relabeled close button.
        if (gacha.isDrawForCount && gacha.checkConsume) {
            callbackOK = ActionGachaSingle;
            CustomGameObject.FindChild(Buttons, "ButtonOK/Label").GetComponent<UILabel>().text = "回す";
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
        } else {
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
        }
        UpdateConfirmButton();
    }

    // ガチャ実行確認
    public void UpdateGachaMulti() {
        // Multi-draw twin of UpdateGachaSingle: it shows warningMultiDetail and is gated by the
        // multi-draw count and consume checks.
        InfoGachaModel gacha = InfoGachaModel.Find(x => x.id == GameValue.selectInfoGachaId);
        SettingTitle(gacha.infoGachaUi.title);
        SettingDetail(gacha.warningMultiDetail);
        // もう1度遊ばないをデフォルト.
        callbackNG = ActionClose;
        if (gacha.isDrawForMultiCount && gacha.checkMultiConsume) {
            callbackOK = ActionGachaMulti;
            CustomGameObject.FindChild(Buttons, "ButtonOK/Label").GetComponent<UILabel>().text = "回す";
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
        } else {
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
        }
        UpdateConfirmButton();
    }

    // ボタン更新.
    public void UpdateConfirmButton() {
        // This method only hides buttons and never re-shows them. If callbackOK is null, OK is
        // deactivated and NG is moved to x = 0; else, if callbackNG is null, NG is deactivated and
        // OK is centered. Because of the else-if, only OK is hidden when both are null. A button
        // hidden once stays hidden for this window, so the callbacks must be final before this
        // call.
        if (callbackOK == null) {
            CustomGameObject.FindChild(Buttons, "ButtonOK").SetActive(false);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), 0);
        } else if (callbackNG == null) {
            CustomGameObject.FindChild(Buttons, "ButtonNG").SetActive(false);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOK"), 0);
        }
        // Both buttons are rebound on every call, the hidden one included, with whatever delegate
        // the fields hold at that moment.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOK"), callbackOK, 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), callbackNG, 1);
    }


    // ===========================================================================
    // 警告.
    // ===========================================================================

    // バトルリトライ.
    public static GameObject CreateForBattleRetry() {
        // Retry prompt after a battle, using the BattleWarning prefab at fixed depth 220/221. NG
        // leads to the retire confirmation and OK to ActionBattleRetryOK; this method sets no
        // title or detail.
        GameObject window = GameView.CreatePanel("Window/BattleWarning", GameCore.instance.Main, 220);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 221;
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionBattleRetryNG;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRetryOK;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // ダンジョンリトライ.
    public static GameObject CreateForDungeonRetry() {
        // Dungeon version of the retry prompt, using the DungeonWarning prefab with the same
        // depths and the dungeon handlers.
        GameObject window = GameView.CreatePanel("Window/DungeonWarning", GameCore.instance.Main, 220);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 221;
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionDungeonRetryNG;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionDungeonRetryOK;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }
    /// <summary>
    /// Returns to the dungeon lobby through DungeonController. The coroutine is started on
    /// GameCore.instance rather than on this component, so closing this window does not stop it.
    /// </summary>
    public void ActionDungeonRetryOK() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
        ActionClose();
    }
    /// <summary>
    /// Opens the retire confirmation first and then closes this retry window, so only the
    /// confirmation remains on screen.
    /// </summary>
    public void ActionDungeonRetryNG() {
        CreateForDungeonRetireConfirm();
        ActionClose();
    }

    // ダンジョンリタイア確認.
    public static GameObject CreateForDungeonRetireConfirm() {
        // Retire confirmation at depth 230/231, one layer above the 220/221 retry prompts that
        // open it. OK ends the dungeon through DungeonController.End; NG just closes.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("警告");
        window.GetComponent<WarningAction>().SettingDetail("本当にリタイアしますか？");
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionDungeonRetireOK;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }
    public void ActionDungeonRetireOK() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
        ActionClose();
    }

    // スキル継承確認.
    public static GameObject CreateForSkillExtendConfirm() {
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        string name = string.Empty;
        // Collects the names of the skills whose ids are in GameValue.selectList, one per line,
        // and skips ids with no MasterSkillModel match. An empty list leaves name empty, so the
        // detail ends after the header. For ids [5, 8] where only 5 matches a skill named A, name
        // becomes "A\n".
        for (int i = 0; i < GameValue.selectList.Count; ++i) {
            MasterSkillModel skill = MasterSkillModel.Find(x => x.id == GameValue.selectList[i]);
            if (skill != null) {
                name += skill.name + "\n";
            }
        }
        window.GetComponent<WarningAction>().SettingTitle("スキル継承確認");
        // The [RRGGBB]...[-] pairs are NGUI label color markup, so the header line is tinted and
        // the skill list follows under it.
        window.GetComponent<WarningAction>().SettingDetail("スキル継承を実行します\nよろしいでしょうか？\n\n[FFFF00]設定しているスキル[-]\n" + name);
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendSkill;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // 進化確認.
    public static GameObject CreateForEvolExtendConfirm() {
        // Evolution confirmation that lists the selected skills the same way as
        // CreateForSkillExtendConfirm; OK runs ActionEvolution.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        string name = string.Empty;
        for (int i = 0; i < GameValue.selectList.Count; ++i) {
            MasterSkillModel skill = MasterSkillModel.Find(x => x.id == GameValue.selectList[i]);
            if (skill != null) {
                name += skill.name + "\n";
            }
        }
        window.GetComponent<WarningAction>().SettingTitle("進化確認");
        window.GetComponent<WarningAction>().SettingDetail("進化を実行します\nよろしいでしょうか？\n\n[FFFF00]設定しているスキル[-]\n" + name);
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionEvolution;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // スキル適用完了.
    public static GameObject CreateForSkillExtendComplete() {
        // Completion notice: only callbackOK is assigned here. OK runs ActionBackUnitTop, which
        // clears the selection and returns to the unit top screen.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("スキル継承完了");
        window.GetComponent<WarningAction>().SettingDetail("スキル継承が完了しました！");
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBackUnitTop;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // 進化完了.
    public static GameObject CreateForEvolutionComplete() {
        // Same completion notice for evolution, also leading back to the unit top screen.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("進化完了");
        window.GetComponent<WarningAction>().SettingDetail("進化が完了しました！");
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBackUnitTop;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // 進化確認.
    public static GameObject CreateForEvolutionConfirm() {
        // Evolution confirmation without the skill list. OK runs ActionEvolutionConfirm, which
        // starts the same EvolutionController.Execute as ActionEvolution.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("進化確認");
        window.GetComponent<WarningAction>().SettingDetail("進化を実行します\nよろしいでしょうか？");
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionEvolutionConfirm;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // バトルリタイア確認.
    public static GameObject CreateForBattleRetireConfirm() {
        // Battle retire confirmation, opened from ActionBattleRetryNG; OK ends the battle through
        // ActionBattleRetireOK.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("警告");
        window.GetComponent<WarningAction>().SettingDetail("本当にリタイアしますか？");
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRetireOK;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // ap回復.
    public static GameObject CreateForRecoverAp() {
        // Coin-priced full stamina recovery. The cost comes from the master define
        // CONSUME_RECOVER_AP and is compared with gameCoin, where equality counts as affordable. A
        // cost of 5 with 5 coins binds OK; a cost of 5 with 3 coins appends the shortage line,
        // relabels NG and leaves OK unbound.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        var stone = MasterDefineModel.GetValueToInt("CONSUME_RECOVER_AP");
        var detail = "スタミナを全回復させます\nよろしいでしょうか？\n\n消費魔金貨:[FFFF00]" + stone + "[-]枚";
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionRecoverAp;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            // When OK is left unbound and callbackOK is null, UpdateConfirmButton hides OK and
            // centers the relabeled NG, leaving closing as the only choice.
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        window.GetComponent<WarningAction>().SettingTitle("スタミナ回復確認");
        window.GetComponent<WarningAction>().SettingDetail(detail);
        // The two balance labels show the free and paid coin counts separately, while the
        // affordability check above uses gameCoin.
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // bp回復.
    public static GameObject CreateForRecoverBp() {
        // Same flow as CreateForRecoverAp for battle points, priced by CONSUME_RECOVER_BP. Setting
        // callbackNG before the branch changes nothing, since UpdateConfirmButton reads both
        // callbacks only afterward.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        var stone = MasterDefineModel.GetValueToInt("CONSUME_RECOVER_BP");
        var detail = "バトルポイントを全回復させます\nよろしいでしょうか？\n\n消費魔金貨:[FFFF00]" + stone + "[-]枚";
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionRecoverBp;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        window.GetComponent<WarningAction>().SettingTitle("バトルポイント回復確認");
        window.GetComponent<WarningAction>().SettingDetail(detail);
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // ユニット枠拡張.
    public static GameObject CreateForExtendUnit() {
        // Slot expansion purchase for units. The detail shows the slots gained per purchase
        // (USER_EXTEND_UNIT_STEP, in bold markup) and the current/max expansion count. With a step
        // of 5, a count of 2 and a max of 10, it reads 5 and (2/10). The cost CONSUME_EXTEND_UNIT
        // is checked against gameCoin as in the recovery dialogs.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        var stone = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_UNIT");
        window.GetComponent<WarningAction>().SettingTitle("ユニット枠拡張確認");
        var detail = "ユニット枠拡張をします\n";
        detail += "1回あたり[b][FFFF00]" + MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_STEP") + "[-][/b]枠拡張 ";
        detail += "(" + UserModel.myUser.nowExtendUnitCount + "/" + MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_MAX") + ")" + "\n\n";
        detail += "消費魔金貨:[FFFF00]" + stone + "[-]枚";
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForUnit;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        window.GetComponent<WarningAction>().SettingDetail(detail);
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // アイテム枠拡張.
    public static GameObject CreateForExtendItem() {
        // Item slot twin of CreateForExtendUnit, using nowExtendItemCount, the USER_EXTEND_ITEM
        // step and max, and the CONSUME_EXTEND_ITEM cost.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        var stone = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_ITEM");
        window.GetComponent<WarningAction>().SettingTitle("道具枠拡張確認");
        var detail = "道具枠拡張をします\n";
        detail += "1回あたり[b][FFFF00]" + MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_STEP") + "[-][/b]枠拡張 ";
        detail += "(" + UserModel.myUser.nowExtendItemCount + "/" + MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_MAX") + ")" + "\n\n";
        detail += "消費魔金貨:[FFFF00]" + stone + "[-]枚";
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForItem;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        window.GetComponent<WarningAction>().SettingDetail(detail);
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // フレンド枠拡張.
    public static GameObject CreateForExtendFriend() {
        // Friend slot twin of CreateForExtendUnit, using nowExtendFriendCount, the
        // USER_EXTEND_FRIEND step and max, and the CONSUME_EXTEND_FRIEND cost.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        var stone = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_FRIEND");
        window.GetComponent<WarningAction>().SettingTitle("フレンド枠拡張確認");
        var detail = "フレンド枠拡張をします\n";
        detail += "1回あたり[b][FFFF00]" + MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_STEP") + "[-][/b]枠拡張 ";
        detail += "(" + UserModel.myUser.nowExtendFriendCount + "/" + MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_MAX") + ")" + "\n\n";
        detail += "消費魔金貨:[FFFF00]" + stone + "[-]枚";
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForFriend;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        window.GetComponent<WarningAction>().SettingDetail(detail);
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // バトル復活.
    public static GameObject CreateForBattleRevive() {
        // Revive offer after the party is wiped out, priced by CONSUME_REVIVE_BATTLE. OK runs
        // ActionBattleRevive only when the cost is affordable.
        GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        window.GetComponent<WarningAction>().SettingTitle("パーティが全滅しました");
        var stone = MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE");
        var detail = "全回復して復活することができます\n復活しますか？\n\n";
        detail += "消費魔金貨:[FFFF00]" + stone + "[-]枚";
        if (stone <= UserModel.myUser.gameCoin) {
            window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRevive;
        } else {
            detail += "\n[FF0000]魔金貨が足りません！[-]";
            window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
        }
        window.GetComponent<WarningAction>().SettingDetail(detail);
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "枚";
        CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "枚";
        // NG is assigned late but still before UpdateConfirmButton, which is the only point where
        // the callbacks are read and bound.
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionBattleReviveNG;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // 名前変更確認.
    public static GameObject CreateForRename(int depth) {
        // Rename confirmation at a caller-chosen depth, with the inner panel at depth + 1; OK
        // starts UserController.ExecuteRename.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        window.GetComponent<WarningAction>().SettingTitle("名前変更確認");
        var detail = "名前を変更します\nよろしいでしょうか？";
        window.GetComponent<WarningAction>().SettingDetail(detail);
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionUserRename;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // 確認.
    public static GameObject CreateForConfirm(string title, string detail, GameCore.Callback yesCallback, GameCore.Callback noCallback) {
        // Generic yes/no dialog at fixed depth 1350/1351, above every other factory in this class.
        // Each button runs the caller's callback first and then closes the window through the
        // captured GameObject. Both callbacks are invoked with no null check, so both must be
        // supplied.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 1350);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 1351;
        window.GetComponent<WarningAction>().SettingTitle(title);
        window.GetComponent<WarningAction>().SettingDetail(detail);
        window.GetComponent<WarningAction>().callbackNG = () => {
            noCallback();
            window.GetComponent<WarningAction>().ActionClose();
        };
        window.GetComponent<WarningAction>().callbackOK = () => {
            yesCallback();
            window.GetComponent<WarningAction>().ActionClose();
        };
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // お知らせ削除確認.
    public static GameObject CreateForMailDeleteConfirm() {
        // Mail delete confirmation at depth 350/351; OK runs MailController.Delete.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 350);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 351;
        window.GetComponent<WarningAction>().SettingTitle("メール削除");
        window.GetComponent<WarningAction>().SettingDetail("メールを削除します\nよろしいでしょうか？");
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionMailDelete;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // お知らせ一括削除確認.
    public static GameObject CreateForMailMultiDeleteConfirm() {
        // Bulk mail delete confirmation at the same depth; OK runs MailController.MultiDelete.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 350);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 351;
        window.GetComponent<WarningAction>().SettingTitle("メール一括削除");
        window.GetComponent<WarningAction>().SettingDetail("プレゼント受け取り済の運営からのメールを全て削除します\nよろしいでしょうか？");
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionMailMultiDelete;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }

    // クリスタル化確認.
    public static GameObject CreateForCrystalConfirm() {
        // Crystallization confirmation that lists the names for the ids in GameValue.selectList
        // the same way as the skill inheritance dialog; OK runs ActionCrystal.
        GameObject window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, 230);
        window.AddComponent<WarningAction>();
        window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 231;
        string name = string.Empty;
        for (int i = 0; i < GameValue.selectList.Count; ++i) {
            MasterSkillModel skill = MasterSkillModel.Find(x => x.id == GameValue.selectList[i]);
            if (skill != null) {
                name += skill.name + "\n";
            }
        }
        window.GetComponent<WarningAction>().SettingTitle("クリスタル化確認");
        window.GetComponent<WarningAction>().SettingDetail("クリスタル化を実行します\nよろしいでしょうか？\n\n[FFFFFF]クリスタル化したユニットはなくなります！！[-]\n" + name);
        window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
        window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionCrystal;
        window.GetComponent<WarningAction>().UpdateConfirmButton();
        // アニメ
        window.GetComponent<WarningAction>().PlayWindow();
        return window;
    }


    // ===========================================================================
    // アクション
    // ===========================================================================

    // テスト融合完了.
    public void ActionTestFusionComplete() {
        ActionClose();
    }

    // ガチャ処理.
    public void ActionGachaSingle() {
        // Single draw with a count of 1. The second argument is true only when the selected
        // gacha's type equals Common.GachaType.Free.
        InfoGachaModel gacha = InfoGachaModel.Find(x => x.id == GameValue.selectInfoGachaId);
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Execute(1, (gacha.type == (int)Common.GachaType.Free)));
        ActionClose();
    }

    // ガチャ処理.
    public void ActionGachaMulti() {
        InfoGachaModel gacha = InfoGachaModel.Find(x => x.id == GameValue.selectInfoGachaId);
        // Multi draw always requests 10 with the second argument set to false.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Execute(10, false));
        ActionClose();
    }

    // リトライ.
    public void ActionBattleRetryOK() {
        // Picks the restart path from the user's battle flags, checked in order. A rank or rank-up
        // battle comes first: it copies arenaPartyNumber into GameValue.selectParty before
        // ArenaController.BattleStart. A quest battle comes next; anything else goes back to the
        // home screen. A user with both a rank flag and isQuest set takes the arena path.
        if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) {
            GameValue.selectParty = UserModel.myUser.arenaPartyNumber;
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().BattleStart());
        } else if (UserModel.myUser.isQuest) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
        } else {
            // クエスト戦闘以外で落ちた場合は安全のためにトップへ戻させる.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
        }
        ActionClose();
    }

    // リタイア確認.
    public void ActionBattleRetryNG() {
        // Hands off to the retire confirmation, then closes this retry prompt.
        CreateForBattleRetireConfirm();
        ActionClose();
    }

    // リタイア.
    public void ActionBattleRetireOK() {
        // Ends the battle by requesting BattleController.Result with -1; ActionBattleReviveNG
        // passes 2 instead.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(-1));
        ActionClose();
    }

    // Ap回復.
    public void ActionRecoverAp() {
        // This handler is bound only when the dialog found the cost affordable, so it starts the
        // AP charge directly.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteApCharge());
        ActionClose();
    }

    // Bp回復.
    public void ActionRecoverBp() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteBpCharge());
        ActionClose();
    }

    // ユニット枠拡張.
    public void ActionExtendForUnit() {
        // The three slot expansions share PointController.ExecuteExtend and differ only in the
        // Common.ModificationType value they pass.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend((int)Common.ModificationType.Units));
        ActionClose();
    }

    // アイテム枠拡張.
    public void ActionExtendForItem() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend((int)Common.ModificationType.Items));
        ActionClose();
    }

    // フレンド枠拡張.
    public void ActionExtendForFriend() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend((int)Common.ModificationType.Friends));
        ActionClose();
    }

    // バトル復活.
    public void ActionBattleRevive() {
        // Bound only when the revive cost was affordable; it starts the revive confirmation on
        // BattleController, then closes.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmReserveRevive());
        ActionClose();
    }
    // バトル復活.
    public void ActionBattleReviveNG() {
        // Declining the revive sends the battle to its result with the value 2.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(2));
        ActionClose();
    }

    // 名前変更
    public void ActionUserRename() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ExecuteRename());
        ActionClose();
    }

    // スキル継承実行.
    public void ActionExtendSkill() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ExecuteExtend());
        ActionClose();
    }

    // 進化実行.
    public void ActionEvolution() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
        ActionClose();
    }

    // 進化実行.
    public void ActionEvolutionConfirm() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
        ActionClose();
    }

    // メール削除
    public void ActionMailDelete() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Delete());
        ActionClose();
    }

    // メール一括削除
    public void ActionMailMultiDelete() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiDelete());
        ActionClose();
    }

    // クリスタル化
    public void ActionCrystal() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(null));
        ActionClose();
    }

    // ユニットトップへ
    public void ActionBackUnitTop() {
        // Replaces the shared selection list with a new empty one before returning to the unit
        // top, so ids chosen for the finished operation do not carry into the next screen.
        GameValue.selectList = new List<int>();
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
        ActionClose();
    }

}
