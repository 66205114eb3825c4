/*
 * Exercises MailController's list, open, claim, delete, bulk, reload and send routines against
 * replies from the loopback server. The tests check the posted fields, how UserMailModel and the
 * user's gold change, and which warning window each outcome ends at. A true status updates the
 * models. A false status or a missing reply posts debug/log and ends at the back-to-title warning,
 * except for sending, which ends at a plain warning.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MailTests
{
	// 3 and 4 are operator mails, 3 with 100 gold unclaimed, 4 already read and claimed; 5 is a user's mail.
	const string Mails = "{\"user_status\":{\"game_money\":100},\"user_mail\":["
		+ "{\"id\":3,\"type\":3,\"text\":\"Gift\",\"mail_status\":0,\"temp_type\":2,\"temp_id\":0,\"temp_value\":100,\"temp_status\":0},"
		+ "{\"id\":4,\"type\":3,\"text\":\"Old\",\"mail_status\":1,\"temp_type\":2,\"temp_value\":50,\"temp_status\":1},"
		+ "{\"id\":5,\"type\":1,\"name\":\"Ally\",\"text\":\"Hello\",\"mail_status\":0}]}";

	/// <summary>
	/// Resets the static mail model before loading, so only the given mails are held by the time
	/// the test runs.
	/// </summary>
	static GameHarness Game(string userData)
	{
		var game = new GameHarness();
		UserModel.myUser.gameKey = "key-1";
		UserMailModel.Reset();
		GameValue.SetDataForUser(new JsonObject(userData));
		return game;
	}

	static UserMailModel Mail(int id) { return UserMailModel.Find(x => x.id == id); }

	// The open mail as its window holds it when the delete is confirmed.
	static void OpenWindowOf(UserMailModel mail)
	{
		// Delete reads the mail from this static instance, which is why the posted user_mail_id
		// matches the mail set here.
		MailWindowAction.instance = new GameObject("MailDetail").AddComponent<MailWindowAction>();
		MailWindowAction.instance.Setting(mail);
	}

	[Fact]
	public void TheListOpensTheMailScreen()
	{
		using (var game = Game(Mails))
		{
			// The scene's sound manager, which the screen's music needs.
			new GameObject("SoundManager").AddComponent<SoundManager>();

			game.Run(GameHarness.C<MailController>().List());

			Assert.Empty(game.Scenes);
			game.StoppedAt("Mail/List", "MailListAction.Create");
		}
	}

	/// <summary>
	/// The only mail is of type 2, which the list treats as no mail: it warns and neither fades nor
	/// builds the list.
	/// </summary>
	[Fact]
	public void WithNoMailTheListWarnsAndStaysOnTheScreen()
	{
		using (var game = Game("{\"user_mail\":[" + "{\"id\":40,\"type\":2,\"user_id\":5}]}"))
		{
			game.Run(GameHarness.C<MailController>().List());

			game.StoppedAt("Window/Warning", "WarningAction.Create");
			Assert.DoesNotContain("Fade/Fade", game.Log);
			Assert.DoesNotContain("MailListAction", game.Log);
		}
	}

	/// <summary>
	/// Opening mail 5 posts its id and clears its new flag, leaving mail 3 as the one new mail,
	/// since mail 4 was already read.
	/// </summary>
	[Fact]
	public void OpeningAMailMarksItReadAndTellsTheServer()
	{
		using (var game = Game(Mails))
		{
			game.Reply("mail/open", "{\"status\":true}");

			game.Run(GameHarness.C<MailController>().OpenMail(Mail(5)));

			Assert.Equal("5", game.Posted("mail/open").Fields["user_mail_id"]);
			Assert.False(Mail(5).isNew);
			Assert.Equal(1, UserMailModel.GetMailCountForNew());
		}
	}

	/// <summary>
	/// The reply's user status replaces the gold, so 100 becomes 600. Mail 3's reward, temp_type 2
	/// with value 100, reads as 100G.
	/// </summary>
	[Fact]
	public void PresentReceivesTheGiftIntoTheUserData()
	{
		using (var game = Game(Mails))
		{
			game.Reply("mail/open_reward", "{\"status\":true,\"user_status\":{\"game_money\":600}}");

			game.Run(GameHarness.C<MailController>().Present(Mail(3)));

			Assert.Equal("3", game.Posted("mail/open_reward").Fields["user_mail_id"]);
			Assert.Equal("key-1", game.Posted("mail/open_reward").Fields["game_key"]);
			Assert.Equal(600, UserModel.myUser.gameMoney);
			Assert.Equal("100G", Mail(3).gameReward.displayName);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	/// <summary>
	/// A false status still posts debug/log; the gold stays at 100 and the gift is not marked
	/// opened.
	/// </summary>
	[Fact]
	public void AFalseStatusOnPresentIsLoggedAndGivesNothing()
	{
		using (var game = Game(Mails))
		{
			game.Reply("mail/open_reward", "{\"status\":false,\"user_status\":{\"game_money\":600}}");

			game.Run(GameHarness.C<MailController>().Present(Mail(3)));

			Assert.Equal(new[] { "mail/open_reward", "debug/log" }, game.Scenes);
			Assert.Equal(100, UserModel.myUser.gameMoney);
			Assert.False(Mail(3).isPresentOpen);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	/// <summary>
	/// Removing mail 5 leaves mails 3 and 4, so the count drops from 3 to 2.
	/// </summary>
	[Fact]
	public void DeleteRemovesTheOpenMail()
	{
		using (var game = Game(Mails))
		{
			OpenWindowOf(Mail(5));
			game.Reply("mail/delete_one", "{\"status\":true}");

			game.Run(GameHarness.C<MailController>().Delete());

			Assert.Equal("5", game.Posted("mail/delete_one").Fields["user_mail_id"]);
			Assert.Null(Mail(5));
			Assert.Equal(2, UserMailModel.GetMailCount());
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void AFalseStatusOnDeleteKeepsTheMail()
	{
		using (var game = Game(Mails))
		{
			OpenWindowOf(Mail(5));
			game.Reply("mail/delete_one", "{\"status\":false}");

			game.Run(GameHarness.C<MailController>().Delete());

			Assert.NotNull(Mail(5));
			Assert.Equal(new[] { "mail/delete_one", "debug/log" }, game.Scenes);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	/// <summary>
	/// The bulk delete asks by filter for type 3 mail that is read and claimed, yet only the ids
	/// the reply lists are removed locally. Mail 4 goes, and mail 3, which is unclaimed, stays.
	/// </summary>
	[Fact]
	public void DeleteManyAsksForReadClaimedOperatorMailAndRemovesOnlyWhatTheServerDeleted()
	{
		using (var game = Game(Mails))
		{
			game.Reply("mail/bulk_delete", "{\"status\":true,\"user_mail_id_list\":[4]}");

			game.Run(GameHarness.C<MailController>().MultiDelete());

			var fields = game.Posted("mail/bulk_delete").Fields;
			Assert.Equal(new[] { "3", "1", "1" }, new[] { fields["type"], fields["mail_status"], fields["temp_status"] });
			Assert.Null(Mail(4));
			Assert.NotNull(Mail(3));
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void ReceiveManyMarksOnlyTheSucceededGiftsReceived()
	{
		using (var game = Game(Mails))
		{
			// Makes mail 4 unclaimed too. The reply then succeeds only for 3, names an unknown 99
			// that is ignored, and fails 4.
			Mail(4).tempStatus = 0;
			game.Reply("mail/bulk_receive_mail_reward", "{\"status\":true,\"success_user_mail_id_list\":[3,99],\"failure_user_mail_id_list\":[4],\"user_status\":{\"game_money\":700}}");

			game.Run(GameHarness.C<MailController>().MultiReward());

			Assert.True(Mail(3).isPresentOpen);
			Assert.False(Mail(4).isPresentOpen);
			Assert.Equal(700, UserModel.myUser.gameMoney);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	/// <summary>
	/// Reload replaces the list wholly: the three mails give way to the one in the reply.
	/// </summary>
	[Fact]
	public void ReloadReplacesTheMails()
	{
		using (var game = Game(Mails))
		{
			game.Reply("mail/reload", "{\"status\":true,\"user_mail\":[{\"id\":9,\"type\":1,\"text\":\"New\"}]}");

			game.Run(GameHarness.C<MailController>().Reload());

			Assert.Equal(new[] { 9 }, UserMailModel.GetList().Select(x => x.id).ToArray());
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	/// <summary>
	/// With no reply the reload fails, posts debug/log and keeps all three mails.
	/// </summary>
	[Fact]
	public void ATransportErrorOnReloadKeepsTheMails()
	{
		using (var game = Game(Mails))
		{
			game.Run(GameHarness.C<MailController>().Reload());

			Assert.Equal(new[] { "mail/reload", "debug/log" }, game.Scenes);
			Assert.Equal(3, UserMailModel.GetMailCount());
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	/// <summary>
	/// The text is posted URL-escaped; unescaping the field gives back the Japanese text and the
	/// ampersand unchanged.
	/// </summary>
	[Fact]
	public void SendPostsTheEscapedTextToTheFriend()
	{
		using (var game = Game("{}"))
		{
			game.Reply("mail/send", "{\"status\":true}");

			game.Run(GameHarness.C<MailController>().Send(5, "よろしく & thanks"));

			var fields = game.Posted("mail/send").Fields;
			Assert.Equal("5", fields["to_user_id"]);
			Assert.Equal("よろしく & thanks", WWW.UnEscapeURL(fields["text"]));
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	/// <summary>
	/// With no reply the send posts no debug/log and ends at the plain warning, not the
	/// back-to-title one.
	/// </summary>
	[Fact]
	public void AFailedSendOnlyWarns()
	{
		using (var game = Game("{}"))
		{
			game.Run(GameHarness.C<MailController>().Send(5, "hi"));

			Assert.Equal(new[] { "mail/send" }, game.Scenes);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
			Assert.DoesNotContain("WarningBackTitleAction", game.Log);
		}
	}
}
