/*
 * Shows how one unit's seven stats would change if the shop item were equipped, and lets the
 * player buy and equip it or go back. Create runs Init, which stores the goods and unit and places
 * a doll for the unit. It then runs UpdateUI, which fills the item info and compares each stat
 * with and without the item. OK buys one item for this unit through ShopExecute. NG starts
 * ShopConfirm for the same goods instead of only closing.
 */
using UnityEngine;

public class ItemBuyConfirmForInfoAction : CommonWindowAction {

	MasterTownGoodsModel goods;
	UserUnitModel unit;
	
	public static GameObject Create(int depth, MasterTownGoodsModel goods, UserUnitModel unit){
		GameObject window = GameView.CreatePanel("Town/ItemEquipConfirmInfo",GameCore.instance.Main, depth);
		window.AddComponent<ItemBuyConfirmForInfoAction>();
		window.GetComponent<ItemBuyConfirmForInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		window.GetComponent<ItemBuyConfirmForInfoAction>().Init(goods,unit);
		window.GetComponent<ItemBuyConfirmForInfoAction>().UpdateUI();
		window.GetComponent<ItemBuyConfirmForInfoAction>().PlayWindow();
		return window;
	}	
	
	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	MasterItemModel masterItem { get { return goods.masterItem; } }
	protected override string title { get { return "ユニット情報"; } }
	protected override string detail { get{ return string.Empty; } }
	protected override string buttonTextOK { get { return "購入して装備"; } }
	protected override string buttonTextNG { get { return "戻る"; } }

	public void Init(MasterTownGoodsModel goods, UserUnitModel unit){
		Init();
		this.goods = goods;
		this.unit = unit;
		// A null unit still gets a doll, created with id -1.
		int unitId = unit != null ? unit.id : -1;
		ItemBuyDollAction.Create(Window,unitId,-110,-77);
	}
	
	/// <summary>
	/// Each stat gets three values: the fixed stat, GetEquipX with all five slots null as the
	/// before value, and GetEquipX with the item placed in the argument matching its category.
	/// Categories 4 through 8 map to the first through fifth argument. An item of any other
	/// category fills no argument, so before equals after and every row shows "-". The unit fields
	/// are read directly, so unit must be non-null here.
	/// </summary>
	public void UpdateUI(){
		UpdateItemDetail();
		// ステ更新
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/HpSt"),unit.fixedHp,unit.GetEquipHp(null,null,null,null,null),
		             unit.GetEquipHp(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/MpSt"),unit.fixedMp,unit.GetEquipMp(null,null,null,null,null),
		             unit.GetEquipMp(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/AtkSt"),unit.fixedAtk,unit.GetEquipAtk(null,null,null,null,null),
		             unit.GetEquipAtk(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/DefSt"),unit.fixedDef,unit.GetEquipDef(null,null,null,null,null),
		             unit.GetEquipDef(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/MatSt"),unit.fixedMat,unit.GetEquipMat(null,null,null,null,null),
		             unit.GetEquipMat(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/MdfSt"),unit.fixedMdf,unit.GetEquipMdf(null,null,null,null,null),
		             unit.GetEquipMdf(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
		UpdateStatus(CustomGameObject.FindChild(Window,"Status/SpdSt"),unit.fixedSpd,unit.GetEquipSpd(null,null,null,null,null),
		             unit.GetEquipSpd(masterItem.category == 4 ? masterItem : null,masterItem.category == 5 ? masterItem : null,masterItem.category == 6 ? masterItem : null,masterItem.category == 7 ? masterItem : null,masterItem.category == 8 ? masterItem : null));
	}
	
	void UpdateStatus(GameObject obj, int unitValue, int beforeEquipValue, int afterEquipValue){
		// ii is the change the item makes; a before value of 10 and an after value of 15 give 5.
		int ii = afterEquipValue - beforeEquipValue;
		// Before shows the unit value passed in, not either equip value.
		CustomGameObject.FindChild(obj,"Before" ).GetComponent<UILabel>().text = unitValue + "";
		// The st1 marker is shown only when equipping changes the stat.
		CustomGameObject.FindChild(obj,"st1" ).SetActive(!(beforeEquipValue == afterEquipValue) );
		if(ii == 0){ 
			CustomGameObject.FindChild(obj,"After" ).GetComponent<UILabel>().text = "-";
		}else{
			// The new value is unitValue plus the change, green when it rises and red when it
			// falls, using NGUI color markup; a fixed 50 with a change of 5 shows 55 in green.
			CustomGameObject.FindChild(obj,"After" ).GetComponent<UILabel>().text = (ii > 0 ? "[00FF00]" : "[FF0000]") + (unitValue + ii) + "[-]";
		}
	}
	
	void UpdateItemDetail(){
		CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + masterItem.type.ToString("D2");
		CustomGameObject.FindChild(Window,"ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window,"ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		
		// The icon x is minus half the icon width minus half the name width.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window,"ItemInfo/Icon"),
		                              -CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().width/2
		                              +-CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().width/2);
		
	}

	public override void ActionOK(){
		// Buys exactly one item for this unit; the coroutine runs on GameCore, so it outlives this
		// window.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods,unit,1));
		Destroy(gameObject);
	}
	
	public override void ActionNG(){
		// Back starts ShopConfirm for these goods rather than just closing.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods));
		Destroy(gameObject);
	}
	
}
