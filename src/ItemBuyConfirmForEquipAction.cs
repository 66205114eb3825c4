/*
 * Purchase confirmation for an equippable item that also shows the four members of the selected
 * party as doll slots. Tapping a slot whose unit can equip the item's type opens
 * TownController.ShopConfirmInfo for that unit. A long press buys for that unit at once through
 * ShopExecute, and OK buys with no unit. count is set to 1 in Init and nothing here changes it, so
 * each purchase from this window is for one item.
 */
using UnityEngine;

public class ItemBuyConfirmForEquipAction : CommonWindowAction {

	MasterTownGoodsModel goods;

	int count = 1;

	public static GameObject Create(int depth, MasterTownGoodsModel goods){
		GameObject window = GameView.CreatePanel("Town/ItemEquipConfirm",GameCore.instance.Main, depth);
		window.AddComponent<ItemBuyConfirmForEquipAction>();
		window.GetComponent<ItemBuyConfirmForEquipAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		window.GetComponent<ItemBuyConfirmForEquipAction>().Init(goods);
		window.GetComponent<ItemBuyConfirmForEquipAction>().UpdateUI();
		window.GetComponent<ItemBuyConfirmForEquipAction>().PlayWindow();
		return window;
	}	
	
	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	MasterItemModel masterItem { get { return goods.masterItem; } }
	protected override string title { get { return "購入確認"; } }

	protected override string detail { get{
			if(UserModel.myUser.gameMoney >= goods.sell){
				return "購入しますか？"; 
			}else{ return "[FF0000]ゴールドが足りません！[-]"; }
		} }
	protected override string buttonTextNG { get { return "閉じる"; } }


	public void Init(MasterTownGoodsModel goods){
		this.goods = goods;
		if(UserModel.myUser.gameMoney >= goods.sell){
		}else{
			SingleMode();
		}
		Init();
		count = 1;

	}

	public void UpdateUI(){
		UpdateItemDetail();
		UpdateParty();
	}

	void UpdateItemDetail(){
		CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		CustomGameObject.FindChild(Window,"ItemInfo/Consume").GetComponent<UILabel>().text = masterItem.sell + "G";
		CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + masterItem.type.ToString("D2");
		CustomGameObject.FindChild(Window,"ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window,"ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window,"ItemInfo/Icon"),
		                              -CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().width/2
		                              +-CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().width/2);

	}

	public virtual void UpdateParty(){
		// Slots 1 to 4 sit at x -180, -60, 60 and 180; an empty slot or no selected party gives a
		// null unit and unit id -1.
		for(int i=1; i<=4; i++){
			UserUnitModel unit = UserPartyModel.GetNowSelect() != null ?  UserPartyModel.GetNowSelect().GetMemeber(i) : null;
			int unitId = unit != null ? unit.id : -1;
			GameObject item = ItemBuyDollAction.Create(Window, unitId ,-180 + 120*(i-1),-50);
			item.name = "Unit" + i;
			item.GetComponent<ItemBuyDollAction>().masterItem = goods.masterItem;
			item.GetComponent<ItemBuyDollAction>().Reset();
			// The unit, possibly null, is passed as the callback parameter to both the tap and the
			// long-press handler.
			GameView.UpdateButtonAction(item,new GameCore.CallbackAndParam(ActionPartySelect),unit,1);
			GameView.UpdateLongButtonAction(item,new GameCore.CallbackAndParam(ActionPartySelectLong),unit,1);
		}
	}

	public virtual void ActionPartySelect(object param){
		// Without gold for one item a tap does nothing and the window stays open.
		if(UserModel.myUser.gameMoney >= goods.sell){
		}else{
			return;
		}
		UserUnitModel unit = param as UserUnitModel;
		MasterItemModel item = goods.masterItem;
		// True only when the unit's valid equip list holds the item's type; a null unit, as for an
		// empty slot, gives false and the tap is ignored.
		bool isOn = unit == null || item == null ? false : unit.GetValidEquipItem().FindAll(type => type == item.type).Count > 0;
		if(isOn){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirmInfo(goods,unit));
			Destroy(gameObject);
		}
	}

	public virtual void ActionPartySelectLong(object param){
		if(UserModel.myUser.gameMoney >= goods.sell){
		}else{
			return;
		}
		UserUnitModel unit = param as UserUnitModel;
		MasterItemModel item = goods.masterItem;
		// Same gold and equip checks as a tap, so a long press on an empty slot or on a unit that
		// cannot equip the type is ignored.
		bool isOn = unit == null || item == null ? false : unit.GetValidEquipItem().FindAll(type => type == item.type).Count > 0;
		if(isOn){
			// Unlike a tap, a long press skips the stat comparison window and buys for this unit
			// with count, which is 1.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods,unit,count));
			Destroy(gameObject);
		}
	}

	public override void ActionOK(){
		// OK passes no unit to ShopExecute.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods,null,count));
		Destroy(gameObject);
	}
	
}
