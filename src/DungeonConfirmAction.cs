/*
 * Shows a party check before entering a dungeon. Create builds the panel and then runs Init,
 * UpdateUI and PlayWindow in that order. The detail text and ActionOK use the same party test, so
 * an invalid party shows a red warning and makes OK do nothing.
 */
using UnityEngine;

public class DungeonConfirmAction : CommonWindowAction
{
	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject createObject	= GameView.CreatePanel("Window/DungeonConfirm",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<DungeonConfirmAction>();
		// プロパティ設定
		createObject.GetComponent<DungeonConfirmAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<DungeonConfirmAction>().Init();
		// 更新
		createObject.GetComponent<DungeonConfirmAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<DungeonConfirmAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title { get { return "パーティ確認"; } }
	protected override string detail
	{
		get
		{
			// A missing party and a party that fails CheckParty get the same colour-tagged
			// warning; only a valid party gets the question.
			if(UserPartyModel.GetNowSelect() == null)
				return "[FF0000]パーティが有効ではありません！[-]";
			if(!UserPartyModel.GetNowSelect().CheckParty())
				return "[FF0000]パーティが有効ではありません！[-]";
			return "ダンジョンへ行きます？";
		}
	}
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void		UpdateUI					()
	{
		
		UpdateParty();

		HelperButtonAction.CreateForConfirm(Window,GameValue.selectHelper);

	}
	
	public override void UpdateParty()
	{
		base.UpdateParty();

		// The base refresh runs first, then the detail label is rewritten so the message follows
		// the current party.
		CustomGameObject.FindChild(Window,"Detail")	.GetComponent<UILabel>().text	= detail;
	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public override void ActionOK()
	{
		// These are the same checks as detail; a failure returns before the destroy, so the window
		// stays open.
		if(UserPartyModel.GetNowSelect() == null)
			return;
		if(!UserPartyModel.GetNowSelect().CheckParty())
			return;
						
		// The coroutine is started on GameCore, so destroying this window on the next line does
		// not stop it.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<WorldController>().Execute() );
		Destroy(gameObject);		
	}
	
}
