/*
 * Handles account transfer. Info and UpdatePassword fetch the user_converter object and store its
 * password in GameConvert.convertPassword; Info also opens the info window. ConvertConfirm opens
 * the input window. Execute sends the entered id and password encrypted and URL-escaped, decrypts
 * the reply, and on success stores the returned game_key in UserModel.myUser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConvertController : CommonController {
	
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi ();
		api.AddParam ("scene", "convert/open");
		api.AddParam ("game_key", GameValue.gameKey);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			// No retry status is given, so a failed call shows the back-to-title window.
			RertyError();
			
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
		// The password is read from the nested user_converter dictionary, not from the top level
		// of the reply.
		JsonObject json = new JsonObject(result.GetDictionary("user_converter"));
		GameConvert.convertPassword = json.GetString("password");
		
		// The info window is created only after the password is stored, at depth 4500.
		ConvertInfoAction.Create(4500);
		
		// 適当にまってあげる
		yield return null;

		GameCore.instance.ActiveClick(true);

	}

	public IEnumerator UpdatePassword()
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi ();
		api.AddParam ("scene", "convert/update_password");
		api.AddParam ("game_key", GameValue.gameKey);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			RertyError();
			
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
		JsonObject json = new JsonObject(result.GetDictionary("user_converter"));
		GameConvert.convertPassword = json.GetString("password");
		
		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}


	public IEnumerator ConvertConfirm()
	{
		GameCore.instance.ActiveClick(false);
		
		ConvertAction.Create(4500);
		
		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Execute(string gameId, string password)
	{
		GameCore.instance.ActiveClick(false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "convert/game_convert");
		api.AddParam ("game_key", GameValue.gameKey);
		// Each value is encrypted first and then URL-escaped, so the encrypted text travels safely
		// in the request.
		api.AddParam ("game_id", WWW.EscapeURL (CustomString.EncryptString(gameId)));
		api.AddParam ("password", WWW.EscapeURL (CustomString.EncryptString(password)));

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");

		JsonObject result = (api.isError == false) ? new JsonObject(CustomString.DecryptString(api.result)) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			RertyError();
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}

		// A success value greater than 0 means the transfer worked; 0 or a missing value shows the
		// wrong id or password message.
		if(result.GetInt("success") > 0){
			WarningAction.Create("引き継ぎ", "引き継ぎ完了しました！", 30000);
			// Replaces the game key held by UserModel.myUser with the one returned for the
			// transferred account.
			UserModel.myUser.gameKey = result.GetString("game_key");

		}else{
			WarningAction.Create("引き継ぎ", "引き継ぎできません\nIDかパスワードが間違っている可能性があります", 30000);
		}


		// 適当にまってあげる
		yield return null;


		GameCore.instance.ActiveClick(true);
	}
}
