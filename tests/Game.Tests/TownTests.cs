/*
 * Covers the town: TownController's top screen, first visit, buying, selling and composing, plus
 * ItemController's item limit warning. Start loads a master with two items, one town good for item
 * 501 and one compose recipe producing item 502. It also loads a user with 500 money and five of
 * item 501. Each request test registers a reply carrying the new money and item rows, runs one
 * coroutine, and checks the posted fields against its arguments and the models against the reply.
 * The failure tests check that Start's values survive.
 */
using Xunit;

public class TownTests
{
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\","
        + "\"master_item\":[{\"id\":501,\"name\":\"Herb\",\"sell\":40},{\"id\":502,\"name\":\"Potion\",\"sell\":100}],"
        + "\"master_town_goods\":[{\"id\":11,\"master_item_id\":501,\"sell\":50}],"
        + "\"master_compose_item\":[{\"id\":21,\"master_item_id\":502,\"need_money\":30}]}";

    static GameHarness Start()
    {
        var game = new GameHarness();
        GameValue.SetDataForMaster(new JsonObject(Master));
        // first_town 1 leaves isFirstForTown false; the first-visit test overwrites it with 0.
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"game_money\":500,\"first_town\":1},\"user_item\":[{\"id\":7,\"master_item_id\":501,\"count\":5}]}"));
        return game;
    }

    [Fact]
    public void TheTownTopStopsAtItsScreen()
    {
        using (var game = Start())
        {
            game.Run(GameHarness.C<TownController>().Top());

            Assert.Empty(game.Scenes);
            Assert.Contains("TownTopAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheFirstVisitIsRecordedAndShowsTheTownGuide()
    {
        using (var game = Start())
        {
            // The reply sets first_town back to 1, which turns isFirstForTown false after the run.
            // The user is overwritten after this registration, so First starts from a first visit.
            game.Reply("tutorial/first_access", "{\"status\":true,\"maintenance\":false,\"user_status\":{\"game_money\":500,\"first_town\":1}}");
            GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"first_town\":0}}"));

            game.Run(GameHarness.C<TownController>().First());

            Assert.Equal("town", game.Posted("tutorial/first_access").Fields["type"]);
            Assert.False(UserModel.myUser.isFirstForTown);
            Assert.Contains("'UI/Tutorial/FirstAccess'", game.Log);
        }
    }

    [Fact]
    public void AFailedFirstVisitShowsNoGuideAndNoError()
    {
        using (var game = Start())
        {
            // With no reply the first_access post fails. Scenes holds only that post, so the
            // failure sends nothing to debug/log, and neither the guide nor a back-to-title window
            // opens.
            game.Run(GameHarness.C<TownController>().First());

            Assert.Equal(new[] { "tutorial/first_access" }, game.Scenes);
            Assert.DoesNotContain("TutorialFirstAccessAction", game.Log);
            Assert.DoesNotContain("WarningBackTitleAction", game.Log);
        }
    }

    [Fact]
    public void BuyingPostsTheGoodsAndCountAndTakesTheNewMoneyAndItems()
    {
        using (var game = Start())
        {
            game.Reply("item/buy", "{\"status\":true,\"user_status\":{\"game_money\":400},\"user_item\":[{\"id\":7,\"master_item_id\":501,\"count\":7}]}");

            // The null second argument is posted as user_unit_id 0, and the count 2 is posted as
            // given.
            game.Run(GameHarness.C<TownController>().ShopExecute(MasterTownGoodsModel.Find(x => x.id == 11), null, 2));

            var posted = game.Posted("item/buy").Fields;
            Assert.Equal("11", posted["master_town_goods_id"]);
            Assert.Equal("0", posted["user_unit_id"]);
            Assert.Equal("2", posted["count"]);
            Assert.Equal(GameValue.gameKey, posted["game_key"]);
            Assert.Equal(400, UserModel.myUser.gameMoney);
            // Item 501 goes from 5 to 7 because the model takes the reply's row; that row's count
            // is set directly, not added to the old 5.
            Assert.Equal(7, UserItemModel.GetItemsCount(501));
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void ABuyWithoutAnAnswerGoesBackToTheTitleAndKeepsTheMoney()
    {
        using (var game = Start())
        {
            // Without a reply the buy fails: money stays at 500 and the plain warning never opens.
            game.Run(GameHarness.C<TownController>().ShopExecute(MasterTownGoodsModel.Find(x => x.id == 11), null, 1));

            Assert.Equal(500, UserModel.myUser.gameMoney);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
            Assert.DoesNotContain("WarningAction.Create (System.String", game.Log);
        }
    }

    [Fact]
    public void SellingPostsTheItemAndCountAndTakesTheNewItems()
    {
        using (var game = Start())
        {
            // The reply's 560 money and count 2 replace Start's 500 and 5.
            game.Reply("item/sell", "{\"status\":true,\"user_status\":{\"game_money\":560},\"user_item\":[{\"id\":7,\"master_item_id\":501,\"count\":2}]}");

            game.Run(GameHarness.C<TownController>().SellExecute(UserItemModel.Find(x => x.id == 7), 3));

            var posted = game.Posted("item/sell").Fields;
            Assert.Equal("7", posted["user_item_id"]);
            Assert.Equal("3", posted["count"]);
            Assert.Equal(560, UserModel.myUser.gameMoney);
            Assert.Equal(2, UserItemModel.GetItemsCount(501));
            // The sell list it redraws is a screen that isn't open here.
            Assert.Contains("TownController+<SellExecute>", game.Log);
        }
    }

    [Fact]
    public void ComposingPostsTheRecipeAndTakesTheNewItems()
    {
        using (var game = Start())
        {
            // The reply lists only item 502, so item 501 drops to 0: the user_item rows are
            // replaced, not merged.
            game.Reply("compose_item/execute", "{\"status\":true,\"user_item\":[{\"id\":8,\"master_item_id\":502,\"count\":1}]}");

            game.Run(GameHarness.C<TownController>().ComposeExecute(MasterComposeItemModel.Find(x => x.id == 21), null, 1));

            Assert.Equal("21", game.Posted("compose_item/execute").Fields["master_compose_item_id"]);
            Assert.Equal(1, UserItemModel.GetItemsCount(502));
            Assert.Equal(0, UserItemModel.GetItemsCount(501));
        }
    }

    [Fact]
    public void ARefusedComposeIsLoggedToTheServerAndKeepsTheItems()
    {
        using (var game = Start())
        {
            // A false status sends the raw reply text to debug/log, and the five items 501 stay.
            game.Reply("compose_item/execute", "{\"status\":false}");

            game.Run(GameHarness.C<TownController>().ComposeExecute(MasterComposeItemModel.Find(x => x.id == 21), null, 1));

            Assert.Equal(new[] { "compose_item/execute", "debug/log" }, game.Scenes);
            Assert.Equal("{\"status\":false}", game.Posted("debug/log").Fields["text"]);
            Assert.Equal(5, UserItemModel.GetItemsCount(501));
        }
    }

    [Fact]
    public void TheItemLimitWarningOpensAWindow()
    {
        using (var game = Start())
        {
            // WarningCount posts nothing; it only opens the limit warning.
            game.Run(GameHarness.C<ItemController>().WarningCount());

            Assert.Empty(game.Scenes);
            Assert.Contains("WarningAction.Create (System.String", game.Log);
        }
    }
}
