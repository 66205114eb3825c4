/*
 * Runs the unit compose screens. Base, Info, Material and Result each fade out, clear the screen,
 * build their page and fade back in. Base starts First for a first-time user, and First records
 * the tutorial access on the server and then shows the tutorial through TutorialFarst. Execute
 * builds GameValue.tempUnit from the base unit, sends the base and material ids, clears the
 * selection and plays ComposeExecuteAction. Result later shows tempUnit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComposeController : CommonController {
	
	public IEnumerator Base()
	{
    	GameCore.instance.ActiveClick(false);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// ベースユニット選択ページを生成
		ComposeBaseListAction.Create(GameCore.instance.Main, 1);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		// First is started on this component while clicks are still blocked; First and then
		// TutorialFarst re-enable them.
		if (UserModel.myUser.isFirstForCompose) {
			StartCoroutine(First());
		}
		else {
			GameCore.instance.ActiveClick(true);
		}
	}
	
	public IEnumerator First()
	{
    	GameCore.instance.ActiveClick(false);
			
		// 適当にまってあげる
		yield return null;
		
		GameApi api = new GameApi();
		api.AddParam ("scene", "tutorial/first_access");
		api.AddParam ("game_key", GameValue.gameKey);
        api.AddParam ("type", "compose");
		
		StartCoroutine (api.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!api.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		JsonObject result = (api.isError == false) ? new JsonObject(api.result) : new JsonObject ();
		
		// A failed status only re-enables clicks and shows no error window, so the tutorial is
		// skipped.
		if (result.GetBool ("status") == false) {
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// メンテナンスチェック
		if (result.GetBool("maintenance")) {
			MaintenaceError();
			yield break;
		}
		
		// 適当にまってあげる
		yield return null;
		
		//ユーザーデータ更新
		GameValue.SetDataForUser(result);
		
		// 適当にまってあげる
		yield return null;
		
		GameCore.instance.StartCoroutine(TutorialFarst());
	}
	
	public IEnumerator TutorialFarst()
	{
    	GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// Opens the tutorial for the "unit_fusion" key at depth 1000.
		TutorialFirstAccessAction.Create (
			1000,
			"unit_fusion"
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// 合成説明ページを生成
		ComposeInfoAction.Create(GameCore.instance.Main, 1);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Material()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// 素材選択ページを生成
		ComposeMaterialListAction.Create(GameCore.instance.Main, 1);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Opens the compose confirmation dialog at depth 3500.
	/// </summary>
	public IEnumerator Confirm()
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		// アクションを生成
		ComposeConfirmAction.Create(3500);
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Requires GameValue.selectUserUnitId and each id in GameValue.selectList to exist in
	/// UserUnitModel, because Find results are used without a null check.
	/// </summary>
	public IEnumerator Execute()
	{
		GameCore.instance.ActiveClick(false);
		
		// 適当にまってあげる
		yield return null;
		
		// 元データをクローン
		UserUnitModel baseUnit = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
		
		// ユニットのデータを取得
		GameValue.tempUnit = new UserUnitModel(
			baseUnit.castObject
		);
		
		// 強化前のユニット
		int material = baseUnit.masterUnitId;
		
		// 素材のユニット
		List<int> maretials = new List<int>();

		// 合成開始
		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "compose_unit/execute");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_unit_id", GameValue.selectUserUnitId);

		// Material keys are numbered from 1. For selectList [12, 40] the parameters are
		// material_id_1=12 and material_id_2=40, and maretials gets the two units' master ids in
		// the same order.
		for(int i=0; i < GameValue.selectList.Count; i ++) {
			int material_id = i+1;
			gameApi.AddParam ("material_id_" + material_id, GameValue.selectList[i]);
			
			UserUnitModel mate = UserUnitModel.Find(x => x.id == GameValue.selectList[i]);
			maretials.Add(mate.masterUnitId);
		}
		
		StartCoroutine (gameApi.Execute());
        GameCore.instance.ActiveNowLoad(true, "通信中...");
        while (!gameApi.isDone) { yield return null; }
        GameCore.instance.ActiveNowLoad(false, "通信中...");
        
        JsonObject result = (gameApi.isError == false) ? new JsonObject(gameApi.result) : new JsonObject ();
		
		if (result.GetBool ("status") == false) {
			
			// Retry status ComposeExecute; RertyError re-enables clicks.
			RertyError(
				GameRetry.RetryStatus.ComposeExecute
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
        
        // ユーザーデータ更新
		GameValue.SetDataForUser (result);

        // 適当にまってあげる
        yield return null;
        
        // リストをクリア
        GameValue.selectList = new List<int> ();

        // 適当にまってあげる
        yield return null;
		
		// ネクスト連打防止
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// アクションを生成
		ComposeExecuteAction.Create(GameCore.instance.Main, 1, material, maretials);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		// 適当にまってあげる
		yield return null;
		
		// 適当に再生
		ComposeExecuteAction.instance.Play();
	}
	
	public IEnumerator Result()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeStart(90)
			)
		);
		
		
		
		// 表示内容を片づける
		GameCore.instance.Refresh();
		
		// 適当にまってあげる
		yield return null;
		
		// 結果ページを生成
		ComposeResultAction.Create(GameCore.instance.Main, 1, GameValue.tempUnit);
		
		yield return (
			GameCore.instance.StartCoroutine(
				GameCore.instance.FadeEnd()
			)
		);
		
		GameCore.instance.ActiveClick(true);
	}
}
