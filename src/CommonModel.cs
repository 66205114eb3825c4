/*
 * Wraps a JSON object and exposes its fields as typed, overridable properties, with id lookups
 * into the user-unit and master tables. Subclasses supply jsonObject, and every getter reads it on
 * each access, so values follow any change to the underlying object. A second group of helpers
 * writes and reads single values in PlayerPrefs under keys namespaced by a shared game prefix,
 * flushing after each write.
 */
using System;

using UnityEngine;

public class CommonModel {
	/// <summary>
	/// Backing data for every property; subclasses set it, and GetJsonString is the only member
	/// here that checks for it being null.
	/// </summary>
	protected JsonObject jsonObject;

	// ID
	public virtual int id { get { return jsonObject.GetInt("id"); } }
	// 名前
	public virtual string name { get { return jsonObject.GetString("name"); } set { jsonObject.SetString("name", value); } }
	// ユーザーID
	public virtual int userId { get { return jsonObject.GetInt("user_id"); } }
	// ユーザーユニットID
	public virtual int userUnitId { get { return jsonObject.GetInt("user_unit_id"); } }
	// ユーザー職業ID
	public virtual int userJobId { get { return jsonObject.GetInt("user_job_id"); } }
	// マスター職業ID
	public virtual int masterJobId { get { return jsonObject.GetInt("master_job_id"); } }
	// マスターユニットID
	public virtual int masterUnitId { get { return jsonObject.GetInt("master_unit_id"); } }

	// HP
	public virtual int hp { get { return jsonObject.GetInt("hp"); } }
	// MP
	public virtual int mp { get { return jsonObject.GetInt("mp"); } }
	// 攻撃力
	public virtual int atk { get { return jsonObject.GetInt("atk"); } }
	// 防御力
	public virtual int def { get { return jsonObject.GetInt("def"); } }
	// 素早さ
	public virtual int spd { get { return jsonObject.GetInt("spd"); } }
	// 魔攻
	public virtual int mat { get { return jsonObject.GetInt("mat"); } }
	// 魔防
	public virtual int mdf { get { return jsonObject.GetInt("mdf"); } }
    // HP増加
    public virtual int addHp { get { return jsonObject.GetInt("add_hp"); } }
    // MP増加
    public virtual int addMp { get { return jsonObject.GetInt("add_mp"); } }
    // 攻撃力増加
    public virtual int addAtk { get { return jsonObject.GetInt("add_atk"); } }
    // 防御力増加
    public virtual int addDef { get { return jsonObject.GetInt("add_def"); } }
    // 素早さ増加
    public virtual int addSpd { get { return jsonObject.GetInt("add_spd"); } }
    // 魔攻増加
    public virtual int addMat { get { return jsonObject.GetInt("add_mat"); } }
    // 魔防増加
    public virtual int addMdf { get { return jsonObject.GetInt("add_mdf"); } }

    /// <summary>
    /// Sum of the seven stat bonuses, each read fresh from the JSON; for example addHp 2, addAtk 3
    /// and the rest 0 give 5.
    /// </summary>
    public virtual int totalAdd { get { return addHp + addMp + addAtk + addDef + addMat + addMdf + addSpd; } }

	// ユーザーユニット
	public virtual UserUnitModel userUnit {
		get {
			// Searches the user unit table on every access; nothing is cached here.
			return UserUnitModel.Find(x => x.id == userUnitId);
		}
	}

	// 職業
	public virtual MasterJobModel masterJob {
		get {
			return MasterJobModel.Find(x => x.id == masterJobId);
		}
	}

	// 種族
	public virtual MasterUnitModel masterUnit {
		get {
			return MasterUnitModel.Find(x => x.id == masterUnitId);
		}
	}

	// オブジェクト
	public object castObject { get { return jsonObject.GetObject(); } }

	/// <summary>
	/// Returns an empty string rather than dereferencing when no JSON object has been set.
	/// </summary>
	public string GetJsonString() {
		if (jsonObject == null) {
			return "";
		}
		return jsonObject.GetJsonString();
	}

	// ********************************
	//セーブ・ロード
	// ********************************
	//int 保存
	protected void SaveInt (string key,int value){
		// Keys are namespaced as prefix, dash, key, so "coin" is stored under the prefix followed
		// by "-coin"; the Load methods build the same form to find it.
		key = GameDefine.SaveKeyPrefix + "-" + key;
		PlayerPrefs.SetInt(key,value);
		// Flushes to disk after every single write.
		PlayerPrefs.Save ();
	}

	//float 保存
	protected void SaveFloat (string key,float value){
		key = GameDefine.SaveKeyPrefix + "-" + key;
		PlayerPrefs.SetFloat(key,value);
		PlayerPrefs.Save ();
	}

	//string 保存
	protected void SaveString (string key,string value){
		key = GameDefine.SaveKeyPrefix + "-" + key;
		// The value is URL-escaped before storing and LoadString unescapes it, so strings must be
		// written through SaveString to round-trip.
		PlayerPrefs.SetString(key,WWW.EscapeURL(value));
		PlayerPrefs.Save ();
	}

	//int 読み込み
	protected int LoadInt (string key){
		key = GameDefine.SaveKeyPrefix + "-" + key;
		// PlayerPrefs returns 0 when the key was never saved.
		return PlayerPrefs.GetInt(key);
	}

	//float 読み込み
	protected float LoadFloat (string key){
		key = GameDefine.SaveKeyPrefix + "-" + key;
		return PlayerPrefs.GetFloat(key);
	}

	//String 読み込み
	protected string LoadString (string key){
		key = GameDefine.SaveKeyPrefix + "-" + key;
		return WWW.UnEscapeURL( PlayerPrefs.GetString(key));
	}
}
