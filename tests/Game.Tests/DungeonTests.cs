/*
 * Runs DungeonController's lobby, info, end-confirm, end and route coroutines against a user
 * placed in dungeon 1011 of world 101, and checks the screens they stop at, the requests they post
 * and the static state they leave. InDungeon loads the master and user data and clears the
 * GameWorld, GameValue and helper state that earlier tests may have set, so it runs before each
 * coroutine. End's outcome follows the reply: a clear goes to the result, a non-clear back to the
 * world's dungeon list, maintenance to its window with the user still inside.
 */
using UnityEngine;
using Xunit;

// The dungeon: lobby, info, end and the route back (DungeonController).
public class DungeonTests : System.IDisposable
{
    // The models outlive the test: leave the user out of the dungeon and the arena battles.
    public void Dispose() { GameValue.SetDataForUser(new JsonObject("{\"user_dungeon_action\":{},\"user_arena_action\":{}}")); GameRetry.Reset(); }

    /// <summary>
    /// Level 1 allows 10 items and 10 units; dungeon 1011 belongs to world 101, which End and Route
    /// read back.
    /// </summary>
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_level\":[{\"level\":1,\"item_count\":10,\"unit_count\":10}],"
        + "\"master_world\":[{\"id\":101}],\"master_dungeon\":[{\"id\":1011,\"master_world_id\":101}]}";

    // A user inside dungeon 1011, with `items` items against a limit of 10.
    static void InDungeon(int items = 0)
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        string list = string.Empty;
        // Joins one single-count row per id with commas: items 3 gives rows for ids 1, 2 and 3,
        // and items 0 leaves an empty user_item array.
        for (int i = 1; i <= items; i++) list += (i > 1 ? "," : string.Empty) + "{\"id\":" + i + ",\"count\":1}";
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0,\"level\":1},\"user_party\":[{\"number\":1}],\"user_item\":[" + list + "],"
            + "\"user_dungeon_action\":{\"master_dungeon_id\":1011,\"party_number\":1},\"user_arena_action\":{\"type\":0}}"));
        GameUnitModel.ResetHelper();
        GameWorld.isFirstClear = false;
        GameWorld.lastChallengeDungeon = null;
        GameValue.selectWorld = 0;
    }

    [Fact]
    public void LobbySetsUpTheDungeonsBattleAndOpensTheLobby()
    {
        using (var game = new GameHarness())
        {
            InDungeon();
            GameValue.selectHelper = 0;

            game.Run(GameHarness.C<DungeonController>().Lobby());

            Assert.Empty(game.Scenes);
            // Lobby moves the helper choice from 0 to -1.
            Assert.Equal(-1, GameValue.selectHelper);
            Assert.Contains("DungeonLobbyAction.Create", game.Log);
        }
    }

    [Fact]
    public void InfoAndEndConfirmOpenTheirWindows()
    {
        using (var game = new GameHarness())
        {
            InDungeon();

            game.Run(GameHarness.C<DungeonController>().Info(1011));
            game.Run(GameHarness.C<DungeonController>().EndConfirm());

            Assert.Empty(game.Scenes);
            Assert.Contains("DungeonInfoWindowAction.Create", game.Log);
            Assert.Contains("DungeonEndAction.Create", game.Log);
        }
    }

    [Fact]
    public void EndOfAClearedDungeonAppliesTheReplyAndGoesToTheResult()
    {
        using (var game = new GameHarness())
        {
            InDungeon();
            // The clear reply both takes the user out of the dungeon (master_dungeon_id 0) and
            // replaces the user's dungeon rows with row 4.
            game.Reply("dungeon/end", "{\"status\":true,\"clear_flag\":true,\"user_dungeon_action\":{\"master_dungeon_id\":0},"
                + "\"replace-user_dungeon\":[{\"id\":4,\"master_dungeon_id\":1011,\"status\":1}]}");

            game.Run(GameHarness.C<DungeonController>().End());

            Assert.Equal(new[] { "dungeon/end" }, game.Scenes);
            Assert.True(game.Posted("dungeon/end").Fields.ContainsKey("game_key"));
            Assert.Equal(1011, DungeonResultAction.masterDungeon.id);
            Assert.Equal(1011, GameWorld.lastChallengeDungeon.id);
            Assert.False(UserModel.myUser.isDungeon);
            Assert.NotNull(UserDungeonModel.Find(x => x.id == 4));
            // The result screen comes after the fade and the menu music, which the scene holds.
            Assert.Contains("SoundManager Instance Error", game.Log);
            Assert.DoesNotContain("DungeonListAction", game.Log);
        }
    }

    [Fact]
    public void EndOfADungeonNotClearedGoesBackToItsWorld()
    {
        using (var game = new GameHarness())
        {
            InDungeon();
            game.Reply("dungeon/end", "{\"status\":true,\"clear_flag\":false,\"user_dungeon_action\":{\"master_dungeon_id\":0}}");

            game.Run(GameHarness.C<DungeonController>().End());

            // A non-clear End selects the dungeon's world, 101, before opening the list.
            Assert.Equal(101, GameValue.selectWorld);
            Assert.Contains("DungeonListAction.Create", game.Log);
        }
    }

    [Fact]
    public void RouteGoesHomeWhenTheItemsReachTheLimit()
    {
        using (var game = new GameHarness())
        {
            // Ten items against the level's limit of ten sends Route home rather than back to the
            // dungeon list.
            InDungeon(10);
            // A login date of today keeps Route from starting a new login on its way home.
            GameLogin.lastLoginDate = XDate.NowDate;
            GameWorld.lastChallengeDungeon = MasterDungeonModel.Find(x => x.id == 1011);

            game.Run(GameHarness.C<DungeonController>().Route());

            Assert.Equal(0, GameValue.selectWorld);
            Assert.Contains("HomeMainAction.Create", game.Log);
            Assert.DoesNotContain("DungeonListAction", game.Log);
        }
    }

    [Fact]
    public void EndDuringMaintenanceKeepsTheUserInTheDungeon()
    {
        using (var game = new GameHarness())
        {
            InDungeon();
            // Even with a clear flag, the maintenance flag stops End before it takes the user out
            // or records the last challenged dungeon.
            game.Reply("dungeon/end", "{\"status\":true,\"maintenance\":true,\"clear_flag\":true,\"user_dungeon_action\":{\"master_dungeon_id\":0}}");

            game.Run(GameHarness.C<DungeonController>().End());

            Assert.True(UserModel.myUser.isDungeon);
            Assert.Null(GameWorld.lastChallengeDungeon);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
        }
    }
}
