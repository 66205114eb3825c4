/*
 * After a dungeon clear, builds paged notices of what that clear unlocked. There is one page per
 * dungeon whose conditionId equals the cleared id, then one page per town with needType 3 and
 * needRank equal to it. Init reads and then resets the GameWorld clear state, and Create returns
 * null when nothing was unlocked. The NG button moves forward one page at a time and destroys the
 * window after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReleaseWorldWindowAction : CommonWindowAction {
	/*************************
	 * common paramters
	 *************************/
	//element
	protected int index = 0;
	/// <summary>
	/// Holds -1 until Init copies GameWorld.clearDungeonId; both queries compare against it, so it
	/// must be set before the loops run.
	/// </summary>
	int condId = -1;
	protected List<string> details = new List<string>();
	
	/*************************
	 * common method
	 *************************/
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject obj = GameView.CreatePanel("Window/Warning", parent, depth);
		obj.AddComponent<ReleaseWorldWindowAction>();
		obj.GetComponent<ReleaseWorldWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<ReleaseWorldWindowAction>().Init();
		if(!obj.GetComponent<ReleaseWorldWindowAction>().isWindow) {
			DestroyImmediate(obj);
			return null;
		}
		obj.GetComponent<ReleaseWorldWindowAction>().UpdateUI();
		obj.GetComponent<ReleaseWorldWindowAction>().PlayWindow();
		return obj;
	}
	
	/*************************
	 * paramter
	 *************************/
	protected List<MasterDungeonModel> releases {
		get {
			//look up clear
			return MasterDungeonModel.FindAll(x => x.conditionId == this.condId);
		}
	}
	public bool isWindow {
		get { return this.details.Count > 0; }
	}
	
	/*************************
	 * override
	 *************************/
	protected override string title {
		get { return "クエスト"; }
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
		this.condId = GameWorld.clearDungeonId;
		SingleMode();
		foreach(MasterDungeonModel md in releases) {
			string detail = string.Empty;
			// The world line is added only when no last challenge is recorded or the new dungeon
			// is in a different world. This check must run before lastChallengeDungeon is cleared
			// below.
			if(GameWorld.lastChallengeDungeon == null ||
			   GameWorld.lastChallengeDungeon.masterWorldId != md.masterWorldId) {
				detail += "ワールド　[FFFF00]" + md.masterWorld.name + "[-]\n";
				detail += "\n";
			}
			detail += "ダンジョン　[FFFF00]" + md.name + "[-]\n";
			detail += "\n";
			detail += "が開放されました！";
			this.details.Add(detail);
		}
		foreach(MasterTownModel tm in MasterTownModel.FindAll(x => x.needType == 3 && x.needRank == this.condId)) {
			string detail = string.Empty;
			detail += "町　[FFFF00]" + tm.name + "[-]\n";
			detail += "\n";
			detail += "が開放されました！";
			this.details.Add(detail);
		}
		// The clear state is reset only after both loops have read it.
		GameWorld.clearDungeonId = -1;
		GameWorld.lastChallengeDungeon = null;
		GameWorld.isFirstClear = false;
	}
	public void UpdateUI()
	{
		CustomGameObject.FindChild(this.Window, "Detail").GetComponent<UILabel>().text = this.details[this.index];
		if(this.details.Count > (this.index + 1)) {
			CustomGameObject.FindChild(this.Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "次へ";
		}
		else {
			CustomGameObject.FindChild(this.Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}
	}
	public override void ActionNG()
	{
		// Same paging as the login notice, but after the last page the window simply closes.
		this.index ++;
		if(this.details.Count > this.index) {
			UpdateUI();
		}
		else {
			Destroy(this.gameObject);
		}
	}
}
