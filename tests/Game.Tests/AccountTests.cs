using UnityEngine;
using Xunit;

public class AccountTests
{
    const string Master = "{\"status\":true,\"now_date\":\"2026/12/01 10:00:00\",\"master_download_list\":[],\"master_unit\":[{\"id\":7,\"name\":\"Knight\"}]}";

    [Fact]
    public void CreateLoadsTheUserDownloadsTheMasterDataAndLogsIn()
    {
        using (var game = new GameHarness())
        {
            game.Reply("user/create", "{\"status\":true,\"user\":{\"game_key\":\"key-1\"}}");
            game.Reply("user/data_load", "{\"status\":true,\"user\":{\"id\":12,\"name\":\"Hero\"}}");
            game.ReplyEncrypted("game/download", "{\"status\":true,\"url\":\"http://127.0.0.1:1/dl/\",\"now_date\":\"2026/12/01 10:00:00\",\"master_download_list\":[]}");
            game.ReplyEncrypted("game/master_data", Master);
            game.Reply("user/check_total_login", "{\"status\":true,\"version_status\":1,\"maintenance\":false,\"helper_money\":30}");

            game.Run(GameHarness.C<UserController>().Create());

            Assert.Equal(new[] { "user/create", "user/data_load", "game/download", "game/master_data", "user/check_total_login" }, game.Scenes);
            Assert.Equal("key-1", game.Posted("user/data_load").Fields["game_key"]);
            Assert.Equal(GameDefine.app_version, game.Posted("user/create").Fields["app_version"]);
            Assert.Equal("key-1", GameValue.gameKey);
            Assert.Equal(12, UserModel.myUser.userId);
            Assert.Equal("http://127.0.0.1:1/dl/", GameDefine.DlUrl);
            Assert.Equal("Knight", MasterUnitModel.Find(x => x.id == 7).name);
            Assert.Equal(30, GameLogin.addMoney);
        }
    }
}
