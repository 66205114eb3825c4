/*
 * Holds one reward as a type code, an id and an amount, and turns it into icon names and display
 * text. Type 1 is an item looked up by id, 2 is gold, 3 and 4 share the coin icon and label, and 5
 * is a unit looked up by id. Unknown types give empty strings. Rewards come either from a parsed
 * string or from GetReward, which caches one shared instance per value triple.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameRewardModel
{
	private int type;
	private int id;
	private int value;

	public GameRewardModel( int type , int id , int value )
	{
		this.type  = type;
		this.id    = id;
		this.value = value;
	}

	public GameRewardModel( string data )
	{
		int type_  = 0;
		int id_    = 0;
		int value_ = 0;
		// An empty string leaves all three values at 0.
		if ( data != string.Empty )
		{
			// The format is flag=entries, with entries split by '_' and each entry split by ':' or
			// '#'. For example, "0=1:100:3" gives type 1, id 100, value 3.
			string[] strs    = data.Split( new char[]{'='} );
			string[] elements = strs[1].Split( new char[]{'_'} );
			List<string[]> reList = new List<string[]>();
			foreach ( string element in elements )
			{
				string[] numStrs = element.Replace("#",":").Split( new char[]{':'} );
				reList.Add( numStrs );
			}
			// Flags "0" and "1" parse the same way and read only the first entry; any other flag
			// leaves zeros.
			if ( strs[0] == "0" )
			{
				type_    = int.Parse( reList[0][0] );
				id_      = int.Parse( reList[0][1] );
				value_   = int.Parse( reList[0][2] );
			}
			else if ( strs[0] == "1" )
			{
				type_    = int.Parse( reList[0][0] );
				id_      = int.Parse( reList[0][1] );
				value_   = int.Parse( reList[0][2] );
			}
		}
		
		type  = type_;
		id    =   id_;
		value = value_;
	}

	static Dictionary<string , GameRewardModel > list    = new Dictionary<string , GameRewardModel >();
	public static GameRewardModel GetReward( int type , int id , int value )
	{
		// Key example: type 1, id 100, value 3 gives "1_100_3", so equal triples share one
		// instance.
		string key = type + "_" + id + "_" + value;
		if ( !list.ContainsKey( key ) ) {
			list.Add( key , new GameRewardModel( type , id , value ) );
		}
		return list[key];
	}

	public string spriteName {
		get {
			if ( type == 1 ) {
				return item.spriteName;
			}
			else if( type == 2 ) {
				return "icon_drop_gold";
			}
			else if( type == 3	) {
				return "icon_footer_coin";
			}
			else if( type == 4	) {
				return "icon_footer_coin";
			}
			else if( type == 5 ) {
				return "icon_drop_unit";
			} else {
				return string.Empty;
			}
		}
	}

	public string displayName {
		get {
			if ( type == 1 ) {
				return item.name + "×" + value;
			}
			else if( type == 2 ) {
				return value + "G";
			}
			else if( type == 3	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 4	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 5 ) {
				return unit.name;
			} else {
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Same as displayName, except that an item's count goes on a new line.
	/// </summary>
	public string displayNameType2 {
		get {
			if ( type == 1 ) {
				return item.name + "\n×" + value;
			}
			else if( type == 2 ) {
				return value + "G";
			}
			else if( type == 3	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 4	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 5 ) {
				return unit.name;
			} else {
				return string.Empty;
			}
		}
	}
	/// <summary>
	/// Like displayName, but items show the name with no count.
	/// </summary>
	public string displayNormalName {
		get {
			if ( type == 1 ) {
				return item.name + string.Empty;
			}
			else if( type == 2 ) {
				return value + "G";
			}
			else if( type == 3	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 4	) {
				return "魔金貨" + value + "枚";
			}
			else if( type == 5 ) {
				return unit.name;
			} else {
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// Only items show a count; every other type gives an empty string.
	/// </summary>
	public string displayCount {
		get {
			if ( type == 1 ) {
				return "×" + value;
			}
			else if( type == 2 ) {
				return string.Empty;
			}
			else if( type == 3	) {
				return string.Empty;
			}
			else if( type == 4	) {
				return string.Empty;
			}
			else if( type == 5 ) {
				return string.Empty;
			} else {
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// The same id feeds both item and unit, and type decides which lookup means anything.
	/// </summary>
	public MasterItemModel item {
		get{
			return MasterItemModel.Find( delegate( MasterItemModel x ) {
				return x.id == id;
			} );
		}
	}

	public MasterUnitModel unit {
		get{
			return MasterUnitModel.Find( delegate( MasterUnitModel x ) {
				return x.id == id;
			} );
		}
	}
}
