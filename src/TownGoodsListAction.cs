/*
 * Builds the goods list of the currently selected town shop in a "Town/List" panel, using the same
 * Create, Init, UpdateUI sequence as the other list screens. The shop and its goods come from
 * MasterTownModel's current selection and are fetched again each time the properties are read.
 * Each entry gets a TownGoodsAction row, which is reused by its "Show" index on later refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownGoodsListAction : CommonAction {

	public static TownGoodsListAction instance = null;

	public static GameObject Create(GameObject parent, int depth, float time = 0.3f){
		// Any previous instance is destroyed before the new panel is made, so instance only ever
		// holds the latest list.
		DestroyImmediate(instance);
		GameObject g = GameView.CreatePanel("Town/List", parent, depth);
		instance = g.AddComponent<TownGoodsListAction>();
		g.GetComponent<TownGoodsListAction>().Init();
		g.GetComponent<TownGoodsListAction>().UpdateUI();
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

	MasterTownModel shop{
		get{
			return MasterTownModel.GetSelectShop();
		}
	}

	List<MasterTownGoodsModel> goods{
		get{
			return MasterTownModel.GetSelectGoods();
		}
	}

	public void Init(){
		SetDepth();
		UpdateBackGround();
		UpdateBackButton("Town", "Top");
		// The title comes from whichever shop MasterTownModel reports as selected at this moment.
		SettingTitle(shop.name);
		BottomPanel.SetActive(false);
	}

	void SetDepth(){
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
		// Rows beyond the new goods count are hidden, not destroyed. A shop with 2 goods shown
		// after one with 4 reactivates Show0 and Show1 and deactivates Show2 and Show3, which come
		// back if a later shop has more goods.
		int last = Objects.transform.childCount;
		for(int i = 0; i < goods.Count; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game == null){
				game = TownGoodsAction.Generate(Objects, goods[i], i);
				game.name = "Show" + i;
				game.AddComponent<UIDragScrollView>().scrollView = scrollView;
			} else {
				game.SetActive(true);
				game.GetComponent<TownGoodsAction>().Setting(goods[i], i);
				game.GetComponent<TownGoodsAction>().UpdateUI();
			}
			// After the loop, EndPos sits at the last row's endPos, which this row type pulls up
			// by 100.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), game.GetComponent<TownGoodsAction>().endPos); 
		}
		for(int i = goods.Count; i < last; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game != null){
				game.SetActive(false);
			}
		}
	}
}
