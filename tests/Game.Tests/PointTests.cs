/*
 * Drives PointController's stamina charge, battle-point charge and capacity extension against
 * canned server replies, then checks the posted scenes, the user model and the log. Start loads a
 * level 5 master row with 20 AP and an item extension limit of 2, then a user with 3 AP and 100
 * free stones. A test may overwrite that user before it runs one controller coroutine. Replies are
 * registered per scene before Run, and the log shows which window the coroutine reached.
 */
using Xunit;

public class PointTests
{
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\","
        + "\"master_level\":[{\"level\":5,\"ap\":20,\"item_count\":30,\"unit_count\":40,\"friend_count\":10}],"
        + "\"master_define_list\":[{\"key\":\"AP_CHARGE_TIME\",\"value\":\"300\"},{\"key\":\"USER_EXTEND_ITEM_MAX\",\"value\":\"2\"}]}";

    static GameHarness Start()
    {
        var game = new GameHarness();
        GameValue.SetDataForMaster(new JsonObject(Master));
        // 3 AP is below the level's 20, so a charge is allowed and goes on to post.
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"level\":5,\"now_ap\":3,\"last_ap_heal\":\"" + XDate.NowDate.ToString() + "\",\"free_stone\":100},"
            + "\"user_extension\":{\"unit\":0,\"item\":0,\"friend\":0}}"));
        return game;
    }

    [Fact]
    public void ApChargeRefillsTheStamina()
    {
        using (var game = Start())
        {
            // The reply sets now_ap to the level 5 value of 20 and free_stone from 100 to 95. The
            // assertions below read both back, which shows the model takes its values from this
            // reply.
            game.Reply("user/ap_charge", "{\"status\":true,\"user_status\":{\"level\":5,\"now_ap\":20,\"last_ap_heal\":\"" + XDate.NowDate.ToString() + "\",\"free_stone\":95}}");

            game.Run(GameHarness.C<PointController>().ExecuteApCharge());

            Assert.Equal(new[] { "user/ap_charge" }, game.Scenes);
            Assert.True(UserModel.myUser.isMaxAp);
            Assert.Equal(95, UserModel.myUser.gameCoin);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void AFullStaminaIsNotCharged()
    {
        using (var game = Start())
        {
            // With 20 AP, which is the level's value, the charge stops before any post: Scenes
            // stays empty and only a warning window opens.
            GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"level\":5,\"now_ap\":20,\"last_ap_heal\":\"" + XDate.NowDate.ToString() + "\",\"free_stone\":100}}"));

            game.Run(GameHarness.C<PointController>().ExecuteApCharge());

            Assert.Empty(game.Scenes);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void ARefusedApChargeWarnsAndKeepsTheCoins()
    {
        using (var game = Start())
        {
            // A false status must leave the coins at Start's 100 and open the back-to-title
            // warning instead of the plain one.
            game.Reply("user/ap_charge", "{\"status\":false}");

            game.Run(GameHarness.C<PointController>().ExecuteApCharge());

            Assert.Equal(100, UserModel.myUser.gameCoin);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void BpChargeRefillsTheBattlePoints()
    {
        using (var game = Start())
        {
            // The reply's arena rank block, with now_bp 5, is what leaves isMaxBp true after the
            // run.
            game.Reply("user/bp_charge", "{\"status\":true,\"user_arena_battle_rank\":{\"now_bp\":5,\"battle_lastdate\":\"" + XDate.NowDate.ToString() + "\"}}");

            game.Run(GameHarness.C<PointController>().ExecuteBpCharge());

            Assert.Equal(new[] { "user/bp_charge" }, game.Scenes);
            Assert.True(UserModel.myUser.isMaxBp);
        }
    }

    [Fact]
    public void EachExtensionTypePostsItsOwnScene()
    {
        using (var game = Start())
        {
            // Each reply carries the running extension counts, so after three runs the friend
            // count read back is the last reply's 1.
            game.Reply("extend/execute_unit", "{\"status\":true,\"user_extension\":{\"unit\":1,\"item\":0,\"friend\":0}}");
            game.Reply("extend/execute_item", "{\"status\":true,\"user_extension\":{\"unit\":1,\"item\":1,\"friend\":0}}");
            game.Reply("extend/execute_friend", "{\"status\":true,\"user_extension\":{\"unit\":1,\"item\":1,\"friend\":1}}");

            // As WarningAction's extension buttons call it.
            game.Run(GameHarness.C<PointController>().ExecuteExtend((int)Common.ModificationType.Units));
            game.Run(GameHarness.C<PointController>().ExecuteExtend((int)Common.ModificationType.Items));
            game.Run(GameHarness.C<PointController>().ExecuteExtend((int)Common.ModificationType.Friends));

            Assert.Equal(new[] { "extend/execute_unit", "extend/execute_item", "extend/execute_friend" }, game.Scenes);
            Assert.Equal(1, UserModel.myUser.nowExtendFriendCount);
        }
    }

    [Fact]
    public void AnExtensionAtItsMaximumIsNotOffered()
    {
        using (var game = Start())
        {
            // An item extension of 2 equals USER_EXTEND_ITEM_MAX in the master, so the confirm
            // shows a plain warning and never opens the extend-item window.
            GameValue.SetDataForUser(new JsonObject("{\"user_extension\":{\"unit\":0,\"item\":2,\"friend\":0}}"));

            game.Run(GameHarness.C<PointController>().ConfirmForExtendItem());

            Assert.Contains("WarningAction.Create (System.String", game.Log);
            Assert.DoesNotContain("CreateForExtendItem", game.Log);
        }
    }
}
