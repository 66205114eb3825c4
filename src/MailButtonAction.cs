/*
 * Builds one mail row from the Mail/Button part, with display name, short text, and New and
 * present markers. The row is placed by index under the panel passed to SetPanel, and tapping it
 * opens the mail through MailController.
 */
using UnityEngine;

public class MailButtonAction : CommonObjectAction
{
	private UserMailModel mail;
	private int index = -1;
	
	public static GameObject Generate(GameObject parent, UserMailModel mail, int index)
	{
		GameObject obj = GameView.CreateParts ("Mail/Button", parent);
		obj.AddComponent<MailButtonAction> ();
		obj.GetComponent<MailButtonAction> ().Setting (mail, index);
		obj.GetComponent<MailButtonAction> ().SetPanel (CustomGameObject.Parent(parent));
		obj.GetComponent<MailButtonAction> ().UpdateUI ();
		return obj;
	}

	public override int startPos {
		get {
			return 250;
		}
	}

	public void Setting(UserMailModel mail, int index)
	{
		this.mail = mail;
		this.index = index;
	}
	
	public void UpdateUI()
	{
		CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = "" + mail.displayName + "";
		CustomGameObject.FindChild (gameObject, "Detail").GetComponent<UILabel> ().text = "" + mail.displayShortText + "";
		// The present marker shows only for a present that has not been opened yet.
		CustomGameObject.FindChild (gameObject, "Present").SetActive(!mail.isPresentOpen && mail.isPresent);
		CustomGameObject.FindChild (gameObject, "New").SetActive(mail.isNew);
		// Rows stack downward from y 250. Index 3 with a height of 80 sits at 250 - 3 * 90 = -20.
		CustomGameObject.SetPositionY (gameObject, startPos - index * (height + 10));
		GameView.UpdateButtonAction (gameObject, Action, 1);
	}

	public void Action()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MailController> ().OpenMail (mail));
	}
}
