/*
 * Each case starts one job's request with no reply registered, checks that the failure stored its
 * RetryStatus and opened the retry window, then registers a false reply and runs the call mapped
 * to that status. Entry starts a job the way its screen does. RetryCall takes only what GameRetry
 * holds, so a case passes only when the controller stored every argument its retry needs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Retry after a failed request of the world, dungeon and arena jobs: the status and arguments a
// controller records in GameRetry, and the call RetryWindowAction's retry makes for that status.
public class WorldRetryTests : System.IDisposable
{
    // The models outlive the test: leave the user out of the dungeon and the arena battles.
    public void Dispose() { GameValue.SetDataForUser(new JsonObject("{\"user_dungeon_action\":{},\"user_arena_action\":{}}")); GameRetry.Reset(); }

    static void Setup()
    {
        // There is one arena rank needing 100 points, one medal trade with id 3, and world 101
        // containing dungeon 1011.
        GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_arena_battle_rank\":[{\"rank\":1,\"need_point\":100}],"
            + "\"master_arena_trade_medal\":[{\"id\":3,\"good_type\":1}],\"master_world\":[{\"id\":101}],\"master_dungeon\":[{\"id\":1011,\"master_world_id\":101}]}"));
        // The user sits in dungeon 1011 with party 1 and holds 3 BP at arena rank 1 with 100
        // points. The select values below are set as the world and arena screens leave them.
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0,\"level\":1,\"first_arena\":1},\"user_party\":[{\"number\":1}],"
            + "\"user_dungeon_action\":{\"master_dungeon_id\":1011,\"party_number\":1},\"user_arena_action\":{\"type\":0},"
            + "\"user_arena_battle_rank\":{\"rank\":1,\"now_point\":100,\"now_bp\":3,\"battle_lastdate\":\"2026/12/01 09:00:00\"}}"));
        GameValue.selectParty = 1;
        GameValue.selectDungeon = 1011;
        GameValue.selectHelper = -1;
        GameValue.selectRival = new JsonObject("{\"id\":31,\"type\":2,\"user_id\":77,\"user_arena_unit_list\":[]}");
        GameUnitModel.ResetHelper();
        // Reset makes each case start with no recorded status or arguments.
        GameRetry.Reset();
    }

    // The request of each job, as its screen starts it.
    static IEnumerator Entry(string entry)
    {
        switch (entry)
        {
            case "LoadMedal": return GameHarness.C<ArenaController>().LoadMedal();
            // This passes trade 3 with count 2. The retry passes GameRetry.trade and count
            // instead, so the two posts match only if the controller stored both.
            case "TradeExecute": return GameHarness.C<ArenaController>().TradeExecute(MasterArenaTradeMedalModel.Find(x => x.id == 3), 2);
            case "LoadRivals": return GameHarness.C<ArenaController>().LoadRivals();
            case "RankBattle": return GameHarness.C<ArenaController>().RankBattle();
            case "RankUpBattle": return GameHarness.C<ArenaController>().RankUpBattle();
            case "RankUpBattleInfo": return GameHarness.C<ArenaController>().RankUpBattleInfo();
            case "End": return GameHarness.C<DungeonController>().End();
            case "Helper": return GameHarness.C<WorldController>().Helper();
            // Any other name, including Execute, starts WorldController.Execute.
            default: return GameHarness.C<WorldController>().Execute();
        }
    }

    // What RetryWindowAction.ActionOK starts for the status.
    static IEnumerator RetryCall(GameRetry.RetryStatus status)
    {
        switch (status)
        {
            case GameRetry.RetryStatus.LoadMedal: return GameHarness.C<ArenaController>().LoadMedal();
            case GameRetry.RetryStatus.TradeExecute: return GameHarness.C<ArenaController>().TradeExecute(GameRetry.trade, GameRetry.count);
            case GameRetry.RetryStatus.LoadRivals: return GameHarness.C<ArenaController>().LoadRivals();
            case GameRetry.RetryStatus.RankBattle: return GameHarness.C<ArenaController>().RankBattle();
            case GameRetry.RetryStatus.RankUpBattle: return GameHarness.C<ArenaController>().RankUpBattle();
            // RankUpBattleConfirm maps to RankUpBattleInfo, so the status name differs from the
            // method it retries.
            case GameRetry.RetryStatus.RankUpBattleConfirm: return GameHarness.C<ArenaController>().RankUpBattleInfo();
            case GameRetry.RetryStatus.DungeonEnd: return GameHarness.C<DungeonController>().End();
            case GameRetry.RetryStatus.WorldHelper: return GameHarness.C<WorldController>().Helper();
            case GameRetry.RetryStatus.WorldExecute: return GameHarness.C<WorldController>().Execute();
            // A status with no mapped call returns null; every InlineData status has a case above.
            default: return null;
        }
    }

    // The first try gets a transport error, the retry a false status: both record the status,
    // and the retry posts the same fields again.
    [Theory]
    [InlineData("LoadMedal", "arena/get_arena_trade_medal_info", GameRetry.RetryStatus.LoadMedal)]
    [InlineData("TradeExecute", "arena/trade_medal", GameRetry.RetryStatus.TradeExecute)]
    [InlineData("LoadRivals", "battle/rivals", GameRetry.RetryStatus.LoadRivals)]
    [InlineData("RankBattle", "battle/arena_execute", GameRetry.RetryStatus.RankBattle)]
    [InlineData("RankUpBattle", "battle/arena_execute", GameRetry.RetryStatus.RankUpBattle)]
    [InlineData("RankUpBattleInfo", "battle/rank_up_info", GameRetry.RetryStatus.RankUpBattleConfirm)]
    [InlineData("End", "dungeon/end", GameRetry.RetryStatus.DungeonEnd)]
    [InlineData("Helper", "battle/helpers", GameRetry.RetryStatus.WorldHelper)]
    [InlineData("Execute", "dungeon/begin", GameRetry.RetryStatus.WorldExecute)]
    public void AFailedRequestIsRecordedAndTheRetryPostsItAgain(string entry, string scene, GameRetry.RetryStatus status)
    {
        using (var game = new GameHarness())
        {
            Setup();

            // No reply is registered, so this first post fails as a transport error.
            game.Run(Entry(entry));

            Assert.Equal(new[] { scene }, game.Scenes);
            Assert.Equal(status, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);

            game.Reply(scene, "{\"status\":false}");
            // RetryCall is called before Reset so TradeExecute receives the stored trade and
            // count. Reset then clears the status, so the check below shows the false status
            // recorded it again.
            IEnumerator retry = RetryCall(GameRetry.retryStatus);
            GameRetry.Reset();
            game.Run(retry);

            var posts = game.Server.Requests.Where(r => r.Scene == scene).ToArray();
            Assert.Equal(2, posts.Length);
            // Equal field sets show the retry resent the first request unchanged.
            Assert.Equal(posts[0].Fields, posts[1].Fields);
            Assert.Equal(status, GameRetry.retryStatus);
        }
    }
}
