/*
 * Runs the magic-stone purchase flow, passing control from one coroutine to the next on
 * GameCore.instance. DataLoad fetches and decrypts the shop data and opens Window. Window shows
 * the pay window and goes to ExecutePhase4 if GamePay still holds a purchaseProductId. Execute
 * checks the product and starts ExecutePhase1, which runs the store purchase and then
 * ExecutePhase2 sends the receipt to the server. ExecutePhase4 restores and consumes an owned item
 * and then calls ExecutePhase2 in restore mode. The phases share state only through
 * GamePay.instance, whose paymentStatus is polled once per frame, and clicks stay disabled across
 * each hand-off between phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinController : CommonController {
	
	/// <summary>
	/// Blocks clicks, waits one frame, opens the stone-check window with 3450 and then unblocks
	/// clicks.
	/// </summary>
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		CheckStoneWindowAction.Create(
			3450
		);

		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Fetches the shop master data needed by Window, then opens Window through a controller
	/// obtained with LoadC.
	/// </summary>
	public IEnumerator DataLoad()
	{
		GameCore.instance.ActiveClick(false);
	
		GameApi api = new GameApi ();
		api.AddParam ("scene", "game/shop_data");
        api.AddParam ("game_key", GameValue.gameKey);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		// Only this response is decrypted; on a transport error an empty JsonObject is used, so
		// both failures go through the status check below.
		JsonObject result = (api.isError == false) ? new JsonObject(CustomString.DecryptString(api.result)) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			// Records CoinDataLoad as the retry target; RertyError also re-enables clicks, so the
			// coroutine can simply stop.
			RertyError(
				GameRetry.RetryStatus.CoinDataLoad
			);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
		// Master data must be stored before Window runs, because Window looks up
		// MasterStoneModel.shops by product code.
		GameValue.SetDataForMaster(result);
		
		// 魔法石ショップトップ
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Window());
	}
	
	public IEnumerator Window()
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		PayWindowAction.Create(
			3450
		);
		
		// BGM出力
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        // A non-empty purchaseProductId means GamePay still holds a purchase from before, so the
        // flow resumes in ExecutePhase4 with the shop entry whose code matches; clicks stay
        // blocked until that phase ends.
        if (GamePay.instance.purchaseProductId != string.Empty) {
		
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecutePhase4(
                MasterStoneModel.shops.Find(x => x.code == GamePay.instance.purchaseProductId)
            ));
        }
        else {
            GameCore.instance.ActiveClick(true);
        }
	}
	
	
	
	
	/// <summary>
	/// Adds stones through the debug/add_stone endpoint for the given master_stone_id, without any
	/// store purchase.
	/// </summary>
	public IEnumerator ExecuteForDebug(int id)
	{
		GameCore.instance.ActiveClick(false);
	
		GameApi api = new GameApi ();
		api.AddParam ("scene", "debug/add_stone");
        api.AddParam ("game_key", GameValue.gameKey);
        api.AddParam ("master_stone_id", id);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        // On a transport error the raw result is posted to debug/log by ThrowError, then the
        // back-to-title window opens at 1000 + 3500.
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		// 通信エラー
		if (api.isError == true) {
			
			// エラーチェック
			ThrowError(api.result);
		
			// エラー
			FatalError(3500);
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 通信成功
		JsonObject result = new JsonObject (api.result);
		
		// ステータスチェック
		if (result.GetBool ("status") == false) {
			
			// 警告
			WarningError(3500);
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// ユーザーデータ更新
		GameValue.SetDataForUser(result);

		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		// 適当にまってあげる
		yield return null;
		
		// The message is created after clicks are re-enabled and uses a depth of 3600.
		WarningAction.Create("購入完了", "魔金貨を購入しました！", 3600);
	}
	
	/// <summary>
	/// Entry point for a real purchase: starts GamePay, resolves the stone model by id and waits
	/// until product loading ends before going on to ExecutePhase1.
	/// </summary>
	public IEnumerator Execute(int id)
	{
		GameCore.instance.ActiveClick(false);
        	
        GamePay.instance.Begin();
		
		// idからデータをもってくる
        MasterStoneModel masterStone = MasterStoneModel.Find(x => x.id == id);
		
		// An unknown id ends the flow here with a warning, before anything waits on the store.
		if (masterStone == null) {
			WarningAction.Create("課金情報エラー", "課金データは有効ではありません。", 3500);
            GameCore.instance.ActiveClick(true);
			yield break;
		}
        
        // isProductLoad stays true while product information is loading; after that, isProduct
        // reports whether it was loaded.
        while (GamePay.instance.isProductLoad == true) { yield return null; }
        
        if (GamePay.instance.isProduct == false) {
            WarningAction.Create("課金情報エラー", "課金データの取得に失敗しました。\n時間を置いてから再度お確かめください。", 3500);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        
		GameCore.instance.StartCoroutine(ExecutePhase1(masterStone));
	}
	
	/// <summary>
	/// Resets GamePay before each purchase so a status or receipt from an earlier attempt cannot be
	/// read by the checks below.
	/// </summary>
	public IEnumerator ExecutePhase1(MasterStoneModel masterStone)
	{
		GameCore.instance.ActiveClick(false);
        
        // 購入情報リセット
        GamePay.instance.Reset();
		
        // 1->収納通信開始->課金確認処理確認
        GamePay.instance.ExecutePurchase(masterStone.code);
        // Polls once per frame until the store leaves ExecuteForPurchase.
        while (GamePay.instance.paymentStatus == GamePay.Status.ExecuteForPurchase) { yield return null; }
        
        if (GamePay.instance.paymentStatus == GamePay.Status.FailedForPurchase) {
            
            // 正常に課金済みの場合は復活処理を実行
            if (GamePay.instance.response == GamePay.Response.ItemAlreadyOwned) {
                GameCore.instance.StartCoroutine(ExecutePhase4(masterStone));
                yield break;
            }
            else {
                WarningAction.Create("課金に失敗しました", "課金がキャンセルもしくは失敗しました。\n時間を置いてから再度お確かめください。", 3500);
                GamePay.instance.Reset();
                GameCore.instance.ActiveClick(true);
                yield break;
            }
        }
        
        // Any status other than SuccessForPurchase or FailedForPurchase after the loop ends in the
        // generic failure warning below.
        if (GamePay.instance.paymentStatus == GamePay.Status.SuccessForPurchase) {
            
            GameCore.instance.StartCoroutine(ExecutePhase2(masterStone));
            yield break;
        }
        else {
            WarningAction.Create("課金に失敗しました", "課金に失敗しました。\n時間を置いてから再度お確かめください。", 3500);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
	}
	
	/// <summary>
	/// Sends the store receipt and signature, both URL-escaped, to shop/execute_pay. isRestore only
	/// selects which messages are shown for each payment_status.
	/// </summary>
	public IEnumerator ExecutePhase2(MasterStoneModel masterStone, bool isRestore = false)
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi ();
		api.AddParam ("scene", "shop/execute_pay");
        api.AddParam ("game_key", GameValue.gameKey);
        api.AddParam ("receipt", WWW.EscapeURL(GamePay.instance.purchaseReceipt));
        api.AddParam ("signature", WWW.EscapeURL(GamePay.instance.purchaseSignature));
        api.AddParam ("master_stone_id", masterStone.id);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
        
        // リトライ用
        GameRetry.masterStone = masterStone;
		
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			// Retry window at depth 1000 + 3500 = 4500.
			RertyError(
                GameRetry.RetryStatus.CoinExecutePhase2,
                3500
			);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError(3500);
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
        
        // アナリティクス送信
        GamePlugin.SendPayment(masterStone);
        
		// ユーザーデータ更新
		GameValue.SetDataForUser(result);
        
        // 復旧の場合
        if (isRestore == true) {
            
            // payment_status 0 grants the stones and consumes the store purchase, 1 means this
            // purchase was already recorded, and any other value is treated as invalid.
            int status = result.GetInt("payment_status");
            
            // 正常処理。プレーヤーに渡す。
		    if (status == 0) {
                
                // 課金情報の消費
                GamePay.instance.ExecuteConsume();
                // Waits for the consume to finish; its final status is not checked here.
                while (GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) { yield return null; }
			
			    // ライブラリ料金終了
			    WarningAction.Create("購入完了", "正常に反映されなかった\n魔金貨を追加しました。\n\n該当の商品 [FFFF00]"+masterStone.name+"[-]", 3500);
                GamePay.instance.Reset();
			
			    GameCore.instance.ActiveClick(true);
		    }
            // 重複。
            else if (status == 1) {
			    GameCore.instance.ActiveClick(true);
			 }
			// 不正
			else {
                GameCore.instance.ActiveClick(true);
			}
        }
        // 通常のフロー
        else {
		
            int status = result.GetInt("payment_status");
		
	        // 正常処理。プレーヤーに渡す。
		    if (status == 0) {
			
                // 課金情報の消費
                GamePay.instance.ExecuteConsume();
                while (GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) { yield return null; }
                
			    // ライブラリ料金終了
			    WarningAction.Create("購入完了", "魔金貨を購入しました！", 3500);
                GamePay.instance.Reset();
			
			    GameCore.instance.ActiveClick(true);
		    }
		    // 重複。
            else if (status == 1) {
			    WarningAction.Create("課金に失敗しました", "この課金処理は既に成立しています。", 3500);
			    GameCore.instance.ActiveClick(true);
            }
            // 不正
            else {
                WarningAction.Create("課金エラー", "課金に失敗しました。", 3500);
                GameCore.instance.ActiveClick(true);
            }
        }
	}
    
    /// <summary>
    /// Recovers a purchase that is owned but not yet granted. It does not block clicks itself,
    /// because both callers already did. Each path that keeps a receipt ends in ExecutePhase2 with
    /// isRestore set to true.
    /// </summary>
    public IEnumerator ExecutePhase4(MasterStoneModel masterStone)
    {
        // 課金情報の復旧
        GamePay.instance.ExecuteRestore(masterStone.code);

        while (GamePay.instance.paymentStatus == GamePay.Status.ExecuteForRestore) { yield return null; }

        if (GamePay.instance.paymentStatus == GamePay.Status.FailedForRestore) {
            // 取得エラー
            if (GamePay.instance.purchaseReceipt == string.Empty) {
                WarningAction.Create("課金エラー", "情報を取得できませんでした。\n時間を置いてから再度お確かめください。", 3500);
                GamePay.instance.Reset();
                GameCore.instance.ActiveClick(true);
            }
            else {
                GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
            }
            yield break;
        }
        
        // 課金情報の消費
        GamePay.instance.ExecuteConsume();
        
        while (GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) { yield return null; }
        
        // A failed consume is handled the same way: if a receipt exists it is sent to the server
        // anyway.
        if (GamePay.instance.paymentStatus == GamePay.Status.FailedForConsume) {
            // 消費エラー
            if (GamePay.instance.purchaseReceipt == string.Empty) {
                    WarningAction.Create("課金エラー", "情報の初期化ができませんでした。\n時間を置いてから再度お確かめください。", 3500);
                GamePay.instance.Reset();
                GameCore.instance.ActiveClick(true);
            }
            else {
                GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
            }
            yield break;
        }

        if (GamePay.instance.paymentStatus == GamePay.Status.SuccessForConsume) {
            GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
            yield break;
        }
        else {
            // Any status other than the three checked above ends the flow with a reset and a
            // warning.
            WarningAction.Create("課金エラー", "情報の初期化ができませんでした。\n時間を置いてから再度お確かめください。", 3500);
            GamePay.instance.Reset();
            GameCore.instance.ActiveClick(true);
            yield break;
        }
    }
}
