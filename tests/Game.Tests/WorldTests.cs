/*
 * Runs the WorldController and CrossQuestController coroutines through GameHarness against canned
 * server replies. Each test then checks three things: which endpoints were requested and with what
 * fields, what the static models hold afterwards, and which screen actions were logged. Tests seed
 * global state through GameValue, mostly via User, before running anything. That state is static,
 * which is why Dispose resets the dungeon and arena user data and GameRetry after every test.
 * Reply and ReplyEncrypted register the answer for an endpoint, game.Scenes lists the endpoints
 * requested, and game.Log lists the actions created.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Worlds, quests, helpers and the cross quest transfer (WorldController, CrossQuestController).
public class WorldTests : System.IDisposable
{
    // The models outlive the test: leave the user out of the dungeon and the arena battles.
    public void Dispose() { GameValue.SetDataForUser(new JsonObject("{\"user_dungeon_action\":{},\"user_arena_action\":{}}")); GameRetry.Reset(); }

    /// <summary>
    /// Minimal master data whose ids line up: dungeon 1011 belongs to world 101, and unit 1 points
    /// at job 1, matching the helper that the Execute test gives master_unit_id 1 and job ids 1.
    /// </summary>
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_world\":[{\"id\":101}],\"master_dungeon\":[{\"id\":1011,\"master_world_id\":101}],"
        + "\"master_unit\":[{\"id\":1,\"master_job_id\":1}],\"master_job\":[{\"id\":1}],\"master_job_image\":[{\"id\":1,\"master_job_id\":1}],\"master_job_chara\":[{\"id\":1}]}";

    /// <summary>
    /// Loads Master, then a user at the given tutorial step with one party numbered party. Dungeon
    /// id 0 and arena type 0 keep the user out of both. free_stone 10 is the baseline the cross
    /// quest tests expect to survive a refused or maintenance reply.
    /// </summary>
    static void User(int tutorial, int party = 1)
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":" + tutorial + ",\"level\":1,\"free_stone\":10},\"user_party\":[{\"number\":" + party + "}],\"user_dungeon_action\":{\"master_dungeon_id\":0},\"user_item\":[],\"user_arena_action\":{\"type\":0}}"));
    }

    // The screens that post nothing, entered as the buttons and back buttons join them.
    [Theory]
    [InlineData("NormalWorld", "WorldListAction.Create")]
    [InlineData("EventWorld", "WorldEventListAction.Create")]
    [InlineData("Dungeon", "DungeonListAction.Create")]
    [InlineData("DungeonConfirm", "DungeonConfirmAction.Create")]
    [InlineData("WarningNonParty", "WarningAction.Create")]
    public void AScreenOfTheWorldOpensWithoutARequest(string method, string screen)
    {
        using (var game = new GameHarness())
        {
            User(0);
            var controller = GameHarness.C<WorldController>();

            // Finds the screen method by name with reflection, so each InlineData row must name a
            // public parameterless method returning an IEnumerator; a misspelt name makes
            // GetMethod return null and Invoke throw.
            game.Run((System.Collections.IEnumerator)typeof(WorldController).GetMethod(method).Invoke(controller, null));

            // No endpoint is requested, so these screens are built from local state alone.
            Assert.Empty(game.Scenes);
            Assert.Contains(screen, game.Log);
        }
    }

    // The world list shows the normal worlds that are open; a world opened by another world
    // waits for that world's clear quest.
    [Fact]
    public void AWorldOpenedByAnotherWorldOpensOnceThatWorldsClearQuestIsCleared()
    {
        // Only master data is set here: world 101 is cleared by quest 10122, and world 102 names
        // world 101 as its condition_id.
        GameValue.SetDataForMaster(new JsonObject("{\"master_world\":[{\"id\":101,\"type\":1,\"clear_id\":10122,\"condition_type\":8},"
            + "{\"id\":102,\"type\":1,\"condition_type\":3,\"condition_id\":101}]}"));
        // Replaces the user data with one quest record for 10122 carrying the given clear flag,
        // then returns the ids GetOpens reports in its own order.
        System.Func<int, int[]> opensWith = clear =>
        {
            GameValue.SetDataForUser(new JsonObject("{\"user_quest\":[{\"master_quest_id\":10122,\"clear\":" + clear + "}]}"));
            return MasterWorldModel.GetOpens().Select(x => x.id).ToArray();
        };

        Assert.Equal(new[] { 101 }, opensWith(0));
        Assert.False(MasterWorldModel.Find(x => x.id == 101).isClear);
        // With clear 1, world 102 appears ahead of 101, so the expected order comes from GetOpens
        // rather than from the master order.
        Assert.Equal(new[] { 102, 101 }, opensWith(1));
        Assert.True(MasterWorldModel.Find(x => x.id == 101).isClear);
    }

    [Fact]
    public void HelperAsksTheServerForTheHelpersAndListsThem()
    {
        using (var game = new GameHarness())
        {
            User(0);
            // Empties the helper cache so that Helper has to ask the server.
            GameUnitModel.ResetHelper();
            // Two helpers, the second with nothing but an id; both must come back, in reply order.
            game.Reply("battle/helpers", "{\"status\":true,\"user_unit_temp\":[{\"id\":5,\"name\":\"Ann\",\"lv\":3},{\"id\":6}]}");

            game.Run(GameHarness.C<WorldController>().Helper());

            Assert.Equal(new[] { "battle/helpers" }, game.Scenes);
            // The request must carry game_key even though the test never sets one.
            Assert.True(game.Posted("battle/helpers").Fields.ContainsKey("game_key"));
            Assert.Equal(new[] { 5, 6 }, GameUnitModel.GetHelpers().Select(x => x.id).ToArray());
            Assert.Equal("Ann", GameUnitModel.GetHelpers()[0].name);
            Assert.Contains("HelperListAction.Create", game.Log);
        }
    }

    [Fact]
    public void HelperKeepsTheHelpersItHasWithoutAsking()
    {
        using (var game = new GameHarness())
        {
            User(0);
            // A non-empty cache makes Helper list what it has; no reply is registered, and Scenes
            // stays empty.
            GameUnitModel.SetHelper(new JsonObject("[{\"id\":8}]").GetObject());

            game.Run(GameHarness.C<WorldController>().Helper());

            Assert.Empty(game.Scenes);
            Assert.Equal(8, GameUnitModel.GetHelpers()[0].id);
            Assert.Contains("HelperListAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheTutorialsHelperStepListsTheFixedHelperWithoutAsking()
    {
        using (var game = new GameHarness())
        {
            // At tutorial step 5 one fixed helper at level 10 is listed, even with an empty cache
            // and no reply registered.
            User(5);
            GameUnitModel.ResetHelper();

            game.Run(GameHarness.C<WorldController>().Helper());

            Assert.Empty(game.Scenes);
            var anna = GameUnitModel.GetHelpers().Single();
            Assert.Equal("アンナ", anna.name);
            Assert.Equal(10, anna.lv);
            Assert.Contains("HelperListAction.Create", game.Log);
        }
    }

    [Fact]
    public void HelperDuringMaintenanceShowsTheMaintenanceWindowAndListsNothing()
    {
        using (var game = new GameHarness())
        {
            User(0);
            GameUnitModel.ResetHelper();
            // The maintenance flag takes priority over user_unit_temp, so the cache stays empty
            // despite the helper in the reply.
            game.Reply("battle/helpers", "{\"status\":true,\"maintenance\":true,\"user_unit_temp\":[{\"id\":5}]}");

            game.Run(GameHarness.C<WorldController>().Helper());

            Assert.Empty(GameUnitModel.GetHelpers());
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("HelperListAction", game.Log);
        }
    }

    [Fact]
    public void ExecuteBeginsTheDungeonWithTheChosenHelperAndPartyAndOpensTheLobby()
    {
        using (var game = new GameHarness())
        {
            // Party 2 appears both in the user data and in selectParty. selectHelper 1 indexes the
            // second cached helper, so its id 9, not the index, is posted.
            User(0, 2);
            GameValue.selectDungeon = 1011;
            GameValue.selectParty = 2;
            GameUnitModel.SetHelper(new JsonObject("[{\"id\":5},{\"id\":9,\"master_unit_id\":1,\"now_job_id\":1,\"base_job_id\":1}]").GetObject());
            GameValue.selectHelper = 1;
            game.Reply("dungeon/begin", "{\"status\":true,\"user_dungeon_action\":{\"master_dungeon_id\":1011,\"party_number\":2}}");

            game.Run(GameHarness.C<WorldController>().Execute());

            // Posted fields are strings, so ids are compared as "1011", "9" and "2".
            var fields = game.Posted("dungeon/begin").Fields;
            Assert.Equal("1011", fields["master_dungeon_id"]);
            Assert.Equal("9", fields["user_unit_temp_id"]);
            Assert.Equal("2", fields["party_number"]);
            Assert.True(UserModel.myUser.isDungeon);
            // The lobby sets up the dungeon's battle (which drops the helper choice) and builds its screen.
            Assert.Equal(-1, GameValue.selectHelper);
            Assert.Contains("DungeonLobbyAction.Create", game.Log);
        }
    }

    [Fact]
    public void ExecuteWithoutAHelperSendsMinusOne()
    {
        using (var game = new GameHarness())
        {
            User(0);
            GameUnitModel.ResetHelper();
            GameValue.selectHelper = -1;
            // A reply with only status is enough, since only the posted helper field is checked.
            game.Reply("dungeon/begin", "{\"status\":true}");

            game.Run(GameHarness.C<WorldController>().Execute());

            Assert.Equal("-1", game.Posted("dungeon/begin").Fields["user_unit_temp_id"]);
        }
    }

    [Fact]
    public void TheTutorialsDungeonStepTakesTheFixedHelper()
    {
        using (var game = new GameHarness())
        {
            // At tutorial step 6 the helper id "1" is posted although selectHelper is -1 and the
            // cache is empty.
            User(6);
            GameUnitModel.ResetHelper();
            GameValue.selectHelper = -1;
            game.Reply("dungeon/begin", "{\"status\":true,\"user_dungeon_action\":{\"master_dungeon_id\":1011,\"party_number\":1}}");

            game.Run(GameHarness.C<WorldController>().Execute());

            Assert.Equal("1", game.Posted("dungeon/begin").Fields["user_unit_temp_id"]);
            // The lobby builds the fixed helper into the dungeon's party from the fields it gives.
            Assert.Contains("DungeonLobbyAction.Create", game.Log);
        }
    }

    [Fact]
    public void ExecuteDuringMaintenanceKeepsTheUserDataAndStaysOutOfTheDungeon()
    {
        using (var game = new GameHarness())
        {
            User(0);
            GameValue.selectHelper = -1;
            // The reply carries a dungeon action, but under maintenance it is not applied, so
            // isDungeon stays false.
            game.Reply("dungeon/begin", "{\"status\":true,\"maintenance\":true,\"user_dungeon_action\":{\"master_dungeon_id\":1011}}");

            game.Run(GameHarness.C<WorldController>().Execute());

            Assert.False(UserModel.myUser.isDungeon);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("DungeonLobbyAction", game.Log);
        }
    }

    [Fact]
    public void CrossQuestInfoOpensTheTransferWindow()
    {
        using (var game = new GameHarness())
        {
            // Info is run without User setting any data, and the window opens without a request.
            game.Run(GameHarness.C<CrossQuestController>().Info());

            Assert.Empty(game.Scenes);
            Assert.Contains("ConvertCqInfoAction.Create", game.Log);
        }
    }

    [Fact]
    public void CrossQuestPostsTheIdsAndAppliesTheEncryptedReply()
    {
        using (var game = new GameHarness())
        {
            User(0);
            // The reply is registered encrypted, so Execute has to decode it before applying it.
            // Its free_stone of 60 replaces the 10 from User and shows up as gameFreeCoin.
            game.ReplyEncrypted("convert/cross_quest_convert", "{\"status\":true,\"add_stone\":50,\"user_status\":{\"tutorial\":0,\"free_stone\":60}}");

            game.Run(GameHarness.C<CrossQuestController>().Execute("cq id", "p&ss"));

            var fields = game.Posted("convert/cross_quest_convert").Fields;
            // Both values are posted URL-escaped, so the space and the ampersand must arrive
            // exactly as EscapeURL produces them.
            Assert.Equal(WWW.EscapeURL("cq id"), fields["game_id"]);
            Assert.Equal(WWW.EscapeURL("p&ss"), fields["password"]);
            Assert.Equal(60, UserModel.myUser.gameFreeCoin);
            Assert.Contains("WarningAction.Create", game.Log);
        }
    }

    [Fact]
    public void ARefusedCrossQuestTransferWarnsAndKeepsTheUserData()
    {
        using (var game = new GameHarness())
        {
            User(0);
            // With status false, the user_status in the reply is not applied: gameFreeCoin stays
            // at 10 and a warning is shown.
            game.ReplyEncrypted("convert/cross_quest_convert", "{\"status\":false,\"error_code\":1,\"user_status\":{\"tutorial\":0,\"free_stone\":60}}");

            game.Run(GameHarness.C<CrossQuestController>().Execute("cq", "pw"));

            Assert.Equal(10, UserModel.myUser.gameFreeCoin);
            Assert.Contains("WarningAction.Create", game.Log);
        }
    }

    [Fact]
    public void CrossQuestDuringMaintenanceShowsTheMaintenanceWindow()
    {
        using (var game = new GameHarness())
        {
            User(0);
            // Status is true here, yet the maintenance flag still keeps free_stone 60 from being
            // applied.
            game.ReplyEncrypted("convert/cross_quest_convert", "{\"status\":true,\"maintenance\":true,\"user_status\":{\"tutorial\":0,\"free_stone\":60}}");

            game.Run(GameHarness.C<CrossQuestController>().Execute("cq", "pw"));

            Assert.Equal(10, UserModel.myUser.gameFreeCoin);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
        }
    }
}
