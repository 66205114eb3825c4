/*
 * Holds a key/value master table in a static list that Set replaces wholesale from a JSON list,
 * wrapping each element in its own instance. The static Find helpers search that list, and
 * GetValueToInt and GetValueToString return the value of the first row whose key matches. Set must
 * run before any lookup, or lookups see the empty list and return their defaults.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterDefineModel : CommonModel
{
	public MasterDefineModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	/// <summary>
	/// Shared by every lookup; Set swaps in a fresh list rather than clearing this one.
	/// </summary>
	private static List<MasterDefineModel> list = new List<MasterDefineModel>();

	public static MasterDefineModel Find( System.Predicate<MasterDefineModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterDefineModel> FindAll( System.Predicate<MasterDefineModel> match )
	{
		return list.FindAll( match );
	}

	/// <summary>
	/// キーから整数値を取得
	/// </summary>
	public static int GetValueToInt( string key )
	{
		var masterDefineModel = MasterDefineModel.Find( x => x.key == key );

		// A missing key yields -1, while a matching row whose value is not an integer string makes
		// int.Parse throw instead.
		if( masterDefineModel == null ) return -1;

		return int.Parse( masterDefineModel.value );
	}

	/// <summary>
	/// キーから文字列を取得
	/// </summary>
	public static string GetValueToString( string key )
	{
		var masterDefineModel = MasterDefineModel.Find( x => x.key == key );

		if( masterDefineModel == null ) return string.Empty;

		return masterDefineModel.value;
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterDefineModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterDefineModel( data[i] ) );
		}
	}
	//------------------------------ MasterDefineModel / property ------------------------------//


	/// <summary>
	/// キー
	/// </summary>
	public string key
	{
		get
		{
			return jsonObject.GetString( "key" );
		}
	}

	/// <summary>
	/// バリュー
	/// </summary>
	public string value
	{
		get
		{
			return jsonObject.GetString( "value" );
		}
	}
}
