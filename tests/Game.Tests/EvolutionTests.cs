/*
 * Checks EvolutionController's evolve request and screens for unit 40 (master unit 7, level 50).
 * Select() loads the data, clears GameRetry and puts the unit id and the kept skill ids in
 * GameValue, which Execute reads on every call; that is why the retry test calls Execute again
 * with no arguments. A success rewrites the unit's master id to 8, a false status or transport
 * error records an EvolutionExecute retry and opens the retry window, and maintenance leaves the
 * unit as it was. The last test checks isEvolution alone against the level cap and the recipe's
 * item count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EvolutionTests
{
    // Unit 40 (master unit 7) evolves by recipe 70 into master unit 8.
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_unit_evolution\":[{\"id\":69,\"master_unit_id\":6,\"evolution_unit_id\":7},{\"id\":70,\"master_unit_id\":7,\"evolution_unit_id\":8}]}";
    const string User = "{\"user_unit\":[{\"id\":40,\"master_unit_id\":7,\"lv\":50}]}";
    const string Evolved = "{\"status\":true,\"user_unit\":[{\"id\":40,\"master_unit_id\":8,\"lv\":1}]}";

    static void Select()
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        GameValue.SetDataForUser(new JsonObject(User));
        UserModel.myUser.gameKey = "key-1";
        GameRetry.Reset();
        // As EvolutionBaseAction and EvolutionExtendAction leave them: the unit and the skills it keeps.
        GameValue.selectUserUnitId = 40;
        // The kept skill ids are posted in list order as master_skill_id_0, master_skill_id_1 and
        // so on.
        GameValue.selectList = new List<int> { 100, 101 };
    }

    [Fact]
    public void ExecuteSendsTheUnitItsRecipeAndTheKeptSkills()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("evolution/execute", Evolved);

            // As WarningAction.ActionEvolution calls it.
            game.Run(GameHarness.C<EvolutionController>().Execute());

            var posted = game.Posted("evolution/execute").Fields;
            Assert.Equal("key-1", posted["game_key"]);
            Assert.Equal("40", posted["user_unit_id"]);
            // Recipe 70 is chosen because its master_unit_id matches the unit's 7; recipe 69,
            // listed first, evolves into 7 instead.
            Assert.Equal("70", posted["master_unit_evolution_id"]);
            Assert.Equal("100", posted["master_skill_id_0"]);
            Assert.Equal("101", posted["master_skill_id_1"]);
            // The reply's user_unit row replaced unit 40's master id.
            Assert.Equal(8, UserUnitModel.GetSelect().masterUnitId);
            Assert.Contains("at EvolutionExecuteAction.Create", game.Log);
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
        }
    }

    [Fact]
    public void AFailedExecuteRecordsTheRetryAndTheRetryResendsTheSelection()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("evolution/execute", "{\"status\":false}");

            game.Run(GameHarness.C<EvolutionController>().Execute());

            Assert.Equal(GameRetry.RetryStatus.EvolutionExecute, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);
            // The false reply left the unit at master unit 7.
            Assert.Equal(7, UserUnitModel.GetSelect().masterUnitId);

            // RetryWindowAction.ActionOK's call for EvolutionExecute.
            game.Reply("evolution/execute", Evolved);
            // The retry needs no stored arguments: the selection is still in GameValue.
            game.Run(GameHarness.C<EvolutionController>().Execute());

            Assert.Equal(2, game.Scenes.Count(s => s == "evolution/execute"));
            Assert.Equal("70", game.Posted("evolution/execute").Fields["master_unit_evolution_id"]);
            Assert.Equal("101", game.Posted("evolution/execute").Fields["master_skill_id_1"]);
            Assert.Equal(8, UserUnitModel.GetSelect().masterUnitId);
        }
    }

    [Fact]
    public void ATransportErrorRecordsTheRetry()
    {
        using (var game = new GameHarness())
        {
            Select();

            game.Run(GameHarness.C<EvolutionController>().Execute());

            Assert.Equal(GameRetry.RetryStatus.EvolutionExecute, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void MaintenanceKeepsTheUnit()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("evolution/execute", "{\"status\":true,\"maintenance\":true,\"user_unit\":[{\"id\":40,\"master_unit_id\":8}]}");

            game.Run(GameHarness.C<EvolutionController>().Execute());

            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            // The maintenance reply would make the unit 8; it stays 7.
            Assert.Equal(7, UserUnitModel.GetSelect().masterUnitId);
        }
    }

    [Fact]
    public void TheScreensStopAtTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            Select();

            game.Run(GameHarness.C<EvolutionController>().Base());
            Assert.Contains("at EvolutionBaseAction.Create", game.Log);
            game.Run(GameHarness.C<EvolutionController>().Info());
            Assert.Contains("at EvolutionInfoAction.Create", game.Log);
            game.Run(GameHarness.C<EvolutionController>().ExtendInfo());
            // ExtendInfo stops at a fade's prefab instead of a screen of its own.
            Assert.Contains("at FadeAction.Create", game.Log);
            game.Run(GameHarness.C<EvolutionController>().ConfirmExtend());
            Assert.Contains("at WarningAction.CreateForEvolExtendConfirm", game.Log);
            // None of the four screens posts a request.
            Assert.Empty(game.Scenes);
        }
    }

    [Fact]
    public void EvolvingNeedsTheMaxNormalLevelAndTheRecipesItems()
    {
        using (var game = new GameHarness())
        {
            // Rare 3: the normal level cap is 50. The recipe takes two stones (item 3).
            GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3}],\"master_unit\":[{\"id\":7,\"master_job_id\":2}],\"master_unit_evolution\":[{\"id\":70,\"master_unit_id\":7,\"evolution_unit_id\":8,\"item_id_1\":3,\"item_count_1\":2}]}"));
            GameValue.SetDataForUser(new JsonObject("{\"user_job\":[{\"id\":50,\"master_job_id\":2}],\"user_unit\":[{\"id\":40,\"master_unit_id\":7,\"lv\":50,\"base_user_job_id\":50},{\"id\":41,\"master_unit_id\":7,\"lv\":49,\"base_user_job_id\":50}],\"user_item\":[{\"id\":31,\"master_item_id\":3,\"count\":1}]}"));
            var unit = UserUnitModel.Find(x => x.id == 40);

            // Unit 40 is at the cap but holds one of the two stones the recipe takes.
            Assert.False(unit.isEvolution);
            // Sets only user_item; user_unit stays loaded, as the lookup of unit 41 below shows.
            // Two rows of one stone each make the two the recipe needs.
            GameValue.SetDataForUser(new JsonObject("{\"user_item\":[{\"id\":31,\"master_item_id\":3,\"count\":1},{\"id\":32,\"master_item_id\":3,\"count\":1}]}"));
            Assert.True(unit.isEvolution);
            // Unit 41 has both stones too but, at level 49, is under the cap.
            Assert.False(UserUnitModel.Find(x => x.id == 41).isEvolution);
        }
    }
}
