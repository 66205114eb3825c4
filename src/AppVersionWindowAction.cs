/*
 * Shows the app-update modal, with title and text chosen by GameLogin.versionStatus: 0 gives a
 * plain update notice, 2 an optional update the player may skip, and any other value empty text.
 * OK opens GameLogin.updateUrl; NG in state 2 sets the status to 1 and restarts
 * UserController.Route before closing.
 */
using UnityEngine;

// アプリバージョンモーダル
public class AppVersionWindowAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		var g = GameView.CreatePanel("Window/Warning", parent, depth);
		g.AddComponent<AppVersionWindowAction>();
		g.GetComponent<AppVersionWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<AppVersionWindowAction>().Init();
		g.GetComponent<AppVersionWindowAction>().UpdateUI();
		g.GetComponent<AppVersionWindowAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
			if(GameLogin.versionStatus == 0) {
				return "アプリ更新";
			}
	    	if(GameLogin.versionStatus == 1) {
	    		return string.Empty;
	    	}
	    	if(GameLogin.versionStatus == 2) {
	    		return "確認";
	    	}
	    	return string.Empty;
		}
	}
	
	protected override string detail {
		get {
	    	if(GameLogin.versionStatus == 0) {
	    		return "最新バージョンがあります。";
	    	}
	    	if(GameLogin.versionStatus == 1) {
	    		return string.Empty;
	    	}
	    	if(GameLogin.versionStatus == 2) {
	    		return "最新バージョンがあります。" + 
				"\n\n" + 
				"更新なしでも遊ぶことができますが、最新版にすることをおすすめします。";
	    	}
	    	return string.Empty;
		}
	}

	protected override string buttonTextOK {
		get {
			return "更新する";
		}
	}

	protected override string buttonTextNG {
		get {
			return "更新しない";
		}
	}

	public override void Init()
	{
		base.Init();
	}

	public void UpdateUI()
	{
		
	}

	public override void ActionOK ()
	{
		Application.OpenURL(GameLogin.updateUrl);
		// Closes through the base NG handler, not this class's override, so the state-2 branch
		// that restarts the route does not run here.
		base.ActionNG();
	}

	public override void ActionNG ()
	{
	    if(GameLogin.versionStatus == 2) {
	    	// このモーダルを閉じて次の処理へ
			GameLogin.versionStatus = 1;
			// Route is started on GameCore.instance so the coroutine keeps running after this
			// window closes.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Route());
	    }

		base.ActionNG();
	}
}
