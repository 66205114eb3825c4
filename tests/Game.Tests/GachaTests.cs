/*
 * Drives the gacha controller and its confirm window through the game harness. The tests check
 * which scenes are posted to the loopback server, the fields those posts carry, how the info and
 * unit models change, and which prefabs or windows appear in the captured log. Each test seeds
 * shared static state through SetUp before it runs. GachaRuleTests checks the models' cost, ticket
 * and daily-limit rules without a harness, and each of its helper calls replaces the data those
 * rules read.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class GachaTests
{
    // Types as InfoGachaModel reads them: 2 magic coins, 4 and 5 tickets (5 is the free choice).
    const string Info = "{\"status\":true,\"info_gacha\":[{\"id\":3,\"type\":2,\"consume\":50},{\"id\":4,\"type\":4,\"item_id\":5500,\"consume\":1},{\"id\":5,\"type\":5,\"item_id\":5500,\"consume\":1}]}";

    /// <summary>
    /// The game key set here returns as the posted game_key field, and the empty user_unit list
    /// makes the unit counts below start from zero.
    /// </summary>
    static void SetUp()
    {
        UserModel.myUser.gameKey = "key-1";
        GameValue.SetDataForInfo(new JsonObject(Info));
        GameValue.SetDataForUser(new JsonObject("{\"user\":{\"id\":12},\"user_unit\":[]}"));
    }

    // A window's button handler, called as the button would, then the frames it starts.
    static IEnumerator Press(Action button) { button(); yield break; }

    /// <summary>
    /// The encrypted reply lists only gacha 9, so gacha 3 from SetUp is gone after the load: the
    /// reply replaces the info list rather than adding to it. The title comes from the
    /// info_gacha_ui entry whose info_gacha_id is 9.
    /// </summary>
    [Fact]
    public void DataLoadDecryptsTheGachaInfoAndOpensTheTop()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            game.ReplyEncrypted("gacha/info_data", "{\"status\":true,\"info_gacha\":[{\"id\":9,\"type\":4,\"item_id\":5500,\"consume\":1}],\"info_gacha_ui\":[{\"info_gacha_id\":9,\"pr_title\":\"Arena\"}]}");

            game.Run(GameHarness.C<GachaController>().DataLoad(4));

            Assert.Equal(new[] { "gacha/info_data" }, game.Scenes);
            Assert.Equal("key-1", game.Posted("gacha/info_data").Fields["game_key"]);
            Assert.Equal("Arena", InfoGachaModel.Find(x => x.id == 9).infoGachaUi.title);
            Assert.Null(InfoGachaModel.Find(x => x.id == 3));
            Assert.Contains("'UI/Gacha/Top'", game.Log);
        }
    }

    /// <summary>
    /// No reply file is written, so the server answers 404. The controller then posts a debug/log
    /// scene whose text starts with that status, keeps the info from SetUp and does not open the
    /// top screen.
    /// </summary>
    [Fact]
    public void ATransportErrorOnDataLoadIsLoggedAndKeepsTheOldInfo()
    {
        using (var game = new GameHarness())
        {
            SetUp();

            game.Run(GameHarness.C<GachaController>().DataLoad());

            Assert.Equal(new[] { "gacha/info_data", "debug/log" }, game.Scenes);
            Assert.StartsWith("404", game.Posted("debug/log").Fields["text"]);
            Assert.NotNull(InfoGachaModel.Find(x => x.id == 3));
            Assert.DoesNotContain("Gacha/Top", game.Log);
        }
    }

    /// <summary>
    /// Gacha 4 is a type 4 ticket draw. The single button posts count 1 with no decide_flag, and
    /// the two units in the reply are stored before the execute screen is created.
    /// </summary>
    [Fact]
    public void ATicketDrawPostsTheSelectedGachaAndPlaysTheDrawnUnits()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectInfoGachaId = 4;
            game.Reply("gacha/execute", "{\"status\":true,\"user_unit\":[{\"id\":51,\"user_id\":12},{\"id\":52,\"user_id\":12}],\"user_unit_id\":[51,52]}");
            var confirm = new GameObject("Warning").AddComponent<WarningAction>();

            game.Run(Press(confirm.ActionGachaSingle));

            var posted = game.Posted("gacha/execute").Fields;
            Assert.Equal("4", posted["info_gacha_id"]);
            Assert.Equal("1", posted["count"]);
            Assert.False(posted.ContainsKey("decide_flag"));
            Assert.Equal(2, UserUnitModel.GetAllUnits().Count);
            Assert.Contains("'UI/Gacha/Execute'", game.Log);
            Assert.Contains("GachaExecuteAction.Create (", game.Log);
        }
    }

    /// <summary>
    /// Gacha 5 is the free choice type, yet the multi button still posts count 10 and leaves out
    /// decide_flag.
    /// </summary>
    [Fact]
    public void AMultiDrawAsksForTen()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectInfoGachaId = 5;
            game.Reply("gacha/execute", "{\"status\":true,\"user_unit_id\":[]}");
            var confirm = new GameObject("Warning").AddComponent<WarningAction>();

            game.Run(Press(confirm.ActionGachaMulti));

            Assert.Equal("10", game.Posted("gacha/execute").Fields["count"]);
            Assert.False(game.Posted("gacha/execute").Fields.ContainsKey("decide_flag"));
        }
    }

    /// <summary>
    /// On gacha 5 a single draw posts decide_flag 0. The reply then carries temporary units as CSV
    /// rows, and the execute screen is created in its reset form.
    /// </summary>
    [Fact]
    public void TheFreeGachaDrawsTemporaryUnitsToChooseFrom()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectInfoGachaId = 5;
            game.Reply("gacha/execute", "{\"status\":true,\"temp_unit_csv\":[\"7,1\"]}");
            var confirm = new GameObject("Warning").AddComponent<WarningAction>();

            game.Run(Press(confirm.ActionGachaSingle));

            var posted = game.Posted("gacha/execute").Fields;
            Assert.Equal("1", posted["count"]);
            Assert.Equal("0", posted["decide_flag"]);
            Assert.Contains("GachaExecuteAction.CreateForReset", game.Log);
        }
    }

    /// <summary>
    /// Decide draws again on the selected gacha with decide_flag 1, which stores unit 51 and opens
    /// the result screen.
    /// </summary>
    [Fact]
    public void DecideFixesTheChosenUnitAndOpensTheResult()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectInfoGachaId = 5;
            game.Reply("gacha/execute", "{\"status\":true,\"user_unit\":[{\"id\":51,\"user_id\":12}],\"user_unit_id\":[51]}");

            game.Run(GameHarness.C<GachaController>().Decide());

            var posted = game.Posted("gacha/execute").Fields;
            Assert.Equal("5", posted["info_gacha_id"]);
            Assert.Equal("1", posted["decide_flag"]);
            Assert.NotNull(UserUnitModel.Find(x => x.id == 51));
            Assert.Contains("GachaResultAction.Create", game.Log);
        }
    }

    /// <summary>
    /// With status false, the unit in the reply is not stored, the back-to-title warning is
    /// created, and the execute screen never loads.
    /// </summary>
    [Fact]
    public void AFailedDrawSendsThePlayerBackToTheTitle()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectInfoGachaId = 3;
            game.Reply("gacha/execute", "{\"status\":false,\"user_unit\":[{\"id\":51,\"user_id\":12}]}");

            game.Run(GameHarness.C<GachaController>().Execute(1));

            Assert.Empty(UserUnitModel.GetAllUnits());
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
            Assert.DoesNotContain("Gacha/Execute", game.Log);
        }
    }

    /// <summary>
    /// The three confirm routines post nothing; between them they load the warning window and the
    /// unit confirm prefab.
    /// </summary>
    [Fact]
    public void TheConfirmWindowsOpenOverTheGachaScreen()
    {
        using (var game = new GameHarness())
        {
            SetUp();

            game.Run(GameHarness.C<GachaController>().ConfirmSingle());
            game.Run(GameHarness.C<GachaController>().ConfirmMulti());
            game.Run(GameHarness.C<GachaController>().ConfirmDecide(null));

            Assert.Empty(game.Scenes);
            Assert.Contains("'UI/Window/Warning'", game.Log);
            Assert.Contains("'UI/Arena/UnitConfirm'", game.Log);
        }
    }
}

public class GachaRuleTests
{
    /// <summary>
    /// Replaces the whole info list with this one entry and returns it, so each call leaves one
    /// gacha for Find, even when two calls reuse an id.
    /// </summary>
    static InfoGachaModel Gacha(string json)
    {
        InfoGachaModel.Set(new JsonObject("[" + json + "]").GetObject());
        return InfoGachaModel.Find(x => true);
    }

    /// <summary>
    /// Sets the master's now, which the daily limit compares draw dates against, and item 5500 for
    /// the ticket checks. It then loads the user's currencies, items and past draws, with empty
    /// lists by default.
    /// </summary>
    static void User(string status, string items = "[]", string gacha = "[]")
    {
        GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_item\":[{\"id\":5500,\"name\":\"Arena ticket\"}]}"));
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":" + status + ",\"user_item\":" + items + ",\"user_gacha\":" + gacha + "}"));
    }

    /// <summary>
    /// With 320 gold, a 500 gold draw fails and the detail names the 180G shortfall. Type 2 at 100
    /// passes on 90 free plus 10 paid stones, but type 3 at the same 100 fails. Type 2 at 11 fails
    /// the multi check even though 11 alone is within 100.
    /// </summary>
    [Fact]
    public void EachTypePaysWithItsOwnCurrency()
    {
        User("{\"game_money\":320,\"free_stone\":90,\"pay_stone\":10}");

        var gold = Gacha("{\"id\":1,\"type\":1,\"consume\":500}");
        Assert.False(gold.checkConsume);
        Assert.Contains("180G不足しています", gold.warningSingleDetail);
        Assert.True(Gacha("{\"id\":2,\"type\":2,\"consume\":100}").checkConsume);
        Assert.False(Gacha("{\"id\":3,\"type\":3,\"consume\":100}").checkConsume);
        Assert.False(Gacha("{\"id\":4,\"type\":2,\"consume\":11}").checkMultiConsume);
    }

    /// <summary>
    /// The user holds one ticket of item 5500, so a type 5 entry costing 2 fails with the ticket
    /// warning while a type 4 entry costing 1 passes.
    /// </summary>
    [Fact]
    public void ATicketGachaNeedsAsManyTicketsAsItCosts()
    {
        User("{}", "[{\"id\":81,\"master_item_id\":5500,\"count\":1}]");

        var ticket = Gacha("{\"id\":5,\"type\":5,\"item_id\":5500,\"consume\":2}");

        Assert.False(ticket.checkConsume);
        Assert.Contains("チケットが足りません", ticket.warningSingleDetail);
        Assert.True(Gacha("{\"id\":5,\"type\":4,\"item_id\":5500,\"consume\":1}").checkConsume);
    }

    /// <summary>
    /// Gacha 7 was drawn 3 times an hour before the master's now and allows 3, so it is blocked.
    /// Gacha 8's 3 draws fall on the day before and count as none. One more draw fits its limit of
    /// 3, but a multi draw needs room for 10, which only a limit of 10 gives.
    /// </summary>
    [Fact]
    public void TheDailyLimitCountsOnlyTodaysDraws()
    {
        User("{}", "[]", "[{\"info_gacha_id\":7,\"count\":3,\"draw_date\":\"2026/12/01 09:00:00\"},{\"info_gacha_id\":8,\"count\":3,\"draw_date\":\"2026/11/30 23:00:00\"}]");

        var today = Gacha("{\"id\":7,\"type\":2,\"count\":3}");
        Assert.False(today.isDrawForCount);
        Assert.Contains("上限に達しています", today.warningSingleDetail);
        var yesterday = Gacha("{\"id\":8,\"type\":2,\"count\":3}");
        Assert.True(yesterday.isDrawForCount);
        Assert.False(yesterday.isDrawForMultiCount);
        Assert.True(Gacha("{\"id\":8,\"type\":2,\"count\":10}").isDrawForMultiCount);
    }
}
