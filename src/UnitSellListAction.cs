/*
 * Runs the unit-selling list screen. Create replaces the static instance and builds the list
 * panel. UpdateUI then sets up the sell window and fills a grid of SellDollAction tiles. A tapped
 * tile toggles its id in GameValue.selectList, the count and total-sell labels are refreshed, and
 * only that tile is reloaded. The decision button starts the controller's Confirm coroutine only
 * when something is selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitSellListAction : UnitCommonAction
{
	public static UnitSellListAction instance = null;

	public static GameObject Create(GameObject parent, int depth)
	{
		// The component held by instance is destroyed before a new one takes its place.
		DestroyImmediate(instance);
		GameObject g = GameView.CreatePanel("Unit/List", parent, depth);
		instance = g.AddComponent<UnitSellListAction>();
		instance.InitDepth();
		instance.UpdateUI ();
		return g;
	}

	public void UpdateUI()
	{
		Party.SetActive(false);
		SettingTitle("ユニットを売る");
		SellWindow.SetActive(true);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(SellWindow, "Button"), new GameCore.Callback(actionDicision), 1);

		InitDepth();

		UpdateBackButton("Unit", "Top");
		UpdateFooter();

		// Reload needs the sell window set up by the lines above, since it writes into its labels
		// before rebuilding the list.
		Reload();
		UpdateCount();
		UpdateDetailWindow();
		SettingScroll();
	}

	public void actionDicision()
	{
		// With an empty selection the button does nothing.
		if(GameValue.selectList.Count > 0)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().Confirm());
		}
	}

	void Reload()
	{
		// The count is shown against a fixed 10, for example "3/10".
		CustomGameObject.FindChild(SellWindow, "Text1/value").GetComponent<UILabel>().text = GameValue.selectList.Count + "/" + 10;
		CustomGameObject.FindChild(SellWindow, "Text2/value").GetComponent<UILabel>().text = getSell + "";
		UpdateList();
	}

	/// <summary>
	/// Same labels as Reload but without rebuilding the list, for use after a single toggle.
	/// </summary>
	void Reload2()
	{
		CustomGameObject.FindChild(SellWindow, "Text1/value").GetComponent<UILabel>().text = GameValue.selectList.Count + "/" + 10;
		CustomGameObject.FindChild(SellWindow, "Text2/value").GetComponent<UILabel>().text = getSell + "";
	}

	UserUnitModel selectUserUnit { get {return UserUnitModel.GetSelect();}}
	int afterLv {
		get {
			return selectUserUnit.isMaxLv ? selectUserUnit.lv : MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getSell, selectUserUnit.rare);
		}
	}
	int getSell {
		get {
			int total = 0;
			// Ids that no longer match a unit are skipped and add nothing, and an empty selection
			// gives 0.
			foreach (var i in GameValue.selectList) {
				UserUnitModel userUnit = UserUnitModel.Find (x => x.id == i);
				if (userUnit != null) {
					total += userUnit.sell;
				}
			}
			return total;
		}
	}
	public override GameObject CreateData (int id, int index)
	{
		// Tiles sit in five columns 120 apart starting at x -240, with rows 200 apart below
		// startPos. Index 7 lands in column 2, row 1, at x 0 and y startPos - 200.
		GameObject o = SellDollAction.Create(GetUnitPanel(index), id, -240 + (index % 5) * 120, startPos + -200 * (index / 5));
		o.name = "Unit" + index;
		return o;
	}
	public override void LoadData (GameObject obj, int id)
	{
		obj.GetComponent<SellDollAction>().Load(id);
	}

	public override void UpdateEndPos (GameObject lastObject)
	{
		CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<SellDollAction>().endPos);
	}

	public override void ActionUnitSelect (object param)
	{
		UserUnitModel userUnit = param as UserUnitModel;

		// A selected id is removed, and an unselected one is added only when the unit has isSell.
		if(GameValue.selectList.Contains(userUnit.id))
		{
			GameValue.selectList.Remove(userUnit.id);
		}else if(userUnit.isSell)
		{
			GameValue.selectList.Add(userUnit.id);
		}

		Reload2();
		int index = sortUnits.FindIndex(x => x.id == userUnit.id);
		// Reloading the same id sends the tile down its UpdateKeepUI path. That refreshes the
		// badge and tint without rebuilding the image.
		LoadData(GetUnitObject(index), userUnit.id);
	}
}
