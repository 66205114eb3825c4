/*
 * Handles the unit screens: the top and list screens, a detail view, and the dialogs and server
 * calls made from it. Screen openers follow the fade, Refresh, create, fade-in pattern. Detail
 * instead adds UserUnitDetailAction on GameCore.instance.Front without Refresh, and DetailClose
 * destroys it. Favorite, UseItem, CheckUseItem and Rename send one request each, update the local
 * model on success and redraw through UserUnitDetailAction.instance, so the detail view must be
 * open. CheckUseItem can lead to UseItem through a confirm popup. Warnings and small dialogs lock
 * input for a frame or two around creating their action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニットコントローラー
/// </summary>
public class UnitController : CommonController
{
    /// <summary>
    /// トップ
    /// </summary>
    public IEnumerator Top()
    {
        GameCore.instance.ActiveClick(false);

        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        // The BGM is switched while the screen is still covered.
        UnitTopAction.Create(GameCore.instance.Main, 1);
        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }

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

        // Unlike Top, no BGM change is made here.
        UnitListNewAction.Create(GameCore.instance.Main, 1);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// 詳細表示
    /// </summary>
    public IEnumerator Detail(UserUnitModel userUnit)
    {
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(2000));
        UserUnitDetailAction.Create(GameCore.instance.Front, 1005, userUnit);
        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// 詳細表示
    /// </summary>
    public IEnumerator Detail(GameUnitModel userUnit)
    {
        // Same steps as the UserUnitModel overload, but it takes a GameUnitModel.
        GameCore.instance.ActiveClick(false);
        // フェードアウト

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(2000));
        UserUnitDetailAction.Create(GameCore.instance.Front, 1005, userUnit);
        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 詳細を閉じる
    /// </summary>
    public IEnumerator DetailClose()
    {
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(15000));
        Destroy(UserUnitDetailAction.instance.gameObject);
        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// お気に入り設定
    /// </summary>
    public IEnumerator Favorite(UserUnitModel userUnit)
    {
        // On both error paths input is re-enabled after one frame so the warning can be dismissed.
        GameCore.instance.ActiveClick(false);
        // api
        GameApi api = new GameApi();
        api.AddParam("scene", "unit/favorite");
        api.AddParam("game_key", GameValue.gameKey);
        // Only the unit id is sent; the new favorite state is worked out locally after success.
        api.AddParam("user_unit_id", userUnit.id);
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
            NotUnitFavoriteAction.Create(10000);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            ThrowError(api.result);
            NotUnitFavoriteAction.Create(10000);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameValue.SetDataForUser(res);
        // Toggles locally without reading the reply: 2 becomes 0, 0 becomes 2, and any other
        // value, such as 1, becomes 2.
        userUnit.favorite = userUnit.favorite == 2 ? 0 : 2;

        yield return null;

        UserUnitDetailAction.instance.UpdateUnitFavorite();

        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// アイテム使用通信
    /// </summary>
    public IEnumerator UseItem(UserUnitModel userUnit, UserItemModel userItem)
    {
        GameCore.instance.ActiveClick(false);
        // api
        GameApi api = new GameApi();
        api.AddParam("scene", "item/use_for_unit");
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_unit_id", userUnit.id);
        api.AddParam("user_item_id", userItem.id);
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
            // A failed request gets FatalError(3500), while a false status below gets the lighter
            // WarningError(3500).
            FatalError(3500);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            WarningError(3500);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameValue.SetDataForUser(res);
        // After storing the reply, this waits for GameData.JunctionForUser(res) to finish on
        // GameCore.instance before the skill status is reloaded.
        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(res));

        yield return null;

        // スキルステータス再取得
        userUnit.ReloadSkillStatus();

        // The popup text is the response's detail field.
        WarningAction.Create("道具使用", res.GetString("detail"), 10000);

        yield return null;

        UserUnitDetailAction.instance.UpdateUI();

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム使用可能確認ダイアログ通信
    /// </summary>
    public IEnumerator CheckUseItem(UserUnitModel userUnit, UserItemModel userItem)
    {
        GameCore.instance.ActiveClick(false);
        // api
        GameApi api = new GameApi();
        api.AddParam("scene", "item/check_use_for_unit");
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_unit_id", userUnit.id);
        api.AddParam("user_item_id", userItem.id);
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

        // When available_flag is false, only a notice is shown. When it is true, a confirm popup
        // appears whose OK starts UseItem on GameCore.instance and whose cancel does nothing.
        // UpdateUI and the input unlock below run at once, without waiting for that choice.
        if (!res.GetBool("available_flag"))
        {
            WarningAction.Create("道具使用", res.GetString("detail"), 10000);
        }
        else
        {
            WarningAction.CreateForConfirm("道具使用", res.GetString("detail"), () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().UseItem(userUnit, userItem));
            }, () =>
            {
            });
        }

        yield return null;

        UserUnitDetailAction.instance.UpdateUI();

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// ユニット名変更ダイアログ
    /// </summary>
    public IEnumerator RenameWindow(UserUnitModel userUnit)
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        UnitRenameAction.Create(35000, userUnit);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// ユニット名変更
    /// </summary>
    public IEnumerator Rename(UserUnitModel userUnit, string name)
    {

        // No loading indicator is shown for this request, and on failure input is re-enabled
        // after one frame so the warning popup can be dismissed.
        GameCore.instance.ActiveClick(false);
        // api
        GameApi api = new GameApi();
        api.AddParam("scene", "unit/rename");
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_unit_id", userUnit.id);
        // The server gets the URL-escaped name, while the local model below stores the raw one.
        api.AddParam("name", WWW.EscapeURL(name));
        StartCoroutine(api.Execute());
        while (!api.isDone)
        {
            yield return null;
        }

        // エラー
        if (api.isError)
        {
            ThrowError(api.result);
            WarningAction.Create("警告", "変更できませんでした\n時間をおいてから再度行ってください", 36000);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            ThrowError(api.result);
            WarningAction.Create("警告", "変更できませんでした\n時間をおいてから再度行ってください", 36000);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameValue.SetDataForUser(res);
        // The local name is set only after a successful reply, so a failed rename leaves the shown
        // name unchanged.
        userUnit.name = name;

        yield return null;

        UserUnitDetailAction.instance.UpdateUI();

        WarningAction.Create("名前変更完了", "名前を変更しました", 40000);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    /// <summary>
    /// ヘルパー詳細表示
    /// </summary>
    public IEnumerator DetailForHelper(GameUnitModel unit)
    {
        // Builds its own FadeAction on Front instead of using FadeStart, and waits on isComplete
        // before creating the helper detail.
        GameCore.instance.ActiveClick(false);
        // オブジェクト生成 フェードアウト
        var Fade = FadeAction.Create(GameCore.instance.Front, 10000, 0.1f);
        Fade.GetComponent<FadeAction>().Play(true);
        while (!Fade.GetComponent<FadeAction>().isComplete)
        {
            yield return null;
        }

        yield return null;
        // 詳細表示アクション生成
        var main = UnitDetailAction.CreateHelper(GameCore.instance.Front, 1005, unit);

        yield return null;
        // フェードイン
        Fade.GetComponent<FadeAction>().Play(false);
        // The loop ends only once the fade object has been destroyed, which Unity reports as null.
        while (Fade != null)
        {
            yield return null;
        }

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// ソート画面表示
    /// </summary>
    public IEnumerator Sort(GameCore.CallbackAsync callback)
    {
        // The callback is passed on to UnitSortAction, and nothing here calls it.
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        UnitSortAction.Create(GameCore.instance.Front, 350, callback);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// ユニット未選択警告
    /// </summary>
    public IEnumerator WarningNonSelect()
    {
        // クリック無効
        GameCore.instance.ActiveClick(false);

        // アクション生成
        var main = WarningAction.Create(GameCore.instance.Main, 30000);
        // This overload takes a parent and a number and returns the object, whose WarningAction is
        // then filled by UpdateNonSelectForUnit.
        main.GetComponent<WarningAction>().UpdateNonSelectForUnit();

        yield return null;

        // クリック有効
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// ユニット数オーバー警告
    /// </summary>
    public IEnumerator WarningCount()
    {
        // クリック無効
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        WarningAction.Create("ユニットが一杯です", "ユニットが所持枠を超えています！\nユニットを売却するなど、所持数を減らしてください", 50000);

        yield return null;

        // クリック有効
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// スキル詳細確認ダイアログ表示
    /// </summary>
    public IEnumerator SkillDetailConfirm(GameSkillModel skill)
    {
        // Same dialog pattern as the other confirms, with a GameSkillModel.
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        SkillDetailConfirmAction.Create(1205, skill);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    
}
