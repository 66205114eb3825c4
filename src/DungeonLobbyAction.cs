/*
 * Builds and drives the lobby screen of a dungeon run: a vertical map of quest sections with the
 * boss at the top, a party strip, and three overlay panels (items, menu, boss info). The run state
 * comes from GameBattle's static members, and the player's turn count and tutorial progress come
 * from UserModel.myUser. Create must run first: Init corrects panel depths and syncs the party
 * before UpdateUI draws it, and the button callbacks open the overlays or start a quest. Overlay
 * coroutines block clicks while they rebuild content, then show one overlay and hide the others.
 * Using an item changes units, records the use, saves, and redraws everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonLobbyAction : CommonAction
{
    /// <summary>
    /// The one live lobby component; Create replaces it, so at most one lobby built by Create
    /// exists at a time.
    /// </summary>
    public static DungeonLobbyAction instance = null;

    /// <summary>
    /// Destroys the previous lobby component, builds the panel under parent at the given depth, and
    /// runs setup in order. Init must precede UpdateUI because it updates the units and effects
    /// that UpdateUnit then draws. SettingScroll comes last so the scroll runs after the quest map
    /// objects exist.
    /// </summary>
    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);

        var obj = GameView.CreatePanel("Dungeon/Lobby", parent, depth);
        instance = obj.AddComponent<DungeonLobbyAction>();
        instance.Init();
        instance.PlayBGM();
        instance.UpdateUI();
        instance.SettingScroll();
        return obj;
    }

    /// <summary>
    /// Each accessor below looks its child up by path on every call, so nothing is cached and a
    /// renamed prefab child returns whatever FindChild gives for a missing path.
    /// </summary>
    protected GameObject HeadLabel { get { return CustomGameObject.FindChild(TopAnchor, "HeadLabel"); } }

    protected GameObject  Item { get { return CustomGameObject.FindChild(TopAnchor, "Item"); } }
    protected GameObject  ItemFrontPanel { get { return CustomGameObject.FindChild(Item, "FrontPanel"); } }
    protected GameObject  ItemScrollPanel { get { return CustomGameObject.FindChild(Item, "ScrollPanel"); } }
    protected GameObject  ItemConfirmPanel { get { return CustomGameObject.FindChild(Item, "ConfirmPanel"); } }
    protected GameObject  ItemBackPanel { get { return CustomGameObject.FindChild(Item, "BackPanel"); } }

    protected GameObject  Menu { get { return CustomGameObject.FindChild(TopAnchor, "Menu"); } }
    protected GameObject  MenuFrontPanel { get { return CustomGameObject.FindChild(Menu, "FrontPanel"); } }
    protected GameObject  MenuScrollPanel { get { return CustomGameObject.FindChild(Menu, "ScrollPanel"); } }
    protected GameObject  MenuConfirmPanel { get { return CustomGameObject.FindChild(Menu, "ConfirmPanel"); } }
    protected GameObject  MenuBackPanel { get { return CustomGameObject.FindChild(Menu, "BackPanel"); } }

    protected GameObject  Boss { get { return CustomGameObject.FindChild(TopAnchor, "Boss"); } }
    protected GameObject  BossFrontPanel { get { return CustomGameObject.FindChild(Boss, "FrontPanel"); } }
    protected GameObject  BossScrollPanel { get { return CustomGameObject.FindChild(Boss, "ScrollPanel"); } }
    protected GameObject  BossConfirmPanel { get { return CustomGameObject.FindChild(Boss, "ConfirmPanel"); } }
    protected GameObject  BossBackPanel { get { return CustomGameObject.FindChild(Boss, "BackPanel"); } }

    protected override GameObject Footer { get { return CustomGameObject.FindChild(BottomAnchor, "FooterPanel/Footer"); } }

    /// <summary>
    /// Every object made by CreateForObject, kept so UpdateQuestUI can destroy the old map before
    /// drawing it again.
    /// </summary>
    private List<GameObject> questObjects = new List<GameObject>();

    /// <summary>
    /// Instantiates a "Dungeon/..." part under Objects, records it for teardown, and gives its root
    /// sprite the current dungeon's atlas, so every map part must carry a UISprite on its root.
    /// </summary>
    private GameObject CreateForObject(string pass)
    {
        var obj = GameView.CreateParts("Dungeon/" + pass, Objects);
        questObjects.Add(obj);
        obj.GetComponent<UISprite>().atlas = masterDungeon.atlas;
        return obj;
    }

    /// <summary>
    /// These forward to GameBattle's static run state, so the lobby always reads the current run
    /// rather than a copy.
    /// </summary>
    private List<MasterQuestModel> opens { get { return GameBattle.opens; } }
    private MasterDungeonModel masterDungeon { get { return GameBattle.masterDungeon; } }
    private int nowSection { get { return GameBattle.nowSection; } }
    private int sectionCount { get { return GameBattle.sectionCount; } }

    /// <summary>
    /// Depths are offsets from this panel's own depth. The footer is highest at +50. In each
    /// overlay, front (+35) sits over confirm (+34), over scroll (+33), over back (+31), so the
    /// confirm dialog shows under its header but over the list.
    /// </summary>
    public void Init()
    {
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 10;
        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;

        CustomGameObject.FindChild(BottomAnchor, "FooterPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 50;

        ItemFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        ItemConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        ItemScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        ItemBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        MenuFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        MenuConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        MenuScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        MenuBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        BossFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        BossConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        BossScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        BossBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        // Item and Menu start hidden. Boss is not changed here.
        Item.SetActive(false);
        Menu.SetActive(false);

        // Only the first four player units are checked. A unit whose level is below the saved user
        // unit's level is brought up with UpdateForDungeon. Then all effects are cleared except
        // the poison and undead effects found for status 3, which are re-added with 0. The result
        // is written with GameBattle.Save.
        var units = GameBattle.GetUnitByPlayers();
        for (var i = 0; i < 4; i++)
        {
            if (units.Count <= i) continue;

            var unit = units[i];
            var userUnit = UserUnitModel.Find(x => x.id == unit.masterId);
            if (unit.unitLv < userUnit.lv)
            {
                unit.UpdateForDungeon(userUnit);
            }
            var effect = unit.GetEffectForMasterEffectStatus(3, GameValue.effectPoison);
            var undead = unit.GetEffectForMasterEffectStatus(3, GameValue.effectUndead);
            unit.RemoveAllEffect();
            if (effect != null) unit.AddEffect(effect, 0);
            if (undead != null) unit.AddEffect(undead, 0);
            effect = unit.GetEffectForMasterEffectStatus(3, GameValue.effectPoison);
            undead = unit.GetEffectForMasterEffectStatus(3, GameValue.effectUndead);
        }

        GameBattle.Save();
    }
    public void PlayBGM()
    {
        masterDungeon.PlayBGM();
    }

    /// <summary>
    /// Waits one frame so the map objects from UpdateQuestUI are in place, then moves the NGUI
    /// scroll view to the end of its vertical range, where section 1 and EndPos are laid out below
    /// the boss.
    /// </summary>
    protected override IEnumerator _SettingScroll()
    {
        yield return null;
        scrollView.SetDragAmount(0f, 1f, false);
    }

    /// <summary>
    /// Full redraw: map, footer, all five party slots (slot 5 may be the helper), background, turn
    /// header, and the info button. ExecuteUseItem calls this again after an item is used.
    /// </summary>
    public void UpdateUI()
    {
        UpdateQuestUI();

        UpdateFooter();
        UpdateUnit(1);
        UpdateUnit(2);
        UpdateUnit(3);
        UpdateUnit(4);
        UpdateUnit(5);

        UpdateBg();
        UpdateHeadLabel();

        GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Info"), new GameCore.Callback(ActionDungeonInfo), 1);
    }

    /// <summary>
    /// The turn label stays empty at turn 0. The rank line tests the S limit first, then A. For
    /// example, with turnS 20, turnA 30 and turn 12 it shows the S text with 8 turns left. At turn
    /// 25 it shows the A text with 5 turns left. At turn 30 or more it is empty.
    /// </summary>
    public void UpdateHeadLabel()
    {
        if (UserModel.myUser.dungeonTurn > 0)
        {
            CustomGameObject.FindChild(HeadLabel, "NowTurn").GetComponent<UILabel>().text = UserModel.myUser.dungeonTurn + " ターン経過";
        }
        else
        {
            CustomGameObject.FindChild(HeadLabel, "NowTurn").GetComponent<UILabel>().text = "";
        }

        if (masterDungeon.masterDungeonOption.turnS > UserModel.myUser.dungeonTurn)
        {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = "残り " + (masterDungeon.masterDungeonOption.turnS - UserModel.myUser.dungeonTurn) + " ターン以内で[ffed54][b]S[/b][-]クリア 魔金貨×1.5倍！";
        }
        else if (masterDungeon.masterDungeonOption.turnA > UserModel.myUser.dungeonTurn)
        {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = "残り " + (masterDungeon.masterDungeonOption.turnA - UserModel.myUser.dungeonTurn) + " ターン以内で[bff1ff][b]A[/b][-]クリア";
        }
        else
        {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = "";
        }
    }

    public void ActionDungeonInfo()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Info(masterDungeon.id));
    }

    /// <summary>
    /// Rebinds the footer buttons on each call; UpdateButtonAction is relied on to replace the
    /// earlier binding.
    /// </summary>
    public override void UpdateFooter()
    {
        CustomGameObject.FindChild(Footer, "Title").GetComponent<UILabel>().text = masterDungeon.name;

        GameView.UpdateButtonAction(CustomGameObject.FindChild(Footer, "Item"), new GameCore.Callback(ActionItemMenu), 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Footer, "Menu"), new GameCore.Callback(ActionMenu), 1);
    }

    /// <summary>
    /// Lays out sections from the last (the boss) down to section 1, moving posy downward and
    /// alternating sides. For example, with sectionCount 3, is_left starts false. The boss goes to
    /// y 318, with a RootBossLeft at (-32, 62). Section 2's box goes to (-192, 26) with a RootRight
    /// at (-64, -166). Section 1's box goes to (192, -234) with a RootFirst at (192, -394). EndPos
    /// is then placed below that root.
    /// </summary>
    private void UpdateQuestUI()
    {
        foreach (var old in questObjects) if (old != null) Destroy(old);
        questObjects.Clear();

        var posy = 350;
        // An even section count starts on the left, so section 1 ends up on the same side for both
        // odd and even counts.
        bool is_left = ((sectionCount % 2) == 0);

        for (var i = sectionCount - 1; i >= 0; i--)
        {
            var section = i + 1;
            // Each section number is matched to its quest in opens, and the quest's enemy is found
            // by its masterEnemyId.
            var masterQuest = opens.Find(x => x.section == section);
            var masterEnemy = MasterEnemyModel.Find(x => x.id == masterQuest.masterEnemyId);

            GameObject obj;

            // Boss
            if (i == sectionCount - 1)
            {
                obj = CreateForObject("Boss");
                obj.name = "Section" + (i + 1);
                CustomGameObject.SetPositionY(obj, posy - 32);

                // A single-section dungeon has no path between boxes, so the root under the boss
                // is RootFirst at fixed y 126.
                var root = (i == 0)?CreateForObject("RootFirst"):CreateForObject((is_left)?"RootBossRight":"RootBossLeft");

                posy -= 256;

                CustomGameObject.SetPositionX(root, (i == 0)?0:((sectionCount % 2) == 1)?-32:32);
                CustomGameObject.SetPositionY(root, (i == 0)?126:posy - 32);
                is_left = !is_left;

                GameView.UpdateAllSprite(CustomGameObject.FindChild(obj, "Image"), masterEnemy.fullSptiteName);
                CustomGameObject.FindChild(obj, "Image").GetComponent<UISprite>().atlas = masterEnemy.uiAtlasFull;
                CustomGameObject.FindChild(obj, "Image").GetComponent<UISprite>().MakePixelPerfect();

                if (nowSection == section)
                {
                    CustomGameObject.FindChild(obj, "Sprite").GetComponent<TweenScale>().Play();
                    GameView.UpdateButtonAction(CustomGameObject.FindChild(obj, "Button"), new GameCore.CallbackAndParam(ActionBoss), masterEnemy, 1);
                }
                else
                {
                    CustomGameObject.FindChild(obj, "Image").GetComponent<UISprite>().color = Color.black;
                    CustomGameObject.FindChild(obj, "Button").SetActive(false);
                }

                CustomGameObject.FindChild(obj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();

                if (i == 0)
                {
                    // With only a boss section, the scroll end is set here. It sits 120 units plus
                    // half the root sprite's height below the root, corrected by the gap between
                    // GameValue.baseHeight and gameHeight.
                    CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.LocalPosition(root).y - 120 - root.GetComponent<UISprite>().height / 2 - (GameValue.baseHeight - GameValue.gameHeight));
                }
            }
            else if (i == 0)
            {
                obj = CreateForObject("Box");
                obj.name = "Section" + (i + 1);
                posy = posy - 36 - 32;
                CustomGameObject.SetPositionX(obj, (is_left)?-192:192);
                CustomGameObject.SetPositionY(obj, posy);

                var root = CreateForObject("RootFirst");
                posy -= 160;
                CustomGameObject.SetPositionX(root, (is_left)?-192:192);
                CustomGameObject.SetPositionY(root, posy);

                CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.LocalPosition(root).y - 120 - root.GetComponent<UISprite>().height / 2 - (GameValue.baseHeight - GameValue.gameHeight));

                // nowSection decides the state: equal means the current quest (animated, count
                // shown), greater means this section is cleared (off icon, clear label, echo and
                // battle hidden), and smaller means not reached yet (count shown, no echo).
                if (nowSection == section)
                {
                    CustomGameObject.FindChild(obj, "Image").GetComponent<TweenPosition>().Play();
                    CustomGameObject.FindChild(obj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
                else if (nowSection > section)
                {
                    CustomGameObject.FindChild(obj, "Image").GetComponent<UISprite>().spriteName = "icon_drop_unit_off";
                    CustomGameObject.FindChild(obj, "Echo").SetActive(false);
                    CustomGameObject.FindChild(obj, "Battle").SetActive(false);
                    CustomGameObject.FindChild(obj, "Label").GetComponent<UISprite>().spriteName = "quest_clear";
                    CustomGameObject.FindChild(obj, "Label").GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    CustomGameObject.FindChild(obj, "Echo").SetActive(false);
                    CustomGameObject.FindChild(obj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
            }
            else
            {
                obj = CreateForObject("Box");
                obj.name = "Section" + (i + 1);
                posy = posy - 36 - 32;
                CustomGameObject.SetPositionX(obj, (is_left)?-192:192);
                CustomGameObject.SetPositionY(obj, posy);

                var root = CreateForObject((is_left)?"RootRight":"RootLeft");
                posy = posy - 160 - 32;
                CustomGameObject.SetPositionX(root, (is_left)?-64:64);
                CustomGameObject.SetPositionY(root, posy);

                is_left = !is_left;

                if (nowSection == section)
                {
                    CustomGameObject.FindChild(obj, "Image").GetComponent<TweenPosition>().Play();
                    CustomGameObject.FindChild(obj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
                else if (nowSection > section)
                {
                    CustomGameObject.FindChild(obj, "Image").GetComponent<UISprite>().spriteName = "icon_drop_unit_off";
                    CustomGameObject.FindChild(obj, "Echo").SetActive(false);
                    CustomGameObject.FindChild(obj, "Battle").SetActive(false);
                    CustomGameObject.FindChild(obj, "Label").GetComponent<UISprite>().spriteName = "quest_clear";
                    CustomGameObject.FindChild(obj, "Label").GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    CustomGameObject.FindChild(obj, "Echo").SetActive(false);
                    CustomGameObject.FindChild(obj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
            }

            // Only the current section's object starts a quest. For the boss, the whole card
            // starts the quest while its inner Button opens the info overlay.
            if (nowSection == section) GameView.UpdateButtonAction(obj, new GameCore.CallbackAndParam(ActionQuest), masterQuest, 1);
        }
    }

    public void ActionQuest(object param) { GameCore.instance.StartCoroutine(QuestStart(param as MasterQuestModel)); }
    /// <summary>
    /// Blocks clicks, plays the press tweens, and fades to white. It then calls Refresh and fades
    /// back. Tutorial points 6 and 8 go to the tutorial's next step instead of a battle with the
    /// chosen quest. It runs on GameCore.instance, so its lifetime follows that object rather than
    /// this panel.
    /// </summary>
    IEnumerator QuestStart(MasterQuestModel param)
    {
        GameCore.instance.ActiveClick(false);
        GameCore.instance.PlaySE(10);
        gameObject.GetComponent<TweenRotation>().Play();
        gameObject.GetComponent<TweenScale>().Play();
        yield return null;
        yield return new WaitForSeconds(0.20f);

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(55, 0.1f));

        yield return new WaitForSeconds(0.1f);
        GameCore.instance.Refresh();
        yield return null;

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        if (UserModel.myUser.tutorialPoint == 6) GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
        else if (UserModel.myUser.tutorialPoint == 8) GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
        else GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(param));
    }

    /// <summary>
    /// The boss card button toggles the overlay: it closes the overlay if open, otherwise fills it
    /// and opens it.
    /// </summary>
    public void ActionBoss(object param)
    {
        if (Boss.activeSelf) Boss.SetActive(false);
        else StartCoroutine(ActiveBoss(param as MasterEnemyModel));
    }
    /// <summary>
    /// Clicks stay off across the frames in which the content is filled and the overlays switch.
    /// Only the boss overlay's front panel is left showing.
    /// </summary>
    IEnumerator ActiveBoss(MasterEnemyModel masterEnemy)
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        UpdateBoss(masterEnemy);

        yield return null;
        Item.SetActive(false);
        Menu.SetActive(false);
        Boss.SetActive(true);

        BossScrollPanel.SetActive(false);
        BossConfirmPanel.SetActive(false);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// The HP is shown only when the dungeon is cleared. The element icon sits to the right of the
    /// name's centre, at half the label width plus 20. The skill names are listed one per line; an
    /// enemy with no skills gets the fallback text.
    /// </summary>
    public void UpdateBoss(MasterEnemyModel masterEnemy)
    {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(BossFrontPanel, "Header/Close"), new GameCore.Callback(ActionBossClose), 1);

        GameView.UpdateAllSprite(CustomGameObject.FindChild(BossFrontPanel, "Info/Image"), masterEnemy.fullSptiteName);
        CustomGameObject.FindChild(BossFrontPanel, "Info/Image").GetComponent<UISprite>().atlas = masterEnemy.uiAtlasFull;
        CustomGameObject.FindChild(BossFrontPanel, "Info/Image").GetComponent<UISprite>().MakePixelPerfect();

        CustomGameObject.FindChild(BossFrontPanel, "Info/Icon").GetComponent<UISprite>().spriteName = masterEnemy.elementSpriteName();
        CustomGameObject.FindChild(BossFrontPanel, "Info/Name").GetComponent<UILabel>().text = masterEnemy.name;
        CustomGameObject.FindChild(BossFrontPanel, "Info/HpValue").GetComponent<UILabel>().text = (masterDungeon.isClear)?masterEnemy.fixedHp.ToString():"？？？";
        CustomGameObject.SetPositionX(CustomGameObject.FindChild(BossFrontPanel, "Info/Icon"), CustomGameObject.FindChild(BossFrontPanel, "Info/Name").GetComponent<UILabel>().width / 2 + 20);

        var skillText = "";
        foreach (var skill in masterEnemy.useSkills) skillText += skill.name + "\n";
        CustomGameObject.FindChild(BossFrontPanel, "Info/SkillValue").GetComponent<UILabel>().text = (skillText != "")?skillText:"なし";
    }
    public void ActionBossClose() { Boss.SetActive(false); }

    /// <summary>
    /// The menu is ignored while any tutorial point is set; otherwise the button toggles the menu
    /// overlay.
    /// </summary>
    public void ActionMenu()
    {
        if (UserModel.myUser.tutorialPoint != 0) return;

        if (Menu.activeSelf) Menu.SetActive(false);
        else StartCoroutine(ActiveMenu());
    }
    /// <summary>
    /// Same click-blocking sequence as the boss overlay, but the menu keeps its scroll panel
    /// visible and hides its confirm panel.
    /// </summary>
    IEnumerator ActiveMenu()
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        UpdateMenu();

        yield return null;
        Item.SetActive(false);
        Menu.SetActive(true);
        Boss.SetActive(false);

        MenuScrollPanel.SetActive(true);
        MenuConfirmPanel.SetActive(false);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// Refreshes the embedded option settings and binds close and the ActionMouKaeruKonnatokokara
    /// button, which hands off to DungeonController.EndConfirm.
    /// </summary>
    public void UpdateMenu()
    {
        CustomGameObject.FindChild(MenuFrontPanel, "Options").GetComponent<OptionSettingAction>().UpdateUI();
        GameView.UpdateButtonAction(CustomGameObject.FindChild(MenuFrontPanel, "Header/Close"), new GameCore.Callback(ActionMenuClose), 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(MenuFrontPanel, "Button"), new GameCore.Callback(ActionMouKaeruKonnatokokara), 1);
    }
    public void ActionMouKaeruKonnatokokara()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().EndConfirm());
    }
    public void ActionMenuClose()
    {
        Menu.SetActive(false);
    }

    /// <summary>
    /// The item overlay follows the same tutorial guard and toggle as the menu.
    /// </summary>
    public void ActionItemMenu()
    {
        if (UserModel.myUser.tutorialPoint != 0) return;

        if (Item.activeSelf) Item.SetActive(false);
        else StartCoroutine(ActiveItemMenu());
    }
    /// <summary>
    /// Both the close binding and the list are rebuilt before the overlay is shown, with the
    /// confirm dialog hidden.
    /// </summary>
    IEnumerator ActiveItemMenu()
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        UpdateItemUI();
        UpdateItemList();

        yield return null;
        Item.SetActive(true);
        Menu.SetActive(false);
        Boss.SetActive(false);

        ItemScrollPanel.SetActive(true);
        ItemConfirmPanel.SetActive(false);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    private void UpdateItemUI()
    {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(ItemFrontPanel, "Header/Close"), new GameCore.Callback(ActionItemClose), 1);
    }

    public void ActionItemClose()
    {
        Item.SetActive(false);
    }

    /// <summary>
    /// Reuses children named "Show" + index. It creates any that are missing and gives new ones
    /// drag scrolling, and it re-fills existing ones. Children past the item count are hidden, not
    /// destroyed. For example, with five existing children and three items, Show0 to Show2 are
    /// refreshed and Show3 and Show4 are hidden.
    /// </summary>
    private void UpdateItemList()
    {
        // The child count is taken before any creation, so the hide loop only looks at children
        // that existed before this call.
        var cnt = CustomGameObject.FindChild(ItemScrollPanel, "Objects").transform.childCount;
        var itemList = GameBattle.GetBattleItems();

        CustomGameObject.FindChild(ItemFrontPanel, "None").SetActive(itemList.Count <= 0);

        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), "Show" + i);
            if (obj == null)
            {
                obj = ItemDungeonAction.Generate(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), itemList[i], i);
                obj.name = "Show" + i;
                obj.AddComponent<UIDragScrollView>().scrollView = ItemScrollPanel.GetComponent<UIScrollView>();
            }
            else
            {
                obj.SetActive(true);
                obj.GetComponent<ItemDungeonAction>().Setting(itemList[i], i);
                obj.GetComponent<ItemDungeonAction>().UpdateUI();
            }

            // Runs for every item, so EndPos ends at the last item's endPos. With no items it
            // stays where it was.
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ItemScrollPanel, "EndPos"), obj.GetComponent<ItemDungeonAction>().endPos);
        }

        for (int i = itemList.Count; i < cnt; i++)
        {
            GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), "Show" + i);
            if (obj != null) // 途中に空欄を開けて作るのはダメ
            {
                obj.SetActive(false);
            }
        }
    }

    // アイテム使用
    public void ActionItem(GameItemModel item)
    {
        StartCoroutine(ActiveItemConfirm(item));
    }

    /// <summary>
    /// Fills the dialog from the item's master data. The icon name is the type as two digits, so
    /// type 7 gives "item_icon_07". The icon is pulled left by half its own width plus half the
    /// name width: a 40-wide icon and a 200-wide name give x -120.
    /// </summary>
    private void UpdateConfirm(GameItemModel item)
    {
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Name").GetComponent<UILabel>().text = item.masterItem.name;
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Consume").GetComponent<UILabel>().text = "(所持数 " + item.count + ")";
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + item.masterItem.type.ToString("D2");
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = item.masterItem.detail;
        CustomGameObject.SetPositionX(CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon"), -CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon").GetComponent<UISprite>().width / 2 + -CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Name").GetComponent<UILabel>().width / 2);

        UpdateUnitForConfirm(1, item);
        UpdateUnitForConfirm(2, item);
        UpdateUnitForConfirm(3, item);
        UpdateUnitForConfirm(4, item);
        UpdateUnitForConfirm(5, item);

        GameView.UpdateButtonAction(CustomGameObject.FindChild(ItemConfirmPanel, "Button1"), new GameCore.Callback(ActionConfirmClose), 1);
    }
    /// <summary>
    /// Refreshes the list as well, then shows the confirm panel and the item overlay, and fills the
    /// dialog once more after both are active.
    /// </summary>
    IEnumerator ActiveItemConfirm(GameItemModel item)
    {
        GameCore.instance.ActiveClick(false);
        yield return null;

        UpdateConfirm(item);
        UpdateItemList();

        yield return null;
        ItemConfirmPanel.SetActive(true);
        Item.SetActive(true);

        yield return null;
        UpdateConfirm(item);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// Finds the unit by party slot among players and helper. An empty slot is passed on as null to
    /// SettingUnit.
    /// </summary>
    public void UpdateUnit(int member)
    {
        var unit = GameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
        var obj = CustomGameObject.FindChild(BottomAnchor, "Units/Unit" + member);

        obj.GetComponent<BattleUnitAction>().SettingUnit(unit);
        obj.GetComponent<BattleUnitAction>().UpdateNormalUnit();
    }

    /// <summary>
    /// Mirrors a slot in the confirm dialog. Its button is hidden for an empty slot and greyed when
    /// the unit cannot use the item. It stays bound either way, so ExecuteUseItem rechecks. The
    /// button is moved to the slot's x.
    /// </summary>
    public void UpdateUnitForConfirm(int member, GameItemModel item)
    {
        var unit = GameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
        var obj = CustomGameObject.FindChild(ItemConfirmPanel, "Units/Unit" + member);
        var button = CustomGameObject.FindChild(ItemConfirmPanel, "Units/Button" + member);

        obj.GetComponent<BattleUnitAction>().SettingUnit(unit);
        obj.GetComponent<BattleUnitAction>().UpdateNormalUnit();

        if (unit != null)
        {
            button.SetActive(true);
            if (!unit.CheckUseItem(item))
            {
                GameView.UpdateAllColor(button, Color.gray);
            }
            else
            {
                GameView.UpdateAllColor(button, Color.white);
            }

            // Each slot binds its own handler because the callback carries only the item; the
            // member number is fixed in ActionUseItem1 to ActionUseItem5.
            if (member == 1) GameView.UpdateButtonAction(button, new GameCore.CallbackAndParam(ActionUseItem1), item, 1);
            if (member == 2) GameView.UpdateButtonAction(button, new GameCore.CallbackAndParam(ActionUseItem2), item, 1);
            if (member == 3) GameView.UpdateButtonAction(button, new GameCore.CallbackAndParam(ActionUseItem3), item, 1);
            if (member == 4) GameView.UpdateButtonAction(button, new GameCore.CallbackAndParam(ActionUseItem4), item, 1);
            if (member == 5) GameView.UpdateButtonAction(button, new GameCore.CallbackAndParam(ActionUseItem5), item, 1);

            CustomGameObject.SetPositionX(button, CustomGameObject.LocalPosition(CustomGameObject.FindChild(ItemConfirmPanel, "Units/Unit" + member)).x);
        }
        else
        {
            button.SetActive(false);
        }
    }

    public void ActionConfirmClose()
    {
        ItemConfirmPanel.SetActive(false);
    }

    public void ActionUseItem1(object param) { StartCoroutine(ExecuteUseItem(1, param as GameItemModel)); }
    public void ActionUseItem2(object param) { StartCoroutine(ExecuteUseItem(2, param as GameItemModel)); }
    public void ActionUseItem3(object param) { StartCoroutine(ExecuteUseItem(3, param as GameItemModel)); }
    public void ActionUseItem4(object param) { StartCoroutine(ExecuteUseItem(4, param as GameItemModel)); }
    public void ActionUseItem5(object param) { StartCoroutine(ExecuteUseItem(5, param as GameItemModel)); }
    /// <summary>
    /// A negative saved item id ends the use at once with clicks restored. If the target cannot use
    /// the item, nothing changes. Otherwise effects are applied, the use is recorded and saved, and
    /// the screens are redrawn.
    /// </summary>
    public IEnumerator ExecuteUseItem(int member, GameItemModel item)
    {
        GameCore.instance.ActiveClick(false);
        yield return null;

        var useId = item.GetSaveUserItemId();
        var targetUnit = GameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
        if (useId < 0)
        {
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (targetUnit.CheckUseItem(item))
        {
            var master_effect = item.masterItem.battleEffect;
            List<GameBattle.Unit> unitList = new List<GameBattle.Unit>();
            // Target 4 collects slots 1 to 5, including empty ones. Null entries are skipped in
            // the loop below, and each unit is rechecked with CheckUseItem.
            if (master_effect.target == 4)
            {
                for (int i = 1; i <= 5; i++)
                {
                    unitList.Add(GameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == i));
                }
            }
            else
            {
                unitList.Add(targetUnit);
            }

            foreach (var unit in unitList)
            {
                if (unit != null && unit.CheckUseItem(item))
                {
                    int damage = 0;
                    
                    // Type 7 computes an amount from value with GameBattleCal.Damage and applies
                    // it to HP, negated unless the unit has the undead effect, then does the same
                    // from value2 for MP. Meeting a dead unit ends the whole coroutine before the
                    // use is recorded.
                    if (master_effect.type == 7)
                    {
                        if (item.masterItem.value > 0)
                        {
                            if (unit.isDead)
                            {
                                GameCore.instance.ActiveClick(true);
                                yield break;
                            }
                            damage = GameBattleCal.Damage(unit, unit, item.masterItem.value, item.masterItem.battleEffect, false);
                            if (unit.CheckEffect(3, GameValue.effectUndead))
                            {
                                unit.ExecuteDamageHp(damage);
                            }
                            else
                            {
                                unit.ExecuteDamageHp(-1 * damage);
                            }
                        }

                        if (item.masterItem.value2 > 0)
                        {
                            if (unit.isDead)
                            {
                                GameCore.instance.ActiveClick(true);
                                yield break;
                            }
                            damage = GameBattleCal.Damage(unit, unit, item.masterItem.value2, item.masterItem.battleEffect, false);
                            unit.ExecuteDamageMp(-1 * damage);
                        }
                    }
                    else if (master_effect.type == 8)
                    {
                        // Type 8 affects only living units: value plus value2 percent of unit.hp,
                        // floored. For example, value 50, value2 20 and hp 300 give 110, applied
                        // as -110.
                        if (!unit.isDead)
                        {
                            damage = item.masterItem.value + Mathf.FloorToInt(item.masterItem.value2 / 100f * unit.hp);
                            unit.ExecuteDamageHp(-1 * damage);
                        }
                    }
                    else if (master_effect.type == 9)
                    {
                        // Type 9 affects only dead units, with value2 percent of unit.hp and no
                        // flat part.
                        if (unit.isDead)
                        {
                            damage = Mathf.FloorToInt(item.masterItem.value2 / 100f * unit.hp);
                            unit.ExecuteDamageHp(-1 * damage);
                        }
                    }
                    else
                    {
                        Debug.Log(false);
                    }

                    // Each added status is applied with the unit as both source and target,
                    // receiving the amount computed above (0 when no branch set it).
                    if (item.masterItem.battleEffect.addEffect.Count > 0)
                    {
                        foreach (var masterEffectStatus in item.masterItem.battleEffect.addEffect)
                        {
                            GameBattleEffect.ExcuteEffect(unit, unit, masterEffectStatus, damage, 1f);
                        }
                    }
                }
            }

            // The use is recorded on the item and in the battle log, then saved. The UI is redrawn
            // only after two frames.
            item.AddUse(useId);
            GameBattle.AddUseItems(useId);
            GameBattle.Save();

            yield return null;
            yield return null;

            UpdateConfirm(item);
            UpdateItemList();
            UpdateUI();

            yield return null;
            // After the redraw, the dialog closes once the last copy is used; otherwise it stays
            // open for another use.
            if (item.count < 1)
            {
                ItemConfirmPanel.SetActive(false);
            }
        }

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// The background uses the current dungeon's background atlas and always takes the sprite named
    /// "main" from it.
    /// </summary>
    public void UpdateBg()
    {
        // 背景
        CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = masterDungeon.bgAtlas;
        CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
