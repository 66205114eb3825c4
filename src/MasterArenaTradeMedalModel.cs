using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One medal exchange entry; the good it offers is an item or a unit depending on goodType.
/// </summary>
public class MasterArenaTradeMedalModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public MasterArenaTradeMedalModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterArenaTradeMedalModel>	list		=	new List<MasterArenaTradeMedalModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterArenaTradeMedalModel Find( System.Predicate<MasterArenaTradeMedalModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterArenaTradeMedalModel> FindAll( System.Predicate<MasterArenaTradeMedalModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// 開催中の項目
	/// </summary>
	/// <returns>The open.</returns>
	public static List<MasterArenaTradeMedalModel> Open()
	{
		// isOpen is currently always true, so this returns every entry and startDate and endDate
		// are not consulted.
		return	FindAll( x => x.isOpen );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves no entries.
		list		=	new List<MasterArenaTradeMedalModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterArenaTradeMedalModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// GOOD_TYPE
	/// </summary>
	/// <value>The good type.</value>
	int	goodType
	{
		get{ return this.jsonObject.GetInt( "good_type" ); }
	}

	/// <summary>
	/// GOOD_ID
	/// </summary>
	/// <value>The good I.</value>
	int	goodId
	{
		get{ return this.jsonObject.GetInt( "good_id" ); }
	}

	/// <summary>
	/// 交換するのに必要なメダル数
	/// </summary>
	/// <value>The sell value.</value>
	public int	sellValue
	{
		get{ return this.jsonObject.GetInt( "sell_value" ); }
	}

	/// <summary>
	/// 交換するのに必要なメダルの種類
	/// </summary>
	/// <value>The type of the sell.</value>
	public int	sellType
	{
		get{ return this.jsonObject.GetInt( "sell_type" ); }
	}

	/// <summary>
	/// 交換回数
	/// </summary>
	/// <value>The sell count.</value>
	public int	sellCount
	{
		get{ return this.jsonObject.GetInt( "sell_count" ); }
	}

	/// <summary>
	/// 開始日時
	/// </summary>
	/// <value>The start date.</value>
	public string startDate
	{
		get{	return	this.jsonObject.GetString( "start_date" );	}
	}

	/// <summary>
	/// 終了日時
	/// </summary>
	/// <value>The end date.</value>
	public string endDate
	{
		get{	return	this.jsonObject.GetString( "end_date" );	}
	}

	/// <summary>
	/// アイテム
	/// </summary>
	/// <value>The master item.</value>
	public MasterItemModel masterItem
	{
		// goodId is looked up as an item regardless of goodType; check isItem before relying on
		// this.
		get{	return	MasterItemModel.Find( x => x.id == goodId );	}
	}

	/// <summary>
	/// ユニット
	/// </summary>
	/// <value>The master unit.</value>
	public MasterUnitModel masterUnit
	{
		// Likewise only meaningful when isUnit is true; otherwise the id may match an unrelated
		// unit or none.
		get{	return	MasterUnitModel.Find( x => x.id == goodId );	}
	}

	/// <summary>
	/// 表示フラグ：とりあえずtrue
	/// </summary>
	/// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
	public bool isOpen
	{
		get{
			return true;
		}
	}

	/// <summary>
	/// アイテムかどうか
	/// </summary>
	/// <value><c>true</c> if is item; otherwise, <c>false</c>.</value>
	public bool isItem
	{
		get{
			// Good type 1 is an item and 5 a unit; other types are neither.
			return	goodType == 1;
		}
	}

	/// <summary>
	/// ユニットかどうか
	/// </summary>
	/// <value><c>true</c> if is unit; otherwise, <c>false</c>.</value>
	public bool isUnit
	{
		get{
			return	goodType == 5;
		}
	}

	#endregion parameter
	// ---------------------------------------------------
}
