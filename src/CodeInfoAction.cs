/*
 * Lets the player enter a campaign code; the Button child is rewired to ActionUpdate, which sends
 * the Input1 text to CodeController.
 */
using UnityEngine;

public class CodeInfoAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/CodeWindow", GameCore.instance.Main, depth);
		g.AddComponent<CodeInfoAction>();
		g.GetComponent<CodeInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<CodeInfoAction>().Init();
		g.GetComponent<CodeInfoAction>().UpdateUI();
		g.GetComponent<CodeInfoAction>().PlayWindow();
		return g;
	}

	protected override string title {
		get {
            return "キャンペーンコード入力";
		}
	}

	protected override string detail {
		get {
	    	return string.Empty;
		}
	}

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}

	public void UpdateUI()
	{
        SingleMode();
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
	}
    
	public void ActionUpdate()
	{
		// The field is read at click time and the request runs on GameCore.instance; unlike the
		// convert windows, this window stays open after sending.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CodeController>().Execute(CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value));
	}

	public override void ActionNG()
	{
		base.ActionNG();
	}
}
