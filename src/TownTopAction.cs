/*
 * Runs the town top screen. Four tabs switch between weapon, armor, item and compose shop lists,
 * and side buttons lead to owned items, the sale list and shop messages. The selected tab is kept
 * in the static nowType, so it survives when Create rebuilds the panel. Each tab tap writes it and
 * reruns UpdateUI, which redraws the window, shop rows, header and footer. Messages are fetched
 * from the server in a coroutine and paged through a separate message panel, with page and
 * messages as shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TownTopAction : CommonAction {

	public static TownTopAction instance;
	int page;
	List<string> messages = new List<string>();
	/// <summary>
	/// Starts at 1 (weapons) and is not reset by Create or Init, so reopening the town shows the
	/// last chosen tab.
	/// </summary>
	public static int nowType = 1;
	
	public static GameObject Create(GameObject parent, int depth, float time = 0.3f){
		DestroyImmediate(instance);
		GameObject g = GameView.CreatePanel("Town/Top", parent, depth);
		instance = g.AddComponent<TownTopAction>();
		g.GetComponent<TownTopAction>().Init();
		g.GetComponent<TownTopAction>().UpdateUI();
		return g;
	}
	
	GameObject BottomPanel {
		get{
			return CustomGameObject.FindChild(BottomAnchor, "BottomPanel");
		}
	}
	
	GameObject MessagePanel {
		get{
			return CustomGameObject.FindChild(BottomAnchor, "MessagePanel");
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

	public void Init(){
		SetDepth();
		UpdateBackGround();
		MessagePanel.SetActive(false);
	}
	
	public void UpdateUI(){
		UpdateWindow();
		UpdateShopList();
		UpdateHeader();
		UpdateFooter();
	}
	
	void SetDepth(){
		MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
		ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
		BottomPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 3;
		// The message panel sits one step above the bottom panel (+4 against +3), so it covers the
		// window while shown.
		MessagePanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 4;
	}

	int showType {
		get{
			return nowType;
		}
		set{
		nowType = value;
		}
	}
	
	List<MasterTownModel> shops {
		get{
			// Tab 4 appends the GetShops(5) list after its own, so two shops from each give four
			// rows. The getter builds the list anew on each read.
			List<MasterTownModel> temp = MasterTownModel.GetShops(showType);
			if(showType == 4){
				temp.AddRange(MasterTownModel.GetShops(5));
			}
			return temp;
		}
	}
	
	public override void UpdateHeader(){
		// Stone shows gameCoin and Gold shows gameMoney, and back leads home. A showType outside
		// 1–4 leaves the previous title in place.
		CustomGameObject.FindChild(Header, "Stone/Num").GetComponent<UILabel>().text = UserModel.myUser.gameCoin + string.Empty;
		CustomGameObject.FindChild(Header, "Gold/Num").GetComponent<UILabel>().text = UserModel.myUser.gameMoney + string.Empty;
		UpdateBackButton("Home", "MainFromNonTitle");
		if(showType == 1){
			SettingTitle("武器屋");
		} else if(showType == 2){
			SettingTitle("防具屋");
		} else if(showType == 3){
			SettingTitle("道具屋");
		} else if(showType == 4){
			SettingTitle("合成屋");
		}
	}

	void UpdateShopList(){
		// Rows are reused by their "Show" index across tab switches, so moving from a tab with
		// more shops hides the extra rows instead of destroying them.
		int last = Objects.transform.childCount;
		for(int i = 0; i < shops.Count; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game == null){
				game = TownShopAction.Generate(Objects, shops[i], i);
				game.name = "Show" + i;
				game.AddComponent<UIDragScrollView>().scrollView = scrollView;
			} else {
				game.SetActive(true);
				game.GetComponent<TownShopAction>().Setting(shops[i], i);
				game.GetComponent<TownShopAction>().UpdateUI();
			}
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), game.GetComponent<TownShopAction>().endPos); 
		}
		for(int i = shops.Count; i < last; i++){
			GameObject game = CustomGameObject.FindChild(Objects, "Show" + i);
			if(game != null){
				game.SetActive(false);
			}
		}
	}

	void UpdateWindow(){
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "Button1"), ActionWeapon);
		// The active tab's button gets the red sprite and the other three get blue, so the
		// highlight follows showType after each UpdateUI.
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Buttons, "Button1"), showType == 1 ? "btn_red_new" : "btn_blue_new");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "Button2"), ActionArmor);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Buttons, "Button2"), showType == 2 ? "btn_red_new" : "btn_blue_new");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "Button3"), ActionItem);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Buttons, "Button3"), showType == 3 ? "btn_red_new" : "btn_blue_new");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "Button4"), ActionCompose);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Buttons, "Button4"), showType == 4 ? "btn_red_new" : "btn_blue_new");
		// Shows owned item count against capacity, for example "12/50 個".
		CustomGameObject.FindChild(Window, "Count").GetComponent<UILabel>().text = UserModel.myUser.nowItemCount + "/" + UserModel.myUser.maxItemCount + " 個";
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Item"), ActionHave);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sell"), ActionSell);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Message"), ActionMessage);
		if(showType == 1){
			CustomGameObject.FindChild(Window, "Chara").GetComponent<UISprite>().spriteName = "illust_item";
		} else if(showType == 2){
			CustomGameObject.FindChild(Window, "Chara").GetComponent<UISprite>().spriteName = "illust_equipment";
		} else if(showType == 3){
			CustomGameObject.FindChild(Window, "Chara").GetComponent<UISprite>().spriteName = "illust_shop";
		} else if(showType == 4){
			CustomGameObject.FindChild(Window, "Chara").GetComponent<UISprite>().spriteName = "illust_compose";
		}
	}
	
	public void UpdateBackGround(){
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_31").GetComponent<UIAtlas>();
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}

	public void ActionWeapon(){
		showType = 1;
		UpdateUI();
	}

	public void ActionArmor(){
		showType = 2;
		UpdateUI();
	}

	public void ActionItem(){
		showType = 3;
		UpdateUI();
	}

	public void ActionCompose(){
		showType = 4;
		UpdateUI();
	}

	public void ActionHave(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Have());
	}

	public void ActionSell(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Sell());
	}

	public void ActionMessage(){
		// Paging state is reset before the fetch, so a reply always opens at its first message.
		page = 0;
		messages = new List<string>();
		StartCoroutine(ExecuteMessage());
	}

	public IEnumerator ExecuteMessage(){
		// Clicks stay disabled for the whole request. Each exit below, whether an error, a false
		// status or an empty list, turns them back on.
		GameCore.instance.ActiveClick(false);
		yield return null;
		GameApi api = new GameApi();
		if(showType == 1){
			api.AddParam("scene", "message/weapon");
		} else if(showType == 2){
			api.AddParam("scene", "message/guard");
		} else if(showType == 3){
			api.AddParam("scene", "message/item");
		} else if(showType == 4){
			api.AddParam("scene", "message/compose");
		}
		api.AddParam("game_key", GameValue.gameKey);
		StartCoroutine(api.Execute());
		// The request coroutine is polled once per frame until isDone is set.
		while(!api.isDone){
			yield return null;
		}
		if(api.isError){
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		JsonObject json = new JsonObject(api.result);
		if(!json.GetBool("status")){
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		messages = json.GetListToString("message");
		if(messages.Count == 0){
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		yield return null;
		MessagePanel.SetActive(true);
		// UpdateMessage reads messages[0]; a reply with an empty message list has already
		// returned above.
		UpdateMessage();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	void UpdateMessage(){
		// This reads messages[page], so page must stay inside the list; NextMessage checks the
		// count before calling here.
		CustomGameObject.FindChild(MessagePanel, "Label").GetComponent<UILabel>().text = messages[page];
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MessagePanel, "Sprite"), NextMessage);
	}

	public void NextMessage(){
		page++;
		// With three messages, taps move page to 1 and 2, and then to 3, which is past the end and
		// hides the panel.
		if(messages.Count > page){
			UpdateMessage();
		} else {
			MessagePanel.SetActive(false);
		}
	}
}
