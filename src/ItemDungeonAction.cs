/*
 * Builds a dungeon item row that shows a GameItemModel's name, type icon and ×count. It takes its
 * scroll panel from the parent's parent. Tapping the row hands the item to
 * DungeonLobbyAction.instance, which must already be set.
 */
using UnityEngine;

public class ItemDungeonAction : CommonObjectAction
{
	private GameItemModel item;
	private int line = -1;
	
	public static GameObject Generate(GameObject parent, GameItemModel item, int line)
	{
		GameObject obj = GameView.CreateParts ("Item/ButtonDungeon", parent);
		obj.AddComponent<ItemDungeonAction> ();
		obj.GetComponent<ItemDungeonAction> ().Setting (item, line);
		obj.GetComponent<ItemDungeonAction> ().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		obj.GetComponent<ItemDungeonAction> ().UpdateUI ();
		return obj;
	}

	public void Setting(GameItemModel item, int line)
	{
		this.item = item;
		this.line = line;
	}

	public override int startPos {
		get {
			return 400;
		}
	}

	public override int endPos {
		get {
			// Subtracting the negated difference adds it back: base.endPos - 100 + (baseHeight -
			// gameHeight). A difference of 40 gives base.endPos - 60.
			return base.endPos - 100 - (-(GameValue.baseHeight - GameValue.gameHeight));
		}
	}

	public override int topHideY {
		get {
			return 768;
		}
	}
	
	public void UpdateUI()
	{
		CustomGameObject.SetPositionY (gameObject, startPos - line * (height + 10));
		
		CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel>().text = item.masterItem.name;
		CustomGameObject.FindChild (gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + item.masterItem.type.ToString("D2");
		CustomGameObject.FindChild (gameObject, "Value").GetComponent<UILabel>().text = "×" + item.count + "";
		GameView.UpdateButtonAction (gameObject, Action, 1);
	}
	
	public void Action()
	{
		DungeonLobbyAction.instance.ActionItem (item);
	}
	
}
