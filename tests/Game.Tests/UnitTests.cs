/*
 * Exercises the unit screens and the figures derived for units, against fixed master and player
 * JSON loaded through GameValue. Each UnitTests case reloads that data, scripts the server's reply
 * for one endpoint on a GameHarness, and runs a UnitController coroutine or a UI action. It then
 * checks what was posted, the changed models and the text the harness logged. UnitFigureTests
 * reload the same data through UnitTests.Data and read two units' level caps, stats, equipment and
 * the skills joined from job, base job and crystal.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each case that reads a unit loads the data again first, because the models are shared static
/// state that earlier cases change.
/// </summary>
public class UnitTests
{
    // Unit 51: a Fighter (job 2, rare 3) at lv 10 holding a sword; unit 52: Fighter on a Squire base with a Dragon crystal.
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\"," +
        "\"master_unit\":[{\"id\":7,\"name\":\"Knight\",\"master_job_id\":2,\"hp\":1000,\"atk\":200},{\"id\":8,\"name\":\"Dragon\",\"master_job_id\":4}]," +
        "\"master_job\":[{\"id\":2,\"name\":\"Fighter\",\"rare\":3,\"element\":2,\"max_level\":10,\"master_job_chara_id\":1},{\"id\":3,\"name\":\"Squire\",\"rare\":4,\"element\":2,\"max_level\":10},{\"id\":4,\"name\":\"Dragoon\",\"rare\":5,\"element\":3,\"max_level\":5,\"master_job_chara_id\":1}]," +
        "\"master_job_chara\":[{\"id\":1,\"hp\":10,\"atk\":20}]," +
        "\"master_job_skill\":[{\"master_job_id\":2,\"lv\":1,\"master_skill_id\":100},{\"master_job_id\":2,\"lv\":5,\"master_skill_id\":101},{\"master_job_id\":2,\"lv\":1,\"element\":3,\"master_skill_id\":102},{\"master_job_id\":3,\"lv\":1,\"element\":2,\"master_skill_id\":103},{\"master_job_id\":4,\"lv\":5,\"master_skill_id\":104}]," +
        "\"master_skill\":[{\"id\":100,\"name\":\"Slash\"},{\"id\":101,\"name\":\"Cleave\"},{\"id\":102,\"name\":\"Splash\"},{\"id\":103,\"name\":\"Guard\"},{\"id\":104,\"name\":\"Dive\"}]," +
        "\"master_level_unit\":[{\"level\":11,\"rare\":3,\"need_exp\":500}]," +
        "\"master_item\":[{\"id\":900,\"name\":\"Sword\",\"category\":4,\"value\":30},{\"id\":950,\"name\":\"Potion\",\"category\":99}]," +
        "\"master_personality\":[{\"id\":1,\"add_atk\":99}]}";
    /// <summary>
    /// Both units currently use user job 61. Unit 52 differs in its base job, 62 (Squire), and in
    /// its crystal, 8, which is the Dragon unit whose job is Dragoon. Item 81, the sword, belongs
    /// to unit 51. Item 82, two potions, has no user_unit_id.
    /// </summary>
    const string User = "{\"user\":{\"id\":12},\"user_unit_skill\":[]," +
        "\"user_unit\":[{\"id\":51,\"user_id\":12,\"master_unit_id\":7,\"name\":\"Knight\",\"lv\":10,\"exp\":300,\"up_count\":2,\"now_user_job_id\":61,\"base_user_job_id\":61,\"master_personality_id\":1,\"add_atk\":2,\"favorite\":0}," +
        "{\"id\":52,\"user_id\":12,\"master_unit_id\":7,\"lv\":1,\"now_user_job_id\":61,\"base_user_job_id\":62,\"crystal\":8}]," +
        "\"user_job\":[{\"id\":61,\"master_job_id\":2,\"level\":3},{\"id\":62,\"master_job_id\":3,\"level\":1}]," +
        "\"user_item\":[{\"id\":81,\"master_item_id\":900,\"user_unit_id\":51,\"count\":1},{\"id\":82,\"master_item_id\":950,\"count\":2}]}";

    /// <summary>
    /// Loads the master tables and then the player's tables. UnitFigureTests call this too, so a
    /// change to either constant moves the expected figures in both classes.
    /// </summary>
    internal static void Data()
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        GameValue.SetDataForUser(new JsonObject(User));
    }

    static UserUnitModel SetUp()
    {
        UserModel.myUser.gameKey = "key-1";
        Data();
        // Unit 51, the level 10 Fighter with the sword, is the unit every controller case acts on.
        return UserUnitModel.Find(x => x.id == 51);
    }

    /// <summary>
    /// Wraps a plain button handler in a one-step coroutine, so GameHarness.Run can drive a UI
    /// action the way it drives a controller routine.
    /// </summary>
    static IEnumerator Press(Action button) { button(); yield break; }

    // What the log got during one run.
    static string Run(GameHarness game, IEnumerator routine)
    {
        // The log only grows during a run, so the text past its old length is what this routine
        // wrote. The screen case uses this to tie each prefab path to the call that opened it.
        int start = game.Log.Length;
        game.Run(routine);
        return game.Log.Substring(start);
    }

    [Fact]
    public void FavoritePostsTheUnitAndTogglesItsLock()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/favorite", "{\"status\":true}");

            // Unit 51 starts at favorite 0. After an accepted reply it should read 2 and report
            // isSell as false.
            game.Run(GameHarness.C<UnitController>().Favorite(unit));

            Assert.Equal("51", game.Posted("unit/favorite").Fields["user_unit_id"]);
            Assert.Equal(2, unit.favorite);
            Assert.False(unit.isSell);
        }
    }

    [Fact]
    public void ARefusedFavoriteKeepsTheLockAndWarns()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/favorite", "{\"status\":false}");

            game.Run(GameHarness.C<UnitController>().Favorite(unit));

            // A refused reply leads to a second post, to debug/log, after the favorite request,
            // and favorite stays at its starting 0.
            Assert.Equal(new[] { "unit/favorite", "debug/log" }, game.Scenes);
            Assert.Equal(0, unit.favorite);
            Assert.Contains("NotUnitFavoriteAction.Create", game.Log);
        }
    }

    [Fact]
    public void RenameSendsTheTypedNameWithBannedWordsMasked()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/rename", "{\"status\":true}");
            var field = new GameObject("Input");
            field.AddComponent<UIInput>().value = "GM の 騎士";
            // UpdateText runs on the typed value before the window reads it. The expected name
            // below drops both spaces and replaces the two letters of GM with two asterisks.
            field.AddComponent<InputSupportAction>().UpdateText();
            var window = new GameObject("Rename").AddComponent<UnitRenameAction>();
            window.userUnit = unit;

            game.Run(Press(window.ActionRename));

            // The name is posted URL-escaped, while the model keeps the plain masked text.
            Assert.Equal(WWW.EscapeURL("**の騎士"), game.Posted("unit/rename").Fields["name"]);
            Assert.Equal("51", game.Posted("unit/rename").Fields["user_unit_id"]);
            Assert.Equal("**の騎士", unit.name);
        }
    }

    [Fact]
    public void ARefusedRenameKeepsTheName()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/rename", "{\"status\":false}");

            // A refused rename leaves the name as loaded, Knight, and again ends with a debug/log
            // post.
            game.Run(GameHarness.C<UnitController>().Rename(unit, "Hero"));

            Assert.Equal(new[] { "unit/rename", "debug/log" }, game.Scenes);
            Assert.Equal("Knight", unit.name);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void AnItemIsCheckedBeforeItIsUsed()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            var potion = UserItemModel.Find(x => x.id == 82);
            game.Reply("item/check_use_for_unit", "{\"status\":true,\"available_flag\":true,\"detail\":\"Use it?\"}");
            // The same potion is checked twice with different replies. Splitting the log per run
            // shows that only the usable reply opens a confirm dialog, while the other shows a
            // plain warning.
            string usable = Run(game, GameHarness.C<UnitController>().CheckUseItem(unit, potion));
            game.Reply("item/check_use_for_unit", "{\"status\":true,\"available_flag\":false,\"detail\":\"No effect\"}");
            string unusable = Run(game, GameHarness.C<UnitController>().CheckUseItem(unit, potion));

            Assert.Equal("82", game.Posted("item/check_use_for_unit").Fields["user_item_id"]);
            Assert.Equal("51", game.Posted("item/check_use_for_unit").Fields["user_unit_id"]);
            Assert.Contains("WarningAction.CreateForConfirm", usable);
            Assert.DoesNotContain("CreateForConfirm", unusable);
            Assert.Contains("WarningAction.Create (System.String", unusable);
        }
    }

    [Fact]
    public void UsingAnItemAppliesTheChangedItems()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            // The reply replaces item 82's row with count 1, so the count for master item 950
            // drops from 2 to 1.
            game.Reply("item/use_for_unit", "{\"status\":true,\"detail\":\"HP up\",\"replace-user_item\":[{\"id\":82,\"master_item_id\":950,\"count\":1,\"status\":1}]}");

            game.Run(GameHarness.C<UnitController>().UseItem(unit, UserItemModel.Find(x => x.id == 82)));

            Assert.Equal("82", game.Posted("item/use_for_unit").Fields["user_item_id"]);
            Assert.Equal(1, UserItemModel.GetItemsCount(950));
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void ARefusedItemUseWarnsAndKeepsTheItems()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            // This refused reply also carries a replacement row, yet the count must stay at 2.
            // Rows are applied only on an accepted reply, and the log shows WarningBackTitleAction
            // instead.
            game.Reply("item/use_for_unit", "{\"status\":false,\"replace-user_item\":[{\"id\":82,\"master_item_id\":950,\"count\":1,\"status\":1}]}");

            game.Run(GameHarness.C<UnitController>().UseItem(unit, UserItemModel.Find(x => x.id == 82)));

            Assert.Equal(2, UserItemModel.GetItemsCount(950));
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheUnitScreensOpenTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            // A helper unit built from minimal JSON, with only an id and a job id. DetailForHelper
            // is checked only for its fade.
            var helper = new GameUnitModel(new JsonObject("{\"id\":1,\"now_job_id\":2}").GetObject());

            Assert.Contains("'UI/Unit/Top'", Run(game, GameHarness.C<UnitController>().Top()));
            Assert.Contains("'UI/Unit/List'", Run(game, GameHarness.C<UnitController>().List()));
            Assert.Contains("'UI/Window/SortWindow'", Run(game, GameHarness.C<UnitController>().Sort(null)));
            Assert.Contains("'UI/Unit/Detail'", Run(game, GameHarness.C<UnitController>().Detail(unit)));
            Assert.Contains("FadeAction.Create", Run(game, GameHarness.C<UnitController>().DetailForHelper(helper)));
            // None of these screens posts to the server, so the harness recorded no scenes.
            Assert.Empty(game.Scenes);
        }
    }

    [Fact]
    public void TheUnitListSortsByTheChosenKeyAndPagesWithoutArrows()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            // Sort key 1 orders the two units as 51 then 52, and the key is still 1 after the list
            // reads it.
            UserModel.myUser.sortForUnit = 1;
            var list = new GameObject("List").AddComponent<UnitListAction>();

            Assert.Equal(new[] { 51, 52 }, list.sortUnits.Select(x => x.id));
            Assert.Equal(1, UserModel.myUser.sortForUnit);

            // A window with its unit frames and no paging arrows, holding no units.
            GameValue.SetDataForUser(new JsonObject("{\"user_unit\":[]}"));
            // The frames sit under Objects, Window and MainPanel below the list, named 1 up to
            // pageUnitCount. No paging arrow objects exist, so UpdateList must cope without them.
            var objects = new GameObject("Objects");
            objects.transform.parent = new GameObject("Window").transform;
            objects.transform.parent.parent = new GameObject("MainPanel").transform;
            objects.transform.parent.parent.parent = list.transform;
            for (int i = 1; i <= GameValue.pageUnitCount; i++)
                new GameObject(i.ToString()).AddComponent<ButtonAction>().transform.parent = objects.transform;

            list.UpdateList();

            // The player's units were just replaced with an empty list, so the first frame has no
            // unit to show and is hidden.
            Assert.False(objects.FindChild("1").activeSelf);
        }
    }

    [Fact]
    public void AHeldButtonRunsItsLongActionInsteadOfItsClick()
    {
        using (var game = new GameHarness())
        {
            int clicks = 0, holds = 0;
            var button = new GameObject("Button").AddComponent<ButtonAction>();
            button.callback = () => clicks++;
            button.callbackParamLong = param => holds++;
            EngineLoop.Step();
            // As NGUI's camera sends them: the press, its release, then the click.
            Action<bool> press = down => typeof(ButtonAction).GetMethod("OnPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { down });
            Action click = () => EventDelegate.Execute(button.GetComponent<UIButton>().onClick);

            press(true);
            // Forty steps while held count as a hold: the long callback fires once, and the click
            // that follows the release is swallowed.
            for (int i = 0; i < 40; i++) EngineLoop.Step();
            press(false);
            click();
            Assert.Equal(new[] { 1, 0 }, new[] { holds, clicks });

            press(true);
            // Releasing with no steps in between is a plain click. Clicks rises to 1 and holds
            // stays at 1, so the earlier hold does not keep suppressing later clicks.
            press(false);
            click();
            Assert.Equal(new[] { 1, 1 }, new[] { holds, clicks });
        }
    }
}

public class UnitFigureTests
{
    /// <summary>
    /// Reloads the data on every call. Each figure case, and each of the two reads in the skills
    /// case, therefore starts from the loaded state.
    /// </summary>
    static InterfaceModel Unit(int id) { UnitTests.Data(); return UserUnitModel.Find(x => x.id == id); }

    [Fact]
    public void LevelCapsComeFromTheBaseJobsRareAndThePowerUps()
    {
        InterfaceModel unit = Unit(51);

        // Rare 3 is that of job 2, Fighter, the master job of user job 61, which is both the base
        // and the current job. mainJobLv 3 is user job 61's level.
        Assert.Equal(3, unit.rare);
        Assert.Equal(58, unit.maxLv);
        Assert.False(unit.isMaxLv);
        // 200 matches the need_exp of 500 listed for level 11 at rare 3, less the unit's 300 exp.
        Assert.Equal(200, unit.nextExp);
        Assert.Equal("Fighter", unit.nowMasterJob.name);
        Assert.Equal(3, unit.mainJobLv);
    }

    [Fact]
    public void StatsAddLevelGrowthJobGrowthEquipmentAndPersonality()
    {
        InterfaceModel unit = Unit(51);

        Assert.Equal(316, unit.hp);
        Assert.Equal(95, unit.atk);
        // The sword is item 81, held by unit 51, and its value of 30 is the equipAtk. The second
        // slot holds nothing.
        Assert.Equal("Sword", unit.equip_1.name);
        Assert.Null(unit.equip_2);
        Assert.Equal(30, unit.equipAtk);
        // fixedAtk adds the unit's add_atk of 2 and the equipAtk of 30 to atk, plus a further 10.
        Assert.Equal(95 + 2 + 30 + 10, unit.fixedAtk);
    }

    [Fact]
    public void SkillsJoinTheJobTheBaseJobAndTheCrystal()
    {
        // Job 2 lists three skills, yet only Slash is expected. Cleave is listed at lv 5, and
        // Splash is listed with element 3.
        Assert.Equal(new[] { "Slash" }, Unit(51).validSkills.Select(x => x.name));

        InterfaceModel crystal = Unit(52);
        Assert.Equal("Dragoon", crystal.crystalJob.name);
        Assert.Equal(4, crystal.rare);
        // Rare 4 is that of base job 62, Squire. The skills join Slash from job 2, Guard from the
        // Squire and Dive from the Dragoon crystal, in that order.
        Assert.Equal(new[] { "Slash", "Guard", "Dive" }, crystal.validSkills.Select(x => x.name));
    }

    [Fact]
    public void APassiveHeldTwiceIsListedOnceAndCountedTwice()
    {
        UnitTests.Data();
        // Slash now carries effect 5 of mode 3, and unit 51 also holds Slash as a learned skill.
        // The unit is still found below, even though the second user load lists no units.
        GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_skill\":[{\"id\":100,\"name\":\"Slash\",\"equip_effect_id\":5}],\"master_effect\":[{\"id\":5,\"mode\":3}]}"));
        GameValue.SetDataForUser(new JsonObject("{\"user_unit_skill\":[{\"id\":1,\"user_unit_id\":51,\"master_skill_id\":100}]}"));
        UserUnitModel unit = UserUnitModel.Find(x => x.id == 51);

        Assert.Equal(new[] { "Slash" }, unit.validSkills.Select(x => x.name));
        // Slash appears once in validSkills but twice in passiveSkills, so the passive count keeps
        // each source of the skill.
        Assert.Equal(2, unit.passiveSkills.Count);
    }
}
