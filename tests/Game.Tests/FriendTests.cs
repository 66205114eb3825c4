/*
 * Runs FriendController's search, request, apply, reject, remove, detail, message, battle and list
 * coroutines and checks the posted fields, the friend and mail models and the window each ends at.
 * Game() builds the harness, sets the game key and loads the given user data, so each test starts
 * with its own friend and mail rows; Friend5 and Request5 describe user 5 as a friend and as a
 * pending request. A false status or a transport error ends at the back-to-title warning, except
 * on the battle lookup, which carries on along the dungeon route to home.
 */
using UnityEngine;
using Xunit;

public class FriendTests
{
	const string Friend5 = "{\"friend_user_id\":5,\"user_id\":5,\"name\":\"Ally\",\"rank\":3}";
	const string Request5 = "{\"id\":40,\"type\":2,\"user_id\":5,\"name\":\"Ally\"}";

	static GameHarness Game(string userData)
	{
		var game = new GameHarness();
		UserModel.myUser.gameKey = "key-1";
		GameValue.SetDataForUser(new JsonObject(userData));
		return game;
	}

	// The dungeon route then goes home (logged in today, so without a new login).
	static void NoDungeonToGoBackTo()
	{
		GameWorld.lastChallengeDungeon = null;
		// Fixes the clock so lastLoginDate and the current date agree.
		XDate.Init("2026/12/01 10:00:00");
		GameLogin.lastLoginDate = XDate.NowDate;
	}

	[Fact]
	public void SearchPostsTheIdAndOpensTheRequestConfirmForTheUserFound()
	{
		using (var game = Game("{\"user_friend\":[]}"))
		{
			game.Reply("friend/search", "{\"status\":true,\"search\":" + Friend5 + "}");

			// The id is posted verbatim as game_id.
			game.Run(GameHarness.C<FriendController>().Search("ID-777"));

			Assert.Equal(new[] { "friend/search" }, game.Scenes);
			Assert.Equal("ID-777", game.Posted("friend/search").Fields["game_id"]);
			Assert.Equal("key-1", game.Posted("friend/search").Fields["game_key"]);
			game.StoppedAt("Window/Warning2", "FriendConfirmAction.Create");
		}
	}

	[Fact]
	public void SearchThatFindsNoUserWarnsInsteadOfConfirming()
	{
		using (var game = Game("{}"))
		{
			// A true status without a search object means no user was found.
			game.Reply("friend/search", "{\"status\":true}");

			game.Run(GameHarness.C<FriendController>().Search("ID-0"));

			game.StoppedAt("Window/Warning", "WarningAction.Create");
			Assert.DoesNotContain("FriendConfirmAction", game.Log);
		}
	}

