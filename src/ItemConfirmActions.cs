/*
 * Two quantity-picking confirmation dialogs share the Town/ItemConfirm panel: one sells a user
 * item for gold, the other trades arena medals for an item. Each static Create instantiates the
 * panel, attaches the component, raises its main panel one level above the requested depth, and
 * then calls Init, UpdateUI and PlayWindow in that order, because UpdateUI needs the model that
 * Init stores. Typed text and the up, down, max and min buttons all lead into UpdateUI, which
 * clamps count into 1..maxCount before it redraws. ActionOK passes the model and the final count
 * to a controller coroutine and closes the dialog.
 */
using UnityEngine;

public class ItemSellConfirmAction : CommonWindowAction {
	/*****************************
	 * common parameters
	 *****************************/
	//element
	UserItemModel item;
	/// <summary>
	/// Quantity to sell, starting at 1; UpdateUI clamps it to maxCount and then to at least 1.
	/// </summary>
	int count = 1;
	
	/*****************************
	 * common method
	 *****************************/
	//create
	public static GameObject Create(int depth, UserItemModel item){
		GameObject p = GameView.CreatePanel("Town/ItemConfirm", GameCore.instance.Main, depth);
		p.AddComponent<ItemSellConfirmAction>();
		p.GetComponent<ItemSellConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<ItemSellConfirmAction>().Init(item);
		p.GetComponent<ItemSellConfirmAction>().UpdateUI();
		p.GetComponent<ItemSellConfirmAction>().PlayWindow();
		return p;
	}
	
	/*****************************
	 * parameter
	 *****************************/
	//get
	int maxCount {
		// The upper bound for count is the whole owned stack of this item.
		get { return item.count; }
	}
	MasterItemModel masterItem {
		get { return item.masterItem; }
	}
	
	/*****************************
	 * override
	 *****************************/
	protected override string title {
		get { return "道具を売る"; }
	}
	protected override string detail {
		get { return "売却しますか？"; }
	}
	
