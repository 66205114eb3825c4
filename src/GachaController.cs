/*
 * Runs the gacha flow. DataLoad fetches gacha info and opens the top screen. Confirm windows lead
 * to Execute, which draws on the server and then shows the animation screen through one of two
 * overloads. Decide finalizes a draw and shows the results screen. Server results are written into
 * GameValue with SetDataForInfo or SetDataForUser before any screen is built from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaController : CommonController {

	// 引く(データのみ)
	public IEnumerator DataLoad(int type = 2) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "gacha/info_data");
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if(api.isError) {
			ApiError(api.result);
			yield break;
		}
		
		JsonObject data = new JsonObject(CustomString.DecryptString(api.result));
		if(! data.GetBool("status")) {
			ApiError(api.result);
			yield break;
		}

		GameValue.SetDataForInfo(data);

		yield return null;
		
		GameCore.instance.StartCoroutine(Top(type));
	}
	
	// ガチャ
	public IEnumerator Top(int type = 2) {
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;
		
		GachaTopAction.Create(GameCore.instance.Main, 1, type);

		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick(true);
	}


	// 1回引く
	public IEnumerator ConfirmSingle() {
		GameCore.instance.ActiveClick(false);
		
		// Builds a blank WarningAction and fills it as the single-draw confirm.
		GameObject c = WarningAction.Create(GameCore.instance.Main, 30000);
		c.GetComponent<WarningAction>().UpdateGachaSingle();
		
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	// 10回引く
	public IEnumerator ConfirmMulti() {
		GameCore.instance.ActiveClick(false);
		
		GameObject c = WarningAction.Create(GameCore.instance.Main, 30000);
		c.GetComponent<WarningAction>().UpdateGachaMulti();
		
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	
	// 引く
	public IEnumerator Execute(int count, bool isReset=false) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "gacha/execute");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("info_gacha_id", GameValue.selectInfoGachaId);
		api.AddParam("user_item_id", 0);
		api.AddParam("count", count);
		if (isReset) {
			api.AddParam("decide_flag", 0);
		}
		StartCoroutine(api.Execute());

		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		if(api.isError) {
			FatalError(0);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			FatalError(0);
			yield break;
		}

		// ユーザー設定
		GameValue.SetDataForUser(data);
		
		yield return null;

		// The type of the list picks the overload. A reset draw passes the "temp_unit_csv" strings
		// to the CreateForReset screen, and a normal draw passes the "user_unit_id" ints.
		if (isReset) {
			GameCore.instance.StartCoroutine(Execute(data.GetListToString("temp_unit_csv")));
		} else {
			GameCore.instance.StartCoroutine(Execute(data.GetListToInt("user_unit_id")));
		}
	}
	
	/// <summary>
	/// Fades out, builds the draw screen and fades in, then one frame later calls Play on
	/// GachaExecuteAction.instance, which Create is expected to have set. Clicks are not turned
	/// back on here.
	/// </summary>
	public IEnumerator Execute(List<int> userUnitIds) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;
		
		GachaExecuteAction.Create(GameCore.instance.Main, 1, userUnitIds);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		yield return null;
		
		GachaExecuteAction.instance.Play();
	}

	public IEnumerator Execute(List<string> csvs) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;
		
		GachaExecuteAction.CreateForReset(GameCore.instance.Main, 1, csvs);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		yield return null;
		
		GachaExecuteAction.instance.Play();
	}
	

	// 引く
	public IEnumerator ConfirmDecide(MasterUnitModel masterUnit) {
		GameCore.instance.ActiveClick(false);
		
		GameObject c = UnitGachaConfirmAction.Create(GameCore.instance.Main, 30000, masterUnit);
		
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Confirms the draw with count 1 and decide_flag 1, stores the user data, then shows the
	/// resulting user_unit_id list through Result.
	/// </summary>
	public IEnumerator Decide() {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene", "gacha/execute");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("info_gacha_id", GameValue.selectInfoGachaId);
		api.AddParam("count", 1);
		api.AddParam("decide_flag", 1);
		StartCoroutine(api.Execute());
		
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(! api.isDone) {
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
		if(api.isError) {
			FatalError(0);
			yield break;
		}
		
		JsonObject data = new JsonObject(api.result);
		if(! data.GetBool("status")) {
			FatalError(0);
			yield break;
		}
		
		// ユーザー設定
		GameValue.SetDataForUser(data);
		
		yield return null;
		
		GameCore.instance.StartCoroutine(Result(data.GetListToInt("user_unit_id")));
	}
	
	/// <summary>
	/// Builds the gacha results screen between a fade-out and a fade-in, then turns clicks back on.
	/// </summary>
	public IEnumerator Result(List<int> userUnitIds) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;
		
		GachaResultAction.Create(GameCore.instance.Main, 1, userUnitIds);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
}
