/*
 * Holds the player's per-gacha draw records, loaded from a JSON array into a static list, and
 * reports how many draws were made today.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserGachaModel : CommonModel
{
	public UserGachaModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserGachaModel> list = new List<UserGachaModel>();

	public static UserGachaModel Find(System.Predicate<UserGachaModel> match)
	{
		return list.Find(match);
	}

	public static List<UserGachaModel> FindAll(System.Predicate<UserGachaModel> match)
	{
		return list.FindAll(match);
	}

	public static void Set(object jsonString)
	{
		list = new List<UserGachaModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonFriend = jsonObject.GetList();
		for (int i = 0; i < jsonFriend.Count; i++)
		{
			list.Add(new UserGachaModel(jsonFriend[i]));
		}
	}

	/**
	 * GETTER
	 */
	// 本日挑戦回数
	public int count
	{
		get
		{
			// The stored count applies only when the last draw fell on the current calendar day.
			// For example, a draw dated yesterday reads as 0 without any server update. drawDate
			// is parsed again for each comparison.
			if (drawDate.Month == XDate.NowDate.Month && drawDate.Day == XDate.NowDate.Day && drawDate.Year == XDate.NowDate.Year)
			{
				return jsonObject.GetInt("count"); 
			}
			return 0; 
		}
	}

	// ガチャID
	public int infoGachaId
	{
		get
		{
			return jsonObject.GetInt("info_gacha_id");
		}
	}

	// 最終抽選日
	public System.DateTime drawDate
	{
		get
		{
			return System.DateTime.Parse(jsonObject.GetString("draw_date"));
		}
	}
}
