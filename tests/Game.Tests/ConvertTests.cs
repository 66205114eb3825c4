/*
 * Tests ConvertController's account transfer. Info posts the game key to convert/open and stores
 * the returned password in GameConvert.convertPassword before it opens the transfer window.
 * UpdatePassword replaces that password without loading a prefab. Execute sends the entered id and
 * password encrypted with CustomString and URL-escaped, and it reads an encrypted reply. A false
 * status, maintenance or a transport error leaves the stored password or key as it was.
 */
using UnityEngine;
using Xunit;

public class ConvertTests
{
	static GameHarness Game()
	{
		var game = new GameHarness();
		UserModel.myUser.gameKey = "key-1";
		// Clears the stored password, so a test can see whether a reply set it.
		GameConvert.convertPassword = string.Empty;
		return game;
	}

	// What the server reads from a field that the client encrypted and escaped.
	static string Decrypted(string field)
	{
		return CustomString.DecryptString(WWW.UnEscapeURL(field));
	}

	[Fact]
	public void InfoGetsThePasswordAndOpensTheTransferWindow()
	{
		using (var game = Game())
		{
			game.Reply("convert/open", "{\"status\":true,\"maintenance\":false,\"user_converter\":{\"password\":\"pw-1\"}}");

			game.Run(GameHarness.C<ConvertController>().Info());

			Assert.Equal("key-1", game.Posted("convert/open").Fields["game_key"]);
			// CustomString pads with zeros, and decryption keeps the padding.
			Assert.Equal("pw-1", GameConvert.convertPassword);
			game.StoppedAt("Window/ConvertWindow", "ConvertInfoAction.Create");
		}
	}

	[Fact]
	public void UpdatePasswordReplacesThePasswordShown()
	{
		using (var game = Game())
		{
			GameConvert.convertPassword = "pw-1";
			game.Reply("convert/update_password", "{\"status\":true,\"maintenance\":false,\"user_converter\":{\"password\":\"pw-2\"}}");

			game.Run(GameHarness.C<ConvertController>().UpdatePassword());

			Assert.Equal(new[] { "convert/update_password" }, game.Scenes);
			Assert.Equal("pw-2", GameConvert.convertPassword);
			// Updating the password loads no prefab; only the stored value changes.
			Assert.DoesNotContain("Resources.Load", game.Log);
		}
	}

	[Fact]
	public void AFalseStatusKeepsThePasswordAndWarns()
	{
		using (var game = Game())
		{
			GameConvert.convertPassword = "pw-1";
			// A false status keeps pw-1 and ends on the back-to-title warning.
			game.Reply("convert/update_password", "{\"status\":false,\"user_converter\":{\"password\":\"pw-2\"}}");

			game.Run(GameHarness.C<ConvertController>().UpdatePassword());

			Assert.Equal("pw-1", GameConvert.convertPassword);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void InfoDuringMaintenanceShowsTheMaintenanceWindow()
	{
		using (var game = Game())
		{
			game.Reply("convert/open", "{\"status\":true,\"maintenance\":true,\"user_converter\":{\"password\":\"pw-1\"}}");

			game.Run(GameHarness.C<ConvertController>().Info());

			// Under maintenance the password in the reply is not stored.
			Assert.Equal(string.Empty, GameConvert.convertPassword);
			game.StoppedAt("Window/Warning", "MaintenanceWindowAction.Create");
			Assert.DoesNotContain("ConvertInfoAction", game.Log);
		}
	}

	[Fact]
	public void ConvertSendsTheIdAndPasswordEncryptedAndReadsTheEncryptedReply()
	{
		using (var game = Game())
		{
			game.ReplyEncrypted("convert/game_convert", "{\"status\":true,\"maintenance\":false,\"success\":1,\"game_key\":\"key-9\"}");

			game.Run(GameHarness.C<ConvertController>().Execute("ID-123", "pass word"));

			var fields = game.Posted("convert/game_convert").Fields;
			// The id is not posted as plain text. Undoing the escaping and then the encryption
			// gives back both the id and the password with its space.
			Assert.NotEqual("ID-123", fields["game_id"]);
			Assert.Equal("ID-123", Decrypted(fields["game_id"]));
			Assert.Equal("pass word", Decrypted(fields["password"]));
			// The game key is sent as is.
			Assert.Equal("key-1", fields["game_key"]);
			// The key is taken over after the completion message, which needs its window first.
			game.StoppedAt("Window/Warning", "WarningAction.Create");
			Assert.DoesNotContain("WarningBackTitleAction", game.Log);
		}
	}

	[Fact]
	public void ATransportErrorWarnsAndKeepsTheKey()
	{
		using (var game = Game())
		{
			// No reply is registered, so the transfer fails and the old key stays.
			game.Run(GameHarness.C<ConvertController>().Execute("ID-123", "pw"));

			Assert.Equal("key-1", UserModel.myUser.gameKey);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void TheTransferFromTheTitleOpensTheInputWindow()
	{
		using (var game = Game())
		{
			// Opening the transfer from the title posts nothing.
			game.Run(GameHarness.C<ConvertController>().ConvertConfirm());

			Assert.Empty(game.Scenes);
			game.StoppedAt("Window/ConvertWindow", "ConvertAction.Create");
		}
	}
}
