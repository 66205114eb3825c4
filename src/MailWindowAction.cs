/*
 * Shows the detail window for one mail and chooses its buttons from the mail's type and open
 * state. Create sets the static instance and applies the depth, then stores the mail through
 * Setting before UpdateUI, because UpdateUI reads userMail. UpdateUI maps OK to delete
 * confirmation and NG to close. Type 1 and type 3 mails also adjust the extra "ButtonOther"
 * button, which is wired to ActionPresent.
 */
using UnityEngine;

public class MailWindowAction : CommonWindowAction
{
	public UserMailModel userMail;
	
	public static MailWindowAction instance = null;
	
	/// <summary>
	/// ウィンドウ生成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, UserMailModel userMail)
	{
		GameObject wnd = GameView.CreatePanel("Mail/Detail", parent, depth);

		instance = wnd.AddComponent<MailWindowAction>();
		wnd.GetComponent<MailWindowAction>().SettingDepth();
		wnd.GetComponent<MailWindowAction>().Setting(userMail);
		wnd.GetComponent<MailWindowAction>().UpdateUI();
		wnd.GetComponent<MailWindowAction>().Window.GetComponent<TweenScale>().Play();

		return wnd;
	}
	
	/// <summary>
	/// 設定
	/// </summary>
	public void Setting(UserMailModel userMail)
	{
		this.userMail = userMail;
	}
	
	/// <summary>
	/// UIの更新
	/// </summary>
	public void UpdateUI()
	{
		callbackOK = ActionDeleteConfirm;
		callbackNG = ActionClose;

		// Concatenating string.Empty turns a null name into an empty label instead of a null text
		// value.
		CustomGameObject.FindChild(Window,"Title").GetComponent<UILabel>().text = userMail.displayName + string.Empty;
		CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().text = userMail.displayText + string.Empty;

		// Present mails have three cases. An unopened mail hides the extra button and spreads OK
		// and NG to x = -120 and 120. A mail whose present was received grays the button.
		// Otherwise the button is labelled to receive the present.
		if (userMail.type == 3)
		{
			// プレゼント付きの場合
			if (userMail.isOpen == false)
			{
				// まだ未開封なら
				CustomGameObject.FindChild(Buttons, "ButtonOther").SetActive(false);
				
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons,"ButtonOK"),-120);
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons,"ButtonNG"), 120);
			}
			else if (userMail.isPresentOpen == true)
			{
				// 開封済みならグレーボタンに
				GameView.UpdateAllColor(CustomGameObject.FindChild(Buttons,"ButtonOther"),Color.gray);
				CustomGameObject.FindChild(Buttons,"ButtonOther/Label").GetComponent<UILabel>().text = "受け取り済";
			}
			else
			{
				// 未開封済みならボタンを変更
				CustomGameObject.FindChild(Buttons,"ButtonOther/Label").GetComponent<UILabel>().text = "受け取る";
			}
			
			// This button is bound in every type-3 case, including when it is hidden or grayed.
			// ActionPresent's early return keeps the grayed button from doing anything.
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOther"), ActionPresent, 1);
		}
		else if (userMail.type == 1)
		{
			// インフォメーションの場合
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOK"),-120);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), 120);
			CustomGameObject.FindChild(Buttons, "ButtonOther").SetActive(false);
		}

		UpdateConfirmButton();
	}

	/// <summary>
	/// 削除実行
	/// </summary>
	public void ActionDeleteConfirm()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().DeleteConfirm());
	}
	
	/// <summary>
	/// プレゼントを受け取る
	/// </summary>
	public void ActionPresent()
	{
		// A present that was already received returns here, so a second Present request is never
		// started.
		if (userMail.isPresentOpen == true)
		{
			return;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Present(userMail));
	}
}
