/*
 * Drives the mail screens as coroutines that switch input off through
 * GameCore.instance.ActiveClick(false) and back on at each exit they reach. Server actions share
 * one pattern: a GameApi request is built from a scene name and GameValue.gameKey, started on this
 * component and polled each frame until isDone, and the reply is checked twice, first for a
 * transport error and then for a false "status" in the JSON reply. On success,
 * GameValue.SetDataForUser stores the reply in shared state before the local mail models change
 * and the list and window are redrawn. Methods that touch MailListAction.instance or
 * MailWindowAction.instance expect those screens to be open already.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// メール一覧
/// </summary>
public class MailController : CommonController
{
	/// <summary>
	/// メール一覧
	/// </summary>
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);

		// An empty mailbox stops here, before any fade, so the current screen stays as it is and
		// only a warning is shown.
		if(UserMailModel.GetMailCount() < 1){
			WarningAction.Create("警告", "メールが1通もありません！", 220);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// The fade-out finishes before Refresh, so the old screen is cleared while covered; the
		// list is built and the fade-in is awaited before input returns.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		MailListAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール開く
	/// </summary>
	public IEnumerator OpenMail(UserMailModel userMail)
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		// The mail is marked opened before the list redraws, so its row already shows the opened
		// state when the window appears.
		userMail.ExecuteOpen();
		yield return null;
		MailListAction.instance.UpdateUI();
		MailWindowAction.Create(GameCore.instance.Main, 300, userMail);
		GameCore.instance.ActiveClick(true);
		yield return null;
	}
	
	/// <summary>
	/// プレゼントを受け取る
	/// </summary>
	public IEnumerator Present(UserMailModel userMail)
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/open_reward");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_mail_id", userMail.id);
		// The request runs as its own coroutine; this method only waits for isDone, with the
		// loading indicator up the whole time.
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		// A transport failure here and a false status below both end in ThrowError plus
		// FatalError, with input restored before leaving.
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			ThrowError(gameApi.result);
			FatalError(0);
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		WarningAction.Create("プレゼント受取完了", "[FFFF00]"+userMail.gameReward.displayName+"[-]\n\nを受け取りました", 310);
		// Both fields are set to 1 locally so the list and the open window show the mail as
		// received without a reload; MultiDelete sends these same values as its mail_status and
		// temp_status parameters.
		userMail.mailStatus = 1;
		userMail.tempStatus = 1;
		MailListAction.instance.UpdateUI();
		MailWindowAction.instance.UpdateUI();

		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール削除確認
	/// </summary>
	public IEnumerator DeleteConfirm()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		// Only opens the confirmation dialog; no request is sent and no mail changes here.
		WarningAction.CreateForMailDeleteConfirm();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール削除
	/// </summary>
	public IEnumerator Delete()
	{
		// 開いているメール取得
		var userMail = MailWindowAction.instance.userMail;

		// The target is the mail held by the open window, so MailWindowAction.instance must exist
		// with a mail; its id is what the request deletes.
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/delete_one");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_mail_id", userMail.id);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		// A false status here goes to WarningError, while a transport error above still uses
		// FatalError.
		if(webApi.GetBool("status") == false){
			ThrowError(gameApi.result);
			WarningError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}

		GameValue.SetDataForUser(webApi);
		// The local model is removed only after the server reported success, and the window is
		// then closed because its mail is gone.
		UserMailModel.Remove(userMail);

		WarningAction.Create("メール削除", "メールを削除しました", 310);

		MailListAction.instance.UpdateUI();
		MailWindowAction.instance.ActionClose();
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール一括削除確認
	/// </summary>
	public IEnumerator MultiDeleteConfirm()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		WarningAction.CreateForMailMultiDeleteConfirm();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール一括削除
	/// </summary>
	public IEnumerator MultiDelete()
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/bulk_delete");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// Which mails are deleted is not worked out here; the ids come back in the reply.
		gameApi.AddParam("type", 3);
		gameApi.AddParam("mail_status", 1);
		gameApi.AddParam("temp_status", 1);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			ThrowError(gameApi.result);
			WarningError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}

		GameValue.SetDataForUser(webApi);
		// Only ids listed in user_mail_id_list are removed locally, and the count shown is that
		// list's length; a reply listing ids 5 and 8 removes those two models and reports 2.
		var successList = webApi.GetListToInt("user_mail_id_list");
		foreach(var id in successList){
			UserMailModel.RemoveAtId(id);
		}
		WarningAction.Create("メール一括削除", "メールを一括削除しました\n\n成立件数："+successList.Count+"件", 310);
		
		MailListAction.instance.UpdateUI();
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// プレゼント一括受取
	/// </summary>
	public IEnumerator MultiReward()
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/bulk_receive_mail_reward");
		gameApi.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			ThrowError(gameApi.result);
			WarningError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		//一括受取完了取得
		var successList = webApi.GetListToInt("success_user_mail_id_list");
		// The failure list is used only for its count in the message, and successful ids with no
		// local model are skipped by the null check.
		var failedList = webApi.GetListToInt("failure_user_mail_id_list");
		foreach(var id in successList){
			
			var userMail = UserMailModel.Find(x => x.id == id);
			if(userMail != null){

				userMail.tempStatus = 1;
			}
		}
		WarningAction.Create("プレゼント一括受取", "プレゼントを一括受取しました\n\n成立件数："+successList.Count+"件\n失敗件数："+failedList.Count+"件", 310);
		MailListAction.instance.UpdateUI();
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール更新
	/// </summary>
	public IEnumerator Reload()
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/reload");
		gameApi.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		// After the reply arrives, the loading indicator stays up for two more seconds before the
		// result is checked.
		yield return new WaitForSeconds(2.0f);
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			ThrowError(gameApi.result);
			WarningError(0);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		// No local mail model is changed here; the list redraws from whatever SetDataForUser
		// stored.
		WarningAction.Create("メール更新", "メールを更新しました", 310);

		MailListAction.instance.UpdateUI();
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// メール送信
	/// </summary>
	public IEnumerator Send(int user_id, string text)
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/send");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// The message text is URL-escaped before it is added; the recipient id is added unchanged.
		gameApi.AddParam("text", WWW.EscapeURL(text));
		gameApi.AddParam("to_user_id", user_id);
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		// Both kinds of send failure show only a warning and skip ThrowError and the error
		// handlers used elsewhere.
		if(gameApi.isError){
			WarningAction.Create("送信失敗", "送信に失敗しました", 3500);

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			WarningAction.Create("送信失敗", "送信に失敗しました", 3500);
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		WarningAction.Create("送信完了", "メールを送りました！", 3500);
		GameCore.instance.ActiveClick(true);
	}
}
