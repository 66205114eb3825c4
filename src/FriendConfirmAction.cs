/*
 * One friend-confirmation window serves six flows, chosen by the type code each factory passes to
 * Init: 1 request, 2 approve, 3 reject, 4 friend detail, 5 delete, 6 battle-time request. The type
 * picks the title and button texts and the FriendController call made on OK and NG. For detail
 * only, it also picks the Warning4 prefab and a mail button. The search object holds the other
 * player's data; it is drawn through FriendButtonAction, and any needed user id is read as
 * "user_id" from a JSON copy of it. Each factory calls Init, UpdateUI and PlayWindow in that
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class FriendConfirmAction : CommonWindowAction
{
	/// <summary>
	/// Holds the other player's data as passed to a factory, kept in its raw form for
	/// GenerateNonButton, RemoveConfirm and RejectConfirm.
	/// </summary>
	object			search;
	/// <summary>
	/// Defaults to 1, the request flow. A value outside 1 to 6 gives empty texts, and OK then only
	/// closes the window.
	/// </summary>
	int				type		= 1;
	JsonObject		jsonObject_;
	JsonObject		jsonObject	{
		get
		{
			// Built on first use by serializing search with MiniJSON and parsing the result, then
			// cached for every later read.
			if(jsonObject_ == null)
				jsonObject_	= new JsonObject(Json.Serialize(search));

			return jsonObject_;
		}
	}
	
	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth,object search)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning2",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,1);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}
	public static GameObject CreateForApply(GameObject parent, int depth,object search)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning2",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,2);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}
	public static GameObject CreateForReject(GameObject parent, int depth,object search)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning2",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,3);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}
	public static GameObject CreateForDetail(GameObject parent, int depth,object search)
	{
		// Detail uses the Warning4 prefab instead of Warning2 and is the only type that wires a
		// mail button.
		GameObject createObject	= GameView.CreatePanel("Window/Warning4",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,4);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}
	public static GameObject CreateForDelete(GameObject parent, int depth,object search)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning2",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,5);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}

	public static GameObject CreateForBattle(GameObject parent, int depth,object search)
	{
		// Type 6 shares its texts with type 1, but OK sends a battle request and NG resumes the
		// dungeon route.
		GameObject createObject	= GameView.CreatePanel("Window/Warning2",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<FriendConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<FriendConfirmAction>().Init(search,6);
		// 更新
		createObject.GetComponent<FriendConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title { get { if(type == 1 || type == 6) return "フレンド申請確認"; if(type == 2) return "フレンド承認確認"; if(type == 3) return "フレンド拒否確認"; if(type == 4) return "フレンド"; if(type == 5) return "フレンド削除確認"; return string.Empty; } }
	protected override string detail { get { if(type == 1 || type == 6) return "申請しますか？"; if(type == 2) return "承認しますか？"; if(type == 3) return "拒否しますか？"; if(type == 4) return "フレンドの情報です"; if(type == 5) return "削除しますか？"; return string.Empty; } }
	protected override string buttonTextOK { get { if(type == 1 || type == 6) return "申請する"; if(type == 2) return "承認する"; if(type == 3) return "拒否する"; if(type == 4) return "削除"; if(type == 5) return "削除する"; return string.Empty; } }
	protected override string buttonTextNG { get { if(type == 1 || type == 6) return "申請しない"; if(type == 2) return "拒否確認"; if(type == 3) return "閉じる"; if(type == 4) return "閉じる"; if(type == 5) return "削除しない"; return string.Empty; } }
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void		Init	(object search,int type)
	{
		this.search = search;
		this.type = type;
		
		Init();
	}
	/// <summary>
	/// Fills the player panel from the raw search data for every type. Only type 4 also wires
	/// ButtonMail, found under Buttons, to ActionMail.
	/// </summary>
	public void		UpdateUI				()
	{
		// プレイヤー情報
		FriendButtonAction.GenerateNonButton(Window,search);
		
		// メール
		if(type == 4)
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonMail"),	ActionMail,1);
	}
	
	/// <summary>
	/// Starts the send-confirm coroutine for the player's user id and leaves this window open,
	/// unlike the OK and NG paths.
	/// </summary>
	public void		ActionMail				()
	{
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().SendConfirm(jsonObject.GetInt("user_id")) );
	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public override void ActionOK()
	{
		// Every type except 4 passes the "user_id" integer; type 4 passes the whole search object.
		if(type == 1)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Request(jsonObject.GetInt("user_id")) );
		else if(type == 2)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Apply(jsonObject.GetInt("user_id")) );
		else if(type == 3)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Reject(jsonObject.GetInt("user_id")) );
		else if(type == 4)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().RemoveConfirm(search) );
		else if(type == 5)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Remove(jsonObject.GetInt("user_id")) );
		else if(type == 6)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().BattleRequest(jsonObject.GetInt("user_id")) );
		// Runs for every type, unknown ones included, after any coroutine has been started on
		// GameCore.
		Destroy(gameObject);		
	}
	public override void ActionNG()
	{
		// Types 2 and 6 start a follow-up coroutine before the base NG handling; the other types
		// get only the base handling.
		if(type == 2)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().RejectConfirm(search) );
		else if(type == 6)
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route() );
		
		base.ActionNG();
	}
}
