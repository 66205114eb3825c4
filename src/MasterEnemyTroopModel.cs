/*
 * Holds enemy troop rows that Set loads. Each row's data field lists enemy ids joined by '_', and
 * enemies resolves those ids against MasterEnemyModel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterEnemyTroopModel : CommonModel
{
	public MasterEnemyTroopModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterEnemyTroopModel> list = new List<MasterEnemyTroopModel>();

	public static MasterEnemyTroopModel Find( System.Predicate<MasterEnemyTroopModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterEnemyTroopModel> FindAll( System.Predicate<MasterEnemyTroopModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterEnemyTroopModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterEnemyTroopModel( data[i] ) );
		}
	}
	//------------------------------ MasterEnemyTroopModel / property ------------------------------//

	// "1_1_2_3"のようなフォーマットで返ってくる
	// _で区切って4包囲いづれか
	private string data
	{
		get
		{
			return jsonObject.GetString("data");
		}
	}

	public List<MasterEnemyModel> enemies
	{
		get
		{
			var enemies = new List<MasterEnemyModel>();

			var strs = data.Split(new char[]{'_'});
			foreach(var str in strs)
			{
				// Adds one entry per id in order and keeps duplicates, so "1_1_2_3" gives four
				// enemies, the first two the same. An id with no enemy row adds null, so the list
				// length always equals the number of ids.
				enemies.Add( MasterEnemyModel.Find( x=>x.id.ToString()==str ) );
			}
			return enemies;
		}
	}
}
