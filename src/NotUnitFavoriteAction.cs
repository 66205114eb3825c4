/*
 * Fixed warning that protecting a unit failed and should be tried again later. Create builds it on
 * GameCore's main panel, and UpdateUI switches it to SingleMode after Init.
 */
using UnityEngine;

public class NotUnitFavoriteAction : CommonWindowAction {
	/**************************
	 * common method
	 **************************/
	//create
	public static GameObject Create(int depth)
	{
		GameObject p = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		p.AddComponent<NotUnitFavoriteAction>();
		p.GetComponent<NotUnitFavoriteAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<NotUnitFavoriteAction>().Init();
		p.GetComponent<NotUnitFavoriteAction>().UpdateUI();
		p.GetComponent<NotUnitFavoriteAction>().PlayWindow();
		return p;
	}

	/**************************
	 * override
	 **************************/
	protected override string title {
		get { return "警告"; }
	}
	protected override string detail {
		get { return "保護できませんでした\n時間をおいてから再度行ってください"; }
	}

	/**************************
	 * window
	 **************************/
	public void UpdateUI()
	{
		// Runs from Create right after Init, not inside an Init override.
		SingleMode();
	}
}
