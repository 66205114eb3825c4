/*
 * Drives the friend screens: looking up cooperating players, sending, accepting and rejecting
 * friend requests, listing, showing details of and removing friends. Every server call follows the
 * same steps: build a GameApi request with a scene name and GameValue.gameKey, run it as a
 * coroutine, poll isDone each frame behind a loading overlay, then check isError and the JSON
 * "status" flag. Lookups (Battle, Search) hand their "search" object to a confirm coroutine that
 * opens a FriendConfirmAction window. Every coroutine turns off GameCore clicks first and turns
 * them back on at its end, unless it hands control to another coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendController : CommonController {

	// 協力者
	public IEnumerator Battle(int id) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "friend/battle");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("from_user_id", id);
		// Execute runs as its own coroutine on this controller while the loop below checks isDone
		// once per frame. The overlay stays up for the whole wait and is hidden before either
		// result check, so an error never leaves it showing.
		StartCoroutine(api.Execute());

		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		if(api.isError) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
			yield break;
		}
		
		// The raw result is parsed into a JsonObject; "status" false means the server refused the
		// request even though the transport worked.
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
			yield break;
		}

		GameCore.instance.StartCoroutine(BattleConfirm(data.GetObject("search")));
	}


	// 協力者のバトル開始時に再検索
	public IEnumerator BattleConfirm(object search) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		// A missing search object goes back to the dungeon route and exits before
		// ActiveClick(true), leaving clicks to Route.
		if(search!=null) {
			FriendConfirmAction.CreateForBattle(GameCore.instance.Main, 300, search);
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
			yield break;
		}

		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	// 協力者へフレンド申請
	public IEnumerator BattleRequest(int userId) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "mail/friend");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("to_user_id", userId);
		StartCoroutine(api.Execute());

		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		if(api.isError) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
			yield break;
		}

		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
			yield break;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
	}


	// フレンド一覧表示
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		FriendListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick(true);
	}
	
    
	// フレンド検索
	public IEnumerator Search(string value) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "friend/search");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("game_id", value);
		StartCoroutine(api.Execute());

		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		if(api.isError) {
			ThrowError(api.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		
		// The "search" object may be null when no user matched, and RequestConfirm handles that
		// case.
		GameCore.instance.StartCoroutine(RequestConfirm(data.GetObject("search")));
	}
	
	public IEnumerator RequestConfirm(object search) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		// With a result, a confirm window opens. Without one, a warning states that no user with
		// that ID could be retrieved.
		if(search!=null) {
			FriendConfirmAction.Create(GameCore.instance.Main, 300, search);
		} else {
			WarningAction.Create("ID検索", "該当のIDのユーザーは取得できませんでした", 310);
		}

		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	
	// フレンド検索からの申請
	public IEnumerator Request(int userId) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "mail/friend");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("to_user_id", userId);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if(api.isError) {
			ThrowError(api.result);
			FatalError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			WarningError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// The integer "param" picks the message. For example, 1 gives "request completed", 0 gives
		// "already friends or already requested", and -1 gives "request failed".
		if(data.GetInt("param") > 0) {
			WarningAction.Create("フレンド申請", "申請が完了しました", 310);
		} else if (data.GetInt("param") == 0) {
			WarningAction.Create("フレンド申請", "既にフレンドあるいは申請済です", 310);
		} else {
			WarningAction.Create("フレンド申請", "申請に失敗しました", 310);
		}

		GameCore.instance.ActiveClick(true);
	}
	
	// フレンドリクエスト通知から
	public IEnumerator ResponseConfirm(UserMailModel userMail) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		FriendConfirmAction.CreateForApply(GameCore.instance.Main, 300, (userMail.castObject));

		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	// フレンドリクエスト通知から
	public IEnumerator RejectConfirm(object search) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		FriendConfirmAction.CreateForReject(GameCore.instance.Main, 300, search);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	

	// フレンド承認
	public IEnumerator Apply(int userId) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "friend/apply");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("friend_user_id", userId);
		StartCoroutine(api.Execute());

		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		if(api.isError) {
			ThrowError(api.result);
			FatalError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			WarningError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// ユーザー設定
		GameValue.SetDataForUser(data);
		// A true "recieved" flag means the friendship was made. Otherwise the message reports that
		// the friend limit has been reached.
		if (data.GetBool("recieved")) {
			WarningAction.Create("フレンド承認完了", "フレンドになりました", 310);
		} else {
			WarningAction.Create("フレンド承認失敗", "フレンドが上限に達しています", 310);
		}

		// フレンド一覧の通知を更新しておく
		if(FriendListAction.instance != null) {
			FriendListAction.instance.UpdateRequestUI();
		}

		GameCore.instance.ActiveClick(true);
	}


	// フレンド拒否
	public IEnumerator Reject(int userId) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "friend/reject");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("friend_user_id", userId);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if(api.isError) {
			ThrowError(api.result);
			FatalError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			WarningError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// ユーザー設定
		GameValue.SetDataForUser(data);

		yield return null;

		WarningAction.Create("フレンド拒否完了", "フレンド申請を拒否しました", 310);

		// フレンド一覧の通知を更新しておく
		if(FriendListAction.instance != null) {
			FriendListAction.instance.UpdateRequestUI();
		}

		GameCore.instance.ActiveClick(true);
	}


	// フレンドを詳細表示
	public IEnumerator Detail(UserFriendModel userFriend) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		FriendConfirmAction.CreateForDetail(GameCore.instance.Main, 300, userFriend.castObject);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	// フレンドを解除選択
	public IEnumerator RemoveConfirm(object search) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		FriendConfirmAction.CreateForDelete(GameCore.instance.Main, 300, search);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	// フレンドにメール送信選択
	public IEnumerator SendConfirm(int userId) {
		GameCore.instance.ActiveClick(false);

		yield return null;

		MailSendAction.Create(GameCore.instance.Main, 400, userId);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	// フレンドを削除
	public IEnumerator Remove(int userId) {
		GameCore.instance.ActiveClick(false);

		GameApi api = new GameApi();
		api.AddParam("scene", "friend/remove");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("friend_user_id", userId);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if(api.isError) {
			ThrowError(api.result);
			FatalError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			WarningError(0);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// ユーザー設定
		GameValue.SetDataForUser(data);

		yield return null;

		WarningAction.Create("フレンド解除完了", "フレンドを解除しました", 310);

		// フレンド一覧の通知を更新しておく
		if(FriendListAction.instance != null) {
			// Removing a friend changes the list itself, so this calls UpdateUI instead of the
			// UpdateRequestUI that Apply and Reject use.
			FriendListAction.instance.UpdateUI();
		}

		GameCore.instance.ActiveClick(true);
	}

}
