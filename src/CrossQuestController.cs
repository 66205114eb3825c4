/*
 * Handles the transfer of data from Cross Quest. Info opens the input window, and Execute posts
 * the entered id and password, URL-escaped but not encrypted, to convert/cross_quest_convert and
 * decrypts the reply. A failed status picks its message from error_code. On success the user data
 * is updated and the number of added stones is reported.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossQuestController : CommonController {
	
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);

		ConvertCqInfoAction.Create(4500);
		
		// 適当にまってあげる
		yield return null;

		GameCore.instance.ActiveClick(true);

	}

	public IEnumerator Execute(string gameId, string password)
	{
		GameCore.instance.ActiveClick(false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "convert/cross_quest_convert");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("game_id", WWW.EscapeURL (gameId));
		api.AddParam ("password", WWW.EscapeURL (password));

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");

		JsonObject result = (api.isError == false) ? new JsonObject(CustomString.DecryptString(api.result)) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {

			// error_code 1 means the id was already used and 2 means the user already took a
			// transfer; any other code, including a transport error, shows the wrong id or
			// password message.
			int tmp = result.GetInt("error_code");

			if(tmp == 1){
			    WarningAction.Create("クロスクエストからのデータ引継", "引き継ぎできません\nすでに適用済みのIDです。", 30000);
			}else if(tmp == 2){
			    WarningAction.Create("クロスクエストからのデータ引継", "引き継ぎできません\nすでに適用済みのユーザーです。", 30000);
			}else{
			    WarningAction.Create("クロスクエストからのデータ引継", "引き継ぎできません\nIDかパスワードが間違っている可能性があります", 30000);
			}


			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}
		
		// ユーザーデータ更新
		GameValue.SetDataForUser (result);

		// 適当にまってあげる
		yield return null;
		
		// add_stone is read from the same reply after it has been applied to the user data, and
		// the message uses depth 8000.
		WarningAction.Create("クロスクエストからのデータ引継", "データ引継が完了しました！\n魔金貨が" + result.GetInt("add_stone") + "枚追加されました。", 8000);
		
		GameCore.instance.ActiveClick(true);
	}
}
