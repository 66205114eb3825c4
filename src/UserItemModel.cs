/*
 * Keeps the player's item stacks in a static list and provides the filtered views for held,
 * sellable and equippable items. Set rebuilds the list, Reset empties it, and Replace merges
 * updates by id as a coroutine. Item details come from MasterItemModel, looked up by masterItemId
 * on every access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserItemModel : CommonModel
{
	public UserItemModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserItemModel> list = new List<UserItemModel>();

	public static UserItemModel Find(System.Predicate<UserItemModel> match)
	{
		return list.Find(match);
	}

	public static List<UserItemModel> FindAll(System.Predicate<UserItemModel> match)
	{
		return list.FindAll(match);
	}

	/**
	 * 手持ち
	 */
	public static List<UserItemModel> GetHaves()
	{
		// Keeps only stacks with a positive count, sorted ascending by masterItemId.
		List<UserItemModel> resultList = list.FindAll((x) => x.count > 0);
		resultList.Sort((x,y)=>(x.masterItemId-y.masterItemId));		
		return resultList;
	}		

	/**
	 * 売却
	 */
	public static List<UserItemModel> GetSells()
	{
		// Sellable means held and not attached to an existing unit: either there is no unit id, or
		// the unit id is set but userUnit returns null.
		List<UserItemModel> resultList = GetHaves().FindAll((x) => x.userUnitId == 0 || (x.userUnitId > 0 && x.userUnit == null));
		return resultList;
	}		

	/**
	 * 装備用
	 */
	public static List<UserItemModel> GetUseUnit()
	{
		// Unlike GetHaves, the result is left in list order.
		List<UserItemModel> resultList = list.FindAll((x) => x.count > 0 && x.masterItem.isUnitUse);
		return resultList;
	}	

	/**
	 * 所持数取得
	 */
	public static int GetItemsCount(int masterItemId)
	{
		// Sums every stack for the master item; for example, stacks of 3 and 5 give 8. Returns 0
		// when none exist.
		List<UserItemModel> itemList = FindAll((x) => x.masterItemId == masterItemId);
		int result = 0;
		foreach (UserItemModel i in itemList)
		{
			result = result + i.count;
		}
		return result;
	}

	/**
	 * 指定した種類のアイテム
	 */
	public static List<UserItemModel> GetByType(params int[] types)
	{
		List<UserItemModel> resultList = new List<UserItemModel>();
		foreach (int type in types)
		{
			// Results are joined in argument order, so passing a type twice lists its items twice.
			resultList.AddRange(FindAll(x => x.masterItem.type == type));
		}
		return resultList;
	}

	public static void Reset()
	{
		list = new List<UserItemModel>();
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
		Debug.Log("テスト");
			if (jsonList[i] == null)
			{
				continue;
			}
			UserItemModel data = new UserItemModel(jsonList[i]);
			UserItemModel now = UserItemModel.list.Find((x) => x.id == data.id);
			// Status 0 removes the record, an unknown id is appended, and a known id is replaced
			// in place.
			if (data.jsonObject.GetInt("status") == 0)
			{	
				Debug.Log("Remove-ID:"+data.id);
				UserItemModel.list.Remove(now);
			}
			else
			{
				if (now == null)
				{		
					Debug.Log("Add-ID:"+data.id);
					UserItemModel.list.Add(data);
				}
				else
				{
					Debug.Log("Update-ID:"+data.id);
					int index = UserItemModel.list.FindIndex((x) => x.id == data.id);
					UserItemModel.list[index] = data;
				}
				// Yields only after adds and updates, not after removals.
				yield return null;
			}		
		}	
	}

	public static void Set(object jsonString)
	{
		list = new List<UserItemModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserItemModel(jsonFriend[i]));
		}
	}

	/**
	 * GETTER
	 */

	public bool isEquip
	{
		get
		{
			// Counts as equipped only when a unit id is set and that unit still resolves.
			if (userUnitId < 1)
			{
				return false;
			}
			return userUnit != null;
		}
	}	

	public int masterItemId
	{
		get
		{
			return jsonObject.GetInt("master_item_id");
		}
	}

	// 所持数
	public int count
	{
		get
		{
			return jsonObject.GetInt("count");
		}
	}

	// 名前
	public override string name
	{
		get
		{
			return masterItem.name;
		}
	}

	public MasterItemModel masterItem
	{
		get
		{
			// Looked up again on each access; name depends on this returning a record.
			return MasterItemModel.Find((x) => x.id == masterItemId);
		}
	}
}
