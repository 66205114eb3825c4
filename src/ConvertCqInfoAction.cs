/*
 * Sends the two input values of the CqWindow panel to CrossQuestController.Execute and destroys
 * the window straight away; the close button uses the base NG handling.
 */
using UnityEngine;

public class ConvertCqInfoAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/CqWindow", GameCore.instance.Main, depth);
		g.AddComponent<ConvertCqInfoAction>();
		g.GetComponent<ConvertCqInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ConvertCqInfoAction>().Init();
		g.GetComponent<ConvertCqInfoAction>().UpdateUI();
		g.GetComponent<ConvertCqInfoAction>().PlayWindow();
		return g;
	}
    protected override string title {
        get {
	    	return "クロスクエストからの引き継ぎ";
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
		// The request coroutine is started on GameCore.instance so it is not stopped when this
		// window's GameObject is destroyed on the next line.
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<CrossQuestController>().Execute(
				CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value,
                CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value)
		);
		Destroy(this.gameObject);
	}
	public override void ActionNG()
	{
		base.ActionNG();
    }
}