	/*****************************
	 * input
	 *****************************/
	protected GameObject Input {
		get { return CustomGameObject.FindChild(Window, "Input"); }
	}
	protected UIInput uiInput {
		get { return Input.GetComponent<UIInput>(); }
	}
	public void Init(UserItemModel item)
	{
		// Base setup runs first, and the item is stored before UpdateItemDetail, which reads
		// masterItem through it.
		Init();
		this.item = item;
		// Every edit of the text field comes back through CallbackChange.
		this.uiInput.onChange.Add(new EventDelegate(this.CallbackChange));
		UpdateItemDetail();
	}
	public void CallbackChange()
	{
		// On a failed parse int.TryParse sets count to 0, so the else branch writes "0" back and
		// UpdateUI then raises it to 1. Typing "abc" therefore shows 1, not the previous value,
		// and typing "99" with 5 owned shows 5.
		if(int.TryParse(this.uiInput.value, out this.count)) {
			UpdateUI();
		}
		else {
			this.uiInput.value = this.count.ToString();
			UpdateUI();
		}
	}
	public void UpdateUI()
	{
		// The upper clamp runs before the lower one: count 12 with 5 owned becomes 5, and 0 or a
		// negative value becomes 1.
		if(this.count > this.maxCount) {
			this.count = this.maxCount;
		}
		if(this.count < 1) {
			this.count = 1;
		}
		UpdateInput();
		UpdateItemDetail();
	}
	void UpdateInput()
	{
		// Button handlers are bound again on every redraw, and each handler changes count and
		// calls back into UpdateUI.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "UpButton"), this.ActionUp, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "DownButton"), this.ActionDown, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "MaxButton"), this.ActionMax, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "MinButton"), this.ActionMin, 1);
		this.uiInput.value = this.count.ToString();
		CustomGameObject.FindChild(this.Input, "Detail").GetComponent<UILabel>().text = "(最大 " + this.maxCount + ")";
		CustomGameObject.FindChild(this.Input, "Title").GetComponent<UILabel>().text = "売却数";
		// The total uses half the sell price with integer division before it multiplies: sell 15
		// gives 7 per item, so 3 items show 21G. The Consume label in UpdateItemDetail shows the
		// full sell value.
		CustomGameObject.FindChild(this.Window, "Total").GetComponent<UILabel>().text = "合計　" + (this.count * (this.item.masterItem.sell / 2)) + "G";
	}
	void ActionUp()
	{
		this.count ++;
		if(this.count > this.maxCount) {
			this.count = this.maxCount;
		}
		UpdateUI();
	}
	void ActionDown()
	{
		this.count --;
		if(this.count < 1) {
			this.count = 1;
		}
		UpdateUI();
	}
	void ActionMax()
	{
		this.count = this.maxCount;
		UpdateUI();
	}
	void ActionMin()
	{
		this.count = 1;
		UpdateUI();
	}
	void UpdateItemDetail() {
		CustomGameObject.FindChild(this.Window, "ItemInfo/Name").GetComponent<UILabel>().text = this.masterItem.name;
		CustomGameObject.FindChild(this.Window, "ItemInfo/Consume").GetComponent<UILabel>().text = this.masterItem.sell + "G";
		// The sprite name pads the type to two digits, so type 3 gives item_icon_03.
		CustomGameObject.FindChild(this.Window, "ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + this.masterItem.type.ToString("D2");
		CustomGameObject.FindChild(this.Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = this.masterItem.detail;
		CustomGameObject.FindChild(this.Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = this.masterItem.longDisplayDetail;
		// Moves the icon left by half its own width plus half the name label's width. For example,
		// an icon of 64 and a name of 200 give x = -32 + -100 = -132.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(this.Window, "ItemInfo/Icon"),
		                              (-CustomGameObject.FindChild(this.Window, "ItemInfo/Icon").GetComponent<UISprite>().width / 2) + (-CustomGameObject.FindChild(this.Window, "ItemInfo/Name").GetComponent<UILabel>().width / 2));
	}
	public override void ActionOK()
	{
		// The sale coroutine runs on GameCore, not on this component, so it keeps running after
		// the Destroy on the next line removes the dialog. Unity stops coroutines whose owning
		// object is destroyed.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellExecute(this.item, this.count));
		Destroy(this.gameObject);
	}
}

public class ItemTradeConfirmAction : CommonWindowAction {
	/*****************************
	 * common parameters
	 *****************************/
	//element
	MasterArenaTradeMedalModel trade;
	/// <summary>
	/// Number of trades, clamped by UpdateUI into 1..maxCount in the same way as the sell dialog.
	/// </summary>
	int count = 1;
	
	/*****************************
	 * common method
	 *****************************/
	//create
	public static GameObject Create(int depth, MasterArenaTradeMedalModel trade){
		GameObject p = GameView.CreatePanel("Town/ItemConfirm", GameCore.instance.Main, depth);
		p.AddComponent<ItemTradeConfirmAction>();
		p.GetComponent<ItemTradeConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<ItemTradeConfirmAction>().Init(trade);
		p.GetComponent<ItemTradeConfirmAction>().UpdateUI();
		p.GetComponent<ItemTradeConfirmAction>().PlayWindow();
		return p;
	}
	
	/*****************************
	 * parameter
	 *****************************/
	//get
	MasterTownModel shop {
		get { return MasterTownModel.GetSelectShop(); }
	}
	int maxCount {
		get {
			// Affordable trades are medals divided by the cost with integer division, then capped
			// by masterItem.count: 250 medals at 100 each give 2, and a count of 1 lowers that to
			// 1. With fewer medals than one trade costs this is 0, and UpdateUI still leaves count
			// at 1.
			int maxValue = UserModel.myUser.arenaMedal / this.trade.sellValue;
			if(this.masterItem.count < maxValue) {
				return this.masterItem.count;
			}
			return maxValue;
		}
	}
	MasterItemModel masterItem {
		get { return this.trade.masterItem; }
	}
	
	/*****************************
	 * override
	 *****************************/
	protected override string title {
		get { return "メダル交換確認"; }
	}
	protected override string detail {
		get { return "交換しますか？"; }
	}
	
	/*****************************
	 * input
	 *****************************/
	protected GameObject Input {
		get { return CustomGameObject.FindChild(Window, "Input"); }
	}
	protected UIInput uiInput {
		get { return Input.GetComponent<UIInput>(); }
	}
	public void Init(MasterArenaTradeMedalModel trade)
	{
		Init();
		this.trade = trade;
		this.uiInput.onChange.Add(new EventDelegate(this.CallbackChange));
		UpdateItemDetail();
	}
	public void CallbackChange()
	{
		// Same parse-or-restore handling as the sell dialog: a failed parse sets count to 0, which
		// UpdateUI raises to 1.
		if(int.TryParse(this.uiInput.value, out this.count)) {
			UpdateUI();
		}
		else {
			this.uiInput.value = this.count.ToString();
			UpdateUI();
		}
	}
	public void UpdateUI()
	{
		if(this.count > this.maxCount) {
			this.count = this.maxCount;
		}
		if(this.count < 1) {
			this.count = 1;
		}
		UpdateInput();
		UpdateItemDetail();
	}
	void UpdateInput()
	{ 
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "UpButton"), this.ActionUp, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "DownButton"), this.ActionDown, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "MaxButton"), this.ActionMax, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Input, "MinButton"), this.ActionMin, 1);
		this.uiInput.value = this.count.ToString();
		CustomGameObject.FindChild(this.Input, "Detail").GetComponent<UILabel>().text = "(最大 " + this.maxCount + ")";
		// Medals spent are count times sellValue, so 3 trades at 100 show 300.
		CustomGameObject.FindChild(this.Window, "Total").GetComponent<UILabel>().text = "合計　メダル " + (this.count * this.trade.sellValue) + "枚";
	}
	void ActionUp()
	{
		this.count ++;
		if(this.count > this.maxCount) {
			this.count = this.maxCount;
		}
		UpdateUI();
	}
	void ActionDown()
	{
		this.count --;
		if(this.count < 1) {
			this.count = 1;
		}
		UpdateUI();
	}
	void ActionMax()
	{
		this.count = this.maxCount;
		UpdateUI();
	}
	void ActionMin()
	{
		this.count = 1;
		UpdateUI();
	}
	void UpdateItemDetail() {
		CustomGameObject.FindChild(this.Window, "ItemInfo/Name").GetComponent<UILabel>().text = this.masterItem.name;
		// The Consume row is hidden for trades; the medal cost appears only through the Total
		// label.
		CustomGameObject.FindChild(this.Window, "ItemInfo/Consume").SetActive(false);
		CustomGameObject.FindChild(this.Window, "ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + this.masterItem.type.ToString("D2");
		CustomGameObject.FindChild(this.Window, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = this.masterItem.detail;
		CustomGameObject.FindChild(this.Window, "ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = this.masterItem.longDisplayDetail;
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(this.Window, "ItemInfo/Icon"),
		                              (-CustomGameObject.FindChild(this.Window, "ItemInfo/Icon").GetComponent<UISprite>().width / 2) + (-CustomGameObject.FindChild(this.Window, "ItemInfo/Name").GetComponent<UILabel>().width / 2));
	}
	public override void ActionOK()
	{
		// As with the sale, TradeExecute runs on GameCore, so it keeps running after this dialog
		// is destroyed.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(this.trade, this.count));
		Destroy(this.gameObject);
	}
}
