/*
 * Shows a read-only info dialog for one master dungeon. It lists the continue rule, the
 * first-clear and first-S-clear rewards with whether the user already has them, and the treasure
 * list. Init stores the dungeon id, switches to single-button mode and runs the base Init; every
 * lookup behind the text filters by that id. NG just closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonInfoWindowAction : CommonWindowAction
{
	int						masterDungeonId;
	public static object	temp	= null;

	Dictionary<string,object>	list	= new Dictionary<string, object>();

	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth,int masterDungeonId)
	{
		GameObject createObject	= GameView.CreatePanel("Window/Warning3",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<DungeonInfoWindowAction>();
		// プロパティ設定
		createObject.GetComponent<DungeonInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<DungeonInfoWindowAction>().Init(masterDungeonId);
		// 更新
		createObject.GetComponent<DungeonInfoWindowAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<DungeonInfoWindowAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title			{ get { return "ダンジョン情報"; } }
	protected override string detail		{ get { 
			
			string	text	= string.Empty;
			
			text+="＜コンテニュー＞\n\n";
			// A negative continueMode prints as allowed with no count and zero as not allowed. A
			// positive n prints as allowed up to n times, so 3 gives "3回まで可能".
			if(dungeon.continueMode < 0)
				text+="可能\n";
			else if(dungeon.continueMode == 0)
				text+="不可能\n";
			else
				text+=dungeon.continueMode+"回まで可能\n";
			

			text+="\n";
			text+="＜初回クリア報酬＞\n\n";
			
				
			// A missing user record counts as not yet earned and shows the reward in yellow; an
			// earned reward is grey with an "earned" prefix.
			text+=(userDungeon != null && userDungeon.isClear ? "[AAAAAA]獲得済 " : "[FFFF00]")+option.firstClearGameReward.displayName+"[-]\n";

			text+="\n";
			text+="＜初回Sクリア報酬＞\n\n";
			
			text+=(userDungeon != null && userDungeon.isClearS ? "[AAAAAA]獲得済 " : "[FFFF00]")+option.sClearGameReward.displayName+"[-]\n";
			
			
			text+="\n";
			text+="＜ダンジョントレジャー＞\n\n";
			if(option.treasureGameRewards.Count > 0)
			{
				List<string> list	= new List<string>();
				foreach(GameRewardModel model in option.treasureGameRewards)
					list.Add("[FFFF00]"+model.displayName+"[-]");
				// Entries are joined by newlines, so the last has no trailing newline; the note
				// below adds its own leading blank lines.
				text+=string.Join("\n", list.ToArray());
			}
			else
				text+="なし";


			text+="\n\n※クリア時にランダムで入手できます。\nダンジョントレジャー毎に入手確率が異なります。";

			return text;
		} }
	protected override string buttonTextNG	{ get { return "閉じる"; } }

	/// <summary>
	/// Each access runs a fresh Find, so every build of detail repeats the lookups and reflects the
	/// current model data.
	/// </summary>
	MasterDungeonModel		dungeon				{ get { return MasterDungeonModel.Find(x => x.id == masterDungeonId); } }
	MasterDungeonOptionModel		option				{ get { return MasterDungeonOptionModel.Find(x => x.masterDungeonId == masterDungeonId); } }
	UserDungeonModel		userDungeon			{ get { return UserDungeonModel.Find(x => x.masterDungeonId == masterDungeonId); } }
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void Init(int masterDungeonId)
	{
		// The id is stored before SingleMode and the base Init, so the lookups already target this
		// dungeon if either reads the window text.
		this.masterDungeonId = masterDungeonId;

		SingleMode();
		
		Init();
	}
	public void		UpdateUI					()
	{
	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public override void ActionNG()
	{
		Destroy(gameObject);		
	}
}
