/*
 * Builds the item-sale list screen. Create replaces the static instance with a new "Town/List"
 * panel. Init sets up depths, background, back button and title, and UpdateUI fills the header,
 * footer and one ItemSellAction row per entry from UserItemModel.GetSells. Rows are named by index
 * and reused on later refreshes, so UpdateUI creates only rows the list has never had before.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSellListAction : CommonAction {

	public static ItemSellListAction instance = null;

	public static GameObject Create(GameObject parent, int depth, float time = 0.3f){
		DestroyImmediate(instance);
		GameObject g = GameView.CreatePanel("Town/List", parent, depth);
		// instance points at the new component before Init and UpdateUI run, and Init runs first
		// so the depths and title are in place before rows are built.
		instance = g.AddComponent<ItemSellListAction>();
		g.GetComponent<ItemSellListAction>().Init();
		g.GetComponent<ItemSellListAction>().UpdateUI();
		return g;
	}
	
	GameObject BottomPanel {
		get{
			return CustomGameObject.FindChild(BottomAnchor, "BottomPanel");
		}
	}

	GameObject Window {
		get{
			return CustomGameObject.FindChild(BottomPanel, "Window");
		}
	}

	GameObject Buttons {
		get{
			return CustomGameObject.FindChild(Window, "Buttons");
		}
	}

	List<UserItemModel> Items{
		get{
			return UserItemModel.GetSells();
		}
	}

	public void Init(){
		SetDepth();
		UpdateBackGround();
		UpdateBackButton("Town", "Top");
		SettingTitle("道具売却");
		BottomPanel.SetActive(false);
	}

	void SetDepth(){
		// Depths are offsets from this panel's own depth: scroll list +1, main +2, bottom +3. For
		// example, a panel at depth 10 gives 11, 12 and 13, and the bottom panel draws over the
		// rest.
		MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
		ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
		BottomPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
	}
	
	public void UpdateUI(){
		UpdateHeader();
		UpdateFooter();
		UpdateList();
	}

	public void UpdateBackGround(){
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_31").GetComponent<UIAtlas>();
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}

	void UpdateList(){
		// The child count is read before any rows are generated. With 5 existing rows and 3 items,
		// Show0–Show2 are reused and Show3 and Show4 are deactivated.
		int last = Objects.transform.childCount;
		for(int i = 0; i < Items.Count; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game == null){
				game = ItemSellAction.Generate(Objects, Items[i], i);
				game.name = "Show" + i;
				game.AddComponent<UIDragScrollView>().scrollView = scrollView;
			} else {
				game.SetActive(true);
				game.GetComponent<ItemSellAction>().Setting(Items[i], i);
				game.GetComponent<ItemSellAction>().UpdateUI();
			}
			// EndPos follows each row in turn, so after the loop it sits at the last row's endPos.
			// With no items it is left where it was.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), game.GetComponent<ItemSellAction>().endPos); 
		}
		for(int i = Items.Count; i < last; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game != null){
				game.SetActive(false);
			}
		}
	}
}