	[Fact]
	public void ASearchTransportErrorIsLoggedToTheServerAndWarns()
	{
		using (var game = Game("{}"))
		{
			game.Run(GameHarness.C<FriendController>().Search("ID-1"));

			// The failure is also posted to debug/log before the warning.
			Assert.Equal(new[] { "friend/search", "debug/log" }, game.Scenes);
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void RequestSendsTheFriendMailToTheUser()
	{
		using (var game = Game("{}"))
		{
			game.Reply("mail/friend", "{\"status\":true,\"param\":1}");

			game.Run(GameHarness.C<FriendController>().Request(5));

			Assert.Equal(new[] { "mail/friend" }, game.Scenes);
			Assert.Equal("5", game.Posted("mail/friend").Fields["to_user_id"]);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void ApplyMakesTheRequesterAFriendAndDropsTheRequest()
	{
		using (var game = Game("{\"user_friend\":[],\"user_mail\":[" + Request5 + "]}"))
		{
			// The reply adds user 5 as a friend and empties the mail list, dropping request 40.
			game.Reply("friend/apply", "{\"status\":true,\"recieved\":true,\"user_friend\":[" + Friend5 + "],\"user_mail\":[]}");

			game.Run(GameHarness.C<FriendController>().Apply(5));

			Assert.Equal("5", game.Posted("friend/apply").Fields["friend_user_id"]);
			Assert.True(UserFriendModel.CheckFriend(5));
			// The stored name is the reply's name with a suffix appended.
			Assert.Equal("Ally団", UserFriendModel.Find(x => x.friendUserId == 5).name);
			Assert.Empty(UserMailModel.GetRequest());
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void AFalseStatusOnApplyChangesNoFriend()
	{
		using (var game = Game("{\"user_friend\":[],\"user_mail\":[" + Request5 + "]}"))
		{
			// The false reply carries a friend row for user 5, which is not applied.
			game.Reply("friend/apply", "{\"status\":false,\"user_friend\":[" + Friend5 + "]}");

			game.Run(GameHarness.C<FriendController>().Apply(5));

			Assert.False(UserFriendModel.CheckFriend(5));
			Assert.Single(UserMailModel.GetRequest());
			game.StoppedAt("Window/Warning", "WarningBackTitleAction.Create");
		}
	}

	[Fact]
	public void RejectDropsTheRequestWithoutMakingAFriend()
	{
		using (var game = Game("{\"user_friend\":[],\"user_mail\":[" + Request5 + "]}"))
		{
			game.Reply("friend/reject", "{\"status\":true,\"user_mail\":[]}");

			game.Run(GameHarness.C<FriendController>().Reject(5));

			Assert.Equal("5", game.Posted("friend/reject").Fields["friend_user_id"]);
			Assert.Empty(UserMailModel.GetRequest());
			Assert.False(UserFriendModel.CheckFriend(5));
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void RemoveEndsTheFriendship()
	{
		using (var game = Game("{\"user_friend\":[" + Friend5 + "]}"))
		{
			game.Reply("friend/remove", "{\"status\":true,\"user_friend\":[]}");

			game.Run(GameHarness.C<FriendController>().Remove(5));

			Assert.Equal("5", game.Posted("friend/remove").Fields["friend_user_id"]);
			Assert.False(UserFriendModel.CheckFriend(5));
			// The friend count follows the reply's empty friend list.
			Assert.Equal(0, UserModel.myUser.nowFriendCount);
			game.StoppedAt("Window/Warning", "WarningAction.Create");
		}
	}

	[Fact]
	public void DetailAndMessageOpenTheirWindowsWithoutARequest()
	{
		using (var game = Game("{\"user_friend\":[" + Friend5 + "]}"))
		{
			game.Run(GameHarness.C<FriendController>().Detail(UserFriendModel.Find(x => x.friendUserId == 5)));
			game.Run(GameHarness.C<FriendController>().SendConfirm(5));

			// Detail takes the friend row and SendConfirm only the user id; neither posts
			// anything.
			Assert.Empty(game.Scenes);
			game.StoppedAt("Window/Warning4", "FriendConfirmAction.CreateForDetail");
			game.StoppedAt("Mail/SendWindow", "MailSendAction.Create");
		}
	}

	[Fact]
	public void BattleAsksTheHelperForFriendshipAfterTheBattle()
	{
		using (var game = Game("{}"))
		{
			// The reply's search object describes the helper, user 5, shown in the friendship
			// prompt.
			game.Reply("friend/battle", "{\"status\":true,\"search\":" + Friend5 + "}");

			game.Run(GameHarness.C<FriendController>().Battle(5));

			Assert.Equal(new[] { "friend/battle" }, game.Scenes);
			Assert.Equal("5", game.Posted("friend/battle").Fields["from_user_id"]);
			game.StoppedAt("Window/Warning2", "FriendConfirmAction.CreateForBattle");
		}
	}

	[Fact]
	public void AFailedBattleLookupGoesOnWithTheDungeonRoute()
	{
		using (var game = Game("{}"))
		{
			NoDungeonToGoBackTo();
			game.Reply("friend/battle", "{\"status\":false}");

			game.Run(GameHarness.C<FriendController>().Battle(5));

			// With no dungeon to return to and a login today, the route ends at home.
			game.StoppedAt("Home/Main", "HomeMainAction.Create");
			Assert.DoesNotContain("FriendConfirmAction", game.Log);
		}
	}

	[Fact]
	public void AHelperWhoIsAlreadyAFriendIsNotAskedAgainAfterTheDungeonResult()
	{
		// User 5's friend row has user_id but no friend_user_id.
		using (var game = Game("{\"user_status\":{\"tutorial\":0},\"user_friend\":[{\"user_id\":5,\"name\":\"Ally\"}]}"))
		{
			NoDungeonToGoBackTo();
			// The battle's single unit record, in the compact form GameBattle.Unit parses.
			GameBattle.units = new System.Collections.Generic.List<GameBattle.Unit> { new GameBattle.Unit("{\"1\":{\"19\":2,\"41\":5},\"2\":{},\"3\":[],\"4\":[]}") };

			// Action is called on a bare result component, not through game.Run, so the engine
			// loop is driven until nothing is busy.
			new GameObject("Result").AddComponent<DungeonResultAction>().Action();
			EngineLoop.RunUntil(() => !EngineLoop.Busy);

			// No friend/battle request is made for the helper.
			Assert.Empty(game.Scenes);
			game.StoppedAt("Home/Main", "HomeMainAction.Create");
		}
	}

	[Fact]
	public void TheFriendRequestAfterABattleIsSentAsAMailAndTheRouteGoesOn()
	{
		using (var game = Game("{}"))
		{
			NoDungeonToGoBackTo();
			game.Reply("mail/friend", "{\"status\":true,\"param\":1}");

			// BattleRequest mails user 5 and then goes on along the dungeon route home, where
			// Request stops at a warning.
			game.Run(GameHarness.C<FriendController>().BattleRequest(5));

			Assert.Equal(new[] { "mail/friend" }, game.Scenes);
			Assert.Equal("5", game.Posted("mail/friend").Fields["to_user_id"]);
			game.StoppedAt("Home/Main", "HomeMainAction.Create");
		}
	}

	[Fact]
	public void TheListOpensTheFriendScreen()
	{
		using (var game = Game("{}"))
		{
			game.Run(GameHarness.C<FriendController>().List());

			Assert.Empty(game.Scenes);
			game.StoppedAt("Friend/List", "FriendListAction.Create");
		}
	}
}
