/*
 * Tests CoinController's coin purchase. Execute looks up the master stone, asks AppStore for its
 * product code and, once the purchase is approved, posts the receipt and signature to
 * shop/execute_pay. After the reply is applied, the purchase is consumed, so Restore no longer
 * finds it. AppStore's test hooks decide whether the next purchase is approved and whether its
 * consume fails. A purchase that stays owned is found again and reposted by the next Execute. A
 * failed post records the stone in GameRetry so that ExecutePhase2 can resend it.
 */
using Plugins;
using Xunit;

public class CoinTests
{
    /// <summary>
    /// Stone 3 sells the product code coin.bag. Execute(99) finds no stone in this master data.
    /// </summary>
    const string Shop = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_stone\":[{\"id\":3,\"name\":\"Bag of coins\",\"code\":\"coin.bag\",\"num\":60,\"omake_num\":10,\"sell\":480,\"type\":1}]}";
    /// <summary>
    /// A successful pay reply with 50 paid and 15 free coins, so gameCoin becomes 65.
    /// </summary>
    const string Paid = "{\"status\":true,\"payment_status\":0,\"user_status\":{\"pay_stone\":50,\"free_stone\":15}}";

    /// <summary>
    /// Resets the store hooks and GamePay so that approvals, owned purchases and payment status
    /// don't carry over from earlier tests. The user then starts at 5 coins.
    /// </summary>
    static GameHarness Start()
    {
        var game = new GameHarness();
        AppStore.ResetForTest();
        GamePay.instance.Reset();
        GameValue.SetDataForMaster(new JsonObject(Shop));
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"pay_stone\":0,\"free_stone\":5}}"));
        return game;
    }

    [Fact]
    public void DataLoadSetsTheShopFromTheEncryptedReplyAndOpensTheWindow()
    {
        using (var game = Start())
        {
            game.ReplyEncrypted("game/shop_data", "{\"status\":true,\"maintenance\":false,\"now_date\":\"2026/12/01 10:00:00\",\"master_stone\":[{\"id\":4,\"code\":\"coin.box\",\"type\":1}]}");

            game.Run(GameHarness.C<CoinController>().DataLoad());

            Assert.Equal("coin.box", MasterStoneModel.shops[0].code);
            Assert.Contains("PayWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheStoreAnswersUnpaidSoTheCoinsStayAndNothingIsPosted()
    {
        using (var game = Start())
        {
            // No purchase was approved, so the store step fails: nothing is posted and the pending
            // product id goes back to empty.
            game.Run(GameHarness.C<CoinController>().Execute(3));

            Assert.Equal(GamePay.Status.FailedForPurchase, GamePay.instance.paymentStatus);
            Assert.Null(game.Posted("shop/execute_pay"));
            Assert.Equal(5, UserModel.myUser.gameCoin);
            Assert.Equal(string.Empty, GamePay.instance.purchaseProductId);
        }
    }

    [Fact]
    public void AnApprovedPurchaseIsPostedWithItsReceiptConsumedAndTheCoinsSet()
    {
        using (var game = Start())
        {
            AppStore.ApproveNextPurchaseForTest("receipt+/=", "signature");
            game.Reply("shop/execute_pay", Paid);

            game.Run(GameHarness.C<CoinController>().Execute(3));

            var posted = game.Posted("shop/execute_pay").Fields;
            // The receipt holds plus, slash and equals signs and is posted URL-escaped.
            Assert.Equal(UnityEngine.WWW.EscapeURL("receipt+/="), posted["receipt"]);
            Assert.Equal("signature", posted["signature"]);
            Assert.Equal("3", posted["master_stone_id"]);
            Assert.Equal(65, UserModel.myUser.gameCoin);
            // A null from Restore shows the purchase was consumed after the post succeeded.
            Assert.Null(AppStore.Restore("coin.bag"));
        }
    }

    [Fact]
    public void AnUnknownStoneWarnsBeforeAskingTheStore()
    {
        using (var game = Start())
        {
            AppStore.ApproveNextPurchaseForTest("r", "s");

            // An approval is queued, but the unknown stone stops the flow before the store is
            // asked, so the payment status stays None.
            game.Run(GameHarness.C<CoinController>().Execute(99));

            Assert.Equal(GamePay.Status.None, GamePay.instance.paymentStatus);
            Assert.Contains("WarningAction.Create", game.Log);
        }
    }

    [Fact]
    public void AFailedPostIsRetriedWithTheSameStoneAndReceipt()
    {
        using (var game = Start())
        {
            AppStore.ApproveNextPurchaseForTest("receipt", "signature");

            // No pay reply is registered, so the post fails. The stone is kept for the retry, and
            // the purchase is left unconsumed.
            game.Run(GameHarness.C<CoinController>().Execute(3));

            Assert.Equal(GameRetry.RetryStatus.CoinExecutePhase2, GameRetry.retryStatus);
            Assert.Equal(3, GameRetry.masterStone.id);
            Assert.NotNull(AppStore.Restore("coin.bag"));

            // What RetryWindowAction runs for this status.
            game.Reply("shop/execute_pay", Paid);
            // The retry path posts the same stone again with the receipt of the purchase that is
            // still owned.
            game.Run(GameHarness.C<CoinController>().ExecutePhase2(GameRetry.masterStone, false));

            Assert.Equal(2, game.Scenes.Length);
            Assert.Equal("receipt", game.Posted("shop/execute_pay").Fields["receipt"]);
            Assert.Equal(65, UserModel.myUser.gameCoin);
            Assert.Null(AppStore.Restore("coin.bag"));
        }
    }

    [Fact]
    public void AFailedConsumeLeavesThePurchaseOwnedAndTheNextBuyRestoresIt()
    {
        using (var game = Start())
        {
            AppStore.ApproveNextPurchaseForTest("receipt", "signature");
            // The consume after the first successful post fails, so coin.bag stays owned.
            AppStore.FailNextConsumeForTest();
            game.Reply("shop/execute_pay", Paid);
            game.Run(GameHarness.C<CoinController>().Execute(3));
            Assert.NotNull(AppStore.Restore("coin.bag"));

            // This reply has payment_status 1 and no user_status. The second Execute must still
            // post the owned receipt again.
            game.Reply("shop/execute_pay", "{\"status\":true,\"payment_status\":1}");
            game.Run(GameHarness.C<CoinController>().Execute(3));

            // The two Execute calls make two posts in all. The second post ends with the restored
            // purchase consumed.
            Assert.Equal(2, game.Scenes.Length);
            Assert.Equal("receipt", game.Posted("shop/execute_pay").Fields["receipt"]);
            Assert.Null(AppStore.Restore("coin.bag"));
        }
    }
}
