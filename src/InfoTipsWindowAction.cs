/*
 * Shows a single-button tip window whose title and detail come from a dictionary the caller passes
 * in. The two factories differ only in the isWin flag set during Init, and that flag decides where
 * closing leads. After a win it leads to a friend battle with the helper player or to the dungeon
 * route; otherwise it leads to the battle loss result.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoTipsWindowAction : CommonWindowAction
{

	Dictionary<string,object>	list	= new Dictionary<string, object>();

	public static object temp = null;
	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth,object data)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<InfoTipsWindowAction>();
		// プロパティ設定
		createObject.GetComponent<InfoTipsWindowAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<InfoTipsWindowAction>().Init(data);
		// 更新
		createObject.GetComponent<InfoTipsWindowAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<InfoTipsWindowAction>().PlayWindow();
		
		return createObject;
	}
	
	public static GameObject CreateForWin(GameObject parent, int depth,object data)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<InfoTipsWindowAction>();
		// プロパティ設定
		createObject.GetComponent<InfoTipsWindowAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<InfoTipsWindowAction>().InitForWin(data);
		// 更新
		createObject.GetComponent<InfoTipsWindowAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<InfoTipsWindowAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title			{ get { return list["title"].ToString(); } }
	protected override string detail { get { return list["detail"].ToString(); } }
	protected override string buttonTextNG	{ get { return "閉じる"; } }
	
	bool	isWin;
	
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void	Init(object data)
	{
		// Replaces the empty default dictionary; data of any other type becomes null through the
		// as cast.
		list	= data as Dictionary<string,object>;
		
		SingleMode();
		Init();
		
		// Set after the base Init; ActionNG reads it when NG is pressed.
		isWin	= false;
	}
	
	public void	InitForWin(object data)
	{
		list	= data as Dictionary<string,object>;
		
		SingleMode();
		Init();
		
		isWin	= true;
	}
	
	public void		UpdateUI					()
	{
	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public override void ActionNG()
	{
		if(isWin)
		{
			// Takes the first helper unit, if any. A helper with a positive userId who is not yet
			// a friend leads to FriendController.Battle; otherwise, including when there is no
			// helper, the dungeon route resumes.
			GameBattle.Unit	unit	= GameBattle.GetUnitByHelper().Find(x => true);
			if(unit != null && unit.userId > 0 && !UserFriendModel.CheckFriend(unit.userId))
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Battle(unit.userId) );
			else
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route() );
		}
		else
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<BattleController>().LoseResult() );
		// Each branch only starts a coroutine on GameCore, so destroying the window here does not
		// stop it.
		Destroy(gameObject);		
	}
}
