/*
 * Checks CodeController's campaign code flow through GameHarness. Info only opens the code window.
 * Execute posts the game key and the code to campaign/recieve_code, and it credits free coins only
 * when the reply shows the code was received. Failures, refusals and maintenance each end on their
 * own warning action, which StoppedAt checks by prefab path and action name.
 */
using UnityEngine;
using Xunit;

public class CodeTests
{
	/// <summary>
	/// Each test starts with game key key-1 and 5 free coins, so a reply with free_stone 55 shows
	/// whether it was applied.
	/// </summary>
	static GameHarness Game()
	{
		var game = new GameHarness();
		UserModel.myUser.gameKey = "key-1";
		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"free_stone\":5}}"));
		return game;
	}

	[Fact]
	public void InfoOpensTheCodeWindow()
	{
		using (var game = Game())
		{
			game.Run(GameHarness.C<CodeController>().Info());

			Assert.Empty(game.Scenes);
			game.StoppedAt("Window/CodeWindow", "CodeInfoAction.Create");
		}
	}

	[Fact]
	public void AReceivedCodeGivesItsReward()
	{
		using (var game = Game())
		{
			game.Reply("campaign/recieve_code", "{\"status\":true,\"maintenance\":false,\"check_code\":true,\"recieved\":true,\"user_status\":{\"free_stone\":55}}");

			// The code holds a plus, a space and an ampersand. The test unescapes the posted field
			// before comparing, so the field must decode back to the same text.
			game.Run(GameHarness.C<CodeController>().Execute("AB+12 &"));

			Assert.Equal(new[] { "campaign/recieve_code" }, game.Scenes);
			Assert.Equal("key-1", game.Posted("campaign/recieve_code").Fields["game_key"]);
			Assert.Equal("AB+12 &", WWW.UnEscapeURL(game.Posted("campaign/recieve_code").Fields["code"]));
			Assert.Equal(55, UserModel.myUser.gameFreeCoin);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	/// <summary>
	/// Each case breaks one condition for a grant, and the coins stay at 5 despite the free_stone
	/// 55 in the reply.
	/// </summary>
	[Theory]
	[InlineData("\"campaign_end\":true,\"check_code\":true,\"recieved\":true")]
	[InlineData("\"check_code\":false,\"recieved\":true")]
	[InlineData("\"check_code\":true,\"already\":true,\"recieved\":true")]
	[InlineData("\"check_code\":true,\"recieved\":false")]
	public void ACodeThatIsNotReceivedGivesNothing(string reason)
	{
		using (var game = Game())
		{
			game.Reply("campaign/recieve_code", "{\"status\":true,\"maintenance\":false," + reason + ",\"user_status\":{\"free_stone\":55}}");

			game.Run(GameHarness.C<CodeController>().Execute("USED"));

			Assert.Equal(5, UserModel.myUser.gameFreeCoin);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void ATransportErrorIsFatal()
	{
		using (var game = Game())
		{
			// No reply is registered, which this test treats as a transport error. The post is
			// still made once, and the flow goes back to the title.
			game.Run(GameHarness.C<CodeController>().Execute("CODE"));

			Assert.Equal(new[] { "campaign/recieve_code" }, game.Scenes);
			Assert.Equal(5, UserModel.myUser.gameFreeCoin);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void MaintenanceShowsTheMaintenanceWindow()
	{
		using (var game = Game())
		{
			game.Reply("campaign/recieve_code", "{\"status\":true,\"maintenance\":true,\"check_code\":true,\"recieved\":true,\"user_status\":{\"free_stone\":55}}");

			game.Run(GameHarness.C<CodeController>().Execute("CODE"));

			Assert.Equal(5, UserModel.myUser.gameFreeCoin);
			game.StoppedAt("Window/Warning", "MaintenanceWindowAction.Create");
		}
	}
}
