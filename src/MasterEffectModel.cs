/*
 * Holds effect master rows that Set loads and exposes their fields plus display helpers.
 * GetDisplayDetail fills the detail template. modeSprite and targetSprite map the mode and target
 * codes to icon sprite names. addEffect pulls the linked status rows from MasterEffectStatusModel
 * by this effect's id. countAttackRate turns the hit count into a per-hit multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterEffectModel : CommonModel
{
	public MasterEffectModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterEffectModel> list = new List<MasterEffectModel>();

	public static MasterEffectModel Find( System.Predicate<MasterEffectModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterEffectModel> FindAll( System.Predicate<MasterEffectModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterEffectModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterEffectModel( data[i] ) );
		}
	}
	//------------------------------ MasterEffectModel / property ------------------------------//

	/// <summary>
	/// [name]が含まれる詳細を表示できる形式にフォーマットして返す
	/// </summary>
	public string GetDisplayDetail( string name )
	{
		// detail is used as a composite format string, so a "{0}" placeholder in it receives name.
		return string.Format( detail, name );
	}

	public string modeSprite
	{
		get
		{
			// Codes without a mapping, including 0, return an empty string.
			var str = string.Empty;
			if( mode==1 ) str = "skill_icon_special";
			if( mode==2 ) str = "skill_icon_magic";
			return str;
		}
	}

	public string targetSprite
	{
		get
		{
			var str = string.Empty;
			if( target==1 ) str = "skill_icon_simple_2";
			if( target==2 ) str = "skill_icon_simple_1";
			if( target==3 ) str = "skill_icon_plural_2";
			if( target==4 ) str = "skill_icon_plural_1";
			// Codes 6, 7 and 8 all share the random-target icon.
			if( target==5 ) str = "skill_icon_simple";
			if( target==6 ) str = "skill_icon_random";
			if( target==7 ) str = "skill_icon_random";
			if( target==8 ) str = "skill_icon_random";
			return str;
		}
	}

	public string detail
	{
		get
		{
			return jsonObject.GetString("detail");
		}
	}

	/// <summary>
	/// スキル命中率
	/// </summary>
	public int hit
	{
		get
		{
			return jsonObject.GetInt("hit");
		}
	}

	/// <summary>
	/// クリティカル率
	/// </summary>
	public int critical
	{
		get
		{
			return jsonObject.GetInt("critical");
		}
	}

	public int count
	{
		get
		{
			return jsonObject.GetInt("count");
		}
	}

	/// <summary>
	/// 攻撃回数
	/// </summary>
	public float countAttackRate
	{
		get
		{
			if( count==1 ) return 1f;
			// Total output is 110% at two hits plus 5% for each extra hit, split evenly across
			// hits: count 2 gives 110/2/100 = 0.55 per hit, and count 4 gives 120/4/100 = 0.30 per
			// hit.
			if( count>1 ) return ( 110f + ( 5f*(count-2) ) )/count/100f;
			// A count of 0 or below yields 0.
			return 0f;
		}
	}

	/// <summary>
	/// 攻撃優先フラグ
	/// </summary>
	public int priority
	{
		get
		{
			return jsonObject.GetInt("priority");
		}
	}

	public int animationId
	{
		get
		{
			return jsonObject.GetInt("animation_id");
		}
	}

	/// <summary>
	/// スキルの種類
	/// </summary>
	public int type
	{
		get
		{
			return jsonObject.GetInt("type");
		}
	}

	/// <summary>
	/// 攻撃の種類
	/// </summary>
	public int mode
	{
		get
		{
			return jsonObject.GetInt("mode");
		}
	}

	/// <summary>
	/// 対象
	/// </summary>
	public int target
	{
		get
		{
			return jsonObject.GetInt("target");
		}
	}

	public List<MasterEffectStatusModel> addEffect
	{
		get
		{
			return MasterEffectStatusModel.GetEffects( id );
		}
	}
}
