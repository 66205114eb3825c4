/*
 * Builds one owned-item row from the Item/ButtonUnit part, with name, type icon and owned count,
 * placed by its line index. Generate stores item and line through Setting before calling UpdateUI,
 * which reads both.
 */
using UnityEngine;

public class ItemDetailAction : CommonObjectAction
{
	private UserItemModel item;
	private int line = -1;

	public static GameObject Generate(GameObject parent, UserItemModel item, int line)
	{
		GameObject obj = GameView.CreateParts ("Item/ButtonUnit", parent);
		obj.AddComponent<ItemDetailAction> ();
		obj.GetComponent<ItemDetailAction> ().Setting (item, line);
		obj.GetComponent<ItemDetailAction> ().UpdateUI ();
		return obj;
	}

	public void Setting(UserItemModel item, int line)
	{
		this.item = item;
		this.line = line;
	}

	public override int startPos {
		get {
			return 20;
		}
	}

	public override int endPos {
		get {
			// Uses integer division. If baseHeight is 40 above gameHeight, (660 + 40) / 2 = 350 is
			// taken off the base end position.
			return base.endPos - (660 + (GameValue.baseHeight - GameValue.gameHeight)) / 2;
		}
	}

	public override int topHideY {
		get {
			return 768;
		}
	}

	int rank {
		get {
			return UserModel.myUser.arenaBattleRank;
		}
	}
	
	public void UpdateUI()
	{
		CustomGameObject.SetPositionY (gameObject, startPos - line * (height + 10));
		
		CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel>().text = item.masterItem.name;
		// D2 pads the type to two digits, so type 3 uses the sprite item_icon_03.
		CustomGameObject.FindChild (gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + item.masterItem.type.ToString("D2");
		CustomGameObject.FindChild (gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + item.count + ")";
	}
	
	public void Action()
	{
	}
	
}
