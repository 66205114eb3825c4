/*
 * Builds a reward row from the Item/ButtonDrop part. It turns a colon-separated string into a
 * GameRewardModel, shows that model's name, icon and count, and places the row by its line index.
 */
using UnityEngine;

public class ItemDropButtonAction : CommonObjectAction
{
	private string data = string.Empty;
	private int line = -1;
	
	public static GameObject Generate(GameObject parent, string data, int line)
	{
		GameObject obj = GameView.CreateParts ("Item/ButtonDrop", parent);
		obj.AddComponent<ItemDropButtonAction> ();
		obj.GetComponent<ItemDropButtonAction> ().Setting (data, line);
		obj.GetComponent<ItemDropButtonAction> ().UpdateUI ();
		return obj;
	}

	public void Setting(string data, int line)
	{
		this.data = data;
		this.line = line;
	}
	
	public void UpdateUI()
	{
		// data must start with two integers separated by ':'. For example, "12:3" becomes
		// GameRewardModel(1, 12, 3). A missing or non-numeric part throws here, during Generate.
		GameRewardModel model = new GameRewardModel (1, int.Parse(data.Split(':')[0]), int.Parse(data.Split(':')[1]));

		CustomGameObject.SetPositionY (gameObject, startPos - line * (height + 10));

		CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel>().text = model.displayNormalName;
		CustomGameObject.FindChild (gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + model.item.type.ToString("D2");
		CustomGameObject.FindChild (gameObject, "Value").GetComponent<UILabel>().text = model.displayCount;
		GameView.UpdateButtonAction (gameObject, Action, 1);
	}
	
	public void Action()
	{
	}

	/// <summary>
	/// Rows stack downward from y 90, each one row height plus 10 below the previous one.
	/// </summary>
	public override int startPos {
		get {
			return 90;
		}
	}

}
