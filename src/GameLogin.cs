using System;

/// <summary>
/// Values of the login reply, set by SettingInfo, and the login rewards shown on the home screen.
/// </summary>
public static class GameLogin
{
	// バージョン状態（0:更新必須 1,3:通過 2:任意更新）
	public static int versionStatus;
	public static string updateUrl = string.Empty;
	// メンテナンス
	public static bool isMaintenace;
	public static string maintenanceTitle = string.Empty;
	public static string maintenanceText = string.Empty;
	// 審査中
	public static bool isReview;
	// ログインボーナス・助っ人報酬（LoginInfoWindowAction が表示後に消す）
	public static GameRewardModel reward;
	public static int addMoney;
	// 最終ログイン日時
	public static DateTime lastLoginDate;

	// 最終ログインから日付が変わったか
	public static bool isNextDay { get { return XDate.NowDate.Date != lastLoginDate.Date; } }
	// ログイン情報ウィンドウに出すものがあるか
	public static bool isLoginInfo { get { return reward != null || addMoney > 0 || UserMailModel.GetRequest().Count > 0; } }

	public static void SettingInfo(JsonObject json)
	{
		versionStatus = json.GetInt("version_status");
		updateUrl = json.GetString("update_url");
		isMaintenace = json.GetBool("maintenance");
		maintenanceTitle = json.GetString("maintenance_title");
		maintenanceText = json.GetString("maintenance_text");
		isReview = json.GetBool("review");
	}
}
