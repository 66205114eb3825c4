/*
 * Tests ComposeController, which merges material units into a base unit. Execute reads the base
 * from GameValue.selectUserUnitId and the materials from GameValue.selectList, then posts them. On
 * success it keeps the pre-merge base in GameValue.tempUnit, takes the new base from the reply,
 * removes the materials and clears the selection. A missing reply or a false status records
 * ComposeExecute in GameRetry and leaves the units and the selection alone, so the retry window
 * can call Execute again unchanged. The last test checks isFusionMaterial, which decides which
 * units may be picked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComposeTests
{
    // Base unit 40 (master unit 7) and the materials 41 and 42 (master units 8 and 9).
    const string User = "{\"user_unit\":[{\"id\":40,\"master_unit_id\":7,\"lv\":1},{\"id\":41,\"master_unit_id\":8,\"lv\":1},{\"id\":42,\"master_unit_id\":9,\"lv\":1}]}";
    /// <summary>
    /// The reply returns only unit 40, now at level 6; materials 41 and 42 are not in it.
    /// </summary>
    const string Composed = "{\"status\":true,\"user_unit\":[{\"id\":40,\"master_unit_id\":7,\"lv\":6}]}";

    /// <summary>
    /// Loads the three units, sets the game key and clears the retry status before making the
    /// selection.
    /// </summary>
    static void Select()
    {
        GameValue.SetDataForUser(new JsonObject(User));
        UserModel.myUser.gameKey = "key-1";
        GameRetry.Reset();
        // As ComposeBaseListAction and ComposeMaterialListAction leave them.
        GameValue.selectUserUnitId = 40;
        GameValue.selectList = new List<int> { 41, 42 };
    }

    [Fact]
    public void ExecuteSendsTheBaseAndTheMaterialsAndKeepsTheUnitAsItWas()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("compose_unit/execute", Composed);

            // As ComposeConfirmAction.ActionOK calls it.
            game.Run(GameHarness.C<ComposeController>().Execute());

            // Materials are numbered from material_id_1 in selectList order, one field per entry,
            // so two materials give no material_id_3.
            var posted = game.Posted("compose_unit/execute").Fields;
            Assert.Equal("key-1", posted["game_key"]);
            Assert.Equal("40", posted["user_unit_id"]);
            Assert.Equal("41", posted["material_id_1"]);
            Assert.Equal("42", posted["material_id_2"]);
            Assert.False(posted.ContainsKey("material_id_3"));
            // tempUnit keeps the base as it was before the merge (level 1), while the model now
            // holds level 6 from the reply.
            Assert.Equal(1, GameValue.tempUnit.lv);
            Assert.Equal(6, UserUnitModel.GetSelect().lv);
            Assert.Null(UserUnitModel.Find(x => x.id == 41));
            Assert.Empty(GameValue.selectList);
            Assert.Contains("at ComposeExecuteAction.Create", game.Log);
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
        }
    }

    [Fact]
    public void AFailedExecuteRecordsTheRetryAndTheRetryResendsTheSelection()
    {
        using (var game = new GameHarness())
        {
            Select();

            // No reply is registered, so the post fails. Nothing is removed, and the selection
            // stays for the retry.
            game.Run(GameHarness.C<ComposeController>().Execute());

            Assert.Equal(GameRetry.RetryStatus.ComposeExecute, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);
            Assert.Equal(new[] { 41, 42 }, GameValue.selectList);
            Assert.NotNull(UserUnitModel.Find(x => x.id == 41));

            // RetryWindowAction.ActionOK's call for ComposeExecute.
            game.Reply("compose_unit/execute", Composed);
            game.Run(GameHarness.C<ComposeController>().Execute());

            // Both attempts are posted, and the resend still carries both materials.
            Assert.Equal(2, game.Scenes.Count(s => s == "compose_unit/execute"));
            Assert.Equal("42", game.Posted("compose_unit/execute").Fields["material_id_2"]);
            Assert.Equal(6, UserUnitModel.GetSelect().lv);
        }
    }

    [Fact]
    public void AFalseStatusRecordsTheRetry()
    {
        using (var game = new GameHarness())
        {
            Select();
            // The reply arrives with status false, which counts as a failure just like a missing
            // reply.
            game.Reply("compose_unit/execute", "{\"status\":false,\"user_unit\":[]}");

            game.Run(GameHarness.C<ComposeController>().Execute());

            Assert.Equal(GameRetry.RetryStatus.ComposeExecute, GameRetry.retryStatus);
            Assert.NotNull(UserUnitModel.Find(x => x.id == 41));
        }
    }

    [Fact]
    public void MaintenanceKeepsTheUnitsAndTheSelection()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("compose_unit/execute", "{\"status\":true,\"maintenance\":true,\"user_unit\":[]}");

            // Under maintenance the materials are not removed and the selection is not cleared.
            game.Run(GameHarness.C<ComposeController>().Execute());

            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.NotNull(UserUnitModel.Find(x => x.id == 41));
            Assert.Equal(2, GameValue.selectList.Count);
        }
    }

    [Fact]
    public void TheScreensStopAtTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            Select();

            // Each screen call only creates its action from a prefab and posts nothing.
            game.Run(GameHarness.C<ComposeController>().Base());
            Assert.Contains("at ComposeBaseListAction.Create", game.Log);
            game.Run(GameHarness.C<ComposeController>().Info());
            Assert.Contains("at ComposeInfoAction.Create", game.Log);
            game.Run(GameHarness.C<ComposeController>().Material());
            Assert.Contains("at ComposeMaterialListAction.Create", game.Log);
            game.Run(GameHarness.C<ComposeController>().Confirm());
            Assert.Contains("at ComposeConfirmAction.Create", game.Log);
            game.Run(GameHarness.C<ComposeController>().Result());
            Assert.Contains("at ComposeResultAction.Create", game.Log);
            Assert.Empty(game.Scenes);
        }
    }

    [Fact]
    public void AMaterialIsNeitherTheBaseNorAFavoriteAndTenAtMost()
    {
        using (var game = new GameHarness())
        {
            // The base 40 is below its level cap, so any other free unit gives it exp.
            GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3}]}"));
            // Unit 41 is free, unit 42 has favorite 1, unit 40 is the base and no unit is in a
            // party.
            GameValue.SetDataForUser(new JsonObject("{\"user_job\":[{\"id\":50,\"master_job_id\":2}],\"user_party\":[],\"user_unit\":[{\"id\":40,\"master_unit_id\":7,\"lv\":1,\"base_user_job_id\":50},{\"id\":41,\"master_unit_id\":8,\"base_user_job_id\":50},{\"id\":42,\"master_unit_id\":8,\"favorite\":1,\"base_user_job_id\":50}]}"));
            GameValue.selectUserUnitId = 40;
            GameValue.selectList = new List<int>();

            Assert.True(UserUnitModel.Find(x => x.id == 41).isFusionMaterial);
            Assert.False(UserUnitModel.Find(x => x.id == 42).isFusionMaterial);
            Assert.False(UserUnitModel.Find(x => x.id == 40).isFusionMaterial);
            // Ten ids fill the selection, so even the free unit 41 can't be added. The ids need
            // not belong to real units.
            GameValue.selectList = Enumerable.Range(100, 10).ToList();
            Assert.False(UserUnitModel.Find(x => x.id == 41).isFusionMaterial);
        }
    }
}
