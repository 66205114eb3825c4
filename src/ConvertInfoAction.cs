/*
 * Displays the player's carry-over id and password as read-only fields; the button asks
 * ConvertController for UpdatePassword, and Update copies GameConvert.convertPassword into the
 * password field every frame it differs.
 */
using UnityEngine;

public class ConvertInfoAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		var g = GameView.CreatePanel("Window/ConvertWindow", GameCore.instance.Main, depth);
		g.AddComponent<ConvertInfoAction>();
		g.GetComponent<ConvertInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<ConvertInfoAction>().Init();
		g.GetComponent<ConvertInfoAction>().UpdateUI();
		g.GetComponent<ConvertInfoAction>().PlayWindow();
		return g;
	}
    protected override string title {
        get {
	    	return "引き継ぎ情報";
        }
    }
    protected override string detail {
        get {
	    	return "引き継ぎ情報です";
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
        // Disabling the colliders stops taps reaching the inputs, so they cannot be edited.
        CustomGameObject.FindChild(Window, "Input1").GetComponent<BoxCollider>().enabled = false;
        CustomGameObject.FindChild(Window, "Input2").GetComponent<BoxCollider>().enabled = false;
        CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = UserModel.myUser.gameId;
        // The label is written as well as the value so the visible text matches the id.
        CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().label.text = UserModel.myUser.gameId;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
	}
    public void Update()
    {
		// Comparing first means the field is only rewritten on frames where the password has
		// changed.
		if(CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value != GameConvert.convertPassword) {
            CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value = GameConvert.convertPassword;
            CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().label.text = GameConvert.convertPassword;
        }
    }
	public void ActionUpdate()
	{
		// The window is not destroyed here, so the per-frame password copy keeps running after the
		// request.
		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<ConvertController>().UpdatePassword()
		);
	}
	public override void ActionNG()
	{
		base.ActionNG();
    }
}
