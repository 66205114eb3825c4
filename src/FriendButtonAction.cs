/*
 * Fills one reusable list row for a friend or for a friend-request mail. The Init overloads store
 * the model's castObject and clear the cached JSON and unit. UpdateUI then reads the name, last
 * login, rank sprite and stats from them and places the row by its line index. The non-button
 * variant skips the line index and panel, and UpdateConfirm then pins it at a fixed height with a
 * different background sprite.
 */
using UnityEngine;
using MiniJSON;

public class FriendButtonAction : CommonObjectAction {

	object search;
	JsonObject jsonObject_ = null;
	/// <summary>
	/// Built lazily by serializing the stored object to a JSON string and wrapping the result in a
	/// JsonObject. It is cleared whenever a new object is stored.
	/// </summary>
	JsonObject jsonObject { get { if (jsonObject_ == null) { jsonObject_ = new JsonObject (Json.Serialize(search)); } return this.jsonObject_; } }
	GameUnitModel unit_ = null;
	/// <summary>
	/// Built lazily from the "unit" entry. It must be reset together with jsonObject_, or a reused
	/// row would keep the previous unit.
	/// </summary>
	GameUnitModel gameUnit { get { if(unit_ == null){ unit_ = new GameUnitModel (jsonObject.GetObject ("unit"));}return this.unit_; } }

	string name { get { return (jsonObject.GetString ("name") + "団"); } }
	string rankDisplay { get { return ("ランク：" + jsonObject.GetString("rank")); } }
	string dateDisplay { get { return ("最終ログイン：" + jsonObject.GetString("date")); } }

	public override int startPos { get{ return base.startPos - 120; } }

	public void Init(UserFriendModel friend, int line){
		this.uu = line;
		this.search = friend.castObject;
		// Clearing both caches is what makes a pooled row show the new friend instead of the last
		// one it held.
		jsonObject_ = null;
		unit_ = null;
	}
	public static GameObject Generate(GameObject parent, UserFriendModel friend, int line){
		var neo = GameView.CreateParts ("World/ButtonHelper", parent);
		neo.AddComponent <FriendButtonAction> ();
		neo.GetComponent <FriendButtonAction> ().Init (friend, line);
		// The row takes the UIPanel found on CustomGameObject.Parent(parent), not the one on
		// parent itself.
		neo.GetComponent <FriendButtonAction> ().uiPanel = CustomGameObject.Parent (parent).GetComponent <UIPanel> ();
		neo.GetComponent <FriendButtonAction> ().UpdateUI ();
		return neo;
	}

	public void InitForNonButton(object search){
		this.search = search;
		jsonObject_ = null;
		unit_ = null;
	}
	public static GameObject GenerateNonButton(GameObject parent, object search){
		var neo = GameView.CreateParts ("World/ButtonHelper", parent);
		neo.AddComponent <FriendButtonAction> ();
		neo.GetComponent <FriendButtonAction> ().InitForNonButton (search);
		neo.GetComponent <FriendButtonAction> ().UpdateConfirm ();
		return neo;
	}

	public void Init(UserMailModel mail, int line){
		this.uu = line;
		this.search = mail.castObject;
		jsonObject_ = null;
		unit_ = null;
	}
	public static GameObject Generate(GameObject parent, UserMailModel mail, int line){
		var neo = GameView.CreateParts ("World/ButtonHelper", parent);
		neo.AddComponent <FriendButtonAction> ();
		neo.GetComponent <FriendButtonAction> ().Init (mail, line);
		neo.GetComponent <FriendButtonAction> ().uiPanel = CustomGameObject.Parent (parent).GetComponent <UIPanel> ();
		neo.GetComponent <FriendButtonAction> ().UpdateUI ();
		return neo;
	}

	public void UpdateUI(){
		var doll = CustomGameObject.FindChild (this.gameObject, "Doll");
		if (doll == null) {
			// The doll is created once and named "Doll", so later updates find and reload it
			// instead of stacking a new one.
			doll = GameUnitDollAction.Create (this.gameObject, this.gameUnit, -210, 15);
			doll.name = "Doll";
		} else {
			doll.GetComponent <GameUnitDollAction> ().Load (this.gameUnit);
		}

		CustomGameObject.FindChild (this.gameObject, "Friend").SetActive (false);
		CustomGameObject.FindChild (this.gameObject, "Name").GetComponent <UILabel> ().text = name;
		CustomGameObject.FindChild (this.gameObject, "PlayerName").GetComponent <UILabel> ().text = dateDisplay;
	
		CustomGameObject.FindChild (this.gameObject, "Rank").GetComponent <UISprite> ().spriteName = this.gameUnit.rankSpriteName();
		CustomGameObject.FindChild (this.gameObject, "St1").GetComponent <UILabel> ().text = "Lv." + this.gameUnit.lv;
		CustomGameObject.FindChild (this.gameObject, "St2").GetComponent <UILabel> ().text = "HP:" + this.gameUnit.fixedHp;
		CustomGameObject.FindChild (this.gameObject, "St3").GetComponent <UILabel> ().text = "MP:" + this.gameUnit.fixedMp;

		// Star and AddTotal are switched by this unit's own counts, as rows are reused.
		CustomGameObject.FindChild (this.gameObject, "Star").SetActive (this.gameUnit.powerUpCount > 0);
		if (this.gameUnit.powerUpCount > 0) {
			CustomGameObject.FindChild (this.gameObject, "Star/UpCount").GetComponent <UILabel> ().text = this.gameUnit.powerUpCount.ToString ();
		}

		CustomGameObject.FindChild (this.gameObject, "AddTotal").SetActive (this.gameUnit.totalAdd > 0);
		if (this.gameUnit.totalAdd > 0) {
			CustomGameObject.FindChild (this.gameObject, "AddTotal").GetComponent <UILabel> ().text = "+" + this.gameUnit.totalAdd.ToString ();
		}

		CustomGameObject.SetPositionY (this.gameObject, this.startPos - (this.uu * (this.height + 10)));

	}

	public void UpdateConfirm(){
		this.UpdateUI ();
		GameView.UpdateAllSprite (this.gameObject, "bg_a80_3px");
		// UpdateUI has already placed the row by uu, and this overrides it with a fixed y of 42.
		CustomGameObject.SetPositionY (this.gameObject, 42);
	}

	public void ActionFrame(){
	}

}
