/*
 * Runs the tutorial's naming steps and its two server handoffs. Name opens the naming screen with
 * its window hidden behind a guide, and NameConfirm opens a confirm action. ExecuteRename sends
 * GameValue.tempString; on success it starts Next, which records tutorial progress and passes
 * control to UserController.Route. End closes the tutorial and moves to
 * HomeController.MainFromTitle. In ExecuteRename and End, a failed request gets ThrowError plus
 * FatalError and a false status gets WarningError, and both unlock input one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エントリー
/// </summary>
public class TutorialController : CommonController
{
    /// <summary>
    /// 名前変更表示
    /// </summary>
    public IEnumerator Name()
    {
        GameCore.instance.ActiveClick(false);

        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
        GameCore.instance.Refresh();

        yield return null;

        // 名前変更アクション生成
        TutorialNameAction.Create(GameCore.instance.Main, 1);

        // ＢＧＭスタート
        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        // One frame passes after Create before TutorialNameAction.instance is used; its Window is
        // then hidden and the guide created, so the guide shows first when the fade ends.
        yield return null;
        // 窓を非表示
        TutorialNameAction.instance.Window.SetActive(false);
        // チュートリアル窓表示
        TutorialGuideAction.Create(GameCore.instance.Main, 30);
        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 名前変更確認ダイアログ表示
    /// </summary>
    public IEnumerator NameConfirm()
    {
        // No frame passes before the action is created; input is unlocked one frame after.
        GameCore.instance.ActiveClick(false);

        //アクション生成
        TutorialNameConfirmAction.Create(100);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }


    /// <summary>
    /// 名前変更実行
    /// </summary>
    public IEnumerator ExecuteRename()
    {
        GameCore.instance.ActiveClick(false);

        // 名前変更実行
        GameApi api = new GameApi();
        api.AddParam("scene", "user/rename");
        api.AddParam("game_key", GameValue.gameKey);
        // The name is read from GameValue.tempString, which must be set before this runs, and is
        // URL-escaped before it is added.
        api.AddParam("name", WWW.EscapeURL(GameValue.tempString));
        StartCoroutine(api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone)
        {
            yield return null;
        }
        GameCore.instance.ActiveNowLoad(false, "通信中...");

        // エラー
        if (api.isError)
        {
            // After a failure input is unlocked one frame later, so the player can retry from the
            // naming screen.
            ThrowError(api.result);
            FatalError();
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            WarningError();
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameValue.SetDataForUser(res);

        yield return null;
		
        // Next runs on this controller, and input stays locked through the handoff.
        StartCoroutine(Next());
    }
	
	/// <summary>
    /// チュートリアル名前変更成功
    /// </summary>
    public IEnumerator Next()
    {
		GameCore.instance.ActiveClick(false);

        //チュートリアル途中で強制切断した場合、再度名前変更からチュートリアルが開始されないように
        //強制切断時の処理
        GameApi api = new GameApi();
        api.AddParam("scene", "tutorial/next");
        api.AddParam("game_key", GameValue.gameKey);
        StartCoroutine(api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone)
        {
            yield return null;
        }
        GameCore.instance.ActiveNowLoad(false, "通信中...");

        // レスポンスを解析
        JsonObject res = !api.isError ? new JsonObject(api.result) : new JsonObject();

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            // A failed request and a false status both end here with FatalError(3500), and
            // maintenance is checked only after status is true. Input stays locked on both exits.
            FatalError(3500);
            yield break;
        }
        // メンテナンスならポップして終了
        if (res.GetBool("maintenance"))
        {
            MaintenaceError();
            yield break;
        }

        yield return null;
        // ユーザーデータを保存
        GameValue.SetDataForUser(res);

        yield return null;

        // The route is started on GameCore.instance, and input stays locked here.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Route());
    }

    /// <summary>
    /// チュートリアル終了
    /// </summary>
    public IEnumerator End()
    {
		GameCore.instance.ActiveClick(false);
        
		// チュートリアル終了実行
		GameApi api = new GameApi();
		api.AddParam("scene", "tutorial/end");
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		// エラー
		if (api.isError)
		{
			ThrowError(api.result);
			FatalError();
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// レスポンスを解析
		JsonObject res = new JsonObject(api.result);

		// ステータスが無い時はエラー
		if (res.GetBool("status") == false)
		{
			WarningError();
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		GameValue.SetDataForUser(res);
		
		yield return null;

		// The home screen is started on GameCore.instance, and this coroutine leaves input locked.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());       
    }
    
}
