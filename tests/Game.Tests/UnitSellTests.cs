/*
 * Checks UnitSellController's sale and UserUnitModel's per-unit sell rules. SetUp loads a rarity 3
 * job with a SELL_UNIT_MONEY_3 value of 1000 and three units: 51 is free, 52 is a member of the
 * selected party 1, and 53 has a favourite mark. GameValue.selectList carries the chosen ids into
 * Execute, which posts them and empties the list once the sale succeeds.
 */
using System.Collections.Generic;
using Xunit;

public class UnitSellTests
{
    static void SetUp()
    {
        UserModel.myUser.gameKey = "key-1";
        UserModel.myUser.selectParty = 1;
        GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3}],\"master_define_list\":[{\"key\":\"SELL_UNIT_MONEY_3\",\"value\":\"1000\"}]}"));
        GameValue.SetDataForUser(new JsonObject("{\"user\":{\"id\":12},\"user_job\":[{\"id\":61,\"master_job_id\":2}],\"user_party\":[{\"number\":1,\"member_1\":52}]," +
            "\"user_unit\":[{\"id\":51,\"user_id\":12,\"lv\":11,\"add_hp\":1,\"add_atk\":1,\"base_user_job_id\":61},{\"id\":52,\"user_id\":12},{\"id\":53,\"user_id\":12,\"favorite\":2}]}"));
        GameValue.selectList = new List<int>();
    }

    static UserUnitModel Unit(int id) { return UserUnitModel.Find(x => x.id == id); }

    [Fact]
    public void SellPostsTheSelectedUnitsAndReopensTheList()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectList = new List<int> { 51, 53 };
            game.Reply("unit/sell", "{\"status\":true,\"user_unit\":[{\"id\":52,\"user_id\":12}]}");

            game.Run(GameHarness.C<UnitSellController>().Execute());

            var posted = game.Posted("unit/sell").Fields;
            // Ids are posted under keys numbered from 1 in list order, and there is no key past
            // the last id.
            Assert.Equal("51", posted["user_unit_id_1"]);
            Assert.Equal("53", posted["user_unit_id_2"]);
            Assert.False(posted.ContainsKey("user_unit_id_3"));
            Assert.Empty(GameValue.selectList);
            // The reply's user_unit list replaces the three units with the single one left.
            Assert.Single(UserUnitModel.GetAllUnits());
            Assert.Contains("UnitSellListAction.Create", game.Log);
        }
    }

    [Fact]
    public void ARefusedSaleKeepsTheUnitsAndTheSelection()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            GameValue.selectList = new List<int> { 51 };
            game.Reply("unit/sell", "{\"status\":false,\"user_unit\":[]}");

            game.Run(GameHarness.C<UnitSellController>().Execute());

            // A false status posts to debug/log and keeps both the selection and all three units.
            Assert.Equal(new[] { "unit/sell", "debug/log" }, game.Scenes);
            Assert.Equal(new[] { 51 }, GameValue.selectList);
            Assert.Equal(3, UserUnitModel.GetAllUnits().Count);
            Assert.DoesNotContain("Unit/List", game.Log);
        }
    }

    [Fact]
    public void OnlyFreeUnitsSellAtMostTenAtATime()
    {
        using (var game = new GameHarness())
        {
            SetUp();

            // Only 51 may be sold: 52 belongs to the selected party and 53 carries a favourite
            // mark.
            Assert.True(Unit(51).isSell);
            Assert.False(Unit(52).isSell);
            Assert.False(Unit(53).isSell);
            // 1000 * 3 / 2 is 1500 and 2 * 500 is 1000, so unit 51 sells for 2500.
            Assert.Equal(1000 * 3 / 2 + 2 * 500, Unit(51).sell);
            // Ten ids already selected fill the limit, so unit 51, which is not among them, can no
            // longer be picked.
            GameValue.selectList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Assert.False(Unit(51).isSell);
        }
    }

    [Fact]
    public void TheSaleIsConfirmedFirst()
    {
        using (var game = new GameHarness())
        {
            SetUp();

            // Confirm opens the confirm window without posting.
            game.Run(GameHarness.C<UnitSellController>().Confirm());

            Assert.Empty(game.Scenes);
            Assert.Contains("UnitSellConfirmAction.Create", game.Log);
        }
    }
}
