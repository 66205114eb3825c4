/*
 * Opens a send-mail window addressed to one user id. Create loads the panel, puts its main panel
 * one depth above the root, and stores the id through Init(int). It then binds the input button
 * and plays the window animation. ActionSend starts MailController.Send with GameValue.tempString
 * as the text and closes the window. The close button destroys the window without sending.
 */
using UnityEngine;

public class MailSendAction : CommonWindowAction
{
	private int user_id;
	
	public static GameObject Create(GameObject parent, int depth, int user_id)
	{
		GameObject wnd = GameView.CreatePanel("Mail/SendWindow", parent, depth);
		wnd.AddComponent<MailSendAction>();
		
		wnd.GetComponent<MailSendAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		wnd.GetComponent<MailSendAction>().Init(user_id);
		wnd.GetComponent<MailSendAction>().UpdateUI();
		wnd.GetComponent<MailSendAction>().PlayWindow();

		return wnd;
	}
	
	protected override string title {get{return "メール";}}
	protected override string detail {get{return string.Empty;}}
	protected override string buttonTextOK {get{return string.Empty;}}
	protected override string buttonTextNG {get{return "閉じる";}}
	
	public void Init(int id)
	{
		user_id = id;
		// This calls the base Init only after user_id is stored.
		Init();
	}
	
	public void UpdateUI()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window,"Input/Button"),ActionSend,1);
	}
	
	public void ActionSend()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Send(user_id,GameValue.tempString));
		Destroy(gameObject);
	}
	
	public override void ActionNG()
	{
		Destroy(gameObject);
	}
}
