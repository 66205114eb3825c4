/*
 * Builds the mail list screen and keeps its rows in step with the current mail data. Create
 * replaces the previous static instance, loads the "Mail/List" panel, and then runs Init before
 * UpdateUI. Init sets the panel depth and the header controls. UpdateUI then fills the list by
 * reusing or generating rows named "List0", "List1" and so on, and hides rows left over from an
 * earlier, longer list. The three top buttons all call ActionButton, which starts a MailController
 * coroutine chosen by the button's parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailListAction : CommonAction
{
	public static MailListAction instance = null;

	public static GameObject Create(GameObject parent, int depth)
	{
		// DestroyImmediate is given the previous MailListAction component, not its GameObject, so
		// only that component is removed before the static reference moves to the new panel.
		DestroyImmediate(instance);

		GameObject wnd = GameView.CreatePanel("Mail/List", parent, depth);

		wnd.name = "MailList";

		instance = wnd.AddComponent<MailListAction>();
		wnd.GetComponent<MailListAction>().Init();
		wnd.GetComponent<MailListAction>().UpdateUI();

		return wnd;
	}
	
	protected override GameObject Header
	{
		get { return CustomGameObject.FindChild(TopAnchor,"TopPanel/Header"); }
	}
	
	public void Init()
	{
		// The main panel draws 15 depth units above this panel's own UIPanel, so a root depth of
		// 100 gives 115.
		MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 15;
		
		UpdateBackButton();
		UpdateButtons();
		UpdateFooter();
	}
	
	public void UpdateUI()
	{
		// The child count is read before any rows are generated, so the hide loop only covers rows
		// that already existed. For example, 5 existing rows and 3 mails hides List3 and List4.
		int childCnt = Objects.transform.childCount;
		
		// メール情報を取得
		List<UserMailModel> mails = UserMailModel.GetList();
		for(int i = 0; i < mails.Count; i++)
		{
			GameObject obj = CustomGameObject.FindChild(Objects,"List" + i);
			if(obj != null)
			{
				obj.SetActive(true);
				obj.GetComponent<MailButtonAction>().Setting(mails[i],i);
				obj.GetComponent<MailButtonAction>().UpdateUI();
			}
			else
			{
				obj = MailButtonAction.Generate(Objects,mails[i],i);
				obj.name = "List" + i;
				
				obj.SetActive(true);
				// Only newly generated rows get a UIDragScrollView. Reused rows keep the one they
				// were given when they were created.
				obj.AddComponent<UIDragScrollView>();
				obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
			}
			
			// EndPos is moved to each row's endPos in turn, so after the loop it marks the end of
			// the last row, which is the scroll extent.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<MailButtonAction>().endPos);
		}
		
		for(int i = mails.Count; i < childCnt; i ++)
		{
			GameObject obj = CustomGameObject.FindChild(Objects,"List" + i);
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}
	}
	
	public void UpdateButtons()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor,"TopPanel/Window/Button1"),ActionButton,1,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor,"TopPanel/Window/Button2"),ActionButton,2,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor,"TopPanel/Window/Button3"),ActionButton,3,1);
	}
	
	/// <summary>
	/// The parameter is compared as a string against the values 1, 2 and 3 registered in
	/// UpdateButtons. Any other value does nothing.
	/// </summary>
	public void ActionButton(object param)
	{
		if(param.ToString() == "1")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiReward());
		}
		
		if(param.ToString() == "2")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiDeleteConfirm());
		}

		if(param.ToString() == "3")
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Reload());
		}
	}
}
