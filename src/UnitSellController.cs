/*
 * Runs the unit sale flow: List shows the sale list, Confirm opens the confirm action, and Execute
 * sends every id in GameValue.selectList in a single request. After a successful sale, the
 * selection is cleared and List reloads the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニットコントローラー
/// </summary>
public class UnitSellController : CommonController
{
    /// <summary>
    /// リスト
    /// </summary>
    public IEnumerator List()
    {
        GameCore.instance.ActiveClick(false);

        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        UnitSellListAction.Create(GameCore.instance.Main, 1);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 確認ダイアログ表示
    /// </summary>
    public IEnumerator Confirm()
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        UnitSellConfirmAction.Create(3500);

        // Input is unlocked on the same frame as Create, with no second wait.
        GameCore.instance.ActiveClick(true);
    }


    /// <summary>
    /// 売却通信
    /// </summary>
    public IEnumerator Execute()
    {
        GameCore.instance.ActiveClick(false);

        // api
        GameApi api = new GameApi();
        api.AddParam("scene", "unit/sell");
        api.AddParam("game_key", GameValue.gameKey);

        // 売却リスト
        for (int i = 0; i < GameValue.selectList.Count; i++ )
        {
            // Keys start at 1: selectList [15, 22] sends user_unit_id_1=15 and user_unit_id_2=22,
            // and an empty list sends no ids.
            int key = i + 1;
            api.AddParam("user_unit_id_" + key, GameValue.selectList[i]);
        }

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
            // Input stays locked on both error exits, and selectList is kept.
            ApiError(api.result);
            yield break;
        }

        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            ApiError(api.result);
            yield break;
        }

        GameValue.SetDataForUser(res);
        // The selection is cleared only after success, so List starts with nothing selected.
        GameValue.selectList = new List<int>();

        yield return null;

        // List's fade and reload unlock input again at its end.
        StartCoroutine(List());
    }
}
