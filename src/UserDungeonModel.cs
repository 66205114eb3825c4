/*
 * Keeps the player's dungeon progress records in a static list. Set replaces the whole list from a
 * JSON array, while Replace merges a partial update by id as a coroutine. CheckClear answers clear
 * state by master dungeon id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserDungeonModel : CommonModel
{
	public UserDungeonModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserDungeonModel> list = new List<UserDungeonModel>();

	public static UserDungeonModel Find(System.Predicate<UserDungeonModel> match)
	{
		return list.Find(match);
	}

	public static List<UserDungeonModel> FindAll(System.Predicate<UserDungeonModel> match)
	{
		return list.FindAll(match);
	}

	public static System.Collections.IEnumerator Replace(object jsonString)
	{
		if (jsonString == null)
		{
			yield break;
		}	
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			yield break;
		}	
		List<object> jsonList = jsonObject.GetList();
		for (int i = 0; i < jsonList.Count; i++)
		{
			if (jsonList[i] == null)
			{
				continue;
			}	
			UserDungeonModel data = new UserDungeonModel(jsonList[i]);
			UserDungeonModel now = UserDungeonModel.list.Find((x) => x.id == data.id);
			// A status of 0 deletes the record with this id. If none exists, List.Remove finds
			// nothing and the list is unchanged.
			if (data.jsonObject.GetInt("status") == 0)
			{
				UserDungeonModel.list.Remove(now);
			}
			else
			{
				if (now == null)
				{
					UserDungeonModel.list.Add(data);
				}
				else
				{
					// A known id is overwritten in place, so the record keeps its position in the
					// list.
					int index = UserDungeonModel.list.FindIndex((x) => x.id == data.id);
					UserDungeonModel.list[index] = data;
				}
				// Yields once per added or updated entry, spreading a long update over several
				// iterations. Removals and null entries do not yield.
				yield return null;
			}		
		}	
	}

	public static bool CheckClear(int id)
	{
		// Uses the first record for that master dungeon; having none means not cleared.
		UserDungeonModel dungeon = Find((x) => x.masterDungeonId == id);
		return dungeon != null ? dungeon.isClear : false;
	}

	public static void Set(object jsonString)
	{
		list = new List<UserDungeonModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserDungeonModel(jsonFriend[i]));
		}
	}

	/**
	 * GETTER
	 */

	// ダンジョンID
	public int masterDungeonId
	{
		get
		{
			return jsonObject.GetInt("master_dungeon_id");
		}
	}

	// クリア
	public bool isClear
	{
		get
		{
			return jsonObject.GetInt("clear") > 0;
		}
	}	

	// クリア
	public bool isClearS
	{
		get
		{
			return jsonObject.GetInt("s_clear") > 0;
		}
	}	
}
