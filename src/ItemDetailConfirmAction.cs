/*
 * Read-only detail window for an item the player owns. Create sets the panel depth, and Init fills
 * the title, binds only the NG button and draws the item info. UpdateUI redraws the same info.
 */
using UnityEngine;

public class ItemDetailConfirmAction : CommonWindowAction {

	UserItemModel goods;
	
	int count = 1;
	
	public static GameObject Create(int depth, UserItemModel goods){
		GameObject window = GameView.CreatePanel("Town/ItemDetail",GameCore.instance.Main, depth);
		window.AddComponent<ItemDetailConfirmAction>();
		window.GetComponent<ItemDetailConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		window.GetComponent<ItemDetailConfirmAction>().Init(goods);
		window.GetComponent<ItemDetailConfirmAction>().UpdateUI();
		window.GetComponent<ItemDetailConfirmAction>().PlayWindow();
		return window;
	}	

	MasterItemModel masterItem { get { return goods.masterItem; } }
	protected override string title { get { return "道具詳細"; } }
	protected GameObject Input { get { return CustomGameObject.FindChild(Window,"Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }

	
	public void Init(UserItemModel goods){
		// Init does not call the base Init, so it sets the panel depth, title and NG button
		// itself; depth here is the inherited member, not the Create parameter.
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		CustomGameObject.FindChild(Window,"Title").GetComponent<UILabel>().text = title;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonNG"),new GameCore.Callback(ActionNG),1);

		// goods must be stored before UpdateItemDetail, which reads it through masterItem.
		this.goods = goods;

		UpdateItemDetail();
		
	}


	public void UpdateUI(){
		UpdateItemDetail();
	}

	void UpdateItemDetail(){
		CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().text = masterItem.name;
		// The sprite name pads the type to two digits, so type 7 gives item_icon_07.
		CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().spriteName = "item_icon_" + masterItem.type.ToString("D2");
		CustomGameObject.FindChild(Window,"ItemInfo/ItemDetail").GetComponent<UILabel>().text = masterItem.detail;
		CustomGameObject.FindChild(Window,"ItemInfo/StDetail/Detail").GetComponent<UILabel>().text = masterItem.longDisplayDetail;
		
		// Moves the icon left by half its width plus half the name width.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window,"ItemInfo/Icon"),
		                              -CustomGameObject.FindChild(Window,"ItemInfo/Icon").GetComponent<UISprite>().width/2
		                              +-CustomGameObject.FindChild(Window,"ItemInfo/Name").GetComponent<UILabel>().width/2);
		
	}
	
}
