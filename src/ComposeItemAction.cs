/*
 * Builds one row of the compose-item list and fills it from a MasterComposeItemModel. Generate
 * adds the component and stores the goods and row index through Setting. It then takes uiPanel
 * from the UIPanel on CustomGameObject.Parent(parent) and calls UpdateUI. The list refreshes
 * reused rows by calling Setting and UpdateUI again. Tapping the row starts
 * TownController.ShopConfirm2 for the stored goods.
 */
using UnityEngine;

public class ComposeItemAction : CommonObjectAction {

  private  MasterComposeItemModel goods;
  /// <summary>
  /// Row index within the list; it stays -1 until Setting runs, and UpdateUI uses it for the
  /// vertical position.
  /// </summary>
  private int line = -1;

  public static GameObject Generate( GameObject parent, MasterComposeItemModel goods, int line ) {
    GameObject obj = GameView.CreateParts("Town/ComposeItemButton",parent);
    obj.AddComponent<ComposeItemAction>();
    obj.GetComponent<ComposeItemAction>().Setting(goods,line);
    obj.GetComponent<ComposeItemAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
    obj.GetComponent<ComposeItemAction>().UpdateUI();
    return obj;
  }
  public void Setting ( MasterComposeItemModel goods, int line ) { 
    this.goods = goods;
    this.line = line;
  }

  /// <summary>
  /// Ends the row 100 units above the base end position; the list copies this value onto its EndPos
  /// marker.
  /// </summary>
  override public int endPos { get { return base.endPos - 100; } }
  override public int topHideY { get { return 768; } }

  int rank { get { return UserModel.myUser.arenaBattleRank; } }

  public void UpdateUI() {
    // Rows stack downward with a 10-unit gap: with startPos S and height H, row 2 sits at S -
    // 2*(H+10).
    CustomGameObject.SetPositionY(this.gameObject,startPos - line * (height +10));
    CustomGameObject.FindChild(this.gameObject,"Name").GetComponent<UILabel>().text = goods.masterItem.name;
    CustomGameObject.FindChild(this.gameObject,"Detail").GetComponent<UILabel>().text = goods.masterItem.shortDisplayDetail;
    // The icon sprite name pads the item type to two digits, so type 3 gives item_icon_03.
    CustomGameObject.FindChild(this.gameObject,"Icon").GetComponent<UISprite>().spriteName = "item_icon_"+goods.masterItem.type.ToString("D2");
    // The colour tags show the status in yellow when CheckCompose passes and in red otherwise.
    CustomGameObject.FindChild(this.gameObject,"ComposeInfo").GetComponent<UILabel>().text = goods.CheckCompose() ? "[FFFF00]合成可[-]" : "[FF0000]素材不足[-]";
    CustomGameObject.FindChild(this.gameObject,"Count").GetComponent<UILabel>().text = "(所持数 "+goods.masterItem.haveCount+")";
    GameView.UpdateButtonAction(this.gameObject,new GameCore.Callback(this.Action),1);
  }

  public void Action() {
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm2(goods));
  }
  
}
