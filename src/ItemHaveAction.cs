/*
 * Lists the player's held items in a scrolling Town/List panel under a fixed heading. Create
 * destroys the previous instance component, builds the panel, stores the new component in the
 * static instance, then runs Init and UpdateUI. UpdateList builds or reuses rows named Show plus
 * their index through ItemListButtonAction. It then moves the EndPos marker to the last row's end
 * and deactivates rows left over from earlier passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemHaveAction : CommonAction {

  public static ItemHaveAction instance = null;
  public static GameObject Create( GameObject parent, int depth, float time = 0.3f ) {
    DestroyImmediate(instance);
    GameObject obj = GameView.CreatePanel("Town/List",parent,depth);
    instance = obj.AddComponent<ItemHaveAction>();
    obj.GetComponent<ItemHaveAction>().Init();
    obj.GetComponent<ItemHaveAction>().UpdateUI();
    return obj;
  }
  

  GameObject BottomPanel { get { return CustomGameObject.FindChild(this.BottomAnchor,"BottomPanel"); } }
  GameObject Window { get { return CustomGameObject.FindChild(BottomPanel,"Window"); } }
  GameObject Buttons { get { return CustomGameObject.FindChild(Window,"Buttons"); } }

  /// <summary>
  /// Calls UserItemModel.GetHaves on every access, and UpdateList reads it several times per pass.
  /// </summary>
  List<UserItemModel> items { get { return UserItemModel.GetHaves(); } }

  public void Init() {
    SetDepth();
    UpdateBackGround();
    UpdateBackButton("Town","Top");
    SettingTitle("道具一覧");
    BottomPanel.SetActive(false);
  }

  /// <summary>
  /// Layering relative to this panel: scroll +1, main +2, bottom +3.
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

  /// <summary>
  /// Loads the bg_31 atlas and shows its main sprite on the Bg child.
  /// </summary>
  public void UpdateBackGround() {
    CustomGameObject.FindChild(this.gameObject,"Bg").GetComponent<UISprite>().atlas
      = GameCore.instance.CreateAtlas("bg_31",false).GetComponent<UIAtlas>();
    CustomGameObject.FindChild(this.gameObject,"Bg").GetComponent<UISprite>().spriteName
      = "main";
  }

  private void UpdateList() {
    // Captured before any rows are generated, so newly made rows do not extend the hiding loop.
    int businessChildCount = Objects.transform.childCount;
    for (int i=0; i < items.Count; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects,"Show"+i);
      if ( obj == null ) {
        obj = ItemListButtonAction.Generate(Objects,items[i],i);
        obj.name = "Show"+i;
        // Only new rows get a UIDragScrollView; reused rows keep the one added when they were
        // made.
        obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
      }
      else {
        obj.SetActive(true);
        obj.GetComponent<ItemListButtonAction>().Setting(items[i],i);
        obj.GetComponent<ItemListButtonAction>().UpdateUI();
      }
      // Overwritten on every iteration, so EndPos follows the last row.
      CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<ItemListButtonAction>().endPos);
    }
    // Hides rows from Show plus items.Count upward; with no items, every existing row is hidden.
    for (int i= items.Count ; i < businessChildCount; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects,"Show"+i);
      if ( obj != null ) {
        obj.SetActive(false);
      }
    }
  }

}
