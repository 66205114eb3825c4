/*
 * Drives the town screens as Unity coroutines in three shapes. Screen openers lock input, wait for
 * GameCore's fade-out, call Refresh, wait a frame, create the screen's action on
 * GameCore.instance.Main, switch the BGM and fade back in before unlocking input. Dialog openers
 * skip the fade and only create an action between one-frame waits. Server calls build a GameApi
 * request, poll isDone under a loading overlay, store the reply with GameValue.SetDataForUser and
 * then redraw the open list through its action's static instance, so that screen must already be
 * showing. On a first town visit, Top leads to First and then to TutorialFarst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 町
/// </summary>
public class TownController : CommonController
{
    /// <summary>
    /// トップ表示
    /// </summary>
    public IEnumerator Top()
    {
        // Input stays locked through the whole transition, so a tap during the fade cannot start a
        // second screen change.
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        // Refresh runs only after FadeStart has finished, and the next frame passes before the new
        // action is created.
        GameCore.instance.Refresh();

        yield return null;

        // アクション生成
        TownTopAction.Create(GameCore.instance.Main, 1, 0.3f);

        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(12);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        // On a first visit input is not unlocked here; First locks it again, and it is unlocked
        // again only by TutorialFarst or by First's status-failure exit.
        if (UserModel.myUser.isFirstForTown)
        {
            StartCoroutine(First());
        }
        else
        {
            GameCore.instance.ActiveClick(true);
        }
    }

    /// <summary>
    /// 町初回表示
    /// </summary>
    public IEnumerator First()
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        //チュートリアルイベント実行処理
        GameApi api = new GameApi();
        api.AddParam("scene", "tutorial/first_access");
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("type", "town");
        // Execute runs as its own coroutine while this loop checks isDone once per frame, with the
        // loading overlay shown for the whole wait.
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
            // 処理を続けられるようクリック有効
            GameCore.instance.ActiveClick(true);
            // A failed request is not handled separately: res is then built empty instead of from
            // api.result and goes through the same status check. This exit unlocks input but
            // starts no tutorial, so the town top stays usable.
            yield break;
        }

        // メンテナンスならポップして終了
        if (res.GetBool("maintenance"))
        {
            MaintenaceError();
            // Unlike the status exit, this one leaves input locked.
            yield break;
        }

        yield return null;

        // ユーザーデータを保存
        GameValue.SetDataForUser(res);

        yield return null;
        // The tutorial is started on GameCore.instance rather than on this controller.
        GameCore.instance.StartCoroutine(TutorialFarst());
    }

    /// <summary>
    /// 町チュートリアル表示
    /// </summary>
    public IEnumerator TutorialFarst()
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        //チュートリアルスタート
        TutorialFirstAccessAction.Create(1000, "tutorial_town");

        // Input is unlocked right after the tutorial action is created, so that action can take
        // taps.
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム一覧表示
    /// </summary>
    public IEnumerator List()
    {
        // Same sequence as Top, with TownGoodsListAction and no first-visit branch.
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        // アクション生成
        TownGoodsListAction.Create(GameCore.instance.Main, 1, 0.3f);

        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(12);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 合成一覧表示
    /// </summary>
    public IEnumerator List2()
    {
        // Same sequence as List, with ComposeItemListAction as the screen.
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        // アクション生成
        ComposeItemListAction.Create(GameCore.instance.Main, 1, 0.3f);

        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(12);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 所持アイテム一覧表示
    /// </summary>
    public IEnumerator Have()
    {
        // Same sequence as List, with ItemHaveAction as the screen.
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        // アクション生成
        ItemHaveAction.Create(GameCore.instance.Main, 1, 0.3f);

        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(12);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 売却一覧表示
    /// </summary>
    public IEnumerator Sell()
    {
        // Same sequence as List, with ItemSellListAction; SellExecute later redraws this screen.
        GameCore.instance.ActiveClick(false);
        // フェードアウト
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        GameCore.instance.Refresh();

        yield return null;

        // アクション生成
        ItemSellListAction.Create(GameCore.instance.Main, 1, 0.3f);

        // ＢＧＭ変更
        SoundManager.Instance.PlayBGM(12);

        // フェードイン
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム売却処理確認ダイアログ表示
    /// </summary>
    public IEnumerator SellConfirm(UserItemModel userItem)
    {
        // There is no fade and no Refresh, so the current screen stays in place under the confirm
        // action.
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        ItemSellConfirmAction.Create(1205, userItem);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム売却処理実行
    /// </summary>
    public IEnumerator SellExecute(UserItemModel userItem, int count)
    {
        // count is sent exactly as given, and no range check is done here.
        GameCore.instance.ActiveClick(false);

        GameApi api = new GameApi();
        api.AddParam("scene", "item/sell");
        // The key comes from UserModel.myUser.gameKey, while First reads GameValue.gameKey.
        api.AddParam("game_key", UserModel.myUser.gameKey);
        api.AddParam("user_item_id", userItem.id);
        api.AddParam("count", count);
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
            // Both a failed request and a false status end in FatalError, and on either exit input
            // stays locked.
            FatalError();
            yield break;
        }

        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            FatalError();
            yield break;
        }

        // The response is stored before the redraw, so UpdateUI runs after the new user data is in
        // place.
        GameValue.SetDataForUser(res);

        yield return null;

        //売却画面更新
        ItemSellListAction.instance.UpdateUI();

        // Needs ItemSellListAction.instance from Sell to still exist.
        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム購入処理確認ダイアログ表示
    /// </summary>
    public IEnumerator ShopConfirm(MasterTownGoodsModel goods)
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        if (goods.masterItem.isWeapon == true || goods.masterItem.isGuard == true)
        {
            // The choice depends only on the item's flags. A weapon or a guard item gets the equip
            // variant; for example, an item with both flags false gets ItemBuyConfirmAction.
            ItemBuyConfirmForEquipAction.Create(1205, goods);
        }
        else
        {
            ItemBuyConfirmAction.Create(1205, goods);
        }

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム購入処理確認ダイアログ表示
    /// </summary>
    public IEnumerator ShopConfirmInfo(MasterTownGoodsModel goods, UserUnitModel unit)
    {
        // Same pattern as ShopConfirm, but it also passes the unit and uses 1300 where the other
        // dialogs here use 1205.
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        ItemBuyConfirmForInfoAction.Create(1300, goods, unit);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム詳細確認ダイアログ表示
    /// </summary>
    public IEnumerator ItemDetailConfirm(UserItemModel item)
    {
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        ItemDetailConfirmAction.Create(1205, item);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 合成確認ダイアログ表示
    /// </summary>
    public IEnumerator ShopConfirm2(MasterComposeItemModel goods)
    {
        // クリック無効
        GameCore.instance.ActiveClick(false);

        yield return null;

        // アクション生成
        ItemConfirmConfirmAction.Create(1205, goods);

        yield return null;

        // クリック有効
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// アイテム購入処理実行
    /// </summary>
    public IEnumerator ShopExecute(MasterTownGoodsModel masterTownGoods, UserUnitModel userUnit, int count)
    {
        GameCore.instance.ActiveClick(false);

        GameApi api = new GameApi();
        api.AddParam("scene", "item/buy");
        api.AddParam("game_key", UserModel.myUser.gameKey);
        api.AddParam("master_town_goods_id", masterTownGoods.id);
        // A null userUnit is sent as 0, so one request shape serves purchases with or without a
        // target unit.
        api.AddParam("user_unit_id", userUnit == null ? 0 : userUnit.id);
        api.AddParam("count", count);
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
            FatalError();
            yield break;
        }

        // レスポンスを解析
        JsonObject res = new JsonObject(api.result);

        // ステータスが無い時はエラー
        if (res.GetBool("status") == false)
        {
            FatalError();
            yield break;
        }

        GameValue.SetDataForUser(res);

        yield return null;

        // The unit's equip status is reloaded only after SetDataForUser has stored the reply, and
        // only when a unit was given.
        if (userUnit != null)
        {
            userUnit.ReloadEquipStatus();
        }

        // After one frame, a completion popup names the bought item inside [FFFF00]…[-] tags, and
        // TownGoodsListAction.instance redraws, which needs the goods list to be open.
        yield return null;

        // 成功アクション生成
        WarningAction.Create("購入完了", "[FFFF00]" + masterTownGoods.masterItem.name + "[-]\nを購入しました！", 10000);

        // タウンおみせ画面更新
        TownGoodsListAction.instance.UpdateUI();        

        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 合成処理実行
    /// </summary>
    public IEnumerator ComposeExecute(MasterComposeItemModel masterComposeItem, UserUnitModel userUnit, int count)
    {
        // クリック無効
        GameCore.instance.ActiveClick(false);

        // Builds the same request shape as ShopExecute, but failures go to ApiError with the raw
        // result instead of FatalError.
        GameApi api = new GameApi();
        api.AddParam("scene", "compose_item/execute");
        api.AddParam("game_key", UserModel.myUser.gameKey);
        api.AddParam("master_compose_item_id", masterComposeItem.id);
        api.AddParam("user_unit_id", userUnit == null ? 0 : userUnit.id);
        api.AddParam("count", count);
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
            // Input stays locked on this exit and on the status exit below.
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

        yield return null;

        // 合成リスト画面更新
        ComposeItemListAction.instance.UpdateUI();

        // The redraw above needs ComposeItemListAction.instance from List2 to still exist.
        yield return null;

        // クリック有効
        GameCore.instance.ActiveClick(true);
    }
}
