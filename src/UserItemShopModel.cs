/*
 * Stores the player's item shop records in a static list. Set fills the list from a JSON array,
 * and the Replace coroutine patches it by id. The class reads no fields of its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserItemShopModel : CommonModel
{
	public UserItemShopModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserItemShopModel> list = new List<UserItemShopModel>();

	public static UserItemShopModel Find(System.Predicate<UserItemShopModel> match)
	{
		return list.Find(match);
	}

	public static List<UserItemShopModel> FindAll(System.Predicate<UserItemShopModel> match)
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
			UserItemShopModel data = new UserItemShopModel(jsonList[i]);
			UserItemShopModel now = UserItemShopModel.list.Find((x) => x.id == data.id);
			// Status 0 removes the record with that id; if no such record exists, the list is
			// unchanged.
			if (data.jsonObject.GetInt("status") == 0)
			{
				UserItemShopModel.list.Remove(now);
			}
			else
			{
				if (now == null)
				{
					UserItemShopModel.list.Add(data);
				}
				else
				{
					// Known ids are replaced at their current index, so the list order stays
					// stable.
					int index = UserItemShopModel.list.FindIndex((x) => x.id == data.id);
					UserItemShopModel.list[index] = data;
				}
				// One yield per added or updated record; removals and null entries continue
				// without yielding.
				yield return null;
			}		
		}	
	}

	public static void Set(object jsonString)
	{
		// The list is cleared before parsing, so the result holds only the new array's records.
		list = new List<UserItemShopModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserItemShopModel(jsonFriend[i]));
		}
	}
}
