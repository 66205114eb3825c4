/*
 * Opens a confirm popup for one user in one of four modes picked by type. Type 1 sends a request,
 * 2 accepts or rejects one, 3 shows a friend's detail with a remove option, and 4 confirms
 * removal. Each mode fills the shared UnitInfo block through FriendInfoAction and sets the OK and
 * NG callbacks and button labels, then the window grows in through its TweenScale. Most button
 * actions read user_id from the stored object, start a FriendController coroutine on
 * GameCore.instance and close the window.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class FriendWindowAction : CommonWindowAction {

	object search;
	JsonObject jsonObject_ = null;
	JsonObject jsonObject { get { if (jsonObject_ == null) { jsonObject_ = new JsonObject (Json.Serialize(search)); } return this.jsonObject_; } }

	public static GameObject Create(GameObject parent, int depth, object search, int type){
		var neo = GameView.CreatePanel ("Friend/Confirm", parent, depth);
		neo.AddComponent <FriendWindowAction> ();
		neo.GetComponent <FriendWindowAction> ().SettingDepth ();
		neo.GetComponent <FriendWindowAction> ().Init (search);
		// A type other than 1 to 4 leaves the unit info and button callbacks unset but still plays
		// the window.
		if (type == 1) {
			neo.GetComponent <FriendWindowAction> ().UpdateRequestUI ();
		}
		if (type == 2) {
			neo.GetComponent <FriendWindowAction> ().UpdateResponseUI ();
		}
		if (type == 3) {
			neo.GetComponent <FriendWindowAction> ().UpdateDetailUI ();
		}
		if (type == 4) {
			neo.GetComponent <FriendWindowAction> ().UpdateRemoveUI ();
		}
		neo.GetComponent <FriendWindowAction> ().Play ();
		return neo;
	}

	public void Init(object search){
		// The window starts at a near-zero scale so nothing shows before Play runs the scale
		// tween.
		CustomGameObject.SetScale (this.Window, 0.001f);
		this.search = search;
	}

	public void UpdateRequestUI(){
		// UnitInfo gets its FriendInfoAction on first use, and later calls reuse it.
		if (CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> () == null) {
			CustomGameObject.FindChild (this.Window, "UnitInfo").AddComponent <FriendInfoAction> ();
		}
		CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> ().UpdateUI (this.search);
		this.callbackOK = new GameCore.Callback (ActionRequest);
		this.callbackNG = new GameCore.Callback (ActionClose);	
		this.UpdateConfirmButton ();
	}
	public void UpdateResponseUI(){
		if (CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> () == null) {
			CustomGameObject.FindChild (this.Window, "UnitInfo").AddComponent <FriendInfoAction> ();
		}
		CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> ().UpdateUI (this.search);
		this.SettingDetail ("選択してください");
		this.callbackOK = new GameCore.Callback (ActionApply);
		this.callbackNG = new GameCore.Callback (ActionClose);
		// Response mode uses three buttons: OK at -180 accepts, NG at 180 closes, and the extra
		// ButtonOther rejects.
		CustomGameObject.SetPositionX (CustomGameObject.FindChild (this.Buttons, "ButtonOK"), -180);
		CustomGameObject.SetPositionX (CustomGameObject.FindChild (this.Buttons, "ButtonNG"), 180);
		CustomGameObject.FindChild (this.Buttons, "ButtonOK/Label").GetComponent <UILabel> ().text = "許可する";
		CustomGameObject.FindChild (this.Buttons, "ButtonOther/Label").GetComponent <UILabel> ().text = "拒否する";
		CustomGameObject.FindChild (this.Buttons, "ButtonNG/Label").GetComponent <UILabel> ().text = "閉じる";
		GameView.UpdateButtonAction (CustomGameObject.FindChild (this.Buttons, "ButtonOther"), new GameCore.Callback (ActionReject), 1);
		CustomGameObject.FindChild (this.Buttons, "ButtonOther").SetActive (true);
		this.UpdateConfirmButton ();	
	}
	public void UpdateDetailUI(){
		if (CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> () == null) {
			CustomGameObject.FindChild (this.Window, "UnitInfo").AddComponent <FriendInfoAction> ();
		}
		CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> ().UpdateUI (this.search);
		this.SettingDetail ("選択してください");
		// OK here does not remove the friend. It calls the controller's RemoveConfirm with the raw
		// stored object rather than a user_id.
		this.callbackOK = new GameCore.Callback (ActionRemoveConfirm);
		this.callbackNG = new GameCore.Callback (ActionClose);
		CustomGameObject.FindChild (this.Buttons, "ButtonOK/Label").GetComponent <UILabel> ().text = "解除する";
		CustomGameObject.FindChild (this.Buttons, "ButtonNG/Label").GetComponent <UILabel> ().text = "閉じる";
		this.UpdateConfirmButton ();	
	}
	public void UpdateRemoveUI(){
		if (CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> () == null) {
			CustomGameObject.FindChild (this.Window, "UnitInfo").AddComponent <FriendInfoAction> ();
		}
		CustomGameObject.FindChild (this.Window, "UnitInfo").GetComponent <FriendInfoAction> ().UpdateUI (this.search);
		this.SettingDetail ("解除してもよろしいでしょうか？");
		// The roles are swapped in this mode: OK, labelled いいえ, only closes, while NG, labelled
		// はい, runs ActionRemove.
		this.callbackOK = new GameCore.Callback (ActionClose);
		this.callbackNG = new GameCore.Callback (ActionRemove);
		CustomGameObject.FindChild (this.Buttons, "ButtonOK/Label").GetComponent <UILabel> ().text = "いいえ";
		CustomGameObject.FindChild (this.Buttons, "ButtonNG/Label").GetComponent <UILabel> ().text = "はい";
		this.UpdateConfirmButton ();	
	}

	public void ActionRequest(){
		// The coroutine runs on GameCore.instance, so it does not depend on this window, which is
		// closed straight after.
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().Request (this.jsonObject.GetInt("user_id")));
		this.ActionClose ();
	}
	public void ActionApply(){
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().Apply (this.jsonObject.GetInt("user_id")));
		this.ActionClose ();
	}
	public void ActionReject(){
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().Reject (this.jsonObject.GetInt("user_id")));
		this.ActionClose ();
	}
	public void ActionRemoveConfirm(){
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().RemoveConfirm (this.search));
		this.ActionClose ();
	}
	public void ActionRemove(){
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <FriendController> ().Remove (this.jsonObject.GetInt("user_id")));
		this.ActionClose ();
	}

	public void Play(){
		this.Window.GetComponent <TweenScale> ().Play ();;
	}

}
