/*
 * Downloads pending master data files one at a time and shows their progress on two bars. Create
 * expects the component to already be on the loaded prefab, and Init fetches the list of needed
 * downloads. Play keeps the screen awake and the app running in the background, then starts
 * Execute. Execute fetches newDownloads[totalCount] with WWW, writes the bytes, and advances
 * totalCount. Finished then either starts the next file through Replay or restores the settings,
 * hands callbackScene to GameCore and destroys this object. A timeout or error restores the
 * settings, re-enables clicks and shows a warning without retrying.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetworkDownloadAction : CommonAction
{
	public delegate IEnumerator Callback();
	/// <summary>
	/// This must be set before the last file completes, because Finished starts it then.
	/// </summary>
	public Callback callbackScene;

	private int totalCount;
	private int maxCount { get { return newDownloads.Count; } }
	private float loadFile;
	
	private List<MasterDownloadModel> newDownloads = new List<MasterDownloadModel>();
	
	/// <summary>
	/// ウィンドウ生成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth = 10001)
	{
		GameObject wnd = GameView.CreatePanel("Network/Download", parent, depth);

		wnd.GetComponent<NetworkDownloadAction>().Init();
		wnd.GetComponent<NetworkDownloadAction>().UpdateUI();

		return wnd;
	}

	/// <summary>
	/// ダウンロード
	/// </summary>
	public void Init()
	{
		// ダウンロードが必要なマスター情報を取得
		newDownloads = MasterDownloadModel.GetValidDownload();

		totalCount= 0;
		loadFile = 0;
	}

	/// <summary>
	/// UIの更新
	/// </summary>
	public void UpdateUI()
	{
		UpdateTotalGage();
		UpdateDownloadGage();
	}
	
	/// <summary>
	/// 全体ゲージの更新
	/// </summary>
	private void UpdateTotalGage()
	{
		GameObject textTotal = CustomGameObject.FindChild(Window,"TotalText");
		
		textTotal.GetComponent<UILabel>().text = totalCount + " / " + maxCount;
		
		// The total bar stays invisible until the first file finishes. Its value is the done
		// fraction, so 2 of 5 files gives 0.4.
		totalBar.alpha = totalCount <= 0 ? 0 : 1;
		totalBar.value = totalCount / (float)maxCount;
	}
	
	/// <summary>
	/// ダウンロードゲージの更新
	/// </summary>
	private void UpdateDownloadGage()
	{
		GameObject textDownload = CustomGameObject.FindChild(Window,"DownloadText");
		
		// The "#0.0" format gives one decimal place, so a progress of 0.4567 is shown as "45.7%".
		textDownload.GetComponent<UILabel>().text = (loadFile * 100).ToString("#0.0") + "%";
		
		downloadBar.alpha = loadFile <= 0 ? 0 : 1;
		downloadBar.value = (loadFile * 100) / 100;
	}
	
	/// <summary>
	/// データのダウンロード
	/// </summary>
	public void Play()
	{
		// Sleep and background running stay changed until Finished, TimeOut or Error puts them
		// back.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		
		loadFile = 0;
		UpdateUI();

		StartCoroutine(Execute());
	}
	
	private void Replay()
	{
		loadFile = 0;
		UpdateUI();
		
		StartCoroutine(Execute());
	}

	private IEnumerator Execute()
	{
		// URLからデーターを取得
		MasterDownloadModel masterDownload = newDownloads[totalCount];
		WWW www = new WWW(masterDownload.url);
		
		// ロードが終了するまで
		float timeOut = 60 * 5;
		// The loop has a 300-second budget, reduced by each frame's deltaTime, and the per-file
		// bar is updated every frame while the request runs.
		while(!www.isDone && timeOut >= 0)
		{
			timeOut -= Time.deltaTime;
			loadFile = www.progress;
			UpdateDownloadGage();
			yield return null;
		}
		
		// タイムアウト
		if (timeOut <= 0)
		{
			TimeOut();
			yield return null;
		}
		// エラーがあったら
		else if (!string.IsNullOrEmpty(www.error))
		{
			Error(www.error);
			yield return null;
		}
		// 正常にロードされたら
		else
		{
			// 書き込み
			masterDownload.Write(www.bytes);

			// ロード終了
			loadFile = 1;
			// totalCount only increases after the bytes are written, so a failed file is never
			// counted.
			totalCount++;
			UpdateUI();
			// Yielding one frame lets the updated bars be drawn before the next download starts or
			// the window closes.
			yield return null;

			Finished();
		}
		
		// ダウンロード終了
		www.Dispose();
		www = null;
	}
	
	private void Finished()
	{
		if (totalCount >= maxCount)
		{
			Application.runInBackground = false;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

			// callbackScene runs on GameCore's coroutine runner, so it keeps going after this
			// object is destroyed on the next line.
			GameCore.instance.StartCoroutine(callbackScene());
			Destroy(gameObject);
		}
		else
		{
			Replay();
		}
	}
	
	private void TimeOut()
	{
		Application.runInBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// Clicks are re-enabled so the user can act on the warning, which is shown at depth 5000.
		GameCore.instance.ActiveClick(true);
		WarningAction.Create("タイムアウト","タイムアウトしました。\n時間を置いてから再度お確かめください。",5000);
	}
	
	private void Error(string result)
	{
		// エラー時はログを出して警告を表示
		Debug.Log(result);
		
		Application.runInBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		GameCore.instance.ActiveClick(true);
		WarningAction.Create("エラー","接続に失敗しました。\n時間を置いてから再度お確かめください。",5000);
	}
	
	// 参照設定
	private GameObject Window { get { return CustomGameObject.FindChild(gameObject,"Window"); } }
	private GameObject TotalText { get { return CustomGameObject.FindChild(Window,"TotalText"); } }
	private GameObject DownloadText { get { return CustomGameObject.FindChild(Window,"DownloadText"); } }
	
	private UIProgressBar totalBar { get { return CustomGameObject.FindChild(Window,"TotalBar").GetComponent<UIProgressBar>(); } }
	private UIProgressBar downloadBar { get { return CustomGameObject.FindChild(Window,"DownloadBar").GetComponent<UIProgressBar>(); } }
}
