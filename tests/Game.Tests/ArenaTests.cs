/*
 * Tests ArenaController's coroutines against the static user and master models, which the Arena
 * helper fills before each test and Dispose resets afterwards. Each test registers the reply for
 * the request it expects and runs one coroutine through GameHarness. It then checks the posted
 * fields, the requests made in order, the models updated from the reply, and the window or
 * coroutine named in the log. Checks that refuse before any request, such as no battle points or
 * too few rank points, show up as an empty request list plus a warning.
 */
using UnityEngine;
using Xunit;

// The arena: medal trade, rivals, rank and rank-up battles, first visit, results (ArenaController).
public class ArenaTests : System.IDisposable
{
    // The models outlive the test: leave the user out of the dungeon and the arena battles.
    public void Dispose() { GameValue.SetDataForUser(new JsonObject("{\"user_dungeon_action\":{},\"user_arena_action\":{}}")); GameRetry.Reset(); }

    /// <summary>
    /// Server time written into the master data; the medal reply sends it back as now_date.
    /// </summary>
    const string Now = "2026/12/01 10:00:00";

    // An arena user of rank 1 (100 points to rank up) with the given points and battle points,
    // whose last battle was after today's reset of the battle points unless told otherwise.
    static void Arena(int points, int bp, string now = Now, string lastBattle = "2026/12/01 09:00:00")
    {
        // need_point 100 at rank 1 is what the rank-up checks compare now_point with: 100 passes
        // and 99 does not.
        GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"" + now + "\",\"master_arena_battle_rank\":[{\"rank\":1,\"need_point\":100}]}"));
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0,\"level\":1,\"first_arena\":1},\"user_party\":[{\"number\":1}],"
            + "\"user_arena_action\":{\"type\":0},\"user_arena_battle_rank\":{\"rank\":1,\"now_point\":" + points + ",\"now_bp\":" + bp + ",\"now_medal\":3,\"battle_lastdate\":\"" + lastBattle + "\"}}"));
        // RankBattle posts selectParty as select_number and takes rival_id, rival_type and
        // rival_user_id from this rival (31, 2 and 77).
        GameValue.selectParty = 1;
        GameValue.selectRival = new JsonObject("{\"id\":31,\"type\":2,\"user_id\":77,\"user_name\":\"Rival\",\"lv\":9,\"user_arena_unit_list\":[]}");
    }

    [Fact]
    public void LoadMedalSetsTheMedalsAndTheTradeListAndOpensTheTrade()
    {
        using (var game = new GameHarness())
        {
            Arena(0, 5);
            // The reply's now_medal 12 replaces the helper's 3, and its trade list fills
            // MasterArenaTradeMedalModel.
            game.Reply("arena/get_arena_trade_medal_info", "{\"status\":true,\"now_date\":\"" + Now + "\",\"user_arena_battle_rank\":{\"rank\":1,\"now_medal\":12},"
                + "\"master_arena_trade_medal\":[{\"id\":3,\"good_type\":5,\"good_id\":7,\"sell_value\":10}]}");

            game.Run(GameHarness.C<ArenaController>().LoadMedal());

            Assert.Equal(new[] { "arena/get_arena_trade_medal_info" }, game.Scenes);
            // LoadMedal sends the user's game_key with the request.
            Assert.True(game.Posted("arena/get_arena_trade_medal_info").Fields.ContainsKey("game_key"));
            Assert.Equal(12, UserModel.myUser.arenaMedal);
            // A trade entry with good_type 5 reads as a unit.
            Assert.True(MasterArenaTradeMedalModel.Find(x => x.id == 3).isUnit);
            Assert.Contains("ArenaTradeListAction.Create", game.Log);
        }
    }

    [Fact]
    public void TradeExecutePostsTheTradeAndCountAndRebuildsTheTrade()
    {
        using (var game = new GameHarness())
        {
            Arena(0, 5);
            // Only a trade entry with id 3 is needed; TradeExecute posts that id together with the
            // count it is given.
            MasterArenaTradeMedalModel.Set(new JsonObject("[{\"id\":3,\"good_type\":1}]").GetObject());
            game.Reply("arena/trade_medal", "{\"status\":true,\"user_arena_battle_rank\":{\"rank\":1,\"now_medal\":1}}");

            game.Run(GameHarness.C<ArenaController>().TradeExecute(MasterArenaTradeMedalModel.Find(x => x.id == 3), 2));

            var fields = game.Posted("arena/trade_medal").Fields;
            Assert.Equal("3", fields["master_arena_trade_medal_id"]);
            Assert.Equal("2", fields["count"]);
            // After the trade the medal count is the reply's now_medal, 1, in place of the
            // helper's 3.
            Assert.Equal(1, UserModel.myUser.arenaMedal);
            Assert.Contains("ArenaTradeListAction.Create", game.Log);
        }
    }

    [Fact]
    public void LoadRivalsKeepsTheRivalsAndGoesToTheRivalScreen()
    {
        using (var game = new GameHarness())
        {
            Arena(0, 5);
            game.Reply("battle/rivals", "{\"status\":true,\"rival\":[{\"id\":31,\"user_name\":\"A\"},{\"id\":32,\"user_name\":\"B\"}]}");

            game.Run(GameHarness.C<ArenaController>().LoadRivals());

            Assert.Equal(new[] { "battle/rivals" }, game.Scenes);
            // Both rivals from the reply are kept in GameValue.Rivals before the screen changes.
            Assert.Equal(2, GameValue.Rivals.GetList().Count);
            // The log names the Rivals coroutine, which is what moves to the rival screen.
            Assert.Contains("ArenaController+<Rivals>", game.Log);
        }
    }

    [Fact]
    public void RankBattlePostsTheRivalAndStartsTheBattle()
    {
        using (var game = new GameHarness())
        {
            // Two battle points left lets the rank battle go out; the next test shows that 0 is
            // refused before any request.
            Arena(0, 2);
            game.Reply("battle/arena_execute", "{\"status\":true,\"user_arena_action\":{\"type\":1,\"party_number\":1}}");

            game.Run(GameHarness.C<ArenaController>().RankBattle());

            var fields = game.Posted("battle/arena_execute").Fields;
            Assert.Equal("1", fields["type"]);
            Assert.Equal("1", fields["select_number"]);
            Assert.Equal("31", fields["rival_id"]);
            Assert.Equal("2", fields["rival_type"]);
            Assert.Equal("77", fields["rival_user_id"]);
            // The user is marked as being in a rank battle, and the BattleStart coroutine follows.
            Assert.True(UserModel.myUser.isRankBattle);
            Assert.Contains("ArenaController+<BattleStart>", game.Log);
        }
    }

    [Fact]
    public void RankBattleWithoutBattlePointsWarnsWithoutARequest()
    {
        using (var game = new GameHarness())
        {
            Arena(0, 0);

            game.Run(GameHarness.C<ArenaController>().RankBattle());

            Assert.Empty(game.Scenes);
            Assert.Contains("WarningAction.Create", game.Log);
        }
    }

    [Fact]
    public void BattlePointsSpentBeforeYesterdaysResetAreFullAgainBeforeTodays()
    {
        using (var game = new GameHarness())
        {
            // The clock stands before today's reset while the last battle fell before yesterday's,
            // so a reset lies between them. The 0 battle points count as full again and the
            // request goes out.
            Arena(0, 0, "2026/12/01 03:00:00", "2026/11/30 04:00:00");
            game.Reply("battle/arena_execute", "{\"status\":true,\"user_arena_action\":{\"type\":1,\"party_number\":1}}");

            game.Run(GameHarness.C<ArenaController>().RankBattle());

            Assert.Equal(new[] { "battle/arena_execute" }, game.Scenes);
        }
    }

    [Fact]
    public void RankUpBattleInfoShowsTheOpenPromotionBattle()
    {
        using (var game = new GameHarness())
        {
            // 100 points meets need_point 100, so the rank-up info request is sent.
            Arena(100, 5);
            game.Reply("battle/rank_up_info", "{\"status\":true,\"troops\":\"5,6\"}");

            game.Run(GameHarness.C<ArenaController>().RankUpBattleInfo());

            Assert.Equal(new[] { "battle/rank_up_info" }, game.Scenes);
            Assert.Contains("ArenaRankUpInfoAction.Create", game.Log);
        }
    }

    [Fact]
    public void RankUpBattleInfoWithoutTroopsOnlyWarns()
    {
        using (var game = new GameHarness())
        {
            Arena(100, 5);
            // An empty troops string means no promotion battle is open: only a warning, and no
            // info window.
            game.Reply("battle/rank_up_info", "{\"status\":true,\"troops\":\"\"}");

            game.Run(GameHarness.C<ArenaController>().RankUpBattleInfo());

            Assert.Contains("WarningAction.Create", game.Log);
            Assert.DoesNotContain("ArenaRankUpInfoAction", game.Log);
        }
    }

    [Fact]
    public void RankUpBattlePostsThePromotionBattleAndStartsIt()
    {
        using (var game = new GameHarness())
        {
            // A rank-up battle spends no battle points, so it goes out even with 0. It posts type
            // 2 and no rival fields.
            Arena(100, 0);
            game.Reply("battle/arena_execute", "{\"status\":true,\"user_arena_action\":{\"type\":2,\"party_number\":1}}");

            game.Run(GameHarness.C<ArenaController>().RankUpBattle());

            var fields = game.Posted("battle/arena_execute").Fields;
            Assert.Equal("2", fields["type"]);
            Assert.Equal("1", fields["select_number"]);
            Assert.False(fields.ContainsKey("rival_id"));
            Assert.True(UserModel.myUser.isRankUpBattle);
            Assert.Contains("ArenaController+<BattleStart>", game.Log);
        }
    }

    [Fact]
    public void RankUpBattleWithTooFewPointsWarnsWithoutARequest()
    {
        using (var game = new GameHarness())
        {
            // One point short of need_point 100 stops the rank-up battle before any request.
            Arena(99, 5);

            game.Run(GameHarness.C<ArenaController>().RankUpBattle());

            Assert.Empty(game.Scenes);
            Assert.Contains("WarningAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheFirstVisitIsRecordedAndShowsTheArenaTutorial()
    {
        using (var game = new GameHarness())
        {
            Arena(0, 5);
            // Replaces the helper's user with first_arena 0 so that First treats this as a first
            // visit; the reply's first_arena 1 clears that flag.
            GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0,\"first_arena\":0}}"));
            game.Reply("tutorial/first_access", "{\"status\":true,\"user_status\":{\"tutorial\":0,\"first_arena\":1}}");

            game.Run(GameHarness.C<ArenaController>().First());

            Assert.Equal("arena", game.Posted("tutorial/first_access").Fields["type"]);
            Assert.False(UserModel.myUser.isFirstForArena);
            Assert.Contains("TutorialFirstAccessAction.Create", game.Log);
        }
    }

    [Fact]
    public void AFailedFirstVisitShowsNoTutorial()
    {
        using (var game = new GameHarness())
        {
            // Only the user is set; no reply is registered, so tutorial/first_access fails.
            GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0,\"first_arena\":0}}"));

            game.Run(GameHarness.C<ArenaController>().First());

            // The failed request leaves the user on a first visit, and neither the tutorial nor a
            // retry window opens.
            Assert.True(UserModel.myUser.isFirstForArena);
            Assert.DoesNotContain("TutorialFirstAccessAction", game.Log);
            Assert.DoesNotContain("RetryWindowAction", game.Log);
        }
    }

    [Theory]
    [InlineData("Result")]
    [InlineData("RankUpResult")]
    public void AResultScreenFadesOutWithoutARequest(string method)
    {
        using (var game = new GameHarness())
        {
            Arena(0, 5);

            // Result and RankUpResult each take one argument; calling them by name through
            // reflection with 1 lets one test body cover both.
            game.Run((System.Collections.IEnumerator)typeof(ArenaController).GetMethod(method).Invoke(GameHarness.C<ArenaController>(), new object[] { 1 }));

            Assert.Empty(game.Scenes);
            // A fade prefab is loaded, while the request list stays empty.
            Assert.Contains("'UI/Fade/Fade'", game.Log);
            Assert.Contains("ArenaController+<" + method + ">", game.Log);
        }
    }
}
