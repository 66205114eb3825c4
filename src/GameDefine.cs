using System;
using UnityEngine;

/// <summary>
/// Fixed settings of the game. ApiUrl and DlUrl start from environment variables.
/// </summary>
public static class GameDefine
{
	// アプリバージョン（API送信・タイトル表示）
	public const string app_version = "1.0.0";
	// 機種（ダウンロードURLのフォルダ名・バナーの機種判定）
	public const string mode = "Android";
	// 開発モード（固定で無効）
	public const bool is_develop = false;
	// PlayerPrefs のキー接頭辞
	public const string SaveKeyPrefix = "game";

	// API の URL（環境変数 GAME_API_URL、読むたびに取得）
	public static string ApiUrl { get { return Environment.GetEnvironmentVariable("GAME_API_URL") ?? "http://127.0.0.1:8080/"; } }
	// ダウンロード URL（DownloadController が返信の url で上書きする）
	public static string DlUrl = Environment.GetEnvironmentVariable("GAME_DL_URL") ?? "http://127.0.0.1:8080/dl/";

	// マスターデータ・アセットの保存フォルダ
	public static string DataPath { get { return Application.persistentDataPath + "/data"; } }
	// バトル中断データの保存フォルダ
	public static string SavePath { get { return Application.persistentDataPath + "/save"; } }

	// フェード
	public const int LAYER_ORDER_FADE_FRONT = 90;
	public const int LAYER_ORDER_FADE_TOP = 200;
	public const float FADE_ALPHA_MAX = 0.1f;
	// バトル開始演出の時間（秒）
	public const float TIME_BATTLE_START = 3.0f;

	public enum Depth
	{
		Root = 30000,
	}

	public enum SE
	{
		Select = 1,
	}
}
