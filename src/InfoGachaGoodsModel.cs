/*
 * Holds gacha goods records loaded from a JSON list and searched through static Find and FindAll.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoGachaGoodsModel : CommonModel
{
	
	public InfoGachaGoodsModel( object jsonString ){
		jsonObject   = new JsonObject( jsonString );
	}
	
	static List<InfoGachaGoodsModel> list    = new List<InfoGachaGoodsModel>();
	public static InfoGachaGoodsModel Find( System.Predicate<InfoGachaGoodsModel> match ) {
		return list.Find( match );
	}
	public static List<InfoGachaGoodsModel> FindAll( System.Predicate<InfoGachaGoodsModel> match ) {
		return list.FindAll( match );
	}
	
	/// <summary>
	/// Replaces the whole list on every call; each JSON list element becomes one record, in order.
	/// </summary>
	public static void Set( object jsonString ) {
		list = new List<InfoGachaGoodsModel>();
		
		JsonObject json = new JsonObject( jsonString );
		
		if ( json == null ) {
			return;
		}
		
		List<object> result = json.GetList();
		
		for ( int i = 0; i < result.Count; i++ ) {
			list.Add( new InfoGachaGoodsModel( result[i] ) );
		}
	}
	
	
}
