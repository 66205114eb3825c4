/*
 * Drives TutorialController through naming, step advance and the end of the tutorial. Start leaves
 * the login state as a passed version check without maintenance, a user at tutorial step 1 with
 * nothing under way, and the chosen name in GameValue.tempString, which rename posts. After a step
 * advances, the controller routes on the new step. The log naming the HomeController or
 * UserController routine it entered shows where it went.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // The state a login leaves before the tutorial: version passed, no maintenance, step 1.
    static GameHarness Start()
    {
        var game = new GameHarness();
        GameLogin.versionStatus = 1;
        GameLogin.isMaintenace = false;
        // The quest, dungeon and arena actions are all empty, so routing finds nothing under way
        // to resume.
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"name\":\"\",\"tutorial\":1},\"user_quest_action\":{\"master_quest_id\":0},\"user_dungeon_action\":{\"master_dungeon_id\":0},\"user_arena_action\":{\"type\":0}}"));
        // The name holds a space and an ampersand, so the posted form value must be URL-escaped.
        GameValue.tempString = "勇者 A&B";
        return game;
    }

    [Fact]
    public void TheNameScreenAndItsConfirmStopAtTheirPrefabs()
    {
        using (var game = Start())
        {
            game.Run(GameHarness.C<TutorialController>().Name());
            game.Run(GameHarness.C<TutorialController>().NameConfirm());

            Assert.Empty(game.Scenes);
            Assert.Contains("'UI/Tutorial/Name'", game.Log);
            Assert.Contains("TutorialNameConfirmAction.Create", game.Log);
        }
    }

    [Fact]
    public void RenameSavesTheNameRecordsTheStepAndRoutesToTheNextStep()
    {
        using (var game = Start())
        {
            game.Reply("user/rename", "{\"status\":true,\"user_status\":{\"name\":\"勇者 A&B\",\"tutorial\":1}}");
            // The rename reply keeps step 1; only tutorial/next raises it to 2, and that new step
            // is what gets routed.
            game.Reply("tutorial/next", "{\"status\":true,\"maintenance\":false,\"user_status\":{\"name\":\"勇者 A&B\",\"tutorial\":2}}");

            game.Run(GameHarness.C<TutorialController>().ExecuteRename());

            Assert.Equal(new[] { "user/rename", "tutorial/next" }, game.Scenes);
            Assert.Equal(WWW.EscapeURL("勇者 A&B"), game.Posted("user/rename").Fields["name"]);
            // The display name is the stored name with a suffix appended.
            Assert.Equal("勇者 A&B団", UserModel.myUser.displayName);
            Assert.Equal(2, UserModel.myUser.tutorialPoint);
            // Step 2 is the home screen with the guide.
            Assert.Contains("HomeController+<MainFromTutorial>", game.Log);
        }
    }

    [Fact]
    public void ARefusedNameWarnsAndDoesNotAdvance()
    {
        using (var game = Start())
        {
            game.Reply("user/rename", "{\"status\":false}");

            game.Run(GameHarness.C<TutorialController>().ExecuteRename());

            Assert.Equal(new[] { "user/rename" }, game.Scenes);
            // The step stays at Start's 1, and tutorial/next is never posted.
            Assert.Equal(1, UserModel.myUser.tutorialPoint);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void NextDuringMaintenanceKeepsTheStepAndShowsTheMaintenanceWindow()
    {
        using (var game = Start())
        {
            // The reply asks for step 3 but flags maintenance, so the step stays at 1 and Route is
            // never entered.
            game.Reply("tutorial/next", "{\"status\":true,\"maintenance\":true,\"user_status\":{\"tutorial\":3}}");

            game.Run(GameHarness.C<TutorialController>().Next());

            Assert.Equal(1, UserModel.myUser.tutorialPoint);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("UserController+<Route>", game.Log);
        }
    }

    [Fact]
    public void NextWithoutAnAnswerGoesBackToTheTitle()
    {
        using (var game = Start())
        {
            // With no reply, Next goes back to the title and does not route.
            game.Run(GameHarness.C<TutorialController>().Next());

            Assert.Equal(new[] { "tutorial/next" }, game.Scenes);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
            Assert.DoesNotContain("UserController+<Route>", game.Log);
        }
    }

    [Fact]
    public void EndFinishesTheTutorialAndEntersHomeFromTheTitlePath()
    {
        using (var game = Start())
        {
            // Step 0 in the reply marks the tutorial finished.
            game.Reply("tutorial/end", "{\"status\":true,\"user_status\":{\"tutorial\":0}}");

            game.Run(GameHarness.C<TutorialController>().End());

            Assert.Equal(new[] { "tutorial/end" }, game.Scenes);
            Assert.Equal(0, UserModel.myUser.tutorialPoint);
            // Home from the title first stops the BGM: the scene's SoundManager is not here.
            Assert.Contains("SoundManager Instance Error", game.Log);
            Assert.Contains("HomeController+<MainFromTitle>", game.Log);
        }
    }
}
