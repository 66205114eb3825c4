using UnityEngine;

public class TimeAction : CommonAction{

	/// <summary>
	/// タイムオブジェクトを格納するフレーム
	/// </summary>
	GameObject Frame{
		// These children are looked up but not used by the empty Start and Update.
		get{ return CustomGameObject.FindChild( gameObject, "Frame" ); }
	}

	/// <summary>
	/// タイムを格納するオブジェクト
	/// </summary>
	GameObject TimeObject{
		get{ return CustomGameObject.FindChild( Frame, "Time" ); }
	}
	
	void Start(){}

	/// <summary>
	/// 毎フレーム実行
	/// </summary>
	void Update(){
	}
}
