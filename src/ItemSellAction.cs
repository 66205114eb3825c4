/*
 * Builds one sell row for a held item, showing its name, detail, icon, sale price and owned count,
 * and opens TownController.SellConfirm for that item when tapped. Generate adds the component,
 * calls Setting, binds the UIPanel and fills the row through UpdateUI.
 */
using UnityEngine;

public class ItemSellAction : CommonObjectAction {

  private  UserItemModel item;
  /// <summary>
  /// Row index; it stays -1 until Setting runs.
  /// </summary>
  private int line = -1;

  public static GameObject Generate( GameObject parent, UserItemModel item, int line ) {
    GameObject obj = GameView.CreateParts("Town/GoodsButton",parent);
    obj.AddComponent<ItemSellAction>();
    obj.GetComponent<ItemSellAction>().Setting(item,line);
    obj.GetComponent<ItemSellAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
    obj.GetComponent<ItemSellAction>().UpdateUI();
    return obj;
  }
  public void Setting ( UserItemModel item, int line ) { 
    this.item = item;
    this.line = line;
  }

  /// <summary>
  /// Ends the row 100 units above the base end position, the same as the compose rows.
  /// </summary>
  override public int endPos { get { return base.endPos - 100; } }
  override public int topHideY { get { return 768; } }

  public void UpdateUI() {
    // Rows stack downward: startPos minus line times the height plus a 10-unit gap.
    CustomGameObject.SetPositionY(this.gameObject,startPos - line * (height +10));
    CustomGameObject.FindChild(this.gameObject,"Name").GetComponent<UILabel>().text = item.masterItem.name;
    CustomGameObject.FindChild(this.gameObject,"Detail").GetComponent<UILabel>().text = item.masterItem.shortDisplayDetail;
    CustomGameObject.FindChild(this.gameObject,"Icon").GetComponent<UISprite>().spriteName = "item_icon_"+item.masterItem.type.ToString("D2");
    // The shown price is half of the master sell value.
    CustomGameObject.FindChild(this.gameObject,"Gold").GetComponent<UILabel>().text = (item.masterItem.sell / 2).ToString();
    // Shows the count of this user item, not the master item's held count.
    CustomGameObject.FindChild(this.gameObject,"Count").GetComponent<UILabel>().text = "(所持数 "+item.count+")";
    GameView.UpdateButtonAction(this.gameObject,new GameCore.Callback(this.Action),1);
  }

  public void Action() {
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellConfirm(item));
  }
}
