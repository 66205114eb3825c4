/*
 * Runs HomeController's three entry routines in a fresh harness, with a user who has no quest,
 * dungeon or arena in progress. The tests check whether the home screen opens or a new-day login
 * check is posted, and which home banners count as open.
 */
using System;
using Xunit;

public class HomeTests
{
    const string Now = "{\"now_date\":\"2026/12/01 10:00:00\"}";

    /// <summary>
    /// The caller disposes the returned harness. Setting the last login to the master's now makes
    /// the same-day path the default, and the login counts set total 3 against read 2.
    /// </summary>
    static GameHarness Start()
    {
        var game = new GameHarness();
        GameValue.SetDataForMaster(new JsonObject(Now));
        GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0},\"user_login\":{\"total_count\":3,\"read_count\":2},"
            + "\"user_quest_action\":{\"master_quest_id\":0},\"user_dungeon_action\":{\"master_dungeon_id\":0},\"user_arena_action\":{\"type\":0}}"));
        GameLogin.lastLoginDate = XDate.NowDate;
        return game;
    }

    /// <summary>
    /// With no SoundManager object created here, the title path logs its instance error and posts
    /// nothing, so the read_login_bonus reply is never used.
    /// </summary>
    [Fact]
    public void HomeFromTheTitleStopsAtTheScenesSoundManagerBeforeReadingTheBonus()
    {
        using (var game = Start())
        {
            game.Reply("user/read_login_bonus", "{\"status\":true}");

            game.Run(GameHarness.C<HomeController>().MainFromTitle());

            Assert.Empty(game.Scenes);
            Assert.Contains("SoundManager Instance Error", game.Log);
        }
    }

    [Fact]
    public void HomeOnTheSameDayOpensTheHomeScreen()
    {
        using (var game = Start())
        {
            game.Run(GameHarness.C<HomeController>().MainFromNonTitle());

            Assert.Empty(game.Scenes);
            Assert.Contains("'UI/Home/Main'", game.Log);
        }
    }

    /// <summary>
    /// A last login one day back makes the controller post the total login check, clear isNextDay
    /// and continue into MainFromTitle, whose frames show in the log. The home screen is not
    /// loaded.
    /// </summary>
    [Fact]
    public void HomeOnANewDayLogsInAgainInsteadOfOpeningHome()
    {
        using (var game = Start())
        {
            GameLogin.lastLoginDate = XDate.NowDate.AddDays(-1);
            game.Reply("user/check_total_login", "{\"status\":true,\"version_status\":1,\"maintenance\":false}");

            game.Run(GameHarness.C<HomeController>().MainFromNonTitle());

            Assert.Equal(new[] { "user/check_total_login" }, game.Scenes);
            Assert.False(GameLogin.isNextDay);
            Assert.Contains("HomeController+<MainFromTitle>", game.Log);
            Assert.DoesNotContain("'UI/Home/Main'", game.Log);
        }
    }

    [Fact]
    public void HomeFromTheTutorialOpensTheHomeScreen()
    {
        using (var game = Start())
        {
            game.Run(GameHarness.C<HomeController>().MainFromTutorial());

            Assert.Empty(game.Scenes);
            Assert.Contains("'UI/Home/Main'", game.Log);
        }
    }

    /// <summary>
    /// Banners 1 and 2, of types 0 and 1, are within their dates. Type 2 is left out while the mode
    /// is Android, and banner 4 ended before the master's now.
    /// </summary>
    [Fact]
    public void BannersOpenForAllPlatformsAndThisOneWithinTheirDates()
    {
        using (var game = Start())
        {
            GameValue.SetDataForInfo(new JsonObject("{\"info_home_banner\":["
                + "{\"id\":1,\"type\":0,\"start_date\":\"2026/11/01 00:00:00\",\"end_date\":\"2026/12/31 00:00:00\"},"
                + "{\"id\":2,\"type\":1,\"start_date\":\"2026/11/01 00:00:00\",\"end_date\":\"2026/12/31 00:00:00\"},"
                + "{\"id\":3,\"type\":2,\"start_date\":\"2026/11/01 00:00:00\",\"end_date\":\"2026/12/31 00:00:00\"},"
                + "{\"id\":4,\"type\":0,\"start_date\":\"2026/11/01 00:00:00\",\"end_date\":\"2026/11/30 00:00:00\"}]}"));

            Assert.Equal("Android", GameDefine.mode);
            Assert.Equal(new[] { 1, 2 }, InfoHomeBannerModel.Opens().ConvertAll(x => x.id));
        }
    }
}
