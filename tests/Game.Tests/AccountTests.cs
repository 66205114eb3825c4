/*
 * Runs UserController's account coroutines through GameHarness, which answers each named request
 * with the reply registered for it and records what was posted, the requests in order and a log.
 * The create test feeds the whole chain: create, data load, the encrypted download and master-data
 * replies, then the login check. It then reads the results back from the static models. The other
 * tests cut the chain short with an unanswered request, a false status, or a maintenance or
 * version answer, and check which window the log names.
 */
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Master-data reply for game/master_data, holding one unit with id 7; the create test reads
    /// its name back through MasterUnitModel.
    /// </summary>
    const string Master = "{\"status\":true,\"now_date\":\"2026/12/01 10:00:00\",\"master_download_list\":[],\"master_unit\":[{\"id\":7,\"name\":\"Knight\"}]}";

    [Fact]
    public void CreateLoadsTheUserDownloadsTheMasterDataAndLogsIn()
    {
        using (var game = new GameHarness())
        {
            game.Reply("user/create", "{\"status\":true,\"user\":{\"game_key\":\"key-1\"}}");
            game.Reply("user/data_load", "{\"status\":true,\"user\":{\"id\":12,\"name\":\"Hero\"}}");
            // The download and master-data replies go through ReplyEncrypted and the others are
            // plain JSON. The url in this reply ends up as GameDefine.DlUrl.
            game.ReplyEncrypted("game/download", "{\"status\":true,\"url\":\"http://127.0.0.1:1/dl/\",\"now_date\":\"2026/12/01 10:00:00\",\"master_download_list\":[]}");
            game.ReplyEncrypted("game/master_data", Master);
            game.Reply("user/check_total_login", "{\"status\":true,\"version_status\":1,\"maintenance\":false,\"helper_money\":30}");

            game.Run(GameHarness.C<UserController>().Create());

            Assert.Equal(new[] { "user/create", "user/data_load", "game/download", "game/master_data", "user/check_total_login" }, game.Scenes);
            // data_load posts the game_key that the create reply gave, so create must store the
            // key before the next request is built.
            Assert.Equal("key-1", game.Posted("user/data_load").Fields["game_key"]);
            // The create request carries the app's own version as app_version.
            Assert.Equal(GameDefine.app_version, game.Posted("user/create").Fields["app_version"]);
            Assert.Equal("key-1", GameValue.gameKey);
            Assert.Equal(12, UserModel.myUser.userId);
            Assert.Equal("http://127.0.0.1:1/dl/", GameDefine.DlUrl);
            Assert.Equal("Knight", MasterUnitModel.Find(x => x.id == 7).name);
            // helper_money from the login reply lands in GameLogin.addMoney.
            Assert.Equal(30, GameLogin.addMoney);
        }
    }

    [Fact]
    public void ATransportErrorIsLoggedToTheServerAndStopsTheChain()
    {
        using (var game = new GameHarness())
        {
            // No reply is registered for user/create, so its request fails. The error text posted
            // to debug/log starts with 404, no later request follows, and no key is kept.
            game.Run(GameHarness.C<UserController>().Create());

            Assert.Equal(new[] { "user/create", "debug/log" }, game.Scenes);
            Assert.StartsWith("404", game.Posted("debug/log").Fields["text"]);
            Assert.Equal(string.Empty, GameValue.gameKey);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void AFalseStatusWarnsAndKeepsNoKey()
    {
        using (var game = new GameHarness())
        {
            // A reply with status false ends the chain after the first request, with a warning
            // back to the title.
            game.Reply("user/create", "{\"status\":false}");

            game.Run(GameHarness.C<UserController>().Create());

            Assert.Equal(new[] { "user/create" }, game.Scenes);
            Assert.Equal(string.Empty, GameValue.gameKey);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void LoginDuringMaintenanceShowsTheMaintenanceWindow()
    {
        using (var game = new GameHarness())
        {
            // version_status 1 passes the version check, so the maintenance flag decides: Login
            // stops at the maintenance window and never goes on to the home screen.
            game.Reply("user/check_total_login", "{\"status\":true,\"version_status\":1,\"maintenance\":true,\"maintenance_title\":\"Closed\"}");

            game.Run(GameHarness.C<UserController>().Login());

            Assert.True(GameLogin.isMaintenace);
            Assert.Equal("Closed", GameLogin.maintenanceTitle);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("HomeController", game.Log);
        }
    }

    [Fact]
    public void AnOldVersionShowsTheUpdateWindowBeforeMaintenance()
    {
        using (var game = new GameHarness())
        {
            // version_status 0 with maintenance also true: the update window wins, the update_url
            // is kept, and the maintenance window never opens.
            game.Reply("user/check_total_login", "{\"status\":true,\"version_status\":0,\"maintenance\":true,\"update_url\":\"http://127.0.0.1/update\"}");

            game.Run(GameHarness.C<UserController>().Login());

            Assert.Equal("http://127.0.0.1/update", GameLogin.updateUrl);
            Assert.Contains("AppVersionWindowAction.Create", game.Log);
            Assert.DoesNotContain("MaintenanceWindowAction", game.Log);
        }
    }
}
