/*
 * An information window that hosts a web view. Create defaults the depth to 30000. Init stores the
 * title, detail and url before the base Init, and the title and detail overrides return those
 * stored values. ActionOpenWindow wires the close button, works out margins from the screen size,
 * initialises UnityWebView and requests the url. ActionClose hides the web view and destroys the
 * panel.
 */
using UnityEngine;

public class WebViewWindowAction : CommonWindowAction {

	private string tmp_title = "インフォメーション";
	private string tmp_detail = string.Empty;
	private string tmp_url = string.Empty;

	#region defines common to all
	public static GameObject Create(GameObject parent, string title, string detail, string url, int depth = 30000) {
		GameObject panel = GameView.CreatePanel("Network/Info", parent, depth);
		panel.AddComponent<WebViewWindowAction>();
		panel.GetComponent<WebViewWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<WebViewWindowAction>().Init(title, detail, url);
		panel.GetComponent<WebViewWindowAction>().UpdateUI();
		panel.GetComponent<WebViewWindowAction>().PlayWindow();

		return panel;
	}

	public void Init(string title, string detail, string url) {
		this.tmp_title = title;
		this.tmp_detail = detail;
		this.tmp_url = url;
		Init();
	}

	protected override string title {
		get {
		return tmp_title;
		}
	}

	protected override string detail {
		get {
			return tmp_detail;
		}
	}

	#endregion

	public void UpdateUI () {
	}

	public override void ActionOpenWindow() {
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "ButtonClose"), ActionClose, 1);

		// One margin is the screen width divided by 5.3333334; a width of 1080 gives 202.
		int w = Mathf.FloorToInt(Screen.width / 5.3333334f);
		float f = 1.5f;
		int h = 0;
		int pos = 0;
		int rh = 40;

		// Screens taller than 1.5 times their width get half the extra height as padding, and rh
		// is scaled up from 20. For 1080x1920: h = pos = 150 and rh = floor(20 × 1920 / 1620) =
		// 23, so Init receives 375 and 173. Otherwise h and pos stay 0 and rh stays 40.
		if (Screen.height * 1.0f / Screen.width * 1.0f > f ) {
			h = Mathf.FloorToInt((Screen.height - (Screen.width * f)) / 2);
			pos = h;
			rh = Mathf.FloorToInt(20 * (Screen.height / (Screen.width * f)));
		}

		UnityWebView.instance.Init(0, w + h + rh, 0, pos + rh);
		UnityWebView.instance.Request(tmp_url);
	}

	public override void ActionClose() {
		// The web view is hidden before the panel is destroyed.
		UnityWebView.instance.SetActive(false);
		Destroy(gameObject);
	}

}
