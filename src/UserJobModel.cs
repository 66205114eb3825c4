/*
 * Holds the player's job levels and experience in a static list. It derives the level cap and the
 * experience needed for the next level from the master job and level tables. Set rebuilds the list
 * and Replace merges entries by id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserJobModel : CommonModel
{
	public UserJobModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserJobModel> list = new List<UserJobModel>();

	public static UserJobModel Find(System.Predicate<UserJobModel> match)
	{
		return list.Find(match);
	}

	public static List<UserJobModel> FindAll(System.Predicate<UserJobModel> match)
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
			yield break;;
		}	
		List<object> jsonList = jsonObject.GetList();
		for (int i = 0; i < jsonList.Count; i++)
		{
			// There is no status check or null skip here. Every entry either is added or
			// overwrites the record with the same id, and records are never removed.
			UserJobModel data = new UserJobModel(jsonList[i]);
			UserJobModel now = UserJobModel.list.Find((x) => x.id == data.id);
			if (now == null)
			{
				UserJobModel.list.Add(data);
			}
			else
			{
				int index = UserJobModel.list.FindIndex((x) => x.id == data.id);
				UserJobModel.list[index] = data;
			}
			// Yields after each entry.
			yield return null;
		}	
	}

	public static void Set(object jsonString)
	{
		list = new List<UserJobModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserJobModel(jsonFriend[i]));
		}
	}

	/**
	 * GETTER
	 */

	// レベル
	public int level
	{
		get
		{
			return jsonObject.GetInt("level");
		}
	}

	// 経験値
	public int exp
	{
		get
		{
			return jsonObject.GetInt("exp");
		}
	}
	
	public bool isMaxLv
	{
		get
		{
			// A level at or above the master job's maxLevel counts as capped.
			return masterJob.maxLevel <= level;
		}
	}

	public int maxLv
	{
		get
		{
			return this.masterJob.maxLevel;
		}
	}

	// 必要経験値
	public int nextExp
	{
		get
		{
			int nextLv = level + 1;
			// Finds the level-table row for the next level with this job's rarity and subtracts
			// the current exp from its needExp. For example, level 4 with exp 120 and a row
			// needExp of 200 gives 80. If no row exists, the result is 0.
			MasterLevelJobModel nextMasterLevelJob = MasterLevelJobModel.Find((x) => x.level == nextLv && x.rare == masterJob.rare);
			return nextMasterLevelJob == null ? 0 : nextMasterLevelJob.needExp - exp; 
		}
	}
}
