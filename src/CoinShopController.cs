/*
 * Runs the coin-shop screens. DataLoad fetches the shop data, waits for GameData.ReplaceForMaster,
 * stores the user and master values and then starts List. List rebuilds the trade list between a
 * fade-out and a fade-in. Confirm opens the purchase dialog, and Execute buys the chosen entry,
 * merges the returned user data, shows one message per kind of goods and refreshes the open list.
 * Requests here send UserModel.myUser.gameKey.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinShopController : CommonController {
	
	public IEnumerator DataLoad()
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi ();
		api.AddParam ("scene", "coin_shop/data_load");
		api.AddParam ("game_key", UserModel.myUser.gameKey);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		// On a transport error an empty JsonObject is used, so the status check below handles that
		// failure too.
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			RertyError(
				GameRetry.RetryStatus.CoinShopDataLoad
			);
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
        // yield return on StartCoroutine waits until ReplaceForMaster finishes, so the user and
        // master values below are set from the replaced data.
        yield return StartCoroutine( GameData.ReplaceForMaster (result) );
		
		// 適当にまってあげる
		yield return null;
		
		//ユーザーデータ更新
		GameValue.SetDataForUser(result);
		
		// 適当にまってあげる
		yield return null;
		
		//マスターデータセット
		GameValue.SetDataForMaster(result);
		
		// 適当にまってあげる
		yield return null;
		
		// トレードリストへ遷移
		GameCore.instance.StartCoroutine(List());
	}
	
	/// <summary>
	/// The screen is cleared with Refresh only after FadeStart(90) finishes, so the old page is
	/// torn down while the screen is faded out.
	/// </summary>
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);
		
		// The call waits for the fade to finish, because the coroutine started on GameCore is
		// yielded.
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// 最新を生成
		CoinShopTradeListAction.Create(GameCore.instance.Main, 1);
		
		// BGM
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Opens the confirmation dialog for the chosen shop entry at depth 3500 and re-enables clicks.
	/// </summary>
	public IEnumerator Confirm(MasterItemShopModel masterShop)
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		CoinShopConfirmAction.Create(
			3500,
			masterShop
		);
		
		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Posts master_item_shop_id to coin_shop/execute and applies the result to the user data.
	/// </summary>
	public IEnumerator Execute(MasterItemShopModel masterShop)
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		GameApi api = new GameApi ();
		api.AddParam ("scene", "coin_shop/execute");
        api.AddParam ("game_key", UserModel.myUser.gameKey);
        api.AddParam ("master_item_shop_id", masterShop.id);

		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			// Called without a retry status, so RertyError falls back to the back-to-title window.
			RertyError();
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
		//ユーザーデータ更新
		GameValue.SetDataForUser(result);
		
		// Waits for JunctionForUser to finish before it shows the purchase message.
		yield return StartCoroutine( GameData.JunctionForUser (result) );
		
		// 適当にまってあげる
		yield return null;
		
		// The item and unit checks are independent, so an entry with both flags set shows two
		// messages.
		if (masterShop.isItem) {
			WarningAction.Create(
				"魔金貨ショップ", 
				masterShop.masterItem.name + "×" + masterShop.goodValue + "\n\nを購入しました！",
				3600
			);
		}
		
		if (masterShop.isUnit) {
			WarningAction.Create(
				"魔金貨ショップ", 
				masterShop.masterUnit.name + "\n\nを購入しました！",
				3600
			);
		}
		
		// Requires the list screen created by List to still be open, since its static instance is
		// refreshed directly.
		CoinShopTradeListAction.instance.UpdateUI();
		
		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
}
