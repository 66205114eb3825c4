/*
 * Keeps the player's mail in a static list and splits it by type into the display list (types 1
 * and 3) and friend requests (type 2), each in reverse of list order. Read and present-received
 * states live in the JSON object and can be changed locally. ExecuteOpen marks a mail read and
 * sends the open request to the server. Display helpers build the sender name, the body with its
 * present notice, and a shortened preview.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserMailModel : CommonModel
{
	public UserMailModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserMailModel> list = new List<UserMailModel>();

	public static UserMailModel Find(System.Predicate<UserMailModel> match)
	{
		return list.Find(match);
	}

	public static List<UserMailModel> FindAll(System.Predicate<UserMailModel> match)
	{
		return list.FindAll(match);
	}

	// 表示リスト
	public static List<UserMailModel> GetList()
	{	
		List<UserMailModel> resultList = FindAll((x) => x.type == 1 || x.type == 3);
		resultList.Reverse();
		return resultList;
	}

	// フレンド申請リスト
	public static List<UserMailModel> GetRequest()
	{	
		List<UserMailModel> resultList = FindAll((x) => x.type == 2);
		resultList.Reverse();
		return resultList;
	}

	public static void Remove(UserMailModel userMail) {	
		// Removes by reference, so only this exact instance goes. RemoveAtId instead removes every
		// entry with that id.
		list.RemoveAll ((x) => x == userMail);
	}

	public static void RemoveAtId(int id) {	
		list.RemoveAll ((x) => x.id == id);
	}

	public static int GetMailCount()
	{
		// Counts only the display list, so friend requests are excluded.
		return GetList().Count;
	}

	public static int GetMailCountForNew()
	{
		return GetList().FindAll((x)=>x.isNew).Count;
	}

	public static void Reset()
	{
		list = new List<UserMailModel>();
	}

	public static void Set(object jsonString)
	{
		list = new List<UserMailModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonList = jsonObject.GetList();
		for (int i = 0; i < jsonList.Count; i++)
		{
			list.Add(new UserMailModel(jsonList[i]));
		}
	}

	/**
	 * GETTER
	 */
	public int type
	{
		get
		{
			return jsonObject.GetInt("type");
		}
	}

	// メッセージ
	public string text
	{
		get
		{
			return jsonObject.GetString("text");
		}
	}

	// メールステータス
	public int mailStatus
	{
		get
		{
			return jsonObject.GetInt("mail_status");
		}
		set {
			// Writes into this instance's JSON only; the server is not told.
			jsonObject.SetInt ("mail_status",value);
		}
	}

	// テンポラリステータス
	public int tempStatus
	{
		get
		{
			return jsonObject.GetInt("temp_status");
		}
		set {
			jsonObject.SetInt ("temp_status",value);
		}
	}

	// テンポラリステータス
	public int tempType
	{
		get
		{
			return jsonObject.GetInt("temp_type");
		}
	}

	// テンポラリステータス
	public int tempValue
	{
		get
		{
			return jsonObject.GetInt("temp_value");
		}
	}

	// テンポラリステータス
	public int tempId
	{
		get
		{
			return jsonObject.GetInt("temp_id");
		}
	}


	public bool isNew
	{
		get
		{
			// isNew and isOpen are complements: a status of 0 or below is new, and above 0 is
			// opened.
			return mailStatus < 1;
		}
	}	

	public bool isPresent
	{
		get
		{
			return tempType > 0;
		}
	}	

	public bool isOpen
	{
		get
		{
			return mailStatus > 0;
		}
	}	
	
	public bool isPresentOpen
	{
		get
		{
			return tempStatus > 0;
		}
	}

	// 表示名
	public string displayName
	{
		get
		{
			// Type 3 gets a fixed sender label in place of a player name.
			if (type == 3)
			{
				return "運営から";
			}
			return name + "団";
		}
	}

	// 本文
	public string displayText
	{
		get
		{
			if (type == 3)
			{
				if (!isPresent)
				{
					return text;
				}
				// Appends the reward name in one of two colour-tagged suffixes, depending on
				// whether the present was received.
				return isPresentOpen ? text + "\n受け取り済：[AAAAAA]" + gameReward.displayName + "[-]" : text + "\nプレゼント：[FFFF00]" + gameReward.displayName + "[-]";
			}
			return text;
		}
	}
	
	// プレゼント名
	GameRewardModel _gameReward;
	public GameRewardModel gameReward {
		get {
			// Built once from tempType, tempId and tempValue, then cached.
			if(_gameReward==null){
				_gameReward = new GameRewardModel(tempType, tempId, tempValue);
			}
			return _gameReward;
		}
	}

	/**
	 * REST
	 */

	// 開封
	public void ExecuteOpen()
	{
		// The local status is set first so isNew turns false at once. The request then runs as a
		// coroutine on GameCore, and this method does not wait for it.
		jsonObject.SetInt("mail_status",1);
		GameApi api = new GameApi();
		api.AddParam("scene", "mail/open");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_mail_id", id);
		GameCore.instance.StartCoroutine(api.Execute());
	}
	
	// 短縮文章
	public string displayShortText
	{
		get
		{
			// Texts over 20 characters become the first 19 plus an ellipsis, 20 in all. For
			// example, a 25-character text gives 19 characters plus "…", while a text of exactly
			// 20 is left unchanged.
			return text.Length > 20 ? text.Substring (0, 19) + "…" : text; 
		}
	}	
}
