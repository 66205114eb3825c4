/*
 * Shows the compose list for the currently selected town shop in a scrolling panel. Create first
 * destroys any earlier component, then builds the Town/List panel and stores the new component in
 * the static instance. It then runs Init, which sets the depth layers, background, back button and
 * shop title and hides the bottom panel, followed by UpdateUI, which fills the header, footer and
 * rows. Rows are named Show0, Show1 and so on and are reused across refreshes: missing rows are
 * generated, existing ones are reloaded, and surplus ones are hidden rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComposeItemListAction : CommonAction {

  /// <summary>
  /// Holds the current list component so that the next Create can destroy it before building a new
  /// panel.
  /// </summary>
  public static ComposeItemListAction instance = null;
  public static GameObject Create( GameObject parent, int depth, float time = 0.3f ) {
    DestroyImmediate(instance);
    GameObject obj = GameView.CreatePanel("Town/List",parent,depth);
    instance = obj.AddComponent<ComposeItemListAction>();
    obj.GetComponent<ComposeItemListAction>().Init();
    obj.GetComponent<ComposeItemListAction>().UpdateUI();
    return obj;
  }
  

  GameObject BottomPanel { get { return CustomGameObject.FindChild(this.BottomAnchor,"BottomPanel"); } }
  GameObject Window { get { return CustomGameObject.FindChild(BottomPanel,"Window"); } }
  GameObject Buttons { get { return CustomGameObject.FindChild(Window,"Buttons"); } }

  MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
  /// <summary>
  /// Re-read from MasterTownModel on every access, so the count and contents follow the current
  /// shop selection.
  /// </summary>
  List<MasterComposeItemModel> goods { get { return MasterTownModel.GetSelectMasterComposeItemList(); } }

  public void Init() {
    SetDepth();
    UpdateBackGround();
    UpdateBackButton("Town","Top");
    SettingTitle(shop.name);
    BottomPanel.SetActive(false);
  }

  /// <summary>
  /// Stacks the child panels on this panel's depth: scroll list +1, main panel +2 and bottom panel
  /// +3, so the bottom panel draws above the rest.
  /// </summary>
  private void SetDepth() {
    MainPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 2;
    ScrollPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
    BottomPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 3;
  }

  public void UpdateUI() {
    UpdateHeader();
    UpdateFooter();
    UpdateList();
  }

  public void UpdateBackGround() {
    CustomGameObject.FindChild(this.gameObject,"Bg").GetComponent<UISprite>().atlas
      = GameCore.instance.CreateAtlas("bg_31",false).GetComponent<UIAtlas>();
    CustomGameObject.FindChild(this.gameObject,"Bg").GetComponent<UISprite>().spriteName
      = "main";
  }

  private void UpdateList() {
    // The child count is taken before any new row is generated, so the hiding loop below covers
    // only rows that existed before this pass.
    int businessChildCount = Objects.transform.childCount;
    for (int i=0; i < goods.Count; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects,"Show"+i);
      if ( obj == null ) {
        obj = ComposeItemAction.Generate(Objects,goods[i],i);
        obj.name = "Show"+i;
        // Only newly made rows get a UIDragScrollView; reused rows keep the one added when they
        // were created.
        obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
      }
      else {
        obj.SetActive(true);
        obj.GetComponent<ComposeItemAction>().Setting(goods[i],i);
        obj.GetComponent<ComposeItemAction>().UpdateUI();
      }
      // Each iteration overwrites EndPos, so it ends at the last row's endPos.
      CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<ComposeItemAction>().endPos);
    }
    // Deactivates rows past the current goods count; for example, 5 old rows and 3 goods hide
    // Show3 and Show4.
    for (int i= goods.Count ; i < businessChildCount; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects,"Show"+i);
      if ( obj != null ) {
        obj.SetActive(false);
      }
    }
  }

}
