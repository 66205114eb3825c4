/*
 * Runs the friend screen with three tabs: the friend list, incoming requests and a search panel.
 * Create replaces the static instance, wires the back button, tabs and footer, then shows tab 1.
 * The two list tabs share one pool of row objects named "List0", "List1" and so on under Objects:
 * existing rows are reinitialised, missing ones are generated and the surplus is hidden. The
 * search tab hides every row. Tapping a row hands its model to FriendController, with the call
 * chosen by the model's type.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class FriendListAction : CommonAction {

	public static FriendListAction instance = null;

	public static GameObject Create(GameObject parent, int depth){
		// Destroys only the earlier FriendListAction component, not its GameObject, before the new
		// panel takes the instance slot.
		DestroyImmediate (instance);
		var neo = GameView.CreatePanel ("Friend/List", parent, depth);
		neo.name = "FriendList";
		instance = neo.AddComponent<FriendListAction> ();
		neo.GetComponent <FriendListAction> ().Init ();
		neo.GetComponent <FriendListAction> ().UpdateButtons ("1");
		neo.GetComponent <FriendListAction> ().UpdateUI ();
		return neo;
	}

	/// <summary>
	/// Both lists are fetched again on every access, including each loop test and each index below.
	/// </summary>
	List<UserFriendModel> friendList { get { return UserFriendModel.GetList(); } }
	List<UserMailModel> requestList { get { return UserMailModel.GetRequest(); } }

	protected override GameObject Header {
		get {
			return CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Header");
		}
	}

	public void Init(){
		this.UpdateBackButton ("Menu", "List");
		this.UpdateButtons();
		this.UpdateFooter ();
	}

	public void UpdateUI(){
		CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Header/Count").GetComponent <UILabel> ().text = UserModel.myUser.nowFriendCount + "/" + UserModel.myUser.maxFriendCount;
		CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Info").SetActive (false);
		// The child count is taken before any row is generated, so it bounds the old pool for the
		// hiding pass.
		var delete = this.Objects.transform.childCount;
		for (int i = 0; i < friendList.Count; i++) {
			var cell = CustomGameObject.FindChild (this.Objects, "List" + i);
			if (cell != null) {
				cell.SetActive (true);
				cell.GetComponent <FriendButtonAction> ().Init (friendList [i], i);
				cell.GetComponent <FriendButtonAction> ().UpdateUI ();
			} else {
				cell = FriendButtonAction.Generate (this.Objects, friendList [i], i);
				cell.name = "List" + i;
				cell.SetActive (true);
				cell.AddComponent <UIDragScrollView> ();
				cell.GetComponent <UIDragScrollView> ().scrollView = this.scrollView;
			}
			// The tap handler is rebound every time, so a reused row passes its current model and
			// not the one it showed before.
			GameView.UpdateButtonAction (cell, new GameCore.CallbackAndParam (ActionFriend), friendList[i], 1);

			// EndPos moves on every row, so after the loop it sits at the last row's end. With an
			// empty list it stays where it was.
			CustomGameObject.SetPositionY (CustomGameObject.FindChild (this.ScrollPanel, "EndPos"), cell.GetComponent <FriendButtonAction> ().endPos);
		}
		// For example, with 5 pooled rows and 3 friends, List3 and List4 are hidden, not
		// destroyed, so they can be reused.
		for (int i = friendList.Count; i < delete; i++) {
			var cell = CustomGameObject.FindChild (this.Objects, "List" + i);
			if (cell != null) {
				cell.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Uses the same pooling as UpdateUI but over request mails, and leaves the friend count in the
	/// header as it is.
	/// </summary>
	public void UpdateRequestUI(){
		CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Info").SetActive (false);
		var delete = this.Objects.transform.childCount;
		for (int i = 0; i < requestList.Count; i++) {
			var cell = CustomGameObject.FindChild (this.Objects, "List" + i);
			if (cell != null) {
				cell.SetActive (true);
				cell.GetComponent <FriendButtonAction> ().Init (requestList [i], i);
				cell.GetComponent <FriendButtonAction> ().UpdateUI ();
			} else {
				cell = FriendButtonAction.Generate (this.Objects, requestList [i], i);
				cell.name = "List" + i;
				cell.SetActive (true);
				cell.AddComponent <UIDragScrollView> ();
				cell.GetComponent <UIDragScrollView> ().scrollView = this.scrollView;
			}
			GameView.UpdateButtonAction (cell, new GameCore.CallbackAndParam (ActionFriend), requestList[i], 1);

			CustomGameObject.SetPositionY (CustomGameObject.FindChild (this.ScrollPanel, "EndPos"), cell.GetComponent <FriendButtonAction> ().endPos);

		}
		for (int i = requestList.Count; i < delete; i++) {
			var cell = CustomGameObject.FindChild (this.Objects, "List" + i);
			if (cell != null) {
				cell.SetActive (false);
			}
		}
	}
	public void SearchUI(){
		CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Info").SetActive (true);
		CustomGameObject.FindChild (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Info"), "Input/ID").GetComponent <UILabel> ().text = UserModel.myUser.gameId;
		GameView.UpdateButtonAction (CustomGameObject.FindChild (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Info"), "Input/Button"), new GameCore.Callback (ActionSearch), 1);
		var delete = this.Objects.transform.childCount;
		// Every pooled row is hidden, and none are destroyed.
		for (int i = 0; i < delete; i++) {
			var cell = CustomGameObject.FindChild (this.Objects, "List" + i);
			if (cell != null) {
				cell.SetActive (false);
			}
		}
	}

	public void ActionSearch(){
		// Passes GameValue.tempString as the argument to the controller's Search.
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().Search (GameValue.tempString));
	}

	public void UpdateButtons(){
		// The tabs pass the ints 1, 2 and 3, and ActionButton turns them into strings before
		// comparing.
		GameView.UpdateButtonAction (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button1"), new GameCore.CallbackAndParam (ActionButton), 1, 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button2"), new GameCore.CallbackAndParam (ActionButton), 2, 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button3"), new GameCore.CallbackAndParam (ActionButton), 3, 1);
	}

	public void UpdateButtons(string param){
		GameView.UpdateAllSprite (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button1"), ((param == "1") ? "btn_black_new_current2" : "btn_black_new"));
		GameView.UpdateAllSprite (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button2"), ((param == "2") ? "btn_black_new_current2" : "btn_black_new"));
		GameView.UpdateAllSprite (CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button3"), ((param == "3") ? "btn_black_new_current2" : "btn_black_new"));
	
		// The badge on tab 2 shows the pending request count and is hidden when there are none.
		if (requestList.Count > 0) {
			CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button2/Count").SetActive (true);
			CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button2/Count/Value").GetComponent <UILabel> ().text = requestList.Count.ToString ();
		} else {
			CustomGameObject.FindChild (this.TopAnchor, "TopPanel/Window/Button2/Count").SetActive (false);
		}
	}

	public void ActionButton(object param){
		this.UpdateButtons ((string)param.ToString());
		if (param.ToString () == "1") {
			this.UpdateUI ();
		}
		if (param.ToString () == "2") {
			this.UpdateRequestUI ();
		}
		if (param.ToString () == "3") {
			this.SearchUI ();
		}
	}

	public void ActionFriend(object param){
		// Matching is by exact runtime type, so a subclass of either model triggers neither
		// branch.
		if (param.GetType () == typeof(UserFriendModel)) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC <FriendController> ().Detail ((UserFriendModel)param));
		}
		if (param.GetType () == typeof(UserMailModel)) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC <FriendController> ().ResponseConfirm ((UserMailModel)param));
		}
	}


}
