using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One timed event of an animation, with loosely typed key_1 to key_4 strings whose meaning depends
/// on the event.
/// </summary>
public class MasterAnimationEventModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public MasterAnimationEventModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterAnimationEventModel>	list		=	new List<MasterAnimationEventModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterAnimationEventModel Find( System.Predicate<MasterAnimationEventModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterAnimationEventModel> FindAll( System.Predicate<MasterAnimationEventModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves an empty list.
		list		=	new List<MasterAnimationEventModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterAnimationEventModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// アニメーションID
	/// </summary>
	/// <value>The master animation I.</value>
	public int masterAnimationId
	{
		get{ return	this.jsonObject.GetInt( "master_animation_id" ); }
	}

	/// <summary>
	/// action
	/// </summary>
	/// <value>The action.</value>
	public string action
	{
		get{	return	this.jsonObject.GetString( "action" );	}
	}

	/// <summary>
	/// start_time
	/// </summary>
	/// <value>The start time.</value>
	public float startTime
	{
		// start_time is stored in hundredths of a second, e.g. 150 gives 1.5 seconds.
		get{	return	this.jsonObject.GetInt( "start_time" ) / 100f;	}
	}

	/// <summary>
	/// key_1
	/// </summary>
	/// <value>The key 1.</value>
	public string key_1
	{
		get{	return	this.jsonObject.GetString( "key_1" );	}
	}

	/// <summary>
	/// key_2
	/// </summary>
	/// <value>The key 2.</value>
	public string key_2
	{
		get{	return	this.jsonObject.GetString( "key_2" );	}
	}

	/// <summary>
	/// key_3
	/// </summary>
	/// <value>The key 3.</value>
	public string key_3
	{
		get{	return	this.jsonObject.GetString( "key_3" );	}
	}

	/// <summary>
	/// key_4
	/// </summary>
	/// <value>The key 4.</value>
	public string key_4
	{
		get{	return	this.jsonObject.GetString( "key_4" );	}
	}

	/// <summary>
	/// ずらす量／pt、右がプラス、左がマイナス
	/// </summary>
	/// <value>The add x.</value>
	public float addX
	{
		get
		{
			// An empty key gives zero; a non-empty key that is not a number makes float.Parse
			// throw.
			return isKey2 ? float.Parse( key_2 ) : 0f;
		}
	}

	/// <summary>
	/// 縦にずらす量／pt
	/// </summary>
	/// <value>The add y.</value>
	public float addY
	{
		get
		{
			return isKey3 ? float.Parse( key_3 ) : 0f;
		}
	}

	/// <summary>
	/// SE
	/// </summary>
	/// <value>The se index.</value>
	public int seIndex
	{
		get
		{
			// key_1 is read as a sound index here and as an atlas suffix in effectKey, so it must
			// be an integer for seIndex to work.
			return isKey1 ? int.Parse( key_1 ) : 0;
		}
	}

	/// <summary>
	/// key_1 exist
	/// </summary>
	/// <value><c>true</c> if this instance is key1; otherwise, <c>false</c>.</value>
	public bool isKey1
	{
		get{ return !string.IsNullOrEmpty( key_1 ); }
	}
	/// <summary>
	/// key_2 exist
	/// </summary>
	/// <value><c>true</c> if this instance is key2; otherwise, <c>false</c>.</value>
	public bool isKey2
	{
		get{ return !string.IsNullOrEmpty( key_2 ); }
	}
	/// <summary>
	/// key_3 exist
	/// </summary>
	/// <value><c>true</c> if this instance is key3; otherwise, <c>false</c>.</value>
	public bool isKey3
	{
		get{ return !string.IsNullOrEmpty( key_3 ); }
	}
	/// <summary>
	/// key_4 exist
	/// </summary>
	/// <value><c>true</c> if this instance is key4; otherwise, <c>false</c>.</value>
	public bool isKey4
	{
		get{ return !string.IsNullOrEmpty( key_4 ); }
	}

	/// <summary>
	/// EffectAtlas key
	/// </summary>
	/// <value>The effect key.</value>
	string	effectKey
	{
		// With an empty key_1 the key becomes just the prefix.
		get{ return	"effect_" + key_1; }
	}

	/// <summary>
	/// EffectAtlas
	/// </summary>
	/// <value>The UI atlas.</value>
	public UIAtlas uiAtlas
	{
		// Unlike AnimEvent.uiAtlas, this does not catch failures from CreateAtlas.
		get{	return GameCore.instance.CreateAtlas( effectKey, false ).GetComponent<UIAtlas>();	}
	}

	#endregion parameter
	// ---------------------------------------------------
}
