/*
 * Shows a single user's unit frame, name (with the 団 suffix), rank and last login inside a window,
 * all built from a loosely typed object turned into JSON. Once UpdateUI has bound the frame,
 * tapping it opens the helper detail for that unit.
 */
using UnityEngine;
using MiniJSON;

public class FriendInfoAction : CommonAction {

	object search;
	JsonObject jsonObject_ = null;
	JsonObject jsonObject { get { if (jsonObject_ == null) { jsonObject_ = new JsonObject (Json.Serialize(search)); } return this.jsonObject_; } }
	GameUnitModel unit_ = null;
	GameUnitModel unit { get { if(unit_ == null){ unit_ = new GameUnitModel (jsonObject.GetObject ("unit"));}return this.unit_; } }

	string name { get { return (jsonObject.GetString ("name") + "団"); } }
	string rankDisplay { get { return ("ランク：" + jsonObject.GetString("rank")); } }
	string dateDisplay { get { return ("最終ログイン：" + jsonObject.GetString("date")); } }

	public void UpdateUI(object search){
		// The caches are cleared before the new object is stored, so unit and the name getters
		// rebuild from it on first use below.
		this.jsonObject_ = null;
		this.unit_ = null;
		this.search = search;
		GameView.UpdateButtonAction (CustomGameObject.FindChild (this.gameObject, "Frame"), new GameCore.Callback (ActionFrame), 1);
		CustomGameObject.FindChild (this.gameObject, "Frame").GetComponent <UnitFrameAction>().SettingForGameUnit(this.unit);
		CustomGameObject.FindChild (this.gameObject, "Name").GetComponent <UILabel> ().text = name;
		CustomGameObject.FindChild (this.gameObject, "Rank").GetComponent <UILabel> ().text = rankDisplay;
		CustomGameObject.FindChild (this.gameObject, "Time").GetComponent <UILabel> ().text = dateDisplay;
	}

	/// <summary>
	/// Unlike UpdateUI, this does not rebind the frame tap.
	/// </summary>
	public void UpdateNonButtonUI(object search){
		this.jsonObject_ = null;
		this.unit_ = null;
		this.search = search;
		CustomGameObject.FindChild (this.gameObject, "Frame").GetComponent <UnitFrameAction>().SettingForGameUnit(this.unit);
		CustomGameObject.FindChild (this.gameObject, "Name").GetComponent <UILabel> ().text = name;
		CustomGameObject.FindChild (this.gameObject, "Rank").GetComponent <UILabel> ().text = rankDisplay;
		CustomGameObject.FindChild (this.gameObject, "Time").GetComponent <UILabel> ().text = dateDisplay;
	}

	public void ActionFrame(){
		// Runs on GameCore.instance, so the detail coroutine is not tied to this component's
		// object.
		GameCore.instance.StartCoroutine ( GameCore.instance.LoadC <UnitController> ().DetailForHelper (this.unit));
	}

}
