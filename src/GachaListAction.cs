/*
 * Creates the gacha list panel from the "Gacha/List" prefab and attaches this component.
 * ActionType reads the selected type from a button parameter and keeps it in selectType, which
 * starts at 2. It calls UpdateUI only when the value is 1 or 2; any other value is stored without
 * a refresh.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// ガチャ画面
//-----------------------------------------------------------------------
public class GachaListAction : CommonListAction {

	private List<GameObject> buttons = new List<GameObject>();
	private int selectType = 2;

	public static GameObject Create(GameObject parent, int depth) {
		GameObject obj = GameView.CreatePanel("Gacha/List", parent, depth);
		obj.AddComponent<GachaListAction>();
		return obj;
	}

	//-----------------------------------------------------------------------
	// 更新
	//-----------------------------------------------------------------------
	public void UpdateUI() {
	}

	//-----------------------------------------------------------------------
	// アクション
	//-----------------------------------------------------------------------
	public void ActionType(object param) {
		selectType = (int)param;
		if (selectType == 1) {
			UpdateUI();
		} else if (selectType == 2) {
			UpdateUI();
		}
	}
}
