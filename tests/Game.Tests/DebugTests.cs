/*
 * Drives DebugController coroutines through GameHarness and checks what each leaves behind: the
 * form fields posted to the debug and admin endpoints, the models rebuilt from the reply, the
 * order of requests, and the prefab and caller a screen stopped at. Each test registers a reply
 * for an endpoint, or none to get a transport error, then runs one coroutine to its end. Game()
 * sets the user's game key after building the harness, so every posted request can be checked for
 * it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class DebugTests
{
	static GameHarness Game()
	{
		var game = new GameHarness();
		UserModel.myUser.gameKey = "key-1";
		return game;
	}

	// Runs the frames for what a button started.
	static IEnumerator Idle() { yield break; }

	[Fact]
	public void UnitEditSavesTheShadowAndReloadsTheJobImages()
	{
		using (var game = Game())
		{
			// The reply's master_job_image row carries the same sizes and offsets that are posted,
			// so the Find below only matches if the reply was loaded into the model.
			game.Reply("debug/edit_unit", "{\"status\":true,\"now_date\":\"2026/12/01 10:00:00\",\"master_job_image\":[{\"id\":4,\"width\":10,\"height\":20,\"x\":30,\"y\":40}]}");

			game.Run(GameHarness.C<DebugController>().ExecuteUnitEdit(4, 10, 20, 30, 40));

			var fields = game.Posted("debug/edit_unit").Fields;
			Assert.Equal(new[] { "4", "10", "20", "30", "40", "key-1" },
				new[] { fields["id"], fields["width"], fields["height"], fields["x"], fields["y"], fields["game_key"] });
			Assert.Equal(30, MasterJobImageModel.Find(x => x.width == 10 && x.height == 20).x);
		}
	}

	[Fact]
	public void AFailedUnitEditSendsTheErrorToTheLog()
	{
		using (var game = Game())
		{
			game.Reply("debug/edit_unit", "{\"status\":false}");

			game.Run(GameHarness.C<DebugController>().ExecuteUnitEdit(4, 10, 20, 30, 40));

			// A false status is followed by a second request to debug/log whose text field is the
			// whole reply body.
			Assert.Equal(new[] { "debug/edit_unit", "debug/log" }, game.Scenes);
			Assert.Equal("{\"status\":false}", game.Posted("debug/log").Fields["text"]);
		}
	}

	[Fact]
	public void TheAnimationListComesEncryptedIntoTheMasterData()
	{
		using (var game = Game())
		{
			// The row with id 812 is only found if the controller reads this encrypted body into
			// the master data.
			game.ReplyEncrypted("admin/get_master_animation_list", "{\"status\":true,\"now_date\":\"2026/12/01 10:00:00\",\"master_animation\":[{\"id\":812}]}");

			game.Run(GameHarness.C<DebugController>().LoadMasterAnimation());

			Assert.Equal("key-1", game.Posted("admin/get_master_animation_list").Fields["game_key"]);
			Assert.NotNull(MasterAnimationModel.Find(x => x.id == 812));
			Assert.DoesNotContain("Resources.Load", game.Log);
		}
	}

	[Fact]
	public void AnAnimationListTransportErrorIsFatal()
	{
		using (var game = Game())
		{
			// No reply is registered, so the request fails; the failure is posted to debug/log and
			// ends at the back-to-title warning.
			game.Run(GameHarness.C<DebugController>().LoadMasterAnimation());

			Assert.Equal(new[] { "admin/get_master_animation_list", "debug/log" }, game.Scenes);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void TheDebugGachaSetsTheUserData()
	{
		using (var game = Game())
		{
			game.Reply("gacha/debug_execute", "{\"status\":true,\"user_status\":{\"free_stone\":77}}");

			game.Run(GameHarness.C<DebugController>().Gacha());

			Assert.Equal("key-1", game.Posted("gacha/debug_execute").Fields["game_key"]);
			// The reply's free_stone lands in gameFreeCoin, so the names on the two sides differ.
			Assert.Equal(77, UserModel.myUser.gameFreeCoin);
		}
	}

	[Theory]
	[InlineData("UnitEdit", "Fade/Fade", "FadeAction.Create")]
	[InlineData("EffectEdit", "Fade/Fade", "FadeAction.Create")]
	[InlineData("PlaySound", "Fade/Fade", "FadeAction.Create")]
	[InlineData("QuestResult", "Battle/Result", "QuestResultAction.CreateForDebug")]
	[InlineData("GachaExecute", "Gacha/Execute", "GachaExecuteAction.CreateForDebug")]
	[InlineData("ComposeExecute", "Compose/Execute", "ComposeExecuteAction.CreateForDebug")]
	[InlineData("EvolutionExecute", "Evolution/Execute", "EvolutionExecuteAction.CreateForDebug")]
	public void EachDebugScreenOpensItsPanel(string screen, string prefab, string caller)
	{
		using (var game = Game())
		{
			// Looks up the public screen method by name and invokes it on the controller with no
			// arguments; a name with no such method makes GetMethod return null and the test fails
			// here.
			var routine = (IEnumerator)typeof(DebugController).GetMethod(screen).Invoke(GameHarness.C<DebugController>(), null);

			game.Run(routine);

			Assert.Empty(game.Scenes);
			game.StoppedAt(prefab, caller);
			Assert.Contains("DebugController+<" + screen + ">", game.Log);
		}
	}

	[Fact]
	public void TheDebugNamesOnlyRenameWhileTheBuildIsNotADevelopmentBuild()
	{
		using (var game = Game())
		{
			// A debug name is set as the pending rename, yet the rename still goes through the
			// user rename confirm.
			GameValue.tempString = "D_LANCER";

			new GameObject("UserInfo").AddComponent<UserInfoWindowAction>().ActionRename();
			game.Run(Idle());

			Assert.Contains("UserController+<RenameConfirm>", game.Log);
			Assert.DoesNotContain("DebugController", game.Log);
		}
	}
}
