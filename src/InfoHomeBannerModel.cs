using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One home-screen banner; visibility is decided by platform and date window in isOpen.
/// </summary>
public class InfoHomeBannerModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public InfoHomeBannerModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<InfoHomeBannerModel>	list		=	new List<InfoHomeBannerModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static InfoHomeBannerModel Find( System.Predicate<InfoHomeBannerModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<InfoHomeBannerModel> FindAll( System.Predicate<InfoHomeBannerModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// 開催中のイベント
	/// </summary>
	/// <returns>The all.</returns>
	public static List<InfoHomeBannerModel> Opens()
	{
		// Evaluated against the current time on every call, so results change as banners open and
		// close.
		return FindAll( x => x.isOpen );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves no banners.
		list		=	new List<InfoHomeBannerModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new InfoHomeBannerModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// UIAtlas
	/// </summary>
	/// <value>The UI atlas.</value>
	public UIAtlas atlas
	{
		// Every banner shares the home_banner atlas; it is requested from GameCore on each read.
		get{	return GameCore.instance.CreateAtlas( "home_banner", true ).GetComponent<UIAtlas>();	}
	}

	/// <summary>
	/// image
	/// </summary>
	/// <value>The sprite name.</value>
	public string spriteName
	{
		get{	return	this.jsonObject.GetString( "banner_name" );	}
	}

	/// <summary>
	/// priority
	/// </summary>
	/// <value>The priority.</value>
	public int priority
	{
		get{	return	this.jsonObject.GetInt( "priority" );	}
	}

	/// <summary>
	/// type
	/// </summary>
	/// <value>The type.</value>
	public int type
	{
		get{	return	this.jsonObject.GetInt( "type" );	}
	}

	/// <summary>
	/// start_date
	/// </summary>
	/// <value>The start date.</value>
	public string startDate
	{
		get{	return	this.jsonObject.GetString( "start_date" );	}
	}

	/// <summary>
	/// end_date
	/// </summary>
	/// <value>The end date.</value>
	public string endDate
	{
		get{	return	this.jsonObject.GetString( "end_date" );	}
	}

	/// <summary>
	/// method
	/// </summary>
	/// <value>The method.</value>
	public string method
	{
		get{	return	this.jsonObject.GetString( "method" );	}
	}

	/// <summary>
	/// param
	/// </summary>
	/// <value>The param.</value>
	public string param
	{
		get{	return	this.jsonObject.GetString( "param" );	}
	}

	/// <summary>
	/// イベント開催してるかどうか
	/// </summary>
	/// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
	public bool isOpen
	{
		get{
			// Type 0 shows on every platform, 1 only in Android mode, 2 only in iOS mode; any
			// other type is never shown.
			var flgPlatformCheck	=	type == 0 || ( GameDefine.mode == "Android" && type == 1 ) || ( GameDefine.mode == "iOS" && type == 2 );
			// Both ends are inclusive: a banner is open at exactly its start and end seconds.
			var flgDateCheck		=	XDate.GetUnixTime( startDate ) <= XDate.NowUnixTime && XDate.GetUnixTime( endDate ) >= XDate.NowUnixTime;
			return	flgPlatformCheck && flgDateCheck;
		}
	}

	#endregion parameter
	// ---------------------------------------------------
}
