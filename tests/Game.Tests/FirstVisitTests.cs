/*
 * Runs the First coroutine of four controllers against a user whose four first-visit flags are 0
 * and checks the tutorial/first_access request, the flags and the guide window. First and IsFirst
 * map a type name to its controller and to the user's flag, with "extend" taking the default
 * branch of both, to the skill controller and isFirstForExtend. A success clears the flag and
 * opens the guide; a false status or maintenance leaves the screen counted as unseen and opens no
 * guide.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The first visit of the crystal, compose, evolution and skill screens: each Base starts First when
// the user status says the screen was never seen (Base itself stops at its fade's prefab first).
public class FirstVisitTests
{
    static IEnumerator First(string type)
    {
        switch (type)
        {
            case "crystal": return GameHarness.C<CrystalController>().First();
            case "compose": return GameHarness.C<ComposeController>().First();
            case "evolution": return GameHarness.C<EvolutionController>().First();
            default: return GameHarness.C<SkillController>().First();
        }
    }

    static bool IsFirst(string type)
    {
        var user = UserModel.myUser;
        switch (type)
        {
            case "crystal": return user.isFirstForCrystal;
            case "compose": return user.isFirstForCompose;
            case "evolution": return user.isFirstForEvolution;
            default: return user.isFirstForExtend;
        }
    }

    static void NeverSeen()
    {
        UserModel.myUser.gameKey = "key-1";
        // Flag value 0 makes each isFirstFor property true, as the Assert.True in the first test
        // checks.
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"first_compose\":0,\"first_evolution\":0,\"first_crystal\":0,\"first_extend\":0}}"));
    }

    [Theory]
    [InlineData("crystal", "first_crystal")]
    [InlineData("compose", "first_compose")]
    [InlineData("evolution", "first_evolution")]
    [InlineData("extend", "first_extend")]
    public void TheFirstVisitIsRecordedAndOpensTheGuide(string type, string flag)
    {
        using (var game = new GameHarness())
        {
            NeverSeen();
            Assert.True(IsFirst(type));
            game.Reply("tutorial/first_access", "{\"status\":true,\"user_status\":{\"" + flag + "\":1}}");

            game.Run(First(type));

            Assert.Equal(new[] { "tutorial/first_access" }, game.Scenes);
            // The type name is posted as is in the type field.
            Assert.Equal(type, game.Posted("tutorial/first_access").Fields["type"]);
            Assert.Equal("key-1", game.Posted("tutorial/first_access").Fields["game_key"]);
            Assert.False(IsFirst(type));
            Assert.Contains("TutorialFirstAccessAction.Create", game.Log);
        }
    }

    [Theory]
    [InlineData("crystal")]
    [InlineData("compose")]
    [InlineData("evolution")]
    [InlineData("extend")]
    public void AFailedFirstVisitSkipsTheGuideWithoutARetry(string type)
    {
        using (var game = new GameHarness())
        {
            NeverSeen();
            // Clears a stored retry so the None check below only passes if the failure stored
            // none.
            GameRetry.Reset();
            game.Reply("tutorial/first_access", "{\"status\":false}");

            game.Run(First(type));

            Assert.True(IsFirst(type));
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
            Assert.DoesNotContain("TutorialFirstAccessAction", game.Log);
            // A false status here neither retries nor warns, unlike the equip and evolution
            // requests.
            Assert.DoesNotContain("UI/Window/Warning", game.Log);
        }
    }

    [Theory]
    [InlineData("crystal")]
    [InlineData("compose")]
    [InlineData("evolution")]
    [InlineData("extend")]
    public void MaintenanceStopsTheFirstVisit(string type)
    {
        using (var game = new GameHarness())
        {
            NeverSeen();
            // Every flag is set to 1 in the reply so that, whichever type runs, the unchanged flag
            // shows maintenance kept the reply from being applied.
            game.Reply("tutorial/first_access", "{\"status\":true,\"maintenance\":true,\"user_status\":{\"first_crystal\":1,\"first_compose\":1,\"first_evolution\":1,\"first_extend\":1}}");

            game.Run(First(type));

            Assert.True(IsFirst(type));
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("TutorialFirstAccessAction", game.Log);
        }
    }
}
