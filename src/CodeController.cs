/*
 * Handles campaign codes. Info creates a CodeInfoAction window, and Execute sends the URL-escaped
 * code to campaign/recieve_code and turns the reply flags into a message window.
 */
using System;
using System.Collections;

public class CodeController : CommonController
{
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);

		CodeInfoAction.Create(4500);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Execute(String code)
	{
		GameCore.instance.ActiveClick(false);

		var api = new GameApi();
		api.AddParam("scene", "campaign/recieve_code");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("code", UnityEngine.WWW.EscapeURL(code));

		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		JsonObject result = !api.isError ? new JsonObject(api.result) : new JsonObject();
		if (!result.GetBool("status"))
		{
			// A failed or errored call goes to FatalError(5000) rather than RertyError.
			FatalError(5000);
			yield break;
		}
		if (result.GetBool("maintenance"))
		{
			MaintenaceError ();
			yield break;
		}
        // The flags are checked in the order campaign_end, check_code, already, recieved. The
        // first that fails shows its message and re-enables clicks, and user data is applied only
        // when all of them pass.
        if (result.GetBool("campaign_end"))
        {
            WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。終了済みのキャンペーンです。", 8000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        if (!result.GetBool("check_code"))
        {
            WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。使用できないコードです。", 8000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        if (result.GetBool("already"))
        {
            WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。すでに適用済みのキャンペーンです。", 8000);
            GameCore.instance.ActiveClick(true);
            yield break;

        }
        if (!result.GetBool("recieved"))
        {
			WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。コードをお確かめください。", 8000);
			GameCore.instance.ActiveClick(true);
            yield break;
        }

		GameValue.SetDataForUser(result);

        yield return null;

        WarningAction.Create("キャンペーンコード", "特典を受け取りました！", 8000);
        GameCore.instance.ActiveClick(true);
	}
}
