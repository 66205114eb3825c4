/*
 * Builds a paged notice after login from global login state. A login bonus, helper gold and
 * pending friend requests each become one page when present. Init collects the pages and clears
 * the bonus and gold values, and Create discards the window and returns null when no page was
 * collected. The NG button steps through the pages and opens the information web view after the
 * last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginInfoWindowAction : CommonWindowAction {
	/*************************
	 * common paramters
	 *************************/
	//element
	protected int index = 0;
	/// <summary>
	/// One formatted text per page, where [RRGGBB]...[-] are NGUI colour tags; index points at the
	/// page on screen.
	/// </summary>
	protected List<string> details = new List<string>();
	
	/*************************
	 * common method
	 *************************/
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject obj = GameView.CreatePanel("Window/Warning", parent, depth);
		obj.AddComponent<LoginInfoWindowAction>();
		obj.GetComponent<LoginInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<LoginInfoWindowAction>().Init();
		if(!obj.GetComponent<LoginInfoWindowAction>().isWindow) {
			// DestroyImmediate removes the empty window at once rather than at the end of the
			// frame, and callers must handle the null return.
			DestroyImmediate(obj);
			return null;
		}
		obj.GetComponent<LoginInfoWindowAction>().UpdateUI();
		obj.GetComponent<LoginInfoWindowAction>().PlayWindow();
		return obj;
	}
	
	/*************************
	 * parameter
	 *************************/
	public bool isWindow {
		get { return this.details.Count > 0; }
	}
	
	/*************************
	 * override
	 *************************/
	protected override string title {
		get { return "ログイン情報"; }
	}
	protected override string detail {
		get { return string.Empty; }
	}
	
	/*************************
	 * window
	 *************************/
	public override void Init()
	{
		base.Init();
		// Counts as false when GetRequest returns null, so a missing request list adds no page.
		bool request = UserMailModel.GetRequest() != null ? UserMailModel.GetRequest().Count > 0 : false;
		if(GameLogin.reward != null) {
			string detail = "ログインボーナス ";
			detail += "[FF0000] " + UserModel.myUser.loginReadCount + " [-]日目！\n";
			detail += "\n";
			detail += "[FFFF00]" + GameLogin.reward.displayName + "[-]\n";
			detail += "\n";
			detail += "を取得しました！\n\n[FFFF00]※報酬はメールに送られます[-]";
			this.details.Add(detail);
		}
		if(GameLogin.addMoney > 0) {
			string detail = "助っ人報酬として\n";
			detail += "\n";
			detail += "[FFFF00]" + GameLogin.addMoney + "G[-]\n";
			detail += "\n";
			detail += "を獲得しました！";
			this.details.Add(detail);
		}
		if(request) {
			string request2 = "フレンド申請が\n";
			request2 += "\n";
			request2 += "[FFFF00]" + UserMailModel.GetRequest().Count + "件[-]\n";
			request2 += "\n";
			request2 += "あります";
			this.details.Add(request2);
		}
		// The bonus and gold are cleared only after they have been turned into pages, so a later
		// window does not show them again.
		GameLogin.reward = null;
		GameLogin.addMoney = 0;
		SingleMode();
	}
	public void UpdateUI()
	{
		CustomGameObject.FindChild(this.Window, "Detail").GetComponent<UILabel>().text = this.details[this.index];
		// With two pages, the button reads 次へ on page 0 and 閉じる on page 1.
		if(this.details.Count > (this.index + 1)) {
			CustomGameObject.FindChild(this.Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "次へ";
		}
		else {
			CustomGameObject.FindChild(this.Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}
	}
	public override void ActionNG()
	{
		this.index ++;
		if(this.details.Count > this.index) {
			UpdateUI();
		}
		else {
			// Past the last page, the information web view opens before this window is destroyed.
			WebViewWindowAction.Create(GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString("INFO_NEWS_URL"), 30000);
			Destroy(this.gameObject);
		}
	}
}
