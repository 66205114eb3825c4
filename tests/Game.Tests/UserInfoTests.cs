/*
 * Covers UserController: the info window, renaming, the battle end call, and Route, which decides
 * where a logged-in user goes. Start sets a passed login, a user named Old outside the tutorial
 * with no quest, dungeon or arena under way, and the new name in tempString. Each Route test
 * changes one user field to pick a branch: a tutorial step, a quest under way, or neither.
 */
using UnityEngine;
using Xunit;

public class UserInfoTests
{
    static GameHarness Start()
    {
        var game = new GameHarness();
        GameLogin.versionStatus = 1;
        GameLogin.isMaintenace = false;
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"name\":\"Old\",\"tutorial\":0},\"user_quest_action\":{\"master_quest_id\":0},\"user_dungeon_action\":{\"master_dungeon_id\":0},\"user_arena_action\":{\"type\":0}}"));
        GameValue.tempString = "New Name";
        return game;
    }

    [Fact]
    public void InfoAndRenameConfirmStopAtTheirWindows()
    {
        using (var game = Start())
        {
            game.Run(GameHarness.C<UserController>().Info());
            game.Run(GameHarness.C<UserController>().RenameConfirm());

            Assert.Empty(game.Scenes);
            Assert.Contains("'UI/Window/UserInfoWindow'", game.Log);
            Assert.Contains("WarningAction.CreateForRename", game.Log);
        }
    }

    [Fact]
    public void RenamePostsTheEscapedNameAndSavesTheNewName()
    {
        using (var game = Start())
        {
            game.Reply("user/rename", "{\"status\":true,\"user_status\":{\"name\":\"New Name\",\"tutorial\":0}}");

            game.Run(GameHarness.C<UserController>().ExecuteRename());

            // The post carries the escaped name, while the model takes the unescaped name from the
            // reply.
            Assert.Equal(WWW.EscapeURL("New Name"), game.Posted("user/rename").Fields["name"]);
            Assert.Equal("New Name", UserModel.myUser.name);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void RenameWithoutAnAnswerLogsTheErrorAndKeepsTheName()
    {
        using (var game = Start())
        {
            // With no reply, the failure is posted to debug/log, the name stays Old and the
            // back-to-title warning opens.
            game.Run(GameHarness.C<UserController>().ExecuteRename());

            Assert.Equal(new[] { "user/rename", "debug/log" }, game.Scenes);
            Assert.Equal("Old", UserModel.myUser.name);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void BattleEndClearsTheQuestUnderWay()
    {
        using (var game = Start())
        {
            // A non-zero quest id marks a battle under way; the reply's 0 clears it.
            GameValue.SetDataForUser(new JsonObject("{\"user_quest_action\":{\"master_quest_id\":10111}}"));
            game.Reply("user/battle_end", "{\"status\":true,\"user_quest_action\":{\"master_quest_id\":0}}");

            game.Run(GameHarness.C<UserController>().BattleEnd());

            Assert.Equal(new[] { "user/battle_end" }, game.Scenes);
            Assert.False(UserModel.myUser.isQuest);
        }
    }

    [Fact]
    public void RouteResumesTheTutorialAtItsStep()
    {
        using (var game = Start())
        {
            // Tutorial step 1 sends Route to the name screen.
            GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":1}}"));

            game.Run(GameHarness.C<UserController>().Route());

            Assert.Contains("TutorialController+<Name>", game.Log);
        }
    }

    [Fact]
    public void RouteOffersTheRetryOfABattleUnderWay()
    {
        using (var game = Start())
        {
            // With a quest under way, Route offers the battle retry instead of going home.
            GameValue.SetDataForUser(new JsonObject("{\"user_quest_action\":{\"master_quest_id\":10111}}"));

            game.Run(GameHarness.C<UserController>().Route());

            Assert.Contains("WarningAction.CreateForBattleRetry", game.Log);
            Assert.DoesNotContain("HomeController", game.Log);
        }
    }

    [Fact]
    public void RouteWithNothingUnderWayGoesHome()
    {
        using (var game = Start())
        {
            // Start's state has no tutorial step and nothing under way, so Route enters home from
            // the title path.
            game.Run(GameHarness.C<UserController>().Route());

            Assert.Contains("HomeController+<MainFromTitle>", game.Log);
        }
    }
}
