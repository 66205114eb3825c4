/*
 * Tests CoinShopController's load and buy steps through GameHarness. DataLoad posts the game key,
 * replaces the shop rows, links each row to its master item and sets the user's coins before it
 * opens the trade list. A failed load is recorded in GameRetry, so the retry window can call
 * DataLoad again. Execute posts a shop row id and applies the returned coins and items. A failed
 * buy records no retry and returns to the title.
 */
using Xunit;

public class CoinShopTests
{
    /// <summary>
    /// The reply has one shop row, 31, that sells three of item 501 for 20. Its coins are 10 paid
    /// plus 40 free, which the tests expect as gameCoin 50.
    /// </summary>
    const string Loaded = "{\"status\":true,\"maintenance\":false,\"now_date\":\"2026/12/01 10:00:00\","
        + "\"replace-master_item_shop\":[{\"id\":31,\"good_type\":1,\"good_id\":501,\"good_value\":3,\"sell_value\":20}],"
        + "\"master_item\":[{\"id\":501,\"name\":\"Herb\"}],\"user_status\":{\"pay_stone\":10,\"free_stone\":40}}";

    /// <summary>
    /// Clears any retry status left by an earlier test and sets both coin counts to 0. A gameCoin
    /// of 0 afterwards then means the reply's user_status was not applied.
    /// </summary>
    static GameHarness Start()
    {
        var game = new GameHarness();
        GameRetry.Reset();
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"pay_stone\":0,\"free_stone\":0}}"));
        return game;
    }

    [Fact]
    public void DataLoadTakesTheShopRowsTheCoinsAndTheItemsAndOpensTheList()
    {
        using (var game = Start())
        {
            game.Reply("coin_shop/data_load", Loaded);

            game.Run(GameHarness.C<CoinShopController>().DataLoad());

            Assert.Equal(GameValue.gameKey, game.Posted("coin_shop/data_load").Fields["game_key"]);
            var shop = MasterItemShopModel.Find(x => x.id == 31);
            Assert.Equal(20, shop.sellValue);
            Assert.Equal("Herb", shop.masterItem.name);
            Assert.Equal(50, UserModel.myUser.gameCoin);
            Assert.Contains("'UI/CoinShop/Trade'", game.Log);
        }
    }

    [Fact]
    public void AFailedDataLoadIsRecordedForTheRetryWhichLoadsAgain()
    {
        using (var game = Start())
        {
            // No reply is registered, so the load fails and must leave CoinShopDataLoad as the
            // retry status.
            game.Run(GameHarness.C<CoinShopController>().DataLoad());

            Assert.Equal(GameRetry.RetryStatus.CoinShopDataLoad, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);

            // What RetryWindowAction runs for this status.
            game.Reply("coin_shop/data_load", Loaded);
            game.Run(GameHarness.C<CoinShopController>().DataLoad());

            // Both the failed load and the repeated load are posted, and only the second one sets
            // the coins.
            Assert.Equal(new[] { "coin_shop/data_load", "coin_shop/data_load" }, game.Scenes);
            Assert.Equal(50, UserModel.myUser.gameCoin);
        }
    }

    [Fact]
    public void DataLoadDuringMaintenanceShowsTheMaintenanceWindowAndNoList()
    {
        using (var game = Start())
        {
            game.Reply("coin_shop/data_load", Loaded.Replace("\"maintenance\":false", "\"maintenance\":true"));

            game.Run(GameHarness.C<CoinShopController>().DataLoad());

            // The reply is not applied under maintenance, so the coins stay at the 0 that Start
            // set.
            Assert.Equal(0, UserModel.myUser.gameCoin);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("CoinShopTradeListAction", game.Log);
        }
    }

    [Fact]
    public void BuyingPostsTheShopRowAndTakesTheCoinsAndTheGoods()
    {
        using (var game = Start())
        {
            game.Reply("coin_shop/data_load", Loaded);
            game.Run(GameHarness.C<CoinShopController>().DataLoad());
            game.Reply("coin_shop/execute", "{\"status\":true,\"maintenance\":false,\"user_status\":{\"pay_stone\":10,\"free_stone\":20},"
                + "\"replace-user_item\":[{\"id\":9,\"master_item_id\":501,\"count\":3,\"status\":1}]}");

            game.Run(GameHarness.C<CoinShopController>().Execute(MasterItemShopModel.Find(x => x.id == 31)));

            Assert.Equal("31", game.Posted("coin_shop/execute").Fields["master_item_shop_id"]);
            // The execute reply carries 10 paid and 20 free, so gameCoin drops from 50 to 30.
            Assert.Equal(30, UserModel.myUser.gameCoin);
            Assert.Equal(3, UserItemModel.Find(x => x.id == 9).count);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void AFailedBuyIsNotRetriedAndGoesBackToTheTitle()
    {
        using (var game = Start())
        {
            game.Reply("coin_shop/data_load", Loaded);
            game.Run(GameHarness.C<CoinShopController>().DataLoad());

            // No execute reply is registered. The retry status stays None, and the coins stay at
            // the 50 from the load.
            game.Run(GameHarness.C<CoinShopController>().Execute(MasterItemShopModel.Find(x => x.id == 31)));

            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
            Assert.Equal(50, UserModel.myUser.gameCoin);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }
}
