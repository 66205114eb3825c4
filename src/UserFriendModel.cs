/*
 * Stores the friend list, loaded from a JSON array, in a static list and answers friendship checks
 * by user id. Each entry reads its fields from its own JSON object and builds its unit model
 * lazily.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserFriendModel : CommonModel
{
	public UserFriendModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserFriendModel> list = new List<UserFriendModel>();

	public static UserFriendModel Find(System.Predicate<UserFriendModel> match)
	{
		return list.Find(match);
	}

	public static List<UserFriendModel> FindAll(System.Predicate<UserFriendModel> match)
	{
		return list.FindAll(match);
	}

	public static List<UserFriendModel> GetList()
	{
		return FindAll(x=>true);
	}

	public static bool CheckFriend(int userId)
	{
		// Matches on friendUserId, the "user_id" field, not the record id.
		UserFriendModel friend = Find((x) => x.friendUserId == userId);
		return friend != null;
	}

	public static void Set(object jsonString)
	{
		list = new List<UserFriendModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserFriendModel(jsonFriend[i]));
		}
	}

	/**
	 * GETTER
	 */

	UserUnitTempModel _userUnitTemp;
	public UserUnitTempModel userUnitTemp
	{
		get
		{
			// Built once per instance by serializing the "unit" sub-object back to JSON text for
			// the UserUnitTempModel constructor. Later reads return the cached model.
			if (_userUnitTemp == null)
			{
				_userUnitTemp = new UserUnitTempModel(MiniJSON.Json.Serialize(jsonObject.GetObject("unit")));
			}
			return _userUnitTemp;
		}
	}

	// ユーザーID
	public int friendUserId
	{
		get
		{
			return jsonObject.GetInt("user_id");
		}
	}

	// ユーザー名
	public override string name
	{
		get
		{
			// The stored name always gets the "団" suffix appended.
			return jsonObject.GetString("name") + "団";
		}
	}

	// ランク
	public int rank
	{
		get
		{
			return jsonObject.GetInt("rank");
		}
	}

	private System.DateTime date
	{
		get
		{
			// Parsed on each access; DateTime.Parse throws FormatException on text it cannot
			// parse.
			return System.DateTime.Parse(jsonObject.GetString("date"));
		}
	}
}
