/*
 * Holds status rows attached to effects, which Set loads and GetEffects groups by master effect
 * id. displayName and iconName derive text and sprite names from effect, type and value. For type
 * 1, the sign of value chooses between the buff and debuff forms. isIcon is true only for the
 * effect codes that iconName lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterEffectStatusModel : CommonModel
{
	public MasterEffectStatusModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterEffectStatusModel> list = new List<MasterEffectStatusModel>();

	public static MasterEffectStatusModel Find( System.Predicate<MasterEffectStatusModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterEffectStatusModel> FindAll( System.Predicate<MasterEffectStatusModel> match )
	{
		return list.FindAll( match );
	}

	public static List<MasterEffectStatusModel> GetEffects( int masterEffectId )
	{
		return FindAll( x=>x.masterEffectId==masterEffectId );
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterEffectStatusModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterEffectStatusModel( data[i] ) );
		}
	}
	//------------------------------ MasterEffectStatusModel / property ------------------------------//

	public int masterEffectId
	{
		get
		{
			return jsonObject.GetInt("master_effect_id");
		}
	}

	public int type
	{
		get
		{
			return jsonObject.GetInt("type");
		}
	}

	public int turn
	{
		get
		{
			return jsonObject.GetInt("turn");
		}
	}

	public int effect
	{
		get
		{
			return jsonObject.GetInt("effect");
		}
	}

	public int value
	{
		get
		{
			return jsonObject.GetInt("value");
		}
	}

	public int hit
	{
		get
		{
			return jsonObject.GetInt("hit");
		}
	}

	/// <summary>
	/// スキルエフェクト名
	/// </summary>
	public string displayName
	{
		get
		{
			return GameWord.GetEffectStatusName( effect, tailStr );
		}
	}

	public string tailStr
	{
		get
		{
			// Only type 1 rows get a suffix, and a value of 0 counts as a debuff because the check
			// is value > 0.
			if( type==1 ) return value>0 ? "強化" : "弱化";
			return string.Empty;
		}
	}

	public string iconName
	{
		get
		{
			// Example: effect 7 with type 1 and value -5 gives "eff_st_7_2", while effect 7 with
			// any other type gives "eff_st_7".
			var str = "eff_st_" + effect + string.Empty;
			if( type==1 ) str += "_" + ( value>0 ? "1" : "2" );
			// Only the effect codes listed below have an icon; any other code returns an empty
			// name, which isIcon reports as false.
			if( effect==7 ) return str;
			if( effect==8 ) return str;
			if( effect==10 ) return str;
			if( effect==11 ) return str;
			if( effect==12 ) return str;
			if( effect==15 ) return str;
			if( effect==17 ) return str;
			if( effect==19 ) return str;
			if( effect==20 ) return str;
			if( effect==24 ) return str;
			if( effect==136 ) return str;
			if( effect==137 ) return str;
			if( effect==138 ) return str;
			if( effect==139 ) return str;
			if( effect==140 ) return str;
			if( effect==146 ) return str;
			if( effect==147 ) return str;
			if( effect==148 ) return str;
			if( effect==149 ) return str;
			if( effect==150 ) return str;
			if( effect==154 ) return str;
			return string.Empty;
		}
	}

	public bool isIcon
	{
		get
		{
			return iconName!=string.Empty;
		}
	}
}
