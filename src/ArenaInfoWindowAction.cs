/*
 * Shows arena information in a web view laid over the window, with its own close button that hides
 * the web view and destroys the window.
 */
using UnityEngine;

public class ArenaInfoWindowAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		var g = GameView.CreatePanel("Network/Info", parent, depth);
		g.AddComponent<ArenaInfoWindowAction>();
		g.GetComponent<ArenaInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ArenaInfoWindowAction>().Init();
		g.GetComponent<ArenaInfoWindowAction>().UpdateUI();
		g.GetComponent<ArenaInfoWindowAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
			return "闘技場情報";
		}
	}

	protected override string detail {
		get {
	    	return string.Empty;
		}
	}

	public void UpdateUI()
	{

	}

	public override void ActionOpenWindow()
	{
		string url = GameDefine.ApiUrl;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "ButtonClose"), ActionClose,
			1);
		int space = GameValue.gameHeight - 1098;
		// Half of the screen height beyond 1098 is added to the second and fourth arguments; with
		// gameHeight 1138, space is 40 and the call gets 340 and 154.
		UnityWebView.instance.Init(0, (space / 2) + 320, 0, (space / 2) + 134);
		UnityWebView.instance.Request(url + "?scene=arena/info" + "&game_key=" + UserModel.myUser.gameKey);
	}
	
	public override void ActionClose()
	{
		UnityWebView.instance.SetActive(false);
		Destroy(this.gameObject);
	}
}
