/*
 * Drives PartyController and the party edit unit list for party 2 of user 12. The tests check the
 * posted update_party fields, how UserPartyModel and the unit's isParty flag follow the reply, and
 * which confirm windows open.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class PartyTests
{
    /// <summary>
    /// Party 2 is selected with slot 3 chosen. Unit 52 already fills slot 1, and unit 51, which is
    /// returned, is outside the party.
    /// </summary>
    static UserUnitModel SetUp()
    {
        UserModel.myUser.gameKey = "key-1";
        UserModel.myUser.selectParty = 2;
        GameValue.selectValue = 3;
        GameValue.SetDataForUser(new JsonObject("{\"user\":{\"id\":12},\"user_unit\":[{\"id\":51,\"user_id\":12},{\"id\":52,\"user_id\":12}],\"user_party\":[{\"number\":2,\"member_1\":52}]}"));
        return UserUnitModel.Find(x => x.id == 51);
    }

    static IEnumerator Press(Action button) { button(); yield break; }

    /// <summary>
    /// The post names party 2, slot 3 and unit 51. The reply's party is taken as the new state, so
    /// slot 3 then holds unit 51.
    /// </summary>
    [Fact]
    public void UpdatePartyPutsTheUnitInTheSelectedSlot()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/update_party", "{\"status\":true,\"user_party\":[{\"number\":2,\"member_1\":52,\"member_3\":51}]}");

            game.Run(GameHarness.C<PartyController>().UpdateParty(unit, GameValue.selectValue));

            var posted = game.Posted("unit/update_party").Fields;
            Assert.Equal("2", posted["number"]);
            Assert.Equal("3", posted["member"]);
            Assert.Equal("51", posted["user_unit_id"]);
            Assert.Equal(unit.id, UserPartyModel.GetNowSelect().GetMemeber(3).id);
            Assert.True(unit.isParty);
        }
    }

    /// <summary>
    /// A null unit is sent as user_unit_id 0, and slot 1 comes back empty in the reply.
    /// </summary>
    [Fact]
    public void RemovingAMemberSendsAnEmptyUnit()
    {
        using (var game = new GameHarness())
        {
            SetUp();
            game.Reply("unit/update_party", "{\"status\":true,\"user_party\":[{\"number\":2}]}");

            game.Run(GameHarness.C<PartyController>().UpdateParty(null, 1));

            Assert.Equal("0", game.Posted("unit/update_party").Fields["user_unit_id"]);
            Assert.Null(UserPartyModel.GetNowSelect().GetMemeber(1));
        }
    }

    /// <summary>
    /// A false status posts debug/log and leaves unit 52 in slot 1, with unit 51 still outside the
    /// party.
    /// </summary>
    [Fact]
    public void ARefusedUpdateKeepsTheParty()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            game.Reply("unit/update_party", "{\"status\":false,\"user_party\":[]}");

            game.Run(GameHarness.C<PartyController>().UpdateParty(unit, 3));

            Assert.Equal(new[] { "unit/update_party", "debug/log" }, game.Scenes);
            Assert.False(unit.isParty);
            Assert.Equal(52, UserPartyModel.GetNowSelect().GetMemeber(1).id);
        }
    }

    /// <summary>
    /// Unit 52 is already in the shown party, so selecting it opens no confirm window; unit 51
    /// does.
    /// </summary>
    [Fact]
    public void OnlyAUnitOutsideTheShownPartyIsOfferedForIt()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();
            var list = new GameObject("List").AddComponent<UnitListPartyEditAction>();

            game.Run(Press(() => list.ActionUnitSelect(UserUnitModel.Find(x => x.id == 52))));
            Assert.DoesNotContain("PartyEditConfirmWindowAction.Create", game.Log);
            game.Run(Press(() => list.ActionUnitSelect(unit)));
            Assert.Contains("PartyEditConfirmWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void TheEditScreensOpenTheirPrefabs()
    {
        using (var game = new GameHarness())
        {
            var unit = SetUp();

            // Edit and RemoveConfirm only open screens and post nothing.
            game.Run(GameHarness.C<PartyController>().Edit());
            game.Run(GameHarness.C<PartyController>().RemoveConfirm(unit));

            Assert.Empty(game.Scenes);
            Assert.Contains("UnitListPartyEditAction.Create", game.Log);
            Assert.Contains("PartyRejectConfirmAction.Create", game.Log);
        }
    }
}
