using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A crafting recipe producing masterItemId at a town for needMoney gold; ingredients come from
/// condition rows.
/// </summary>
public class MasterComposeItemModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public MasterComposeItemModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterComposeItemModel>	list		=	new List<MasterComposeItemModel>();

	/// <summary>
	/// 合成場所ID
	/// </summary>
	/// <value>The master town ID.</value>
	public int	masterTownId
	{
		get{ return	this.jsonObject.GetInt( "master_town_id" ); }
	}

	/// <summary>
	/// 合成先アイテムのmid
	/// </summary>
	/// <value>The master item ID.</value>
	public int	masterItemId
	{
		get{ return	this.jsonObject.GetInt( "master_item_id" ); }
	}

	/// <summary>
	/// 合成に必要なゴールド
	/// </summary>
	/// <value>The need money.</value>
	public int	needMoney
	{
		get{ return	this.jsonObject.GetInt( "need_money" ); }
	}

	/// <summary>
	/// MasterTownModel
	/// </summary>
	/// <value>The master town.</value>
	public MasterTownModel masterTown
	{
		get{	return	MasterTownModel.Find( x => x.id == masterTownId );	}
	}

	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterComposeItemModel Find( System.Predicate<MasterComposeItemModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterComposeItemModel> FindAll( System.Predicate<MasterComposeItemModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves no recipes.
		list		=	new List<MasterComposeItemModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterComposeItemModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter
	/// <summary>
	/// MasterComposeItemConditionModelのリスト
	/// </summary>
	/// <value>The master compose item condition list.</value>
	public List<MasterComposeItemConditionModel>	masterComposeItemConditionList
	{
		get{
			// Filtered on every call; a recipe with no condition rows yields an empty list.
			return	MasterComposeItemConditionModel.FindAll( x => x.masterComposeItemId == this.id );
		}
	}

	/// <summary>
	/// 合成可能かどうか
	/// </summary>
	/// <returns><c>true</c> if composable; otherwise, <c>false</c>.</returns>
	public bool	CheckCompose()
	{
		// Only ingredient counts are checked; needMoney is not compared with the player's gold
		// here.
		foreach( var model in masterComposeItemConditionList ) {
			// 制限を満たしていない場合
			if( UserItemModel.GetItemsCount(model.masterItemId) < model.count ) return	false;
		}
		// Also true when the recipe has no ingredients at all.
		return true;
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
