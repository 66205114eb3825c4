/*
 * Shows the maintenance title and text held by GameLogin and clears its maintenance flag during
 * Init. The NG button, labelled タイトルへ, starts MainController.Title on GameCore and then runs the
 * base NG handling.
 */
using UnityEngine;

public class MaintenanceWindowAction : CommonWindowAction {
	/*************************
	 * common method
	 *************************/
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject obj = GameView.CreatePanel("Window/Warning", parent, depth);
		obj.AddComponent<MaintenanceWindowAction>();
		obj.GetComponent<MaintenanceWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<MaintenanceWindowAction>().Init();
		obj.GetComponent<MaintenanceWindowAction>().UpdateUI();
		obj.GetComponent<MaintenanceWindowAction>().PlayWindow();
		return obj;
	}

	/*************************
	 * override
	 *************************/
	protected override string title {
		get { return GameLogin.maintenanceTitle; }
	}
	protected override string detail {
		get { return GameLogin.maintenanceText; }
	}
	protected override string buttonTextNG
	{
		get { return "タイトルへ"; }
	}

	/*************************
	 * window
	 *************************/
	public override void Init()
	{
		base.Init();
		// The flag is cleared as soon as the window is built, before the player presses anything.
		GameLogin.isMaintenace = false;
		SingleMode();
	}
	public void UpdateUI()
	{
	}
	
	/*************************
	 * action
	 *************************/
	//NG
	public override void ActionNG()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}
