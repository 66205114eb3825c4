/*
 * Holds enemy action routines. Each row's action string lists turn tables separated by '*', each
 * table lists action slots separated by '|', and each slot lists alternatives separated by '_'.
 * ExecuteActions picks one routine for a unit, filtered by HP, and GetRandActions returns one id
 * per slot from the table for the given turn. turnTables is split once and then cached per
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵の行動パターンを扱うModelクラス
/// </summary>
public class MasterEnemyRoutineModel : CommonModel
{
	public MasterEnemyRoutineModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	private static List<MasterEnemyRoutineModel> list = new List<MasterEnemyRoutineModel>();
	
	public static MasterEnemyRoutineModel Find( System.Predicate<MasterEnemyRoutineModel> match )
	{
		return list.Find( match );
	}
	
	public static List<MasterEnemyRoutineModel> FindAll( System.Predicate<MasterEnemyRoutineModel> match )
	{
		return list.FindAll( match );
	}

	public static List<int> ExecuteActions( GameBattle.Unit unit, int turn )
	{
		// Keeps the rows for the unit's routine id whose hp threshold is not above the unit's
		// damageRate, then picks one of them at random.
		var masterEnemyRoutineList = FindAll( x=>x.masterEnemyId==unit.unitRoutine && !(x.hp>unit.damageRate) );
		var masterEnemyRoutine = masterEnemyRoutineList[Random.Range(0,masterEnemyRoutineList.Count)];

		return masterEnemyRoutine.GetRandActions(turn);
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterEnemyRoutineModel>();
		var json = new JsonObject( jsonString );
		
		if( json == null ) return;
		
		var data = json.GetList();
		
		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterEnemyRoutineModel( data[i] ) );
		}
	}

	public int masterEnemyId
	{
		get
		{
			return jsonObject.GetInt("master_enemy_id");
		}
	}
	public string action
	{
		get
		{
			return jsonObject.GetString("action");
		}
	}
	public int type
	{
		get
		{
			return jsonObject.GetInt("type");
		}
	}
	public override int hp
	{
		get
		{
			return jsonObject.GetInt("hp");
		}
	}

	/// <summary>
	/// 行動パターンに使われているスキル一覧
	/// </summary>
	public List<MasterSkillModel> skills
	{
		get
		{
			var strs = action.Split(new char[]{'*','|','_'});
			var ret = new List<MasterSkillModel>();
			foreach( var str in strs )
			{
				var model = MasterSkillModel.Find( x=>x.id.ToString()==str );
				if( model!=null && !ret.Contains( model ) ) ret.Add(model); // 重複登録防止
			}
			return ret;
		}
	}

	/// <summary>
	/// ターンテーブルの分割してつくったリスト
	/// </summary>
	private List<string> _turnTables;
	public List<string> turnTables
	{
		get
		{
			if( _turnTables==null )
			{
				var str = action;
				_turnTables = new List<string>();
				var strs = str.Split(new char[]{'*'});
				foreach( var strr in strs )
				{
					_turnTables.Add(strr);
				}
			}
			return _turnTables;
		}
	}

	/// <summary>
	/// ターンテーブルから現在のターンで使用するテーブルを返す
	/// </summary>
	public string GetActionTable( int turn )
	{
		// Turn tables cycle: with 3 tables, indexes 0 to 2 repeat, so index 4 selects table 1.
		var num = turn % turnTables.Count;
		return turnTables[num];
	}

	/// <summary>
	/// 行動一覧を取得
	/// </summary>
	public List<int> GetRandActions( int turn )
	{
		// Turn 1 therefore maps to table 0.
		turn -- ;//ターン数を元に取得する行動テーブルを取得する添え字番号を取得するため-1;
		var ret = new List<int>();
		// For type 1, the first table is always used.
		if( type==1 ) turn = 0;//ターンに依存しない
		var actionTable = GetActionTable(turn);
		var strs = actionTable.Split(new char[]{'|'});
		foreach( var str in strs )
		{
			// Example: the table "10|20_30" yields 10 plus either 20 or 30 at random; Random.Range
			// with int bounds excludes the upper bound, so every alternative can be picked.
			var strr = str.Split(new char[]{'_'});
			var n = 0;
			if( strr.Length > 1 )
			{
				n = Random.Range(0,strr.Length);
			}
			var data = strr[n];
			var num = int.Parse(data);
			ret.Add(num);
		}
		return ret;
	}
}
