/*
 * Builds one equipment-choice row for a unit and equips or unequips the item when it is tapped.
 * Generate adds the component, stores the unit, item and row through Setting, binds the UIPanel
 * and fills the row through UpdateUI. Every frame, Update turns the row clear once it scrolls out
 * of the visible band and greys it when the item's element differs from the unit's. Action maps
 * item categories 4 to 8 onto positions one to five of an array. It passes that array to
 * EquipController.Execute, with -1 in every earlier position and the chosen id last.
 */
using UnityEngine;

public class ItemEquipAction : CommonObjectAction {

  private UserItemModel item;
  private UserUnitModel unit;
  private int line = -1;

  public static GameObject Generate( GameObject parent, UserUnitModel unit, UserItemModel item, int line ) {
    GameObject obj = GameView.CreateParts("Item/ButtonEquipNew",parent);
    obj.AddComponent<ItemEquipAction>();
    obj.GetComponent<ItemEquipAction>().Setting(unit,item,line);
    obj.GetComponent<ItemEquipAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
    obj.GetComponent<ItemEquipAction>().UpdateUI();
    return obj;
  }
  public void Setting ( UserUnitModel unit, UserItemModel item, int line ) { 
    this.unit = unit;
    this.item = item;
    this.line = line;
  }

  /// <summary>
  /// Layout overrides for this list: the first row sits at y 60, the margin is 40, and rows hide
  /// above y 768.
  /// </summary>
  override public int startPos { get { return 60; } }
  override public int endPos { get { return base.endPos; } }
  override public int margin { get { return 40; } }
  override public int topHideY { get { return 768; } }

  public void UpdateUI() {
    CustomGameObject.SetPositionY(this.gameObject,startPos - line * (height +10));
    // The E marker shows whenever userUnitId is positive, for any unit and not just this one.
    CustomGameObject.FindChild(this.gameObject,"E").SetActive(item.userUnitId > 0);
    // The highlighted sprite marks rows whose item belongs to this unit.
    GameView.UpdateAllSprite(this.gameObject,item.userUnitId == unit.id ? "btn_black_new_current2" : "btn_black_new");
    CustomGameObject.FindChild(this.gameObject,"Name").GetComponent<UILabel>().text = item.masterItem.name;
    // An element above 1 must match the unit's element, while element 1 or lower passes for any
    // unit. A mismatch replaces the detail text and greys the row.
    if ( item.masterItem.element > 1 && item.masterItem.element != unit.element ) {
      CustomGameObject.FindChild(this.gameObject,"Detail").GetComponent<UILabel>().text = "属性が違うため装備できません";
      GameView.UpdateAllColor(this.gameObject,Color.gray);
    }
    else {
      CustomGameObject.FindChild(this.gameObject,"Detail").GetComponent<UILabel>().text = item.masterItem.shortDisplayDetailForCompare(unit);
    }
    CustomGameObject.FindChild(this.gameObject,"Icon").GetComponent<UISprite>().spriteName = "item_icon_"+item.masterItem.type.ToString("D2");
    CustomGameObject.FindChild(this.gameObject,"Count").SetActive(false);
    GameView.UpdateButtonAction(this.gameObject,new GameCore.Callback(this.Action),1);
  }

  override public void Update() {
    if ( uiPanel != null ) {
      // The on-screen y is the row's local y minus the panel's clip offset y; anything above
      // topHideY or below bottomHideY is turned clear.
      if ( uiPanel.clipOffset.y * -1 + CustomGameObject.LocalPosition(this.gameObject).y > topHideY ) {
        GameView.UpdateAllColor(this.gameObject,Color.clear);
      }
      else if ( uiPanel.clipOffset.y * -1 + CustomGameObject.LocalPosition(this.gameObject).y < bottomHideY ) {
        GameView.UpdateAllColor(this.gameObject,Color.clear);
      }
      else {
        GameView.UpdateAllColor(this.gameObject,activeColor);
        // Inside the visible band, the E marker is cyan for this unit's own item and white
        // otherwise.
        GameView.UpdateAllColor(CustomGameObject.FindChild(this.gameObject,"E"),item.userUnitId == unit.id ? Color.cyan : Color.white);
      }
      // This check runs after the visibility colour, so a row with a mismatched element stays
      // grey.
      if ( item.masterItem.element > 1 && item.masterItem.element != unit.element ) {
        GameView.UpdateAllColor(this.gameObject,Color.gray);
      }
    }
  }

  public void Action() {
    // A mismatched item only logs a message and leaves the equipment unchanged.
    if ( item.masterItem.element > 1 && item.masterItem.element != unit.element ) {
      UnityEngine.Debug.Log("装備できないやつ");
    }
    else if ( item.masterItem.category == 4 ) {
      // Sends 0 when this item already fills slot 1, which toggles it off, and otherwise the
      // item's id. For example, item 12 already in slot 1 sends {0}, while item 12 with item 7 in
      // slot 1 sends {12}.
      int itemId =
        ( unit.equip_user_1 == null ) ? item.id
        : ( unit.equip_user_1.id == item.id ) ? 0
        : item.id;
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit,new int[] {itemId}));
    }
    else if ( item.masterItem.category == 5 ) {
      int itemId =
        ( unit.equip_user_2 == null ) ? item.id
        : ( unit.equip_user_2.id == item.id ) ? 0
        : item.id;
      // Slot 2 uses the second array entry, with a leading -1 filling the first position.
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit,new int[] {-1,itemId}));
    }
    else if ( item.masterItem.category == 6 ) {
      int itemId =
        ( unit.equip_user_3 == null ) ? item.id
        : ( unit.equip_user_3.id == item.id ) ? 0
        : item.id;
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit,new int[] {-1,-1,itemId}));
    }
    else if ( item.masterItem.category == 7 ) {
      int itemId =
        ( unit.equip_user_4 == null ) ? item.id
        : ( unit.equip_user_4.id == item.id ) ? 0
        : item.id;
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit,new int[] {-1,-1,-1,itemId}));
    }
    else if ( item.masterItem.category == 8 ) {
      int itemId =
        ( unit.equip_user_5 == null ) ? item.id
        : ( unit.equip_user_5.id == item.id ) ? 0
        : item.id;
      // The array length equals the slot number, so category 8 puts the id in the fifth entry
      // after four -1 values.
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(unit,new int[] {-1,-1,-1,-1,itemId}));
    }
  }
}
