/*
 * Holds per-dungeon option rows that Set loads and that are looked up by master dungeon id, with S
 * and A turn thresholds and three reward strings. Every read turns the reward strings into new
 * GameRewardModel objects. The treasure string expands into several rewards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterDungeonOptionModel : CommonModel
{
	public MasterDungeonOptionModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterDungeonOptionModel> list = new List<MasterDungeonOptionModel>();

	public static MasterDungeonOptionModel Find( System.Predicate<MasterDungeonOptionModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterDungeonOptionModel> FindAll( System.Predicate<MasterDungeonOptionModel> match )
	{
		return list.FindAll( match );
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterDungeonOptionModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterDungeonOptionModel( data[i] ) );
		}
	}
	//------------------------------ MasterDungeonOptionModel / property ------------------------------//

	public int masterDungeonId
	{
		get
		{
			return jsonObject.GetInt("master_dungeon_id");
		}
	}
	public int turnS
	{
		get
		{
			return jsonObject.GetInt("s_turn");
		}
	}
	public int turnA
	{
		get
		{
			return jsonObject.GetInt("a_turn");
		}
	}
	public string sClearReward
	{
		get
		{
			return jsonObject.GetString("s_clear_reward");
		}
	}
	public string firstClearReward
	{
		get
		{
			return jsonObject.GetString("first_clear_reward");
		}
	}
	public string treasureReward
	{
		get
		{
			return jsonObject.GetString("treasure_reward");
		}
	}

	//-------------------------------------------------------------------------------------------//

	public GameRewardModel sClearGameReward
	{
		get
		{
			return new GameRewardModel(sClearReward);
		}
	}
	public GameRewardModel firstClearGameReward
	{
		get
		{
			return new GameRewardModel(firstClearReward);
		}
	}
	//宝箱
	//①詳しい報酬の履歴 type_xxx_yyy_count
	//②指定している宝箱は、マスターで全部指定されており（毎回ﾌﾟﾚｲﾔｰが選択するわけじゃないので）、その中から1つ、プレイヤーは報酬で受け取る事になっていて、無限に選択から報酬でる事はダメ
	public List<GameRewardModel> treasureGameRewards
	{
		get
		{
			var ret = new List<GameRewardModel>();
			// Splitting on both '_' and '=' makes the first piece a shared prefix and each later
			// piece one reward: "a=1_2_3" becomes the pieces a, 1, 2 and 3 and yields the rewards
			// "a=1", "a=2" and "a=3".
			var strList = treasureReward.Split(new char[]{'_','='});
			var rewadStr = string.Empty;
			foreach( var str in strList )
			{
				// An empty treasure string splits into one empty piece, so the prefix stays empty
				// and the list comes back empty.
				if( rewadStr==string.Empty )
				{
					// The prefix is set only once; every later piece, including any further
					// '='-separated part, is paired with it.
					rewadStr = str + string.Empty;
				}
				else
				{
					ret.Add( new GameRewardModel(rewadStr+"="+str) );
				}
			}
			return ret;
		}
	}

}
