/*
 * Exercises SkillController's skill extension, where a base unit learns a skill by consuming a
 * material unit. Select loads two owned units, sets the game key, clears GameRetry and puts the
 * base, material and skill choices into GameValue. ExecuteExtend then builds its post from those
 * globals. The tests cover success, a false status, a failed transport, the screen coroutines, an
 * effect detail string, and which units may serve as material.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SkillTests
{
    // Unit 40 learns skill 100 from the material unit 41.
    const string User = "{\"user_unit\":[{\"id\":40,\"master_unit_id\":7},{\"id\":41,\"master_unit_id\":8}],\"user_unit_skill\":[]}";
    /// <summary>
    /// The success reply drops unit 41 from user_unit and adds skill 100 to unit 40, which is how
    /// the test sees the material consumed and the skill learned.
    /// </summary>
    const string Extended = "{\"status\":true,\"user_unit\":[{\"id\":40,\"master_unit_id\":7}],\"user_unit_skill\":[{\"id\":1,\"user_unit_id\":40,\"master_skill_id\":100}]}";

    static void Select()
    {
        GameValue.SetDataForUser(new JsonObject(User));
        UserModel.myUser.gameKey = "key-1";
        // Reset clears any retry status left over from an earlier test, so
        // AFalseStatusWarnsWithoutARetry can expect None.
        GameRetry.Reset();
        // As SkillBaseAction, SkillMaterialAction and SkillExtendInfoAction leave them.
        GameValue.selectUserUnitId = 40;
        GameValue.selectMaterial = 41;
        GameValue.selectList = new List<int> { 100 };
    }

    [Fact]
    public void ExtendSendsTheUnitTheMaterialAndTheSkills()
    {
        using (var game = new GameHarness())
        {
            Select();
            game.Reply("skill/extend", Extended);

            // As WarningAction.ActionExtendSkill calls it.
            game.Run(GameHarness.C<SkillController>().ExecuteExtend());

            // Fields holds the form values of the skill/extend post; each chosen skill goes under
            // an indexed key, the first being master_skill_id_0.
            var posted = game.Posted("skill/extend").Fields;
            Assert.Equal("key-1", posted["game_key"]);
            Assert.Equal("40", posted["user_unit_id"]);
            Assert.Equal("41", posted["material_id"]);
            Assert.Equal("100", posted["master_skill_id_0"]);
            Assert.Equal(100, UserUnitSkillModel.GetAddSkills(40)[0].masterSkillId);
            Assert.Null(UserUnitModel.Find(x => x.id == 41));
            Assert.Contains("WarningAction.CreateForSkillExtendComplete", game.Log);
        }
    }

    [Fact]
    public void AFalseStatusWarnsWithoutARetry()
    {
        using (var game = new GameHarness())
        {
            Select();
            // This reply still carries a skill row. The empty GetAddSkills below shows that row is
            // not taken when the status is false.
            game.Reply("skill/extend", "{\"status\":false,\"user_unit_skill\":[{\"user_unit_id\":40,\"master_skill_id\":100}]}");

            game.Run(GameHarness.C<SkillController>().ExecuteExtend());

            Assert.Equal(new[] { "skill/extend" }, game.Scenes);
            Assert.Empty(UserUnitSkillModel.GetAddSkills(40));
            // A refused extension is not a transport failure, so no retry status is recorded.
            Assert.Equal(GameRetry.RetryStatus.None, GameRetry.retryStatus);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void ATransportErrorIsLoggedToTheServer()
    {
        using (var game = new GameHarness())
        {
            Select();

            // No reply is registered for skill/extend, so the post fails. The controller then
            // posts the error to debug/log, with text that begins with 404.
            game.Run(GameHarness.C<SkillController>().ExecuteExtend());

            Assert.Equal(new[] { "skill/extend", "debug/log" }, game.Scenes);
            Assert.StartsWith("404", game.Posted("debug/log").Fields["text"]);
            Assert.Contains("WarningBackTitleAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheScreensStopAtTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            Select();

            // Each screen coroutine goes no further than creating its window. The log shows which
            // Create was reached, and none of the four posts a scene.
            game.Run(GameHarness.C<SkillController>().Base());
            Assert.Contains("at SkillBaseAction.Create", game.Log);
            game.Run(GameHarness.C<SkillController>().Material());
            Assert.Contains("at SkillMaterialAction.Create", game.Log);
            game.Run(GameHarness.C<SkillController>().ExtendInfo());
            Assert.Contains("at SkillExtendInfoAction.Create", game.Log);
            game.Run(GameHarness.C<SkillController>().ConfirmExtend());
            Assert.Contains("at WarningAction.CreateForSkillExtendConfirm", game.Log);
            Assert.Empty(game.Scenes);
        }
    }

    [Fact]
    public void ABreathResistanceReadsAsAPercentage()
    {
        // The row gives type 1, effect 154 and value 10. The value 10 appears as +10% inside the
        // colour tags of the expected text.
        var resistance = new MasterEffectStatusModel(new JsonObject("{\"type\":1,\"effect\":154,\"value\":10}").GetObject());

        Assert.Equal("ブレス耐性 [00FF00]+10%[-]", GameWord.GetEffectStatusDetail(resistance));
    }

    [Fact]
    public void TheMaterialMustShareTheBasesElement()
    {
        using (var game = new GameHarness())
        {
            // Master units 7 and 8 both use job 2 with element 2, while unit 9 uses job 3 with
            // element 3. The base, unit 40, is master unit 7.
            GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_job\":[{\"id\":2,\"element\":2},{\"id\":3,\"element\":3}],\"master_unit\":[{\"id\":7,\"master_job_id\":2},{\"id\":8,\"master_job_id\":2},{\"id\":9,\"master_job_id\":3}]}"));
            GameValue.SetDataForUser(new JsonObject("{\"user_party\":[],\"user_unit\":[{\"id\":40,\"master_unit_id\":7},{\"id\":41,\"master_unit_id\":8},{\"id\":42,\"master_unit_id\":9}]}"));
            GameValue.selectUserUnitId = 40;

            // Unit 41 shares the base's element, so it qualifies; unit 42 does not. Unit 40 is the
            // selected base, so it is not offered as its own material.
            Assert.True(UserUnitModel.Find(x => x.id == 41).isSkillExtend);
            Assert.False(UserUnitModel.Find(x => x.id == 42).isSkillExtend);
            Assert.False(UserUnitModel.Find(x => x.id == 40).isSkillExtend);
        }
    }
}
