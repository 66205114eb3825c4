/*
 * Builds a row for an owned item from the Item/ButtonUnit part, with name, type icon and owned
 * count. The row is placed by line under the scroll panel found on the parent's parent, and
 * tapping it asks TownController to confirm the item's details.
 */
using UnityEngine;

public class ItemListButtonAction : CommonObjectAction
{
	private UserItemModel item;
	private int line = -1;
	
	public static GameObject Generate(GameObject parent, UserItemModel item, int line)
	{
		GameObject obj = GameView.CreateParts ("Item/ButtonUnit", parent);
		obj.AddComponent<ItemListButtonAction> ();
		obj.GetComponent<ItemListButtonAction> ().Setting (item, line);
		obj.GetComponent<ItemListButtonAction> ().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		obj.GetComponent<ItemListButtonAction> ().UpdateUI ();
		return obj;
	}
	
	public void Setting(UserItemModel item, int line)
	{
		this.item = item;
		this.line = line;
	}

	int rank {
		get {
			return UserModel.myUser.arenaBattleRank;
		}
	}
	
	public void UpdateUI()
	{
		// Uses the inherited startPos, and each line sits one row height plus 10 below the
		// previous one.
		CustomGameObject.SetPositionY (gameObject, startPos - line * (height + 10));
		
		CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel>().text = item.masterItem.name;
		CustomGameObject.FindChild (gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + item.masterItem.type.ToString("D2");
		CustomGameObject.FindChild (gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + item.count + ")";
		GameView.UpdateButtonAction (gameObject, Action, 1);
	}

	public void Action()
	{
		// The coroutine runs on GameCore, so it belongs to GameCore rather than to this row.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm (item));
	}
	
}
