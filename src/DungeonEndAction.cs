/*
 * Confirms leaving the current run. Every text property and ActionOK test the same flag pair. In a
 * rank battle or rank-up battle the window offers surrender. Otherwise it offers a return from the
 * dungeon and warns that enemies revive and used items are not refunded. OK starts the matching
 * coroutine on GameCore and destroys the window; cancel is inherited.
 */
using UnityEngine;

public class DungeonEndAction : CommonWindowAction
{
	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<DungeonEndAction>();
		// プロパティ設定
		createObject.GetComponent<DungeonEndAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<DungeonEndAction>().Init();
		// 更新
		createObject.GetComponent<DungeonEndAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<DungeonEndAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title			{ get { if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) return "降参する"; return "ダンジョンから帰還"; } }
	protected override string detail		{ get { if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) return "降参しますか？\n降参すると、敗北扱いとなります。\nそれでも降参しますか？"; return "ダンジョンから帰還しますか？\n帰還すると、道中の敵は復活し、最後に行った戦闘までに消費した道具は戻りません。\nそれでも帰還しますか？"; } }
	protected override string buttonTextOK	{ get { if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) return "降参する"; return "帰還する"; } }
	protected override string buttonTextNG	{ get { if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle) return "降参しない"; return "帰還しない"; } }
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void		UpdateUI					()
	{
	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public override void ActionOK()
	{
		if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle)
		{
			// Surrender goes through the battle result coroutine rather than the dungeon end.
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<BattleController>().Result(-1) );
		}
		else if(UserModel.myUser.isQuest)
		{
			// Quest and non-quest returns both start DungeonController.End.
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().End() );
		}
		else
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().End() );
		}
		// The coroutine belongs to GameCore, so destroying this window does not stop it.
		Destroy(gameObject);		
	}
}
