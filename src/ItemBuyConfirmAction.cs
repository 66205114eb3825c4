/*
 * Shows a purchase confirmation for one shop item with a quantity picker, then hands the chosen
 * count to TownController.ShopExecute. Create builds the panel, and Init stores the goods and
 * hooks the input box. Every later change, whether typed or from the Up, Down, Max and Min
 * buttons, sets count and goes through UpdateUI. UpdateUI clamps count to 1..maxCount and then
 * redraws. maxCount is recomputed from the player's gold on each read rather than stored.
 */
using UnityEngine;

public class ItemBuyConfirmAction : CommonWindowAction {

	MasterTownGoodsModel goods;
	
	int count = 1;

	/// <summary>
	/// Init has to run before UpdateUI because every getter UpdateUI uses reads goods.
	/// </summary>
	public static GameObject Create(int depth, MasterTownGoodsModel goods){
		GameObject window = GameView.CreatePanel("Town/ItemConfirm",GameCore.instance.Main, depth);
		window.AddComponent<ItemBuyConfirmAction>();
		window.GetComponent<ItemBuyConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		window.GetComponent<ItemBuyConfirmAction>().Init(goods);
		window.GetComponent<ItemBuyConfirmAction>().UpdateUI();
		window.GetComponent<ItemBuyConfirmAction>().PlayWindow();
		return window;
	}	

	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	protected override string title { get { return "購入確認"; } }
	/// <summary>
	/// Integer division by the goods price, then capped by masterItem.count: 500 gold at 120 each
	/// gives 4, and a masterItem.count of 3 lowers it to 3; gold below one price gives 0.
	/// </summary>
	int maxCount { get{ int i = UserModel.myUser.gameMoney / goods.sell; if(masterItem.count < i){ i = masterItem.count; } return i; } }
	MasterItemModel masterItem { get { return goods.masterItem; } }
	
	protected override string detail { get{
			if(UserModel.myUser.gameMoney >= goods.sell){
				return "購入しますか？"; 
			}else{ return "[FF0000]ゴールドが足りません！[-]"; }
		} }

	protected override string buttonTextNG { get { return "閉じる"; } }
	
	protected GameObject Input { get { return CustomGameObject.FindChild(Window,"Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }
	
	public void Init(MasterTownGoodsModel goods){
		this.goods = goods;
		// SingleMode is called before the base Init only when gold cannot cover one unit.
		if(UserModel.myUser.gameMoney >= goods.sell){
		}else{
			SingleMode();
		}
		Init();
		uiInput.onChange.Add(new EventDelegate( new EventDelegate.Callback(CallbackChange)));
		UpdateItemDetail();
		
	}

	public void CallbackChange(){
		// On a failed parse TryParse has already set count to 0, so the box is rewritten as 0 and
		// UpdateUI then raises count to 1.
		if(int.TryParse(uiInput.value,out count)){
			UpdateUI();
		}else{
			uiInput.value = count.ToString();
			UpdateUI();
		}
		
	}


	public void UpdateUI(){
		// Max is applied before min, so when maxCount is 0 count still ends at 1.
		if(count > maxCount){ count = maxCount; }
		if(count < 1){ count = 1; }
		UpdateInput();
		UpdateItemDetail();
	}

	void UpdateInput(){
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input,"UpButton"),new GameCore.Callback(ActionUp),1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input,"DownButton"),new GameCore.Callback(ActionDown),1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input,"MaxButton"),new GameCore.Callback(ActionMax),1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Input,"MinButton"),new GameCore.Callback(ActionMin),1);
		uiInput.value = count.ToString();
		CustomGameObject.FindChild(Input,"Detail").GetComponent<UILabel>().text = "(最大 " + maxCount + ")" ;
		// The total uses goods.sell, while the Consume label shows masterItem.sell; count 3 at 120
		// shows 360G.
		CustomGameObject.FindChild(Window,"Total").GetComponent<UILabel>().text = "合計　" + (count * goods.sell).ToString() + "G" ;
	}
	
	void ActionUp() {
		count++;
		if(count > maxCount){ count = maxCount; }
		UpdateUI();
	}
	
	void ActionDown() {
		count--;
		if(count < 1){ count = 1; }
		UpdateUI();
	}
	
	void ActionMax() {
		count = maxCount;
		UpdateUI();
	}
	
	void ActionMin() {
		count = 1;
		UpdateUI();
	}


	void UpdateItemDetail(){
		CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		CustomGameObject.FindChild(Window,"ItemInfo/Consume").GetComponent<UILabel>().text = masterItem.sell + "G";
		// The item type is padded to two digits, so type 7 gives item_icon_07.
		CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + masterItem.type.ToString("D2");
		CustomGameObject.FindChild(Window,"ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window,"ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;

		// Moves the icon left by half its width plus half the name width; an icon of 64 and a name
		// of 200 give x = -132.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window,"ItemInfo/Icon"),
		                              -CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().width/2
		                              +-CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().width/2);
		

	}

	public override void ActionOK(){
		// The coroutine runs on GameCore, so destroying this window right after does not stop it;
		// no unit is passed.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopExecute(goods,null,count));
		Destroy(gameObject);
	}
	
}
