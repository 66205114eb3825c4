/*
 * Tests CrystalController, which turns a unit into a crystal and equips crystals on units. Execute
 * posts the unit to trans/execute and applies the returned unit list and book counts, after which
 * that unit is gone. Equip posts the unit and the crystal's master unit id to unit/crystal. On
 * success it sets the unit's crystal and recomputes its hp. Each failure records the step and its
 * arguments in GameRetry, so the retry window can repeat the same call. The last test checks
 * isCrystal, which decides which units may become crystals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrystalTests
{
    // Knight 40 (master unit 7) and, as a crystal, master unit 9 whose job figure (chara 2) adds hp.
    const string Master = "{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3,\"element\":2,\"master_job_chara_id\":1},{\"id\":3,\"rare\":3,\"element\":2,\"master_job_chara_id\":2}],\"master_job_chara\":[{\"id\":1},{\"id\":2,\"hp\":50}],\"master_unit\":[{\"id\":7,\"name\":\"Knight\",\"master_job_id\":2,\"hp\":100},{\"id\":9,\"name\":\"Mage\",\"master_job_id\":3,\"hp\":100}]}";
    /// <summary>
    /// Both units are level 11 and each stands in its own job: knight 40 in job 50 and mage 41 in
    /// job 51.
    /// </summary>
    const string User = "{\"user_job\":[{\"id\":50,\"master_job_id\":2,\"level\":1},{\"id\":51,\"master_job_id\":3,\"level\":1}],\"user_unit\":[{\"id\":40,\"user_id\":12,\"master_unit_id\":7,\"lv\":11,\"now_user_job_id\":50,\"base_user_job_id\":50},{\"id\":41,\"user_id\":12,\"master_unit_id\":9,\"lv\":11,\"now_user_job_id\":51,\"base_user_job_id\":51}]}";

    /// <summary>
    /// Reloads the master and user data on every call, so each test gets fresh models. It returns
    /// the live model instance that GameRetry later holds.
    /// </summary>
    static UserUnitModel Unit(int id)
    {
        GameValue.SetDataForMaster(new JsonObject(Master));
        GameValue.SetDataForUser(new JsonObject(User));
        UserModel.myUser.gameKey = "key-1";
        GameRetry.Reset();
        return UserUnitModel.Find(x => x.id == id);
    }

    [Fact]
    public void CrystallizeSendsTheUnitAndTakesTheReply()
    {
        using (var game = new GameHarness())
        {
            var mage = Unit(41);
            // The reply lists only unit 40 and sets trans_count 1 on the book entry of master unit
            // 9, the mage.
            game.Reply("trans/execute", "{\"status\":true,\"user_unit\":[{\"id\":40,\"user_id\":12,\"master_unit_id\":7,\"lv\":11,\"now_user_job_id\":50,\"base_user_job_id\":50}],\"user_unit_book\":[{\"master_unit_id\":9,\"trans_count\":1}]}");

            // As CrystalConfirmAction.ActionOK calls it.
            game.Run(GameHarness.C<CrystalController>().Execute(mage));

            Assert.Equal("41", game.Posted("trans/execute").Fields["user_unit_id"]);
            Assert.Equal("key-1", game.Posted("trans/execute").Fields["game_key"]);
            // The mage 41 is not in the reply's unit list, so it no longer exists after the
            // update.
            Assert.Null(UserUnitModel.Find(x => x.id == 41));
            Assert.Equal(1, UserUnitBookModel.Find(x => x.masterUnitId == 9).transCount);
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
            // The crystal list screen (CrystalBaseAction) is the next step; its prefab is not here.
            Assert.Contains("at CrystalController", game.Log);
        }
    }

    [Fact]
    public void AFailedCrystallizeRecordsTheRetryAndTheRetryResendsTheUnit()
    {
        using (var game = new GameHarness())
        {
            var mage = Unit(41);
            // A status of false counts as a failure.
            game.Reply("trans/execute", "{\"status\":false}");

            game.Run(GameHarness.C<CrystalController>().Execute(mage));

            Assert.Equal(GameRetry.RetryStatus.CrystalExecute, GameRetry.retryStatus);
            // The retry keeps the very same model instance, so the resend posts that unit.
            Assert.Same(mage, GameRetry.userUnit);
            Assert.Contains("RetryWindowAction.Create", game.Log);
            Assert.NotNull(UserUnitModel.Find(x => x.id == 41));

            // RetryWindowAction.ActionOK's call for CrystalExecute.
            game.Reply("trans/execute", "{\"status\":true,\"user_unit\":[]}");
            game.Run(GameHarness.C<CrystalController>().Execute(GameRetry.userUnit));

            Assert.Equal(2, game.Scenes.Count(s => s == "trans/execute"));
            Assert.Equal("41", game.Posted("trans/execute").Fields["user_unit_id"]);
            // The retry's reply carries an empty unit list, and after it unit 41 is gone.
            Assert.Null(UserUnitModel.Find(x => x.id == 41));
        }
    }

    [Fact]
    public void EquipSendsTheCrystalAndReloadsTheUnitsStatus()
    {
        using (var game = new GameHarness())
        {
            var knight = Unit(40);
            // This is the knight's hp before equipping. Master unit 9 has job 3, which points to
            // job chara 2 with hp 50, so the expected hp is this value plus 50.
            int hp = knight.hp;
            game.Reply("unit/crystal", "{\"status\":true}");

            // As CrystalEquipButtonAction.Action calls it for the crystal of master unit 9.
            game.Run(GameHarness.C<CrystalController>().Equip(knight, 9));

            Assert.Equal("40", game.Posted("unit/crystal").Fields["user_unit_id"]);
            Assert.Equal("9", game.Posted("unit/crystal").Fields["crystal"]);
            Assert.Equal(9, knight.crystal);
            Assert.Equal(hp + 50, knight.hp);
            Assert.Contains("at CrystalController", game.Log);
        }
    }

    [Fact]
    public void AFailedEquipRecordsTheUnitAndTheCrystalAndTheRetryResendsThem()
    {
        using (var game = new GameHarness())
        {
            var knight = Unit(40);

            // No reply is registered. The unit and crystal 9 are kept for the retry, and the
            // knight keeps crystal 0.
            game.Run(GameHarness.C<CrystalController>().Equip(knight, 9));

            Assert.Equal(GameRetry.RetryStatus.CrystalEquip, GameRetry.retryStatus);
            Assert.Same(knight, GameRetry.userUnit);
            Assert.Equal(9, GameRetry.crystal);
            Assert.Equal(0, knight.crystal);
            Assert.Contains("RetryWindowAction.Create", game.Log);

            // RetryWindowAction.ActionOK's call for CrystalEquip.
            game.Reply("unit/crystal", "{\"status\":true}");
            game.Run(GameHarness.C<CrystalController>().Equip(GameRetry.userUnit, GameRetry.crystal));

            Assert.Equal("9", game.Posted("unit/crystal").Fields["crystal"]);
            Assert.Equal(9, knight.crystal);
        }
    }

    [Fact]
    public void MaintenanceLeavesTheCrystalAsItWas()
    {
        using (var game = new GameHarness())
        {
            var knight = Unit(40);
            // Under maintenance the crystal is not set.
            game.Reply("unit/crystal", "{\"status\":true,\"maintenance\":true}");

            game.Run(GameHarness.C<CrystalController>().Equip(knight, 9));

            Assert.Equal(0, knight.crystal);
            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheScreensStopAtTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            var knight = Unit(40);

            // Each screen call only creates its action and posts nothing.
            game.Run(GameHarness.C<CrystalController>().Info(knight));
            Assert.Contains("at CrystalInfoAction.Create", game.Log);
            game.Run(GameHarness.C<CrystalController>().Base());
            Assert.Contains("at CrystalBaseAction.Create", game.Log);
            game.Run(GameHarness.C<CrystalController>().Confirm(knight));
            Assert.Contains("at CrystalConfirmAction.Create", game.Log);
            Assert.Empty(game.Scenes);
        }
    }

    [Fact]
    public void OnlyAUnitAtItsFinalLevelWithItsJobMasteredCanBecomeACrystal()
    {
        using (var game = new GameHarness())
        {
            // Rare 3: levels 50 + 20 extended; the job's top level is 10.
            GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"rare\":3,\"max_level\":10}]}"));
            // Unit 40 is at level 70 in a job at level 10. Unit 41 is one level short. Unit 42 is
            // at 70, but its job 51 is at level 9.
            GameValue.SetDataForUser(new JsonObject("{\"user_job\":[{\"id\":50,\"master_job_id\":2,\"level\":10},{\"id\":51,\"master_job_id\":2,\"level\":9}],\"user_unit\":[{\"id\":40,\"lv\":70,\"base_user_job_id\":50},{\"id\":41,\"lv\":69,\"base_user_job_id\":50},{\"id\":42,\"lv\":70,\"base_user_job_id\":51}]}"));

            // Only unit 40 reaches both the level cap of 70 and the job's top level of 10.
            Assert.True(UserUnitModel.Find(x => x.id == 40).isCrystal);
            Assert.False(UserUnitModel.Find(x => x.id == 41).isCrystal);
            Assert.False(UserUnitModel.Find(x => x.id == 42).isCrystal);
        }
    }
}
