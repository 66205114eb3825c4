/*
 * Confirms fusing the units listed in GameValue.selectList and, on OK, starts the compose request
 * and closes the window.
 */
using UnityEngine;

public class ComposeConfirmAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		g.AddComponent<ComposeConfirmAction>();
		g.GetComponent<ComposeConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ComposeConfirmAction>().Init();
		g.GetComponent<ComposeConfirmAction>().UpdateUI();
		g.GetComponent<ComposeConfirmAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
			return "確認";
		}
	}

	protected override string detail {
		get {
			// Ｂ以上が含まれている場合は警告を出す
			bool isB = false;
			foreach(int id in GameValue.selectList) {
				// Copying the loop variable gives the lambda its own value to compare against each
				// unit's id.
				int workId = id;
				UserUnitModel unit = UserUnitModel.Find(o => o.id == workId);
				
				// A rarity of 3 or more triggers the B-or-above warning; the scan stops at the
				// first such unit, and an empty selection gives the plain text.
				if(unit.rare >= 3) {
					isB = true;
					break;
				}
			}

			if(isB) {
				return "強化合成します。" +
					"\nよろしいでしょうか？" +
					"\n\n" +
					"[FF0000]B以上のユニットが含まれています！[-]";
			}

	    	return "強化合成します。" +
					"\nよろしいでしょうか？";
		}
	}

	protected override string buttonTextOK {
		get {
			return "合成する";
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

	public void UpdateUI()
	{
		
	}

	public override void ActionOK ()
	{
		// API呼び出し
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Execute());
		Destroy(this.gameObject);
	}

	public override void ActionNG()
	{
		base.ActionNG();
	}
}
