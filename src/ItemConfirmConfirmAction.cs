/*
 * Drives the compose or upgrade confirmation. Create stores the recipe through Init, which hooks
 * the quantity box. Every change to count goes through UpdateUI, which clamps it to 1..maxCount,
 * redraws the input and total, and redraws the item, status line and material rows. The gold and
 * material checks in UpdateItemDetail only gray the OK button and set the status text. ActionOK
 * repeats both checks before starting TownController.ComposeExecute with the chosen count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Compose or upgrade window. The count is bounded by gold per craft, owned materials and the item's count, and the
/// window lists the materials and the gold cost.
/// </summary>
public class ItemConfirmConfirmAction : CommonWindowAction {

	MasterComposeItemModel goods;
	
	int count = 1;

	public static GameObject Create(int depth, MasterComposeItemModel goods){
		GameObject window = GameView.CreatePanel("Town/ComposeConfirm",GameCore.instance.Main, depth);
		window.AddComponent<ItemConfirmConfirmAction>();
		window.GetComponent<ItemConfirmConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		window.GetComponent<ItemConfirmConfirmAction>().Init(goods);
		window.GetComponent<ItemConfirmConfirmAction>().UpdateUI();
		window.GetComponent<ItemConfirmConfirmAction>().PlayWindow();
		return window;
	}	

	MasterTownModel shop { get { return MasterTownModel.GetSelectShop(); } }
	/// <summary>
	/// Like the shop limit, but it divides by needMoney. For example, 500 gold at 120 each is 4,
	/// then capped by masterItem.count and by the crafts the owned materials allow.
	/// </summary>
	int maxCount { get{ int i = UserModel.myUser.gameMoney / goods.needMoney; if(masterItem.count < i){ i = masterItem.count; } foreach(MasterComposeItemConditionModel c in goods.masterComposeItemConditionList){ if(c.count > 0 && UserItemModel.GetItemsCount(c.masterItemId) / c.count < i){ i = UserItemModel.GetItemsCount(c.masterItemId) / c.count; } } return i; } }
	MasterItemModel masterItem { get { return goods.masterItem; } }
	
	protected GameObject Input { get { return CustomGameObject.FindChild(Window,"Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }
	
	public void Init(MasterComposeItemModel goods){
		// Base Init runs first, then goods is stored, so the listener and UpdateItemDetail below
		// already see goods.
		Init();
		this.goods = goods;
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
		// Max is applied first, so with too little gold or materials maxCount is 0 and count still
		// ends at 1.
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
		// The total is count times needMoney, so 3 crafts at 120 shows 360G.
		CustomGameObject.FindChild(Window,"Total").GetComponent<UILabel>().text = "合計　" + (count * goods.needMoney).ToString() + "G" ;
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
		// Consume shows the item's own sell price; the craft cost appears in the material rows
		// instead.
		CustomGameObject.FindChild(Window,"ItemInfo/Consume").GetComponent<UILabel>().text = masterItem.sell + "G";
		CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + masterItem.type.ToString("D2");
		CustomGameObject.FindChild(Window,"ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window,"ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;


		// The second name, the second icon and the arrow are hidden on every redraw.
		CustomGameObject.FindChild(Window,"ItemInfo/Name2").SetActive(false);
		CustomGameObject.FindChild(Window,"ItemInfo/Icon2").SetActive(false);
		CustomGameObject.FindChild(Window,"ItemInfo/Arrow").SetActive(false);

		// Town type 4 reads as compose and any other type as upgrade.
		CustomGameObject.FindChild(Window,"Title").GetComponent<UILabel>().text = goods.masterTown.type == 4 ? "合成する" : "強化する";
		// Gold is checked before materials, so when both are short only the gold message appears;
		// graying only recolors OK, and ActionOK checks again.
		if(UserModel.myUser.gameMoney < goods.needMoney){
			GameView.UpdateAllColor(CustomGameObject.FindChild(Window,"Buttons/ButtonOK"),Color.gray);
			CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().text = "ゴールドが足りません！";
			CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().color = Color.red;
		}else if(!goods.CheckCompose()){
			GameView.UpdateAllColor(CustomGameObject.FindChild(Window,"Buttons/ButtonOK"),Color.gray);
			CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().text = "素材が足りません！";
			CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().color = Color.red;
		}else{
			// The prompt is set only when both checks pass.
			CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().text = goods.masterTown.type == 4 ? "合成しますか？" : "強化しますか？";
		}

		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window,"ItemInfo/Icon"),
		                              -CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().width/2
		                              +-CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().width/2);
		

		List<MasterComposeItemConditionModel> list = goods.masterComposeItemConditionList;
		// Five fixed rows: the first list.Count rows show materials, the next row shows the gold
		// cost, and the rest are blanked. With 2 materials, rows 1 and 2 are materials, row 3 is
		// gold and rows 4 and 5 are empty; with 5 materials no gold row appears.
		for(int i=1; i<=5; i++){
			GameObject obj = CustomGameObject.FindChild(Window, "Material/" + i);
			if(list.Count >= i){
				// This local count is the owned amount and hides the count field inside the loop.
				int count = UserItemModel.GetItemsCount(list[i-1].masterItem.id);
				CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text = list[i-1].masterItem.name;
				CustomGameObject.FindChild(obj,"Count").GetComponent<UILabel>().text = "x" + list[i-1].count.ToString();
				CustomGameObject.FindChild(obj,"Have").GetComponent<UILabel>().text = "(所持数" + count.ToString() + ")";

				// A row turns red when the owned amount is below what one craft needs, as with
				// owning 2 of 3.
				if(count < list[i-1].count){
					CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().color = Color.red;
					CustomGameObject.FindChild(obj,"Count").GetComponent<UILabel>().color = Color.red;
					CustomGameObject.FindChild(obj,"Have").GetComponent<UILabel>().color = Color.red;
				}
			}else if(list.Count + 1 == i){
				CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text = goods.needMoney.ToString() + "G";
				CustomGameObject.FindChild(obj,"Count").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(obj,"Have").GetComponent<UILabel>().text = "(所持" + UserModel.myUser.gameMoney.ToString() + "G)";
				
				// The gold row turns red when gold is below the cost of one craft.
				if(UserModel.myUser.gameMoney < goods.needMoney){
					CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().color = Color.red;
					CustomGameObject.FindChild(obj,"Count").GetComponent<UILabel>().color = Color.red;
					CustomGameObject.FindChild(obj,"Have").GetComponent<UILabel>().color = Color.red;
				}
				
			}else{
				CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(obj,"Count").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(obj,"Have").GetComponent<UILabel>().text = string.Empty;
			}
		}
	}

	public override void ActionOK(){
		// If either check fails, OK does nothing and the window stays open; on success the
		// coroutine runs on GameCore, so destroying the window does not stop it.
		if(goods.CheckCompose() && UserModel.myUser.gameMoney >= goods.needMoney){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ComposeExecute(goods,null,count));
			Destroy(gameObject);
		}
	}
	
}
