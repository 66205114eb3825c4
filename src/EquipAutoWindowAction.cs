/*
 * Offers two automatic equip choices for one unit. For each of five equip categories, passed to
 * GetValidEquipUserItem as 4 to 8, Action1 picks the candidate with the highest masterItem.value.
 * Action2 picks the one with the highest value2. Both send the five ids in category order to
 * EquipController.Execute and close the window. Init stores the unit that Button1 and Button2,
 * wired in UpdateUI, act on.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipAutoWindowAction : CommonWindowAction
{
	
	/// <summary>
	/// Set by Init(UserUnitModel); both actions read its id and its candidate items.
	/// </summary>
	UserUnitModel	unit;

	///////////////////////////////////////////////
	//	生成
	///////////////////////////////////////////////
	public static GameObject Create(GameObject parent, int depth,UserUnitModel unit)
	{
		GameObject createObject	= GameView.CreatePanel("Window/AutoEquip",parent,depth);
		// 空のGameObjectにコンポーネントを追加
		createObject.AddComponent<EquipAutoWindowAction>();
		// プロパティ設定
		createObject.GetComponent<EquipAutoWindowAction>().MainPanel.GetComponent<UIPanel>().depth	= depth+1;
		// 初期化
		createObject.GetComponent<EquipAutoWindowAction>().Init(unit);
		// 更新
		createObject.GetComponent<EquipAutoWindowAction>().UpdateUI();
		// ウィンドウ表示
		createObject.GetComponent<EquipAutoWindowAction>().PlayWindow();
		
		return createObject;
	}
	
	///////////////////////////////////////////////
	//	表示文言
	///////////////////////////////////////////////
	protected override string title { get { return "最強装備"; } }
	protected override string detail { get {

			return "選択してください";
			
		} }
	
	///////////////////////////////////////////////
	//	UI
	///////////////////////////////////////////////
	public void Init(UserUnitModel unit)
	{
		this.unit		= unit;
		Init();
	}
	public void		UpdateUI		()
	{

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window,"Button1"),	Action1	,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window,"Button2"),	Action2	,1);

	}
	
	///////////////////////////////////////////////
	//	アクション
	///////////////////////////////////////////////
	public void Action1()
	{
		// Candidates are items equipped by no unit (userUnitId 0) or already equipped by this
		// unit, so items on other units are never taken.
		List<UserItemModel>	list1	= unit.GetValidEquipUserItem(4).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		// Stays 0 when a category has no candidate, and that 0 is sent as the category's id.
		int		itemId1	= 0;
		if(list1.Count > 0)
		{
			// The ascending sort puts the best item last: values 3, 7, 5 sort to 3, 5, 7 and the
			// id of the 7 item is chosen. List.Sort is not stable, so which of several equal
			// values is picked is not fixed.
			list1.Sort((x,y)=>x.masterItem.value-y.masterItem.value);
			itemId1	= list1[list1.Count-1].id;
		}

		List<UserItemModel>	list2	= unit.GetValidEquipUserItem(5).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId2	= 0;
		if(list2.Count > 0)
		{
			list2.Sort((x,y)=>x.masterItem.value-y.masterItem.value);
			itemId2	= list2[list2.Count-1].id;
		}

		List<UserItemModel>	list3	= unit.GetValidEquipUserItem(6).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId3	= 0;
		if(list3.Count > 0)
		{
			list3.Sort((x,y)=>x.masterItem.value-y.masterItem.value);
			itemId3	= list3[list3.Count-1].id;
		}

		List<UserItemModel>	list4	= unit.GetValidEquipUserItem(7).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId4	= 0;
		if(list4.Count > 0)
		{
			list4.Sort((x,y)=>x.masterItem.value-y.masterItem.value);
			itemId4	= list4[list4.Count-1].id;
		}

		List<UserItemModel>	list5	= unit.GetValidEquipUserItem(8).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId5	= 0;
		if(list5.Count > 0)
		{
			list5.Sort((x,y)=>x.masterItem.value-y.masterItem.value);
			itemId5	= list5[list5.Count-1].id;
		}

		// Ids go in category order 4, 5, 6, 7, 8. The coroutine runs on GameCore and continues
		// after this window is destroyed.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<EquipController>().Execute(unit,new int[]{itemId1,itemId2,itemId3,itemId4,itemId5}) );
		Destroy(gameObject);		
	}
	public void Action2()
	{
		List<UserItemModel>	list1	= unit.GetValidEquipUserItem(4).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId1	= 0;
		if(list1.Count > 0)
		{
			// This is the same selection as Action1 but ranked by value2, so the two buttons can
			// pick different items for one category.
			list1.Sort((x,y)=>x.masterItem.value2-y.masterItem.value2);
			itemId1	= list1[list1.Count-1].id;
		}
		
		List<UserItemModel>	list2	= unit.GetValidEquipUserItem(5).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId2	= 0;
		if(list2.Count > 0)
		{
			list2.Sort((x,y)=>x.masterItem.value2-y.masterItem.value2);
			itemId2	= list2[list2.Count-1].id;
		}
		
		List<UserItemModel>	list3	= unit.GetValidEquipUserItem(6).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId3	= 0;
		if(list3.Count > 0)
		{
			list3.Sort((x,y)=>x.masterItem.value2-y.masterItem.value2);
			itemId3	= list3[list3.Count-1].id;
		}
		
		List<UserItemModel>	list4	= unit.GetValidEquipUserItem(7).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId4	= 0;
		if(list4.Count > 0)
		{
			list4.Sort((x,y)=>x.masterItem.value2-y.masterItem.value2);
			itemId4	= list4[list4.Count-1].id;
		}
		
		List<UserItemModel>	list5	= unit.GetValidEquipUserItem(8).FindAll(x => (x.userUnitId == 0 || x.userUnitId == unit.id));
		int		itemId5	= 0;
		if(list5.Count > 0)
		{
			list5.Sort((x,y)=>x.masterItem.value2-y.masterItem.value2);
			itemId5	= list5[list5.Count-1].id;
		}
		
		// Uses the same five-slot order as Action1, with 0 for any empty category.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<EquipController>().Execute(unit,new int[]{itemId1,itemId2,itemId3,itemId4,itemId5}) );
		Destroy(gameObject);		
	}
	/// <summary>
	/// OK and NG both close the window without sending anything.
	/// </summary>
	public override void ActionOK()
	{
		Destroy(gameObject);		
	}
	public override void ActionNG()
	{
		Destroy(gameObject);		
	}
}
