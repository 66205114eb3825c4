/*
 * Base MonoBehaviour for the controllers, holding the error windows and logging they share.
 * ApiError and ThrowError post text to debug/log without waiting for the reply. FatalError and
 * WarningError both open WarningBackTitleAction at 1000 + addDepth. RertyError either opens a
 * retry window or falls back to FatalError, and MaintenaceError opens the maintenance window at
 * 8000 + addDepth. ExecuteResult checks a GameApi call that has already finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonController : MonoBehaviour {
	
	/// <summary>
	/// Same as ThrowError, except that it also re-enables clicks.
	/// </summary>
	protected void ApiError(string result) {
		GameApi api = new GameApi ();
		api.AddParam ("scene", "debug/log");
		api.AddParam ("text", result);
		
		StartCoroutine (api.Execute());
		
		GameCore.instance.ActiveClick(true);
	}
	
	protected void ThrowError(string result) {
		GameApi api = new GameApi ();
		api.AddParam ("scene", "debug/log");
		api.AddParam ("text", result);
		
		StartCoroutine (api.Execute());
	}

	protected void FatalError(int addDepth = 0)
	{
		// 警告ウィンドウを表示
		WarningBackTitleAction.Create(
			1000 + addDepth
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	protected void WarningError(int addDepth = 0)
	{
		// 警告ウィンドウを表示
		WarningBackTitleAction.Create(
			1000 + addDepth
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// With a retry status it records GameRetry.retryStatus and opens the retry window; for example
	/// (CoinExecutePhase2, 3500) gives depth 4500. With None it shows the back-to-title window
	/// instead.
	/// </summary>
	protected void RertyError(GameRetry.RetryStatus retryStatus = GameRetry.RetryStatus.None, int addDepth = 0)
	{
		
		if (retryStatus != GameRetry.RetryStatus.None) {
			
			GameRetry.retryStatus = retryStatus;
		
			RetryWindowAction.Create (
				1000 + addDepth
			);
		}
		else {
			// 警告ウィンドウを表示
			FatalError (
				addDepth
			);
		}
		
		GameCore.instance.ActiveClick(true);
	}
	
	protected void MaintenaceError(int addDepth = 0)
	{
		// メンテナンスウィンドウを表示
		MaintenanceWindowAction.Create (
			GameCore.instance.Main,
			8000 + addDepth
		);
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 戦闘中チェック用
	/// </summary>
	/// <returns>The result.</returns>
	/// <param name="gameApi">Game API.</param>
	/// <param name="result">Result.</param>
	/// <param name="retryStatus">Retry status.</param>
	/// <param name="addDepth">Additional depth.</param>
	protected IEnumerator ExecuteResult(
		GameApi gameApi,
		JsonObject result,
		GameRetry.RetryStatus retryStatus,
		int addDepth = 0) {
		
		// 通信エラー
		if (gameApi.isError == true) {
			
			// retryStatus is recorded here even when it is None, unlike in RertyError.
			GameRetry.retryStatus = retryStatus;
			
			if (retryStatus != GameRetry.RetryStatus.None) {
				RetryWindowAction.Create (
					1000 + addDepth
				);
			} else {
				// 警告ウィンドウを表示
				FatalError (
					addDepth
				);
			}
			
			// 適当に待つ
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		result.SetJson (gameApi.result);
		
		// 通信が正常に行われない時
		if (result.GetBool("status") == false) {
			
			GameRetry.retryStatus = retryStatus;
			
			if (retryStatus != GameRetry.RetryStatus.None) {
				RetryWindowAction.Create (
					1000 + addDepth
				);
			} else {
				// 警告ウィンドウを表示
				WarningError (
					addDepth
				);
			}
			
			// 適当に待つ
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// The reply is passed to GameLogin.SettingInfo before the maintenance flag that it sets is
		// read.
		GameLogin.SettingInfo(result);
		
		// メンテナンス
		if (GameLogin.isMaintenace) {
			MaintenanceWindowAction.Create (
				GameCore.instance.Main,
				8000 + addDepth
			);
			
			// 適当に待つ
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
	}
}
