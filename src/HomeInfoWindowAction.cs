/*
 * Shows an information window whose content is a web page. When the window opens, the close button
 * is wired, and a shared web view is positioned and loaded from the master-defined "INFO_NEWS_URL"
 * value. Closing hides that view and then destroys the window.
 */
using UnityEngine;

public class HomeInfoWindowAction : CommonWindowAction
{
	
	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject createObject	= GameView.CreatePanel("Network/Info",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<HomeInfoWindowAction>();
		// プロパティ設定
		createObject.GetComponent<HomeInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<HomeInfoWindowAction>().Init();
		// 更新
		createObject.GetComponent<HomeInfoWindowAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<HomeInfoWindowAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title			{ get { return "インフォメーション"; } }
	protected override string detail		{ get { return string.Empty; } }
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void		UpdateUI					()
	{
	}
	public override void ActionOpenWindow()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window,"ButtonClose"),	ActionClose,1);

		// The web view's arguments come from the screen height left after subtracting 1098. A
		// gameHeight of 1136 gives height 38, so the second and fourth arguments are 339 and 153.
		int		addHeight	= 1098;
		int		height		= GameValue.gameHeight-addHeight;
		UnityWebView.instance.Init(0,height/2+320,0,height/2+134);
		UnityWebView.instance.Request(MasterDefineModel.GetValueToString("INFO_NEWS_URL"));

	}
	public override void ActionClose()
	{
		// The web view is reached through its shared instance, not through this window, so it is
		// hidden explicitly first.
		UnityWebView.instance.SetActive(false);
		Destroy(gameObject);		
	}
}
