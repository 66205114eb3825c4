/*
 * Adapts enemy master rows to the shared unit model: Set loads the static list, and the overrides
 * take level, job level and skills from the enemy row. They fix the personal corrections and
 * addDef at 0, masterPersonality at null and the job colour at id 1. Both job members come from
 * masterUnit.masterJob, and subJobLv mirrors job_level. Behaviour comes from routine rows matched
 * to this enemy's id, and useSkills merges the skills those rows reference.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エネミーデータを扱うModelクラス
/// </summary>
public class MasterEnemyModel : CommonUnitModel
{
	public MasterEnemyModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterEnemyModel> list = new List<MasterEnemyModel>();

	public static MasterEnemyModel Find( System.Predicate<MasterEnemyModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterEnemyModel> FindAll( System.Predicate<MasterEnemyModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterEnemyModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterEnemyModel( data[i] ) );
		}
	}

	/// <summary>
	/// 追加スキル
	/// </summary>
	public override List<MasterSkillModel> addSkills
	{
		get
		{
			var addSkills = new List<MasterSkillModel>();
			// add_skills is a comma list of skill ids compared as text, so an entry that matches
			// no skill id exactly, such as one with surrounding spaces, is skipped.
			var strs = jsonObject.GetString("add_skills").Split(new char[]{','});
			foreach( var str in strs )
			{
				var m = MasterSkillModel.Find( x=>x.id.ToString()==str );
				if( m != null ) addSkills.Add( m );
			}
			return addSkills;
		}
	}

	/// <summary>
	/// 職業カラー
	/// </summary>
	public override MasterJobCharaModel masterJobChara
	{
		get
		{
			// 白色を返す
			return MasterJobCharaModel.Find( x=>x.id == 1 );
		}
	}

	/// <summary>
	/// 捨てマネー
	/// </summary>
	public int dropMoney
	{
		get
		{
			return jsonObject.GetInt("drop_money");
		}
	}

	/// <summary>
	/// レベル
	/// </summary>
	public override int lv
	{
		get
		{
			return jsonObject.GetInt("level");
		}
	}

	/// <summary>
	/// 現在Job
	/// </summary>
	public override MasterJobModel nowMasterJob
	{
		get
		{
			return masterUnit.masterJob;
		}
	}

	/// <summary>
	/// 現在基礎Job
	/// </summary>
	public override MasterJobModel baseMasterJob
	{
		get
		{
			return masterUnit.masterJob;
		}
	}

	/// <summary>
	/// メインジョブレベル
	/// </summary>
	public override int mainJobLv
	{
		get
		{
			return jsonObject.GetInt("job_level");
		}
	}

	/// <summary>
	/// サブジョブレベル
	/// </summary>
	public override int subJobLv
	{
		get
		{
			return mainJobLv;
		}
	}

	/// <summary>
	/// 個人補正　攻撃力
	/// </summary>
	public override int personalAtk
	{
		get
		{
			// 敵は個人補正なしだが固定にしておこう、ユニットごとにつけてもいいけど計算を間違える可能性が上がるからここでもいいんだけど
			return 0;
		}
	}

	/// <summary>
	/// 個人補正　防御力
	/// </summary>
	public override int personalDef
	{
		get
		{
			// 敵は個人補正なしだが固定にしておこう、ユニットごとにつけてもいいけど計算を間違える可能性が上がるからここでもいいんだけど
			return 0;
		}
	}

	/// <summary>
	/// 個人補正　機動力
	/// </summary>
	public override int personalSpd
	{
		get
		{
			// 敵は個人補正なしだが固定にしておこう、ユニットごとにつけてもいいけど計算を間違える可能性が上がるからここでもいいんだけど
			return 0;
		}
	}

	/// <summary>
	/// 個人補正　魔力
	/// </summary>
	public override int personalMat
	{
		get
		{
			// 敵は個人補正なしだが固定にしておこう、ユニットごとにつけてもいいけど計算を間違える可能性が上がるからここでもいいんだけど
			return 0;
		}
	}

	/// <summary>
	/// 個人補正　魔防
	/// </summary>
	public override int personalMdf
	{
		get
		{
			// 敵は個人補正なしだが固定にしておこう、ユニットごとにつけてもいいけど計算を間違える可能性が上がるからここでもいいんだけど
			return 0;
		}
	}

	/// <summary>
	/// 防御アップ
	/// </summary>
	public override int addDef
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// ボスは５、ノーマルは１０とDBで定められているが、手持ちの限界強化数を設定しておくと補正値をかけても強化できる最大数以上は再生成時に情報を反映されないからこうしておくのが妥当
	/// </summary>
	public virtual int extendLv
	{
		get
		{
			int limit = 20;
			// Caps at whichever is smaller, 20 or extendLvMax: extendLvMax 5 gives 5, and
			// extendLvMax 30 gives 20.
			if( limit  > extendLvMax ) limit = extendLvMax;
			return limit;
		}
	}

	/// <summary>
	/// パーソナリティ
	/// </summary>
	public override MasterPersonalityModel masterPersonality
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// 行動テーブル
	/// </summary>
	public List<MasterEnemyRoutineModel> masterEnemyRoutinies
	{
		get
		{
			// An enemy with no routine rows gets an empty list, and useSkills then returns an
			// empty list too.
			return MasterEnemyRoutineModel.FindAll( x=>x.masterEnemyId==id );
		}
	}

	public List<MasterSkillModel> useSkills
	{
		get
		{
			var ret = new List<MasterSkillModel>();
			foreach( var routine in masterEnemyRoutinies )
			{
				foreach( var skill in routine.skills )
				{
					// A skill used by several routines is added once, and first-seen order is
					// kept.
					if( !ret.Contains( skill ) ) ret.Add( skill ); // 重複登録防止
				}
			}
			return ret;
		}
	}
}
