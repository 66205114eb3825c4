/*
 * Checks EquipController's equip request and its screens against one knight, unit 40, owning a
 * sword (item 31) and a shield (item 32), neither equipped. Knight() reloads the master and user
 * data, sets the game key and clears GameRetry, then returns the unit object that the models
 * update in place, so assertions on it see the reply. Execute posts five equip slots; a success
 * reloads the items, a false status or transport error stores the unit and slots in GameRetry for
 * the retry window, and maintenance changes nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipTests
{
    // A knight (master unit 7, job 2) owning a sword (category 4, slot 1) and a shield (category 5, slot 2).
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3,\"element\":2,\"master_job_chara_id\":1}],\"master_job_chara\":[{\"id\":1}],\"master_job_equip\":[{\"master_job_id\":2,\"item_type\":\"4_5\"}],\"master_unit\":[{\"id\":7,\"name\":\"Knight\",\"master_job_id\":2,\"atk\":100,\"def\":100}],\"master_item\":[{\"id\":3,\"name\":\"Sword\",\"category\":4,\"type\":4,\"value\":25},{\"id\":5,\"name\":\"Shield\",\"category\":5,\"type\":5,\"value\":9}]}";
    const string User = "{\"user_job\":[{\"id\":50,\"master_job_id\":2,\"level\":1}],\"user_unit\":[{\"id\":40,\"user_id\":12,\"master_unit_id\":7,\"lv\":1,\"now_user_job_id\":50,\"base_user_job_id\":50}],\"user_item\":[{\"id\":31,\"master_item_id\":3,\"count\":1,\"user_unit_id\":0},{\"id\":32,\"master_item_id\":5,\"count\":1,\"user_unit_id\":0}]}";
    /// <summary>
    /// The reply after equipping: the shield's row now points at unit 40 while the sword stays
    /// free.
    /// </summary>
    const string Equipped = "{\"status\":true,\"user_item\":[{\"id\":31,\"master_item_id\":3,\"count\":1,\"user_unit_id\":0},{\"id\":32,\"master_item_id\":5,\"count\":1,\"user_unit_id\":40}]}";

    static UserUnitModel Knight()
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        GameValue.SetDataForUser(new JsonObject(User));
        UserModel.myUser.gameKey = "key-1";
        // Clears any retry a previous test stored, since GameRetry is static.
        GameRetry.Reset();
        return UserUnitModel.Find(x => x.id == 40);
    }

    [Fact]
    public void ExecuteSendsFiveSlotsAndReloadsTheUnitsEquipment()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();
            game.Reply("equip/execute", Equipped);

            // As the equip list's row of a shield (slot 2) calls it.
            game.Run(GameHarness.C<EquipController>().Execute(knight, new int[] { -1, 32 }));

            // The two given slots are padded with -1 to five fields, equip_1 to equip_5, so an
            // unset slot is sent as -1.
            var posted = game.Posted("equip/execute").Fields;
            Assert.Equal("key-1", posted["game_key"]);
            Assert.Equal("40", posted["user_unit_id"]);
            Assert.Equal(new[] { "-1", "32", "-1", "-1", "-1" }, new[] { posted["equip_1"], posted["equip_2"], posted["equip_3"], posted["equip_4"], posted["equip_5"] });
            Assert.Equal("Shield", knight.equip_2.name);
            // equipDef is 9, the shield's value; the base def of 100 is not part of it.
            Assert.Equal(9, knight.equipDef);
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
            // The equip screen is the next step; its prefab is not here, so it never opened.
            Assert.Contains("at EquipController", game.Log);
        }
    }

    [Fact]
    public void AFailedExecuteRecordsTheRetryAndTheRetryResendsTheSameSlots()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();
            game.Reply("equip/execute", "{\"status\":false}");

            game.Run(GameHarness.C<EquipController>().Execute(knight, new int[] { -1, 32 }));

            Assert.Equal(GameRetry.RetryStatus.EquipExecute, GameRetry.retryStatus);
            // The retry keeps the same unit object and the slots as passed, not padded to five.
            Assert.Same(knight, GameRetry.userUnit);
            Assert.Equal(new[] { -1, 32 }, GameRetry.equips);
            Assert.Contains("RetryWindowAction.Create", game.Log);
            // The false reply left the shield unequipped.
            Assert.Null(knight.equip_2);

            // RetryWindowAction.ActionOK's call for EquipExecute.
            game.Reply("equip/execute", Equipped);
            game.Run(GameHarness.C<EquipController>().Execute(GameRetry.userUnit, GameRetry.equips));

            // Both attempts reach the server, and the resend carries the stored slots unchanged.
            Assert.Equal(2, game.Scenes.Count(s => s == "equip/execute"));
            Assert.Equal("32", game.Posted("equip/execute").Fields["equip_2"]);
            Assert.Equal("-1", game.Posted("equip/execute").Fields["equip_1"]);
            Assert.Equal("Shield", knight.equip_2.name);
        }
    }

    [Fact]
    public void ATransportErrorAlsoRecordsTheRetry()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();

            // No reply is registered, so the request fails; the single item id is stored in
            // GameRetry as a one-element array.
            game.Run(GameHarness.C<EquipController>().Execute(knight, 31));

            Assert.Equal(GameRetry.RetryStatus.EquipExecute, GameRetry.retryStatus);
            Assert.Equal(new[] { 31 }, GameRetry.equips);
            Assert.Contains("RetryWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void MaintenanceShowsTheMaintenanceWindowAndChangesNothing()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();
            // The maintenance reply would put the sword on unit 40, yet slot 1 stays empty and no
            // retry is stored.
            game.Reply("equip/execute", "{\"status\":true,\"maintenance\":true,\"user_item\":[{\"id\":31,\"master_item_id\":3,\"count\":1,\"user_unit_id\":40}]}");

            game.Run(GameHarness.C<EquipController>().Execute(knight, 31));

            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.Null(knight.equip_1);
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
        }
    }

    [Fact]
    public void TheEquipScreensTabsListTheItemsOfTheirSlots()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();
            // Loads the equipped item rows straight into the user data, putting the shield on unit
            // 40 with no request.
            GameValue.SetDataForUser(new JsonObject(Equipped));

            // EquipInfoAction's Button1..Button5 list the unit's items of these categories; slot n takes category n + 3.
            var tabs = new[] { GameEnum.Item.ELM_RED, GameEnum.Item.ELM_BLUE, GameEnum.Item.ELM_YELLOW, GameEnum.Item.ELM_GREEN, GameEnum.Item.ELM_BLACK };
            Assert.Equal(new[] { 4, 5, 6, 7, 8 }, tabs.Select(t => (int)t));
            // Slot 1's list holds only the free sword, item 31.
            Assert.Equal(new[] { 31 }, knight.GetValidEquipUserItem((int)tabs[0]).Select(x => x.id));
            // Slot 2's list has a single entry, the shield already on the unit.
            Assert.Same(knight.equip_user_2.masterItem, knight.GetValidEquipUserItem((int)tabs[1]).Single().masterItem);
        }
    }

    [Fact]
    public void TheScreensStopAtTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            var knight = Knight();

            game.Run(GameHarness.C<EquipController>().Unit(knight));
            Assert.Contains("at EquipInfoAction.Create", game.Log);
            game.Run(GameHarness.C<EquipController>().Auto(knight));
            Assert.Contains("at EquipAutoWindowAction.Create", game.Log);
            // Close is the info screen's back button: with no screen open it ends where it would destroy it.
            game.Run(GameHarness.C<EquipController>().Close());
            Assert.Contains("at EquipController+<Close>", game.Log);
            Assert.Empty(game.Scenes);
        }
    }
}
