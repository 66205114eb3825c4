/*
 * Takes two input values and sends them to ConvertController to carry data over, then destroys the
 * window at once without waiting for the request to finish.
 */
using UnityEngine;

public class ConvertAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/ConvertWindow", GameCore.instance.Main, depth);
		g.AddComponent<ConvertAction>();
		g.GetComponent<ConvertAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ConvertAction>().Init();
		g.GetComponent<ConvertAction>().UpdateUI();
		g.GetComponent<ConvertAction>().PlayWindow();
		return g;
	}
    protected override string title {
        get {
	    	return "引き継ぎ";
        }
    }
    protected override string detail {
        get {
	    	return "データを引き継げます";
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
		// The same ConvertWindow panel is used by ConvertInfoAction, so the button caption is set
		// here for this window.
		CustomGameObject.FindChild(Window, "Button/Label").GetComponent<UILabel>().text = "引き継ぐ";
	}
	public void ActionUpdate()
	{
		// Both inputs are read at click time; the coroutine runs on GameCore.instance because this
		// object is destroyed right after.
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<ConvertController>().Execute(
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
