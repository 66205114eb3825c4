using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ingredient row of a crafting recipe: count of masterItemId needed for the recipe
/// masterComposeItemId.
/// </summary>
public class MasterComposeItemConditionModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public MasterComposeItemConditionModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterComposeItemConditionModel>	list		=	new List<MasterComposeItemConditionModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterComposeItemConditionModel Find( System.Predicate<MasterComposeItemConditionModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterComposeItemConditionModel> FindAll( System.Predicate<MasterComposeItemConditionModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves no ingredients and every recipe then
		// passes CheckCompose.
		list		=	new List<MasterComposeItemConditionModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterComposeItemConditionModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// 合成先アイテムID
	/// </summary>
	/// <value>The master compose item ID.</value>
	public int	masterComposeItemId
	{
		get{ return	this.jsonObject.GetInt( "master_compose_item_id" ); }
	}

	/// <summary>
	/// アイテムID
	/// </summary>
	/// <value>The master item ID.</value>
	public int	masterItemId
	{
		get{ return	this.jsonObject.GetInt( "master_item_id" ); }
	}

	/// <summary>
	/// アイテムの数
	/// </summary>
	/// <value>The count.</value>
	public int	count
	{
		get{ return	this.jsonObject.GetInt( "count" ); }
	}

	/// <summary>
	/// MasterItemModel
	/// </summary>
	/// <value>The master item.</value>
	public MasterItemModel masterItem
	{
		get{	return	MasterItemModel.Find( x => x.id == masterItemId );	}
	}

	#endregion parameter
	// ---------------------------------------------------
}
