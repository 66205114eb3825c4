/*
 * Holds world master data loaded from JSON in a static list, and decides which worlds are open,
 * shown and marked new. Set rebuilds the list from a JSON array. Find and FindAll query it, and
 * the GetOpens-style helpers filter it by type range and by open or show state. Open state is
 * worked out again on every access from the condition type. It consults dungeon and quest clear
 * data, the current date and the current user's guerrilla numbers, so the result follows changes
 * in that other state. The coin campaign getters pick the triple bonus over the double one for
 * this world.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterWorldModel : CommonModel
{
	public MasterWorldModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<MasterWorldModel> list = new List<MasterWorldModel>();

	public static MasterWorldModel Find(System.Predicate<MasterWorldModel> match)
	{
		return list.Find(match);
	}

	public static List<MasterWorldModel> FindAll(System.Predicate<MasterWorldModel> match)
	{
		return list.FindAll(match);
	}

	/**
	 * ランキング・クエストで表示するワールドリスト
	 */
	public static List<MasterWorldModel> GetOpens()
	{
		// Keeps type 1 worlds that are open. Reverse flips the order the worlds had in the loaded
		// JSON, so the last-loaded world comes first.
		List<MasterWorldModel> resultList = new List<MasterWorldModel>(FindAll((x) => x.isOpen && x.type == 1));
		resultList.Reverse();

		return resultList;
	}

	/**
	 * イベント用ダンジョン選択画面で表示するワールドリスト
	 */
	public static List<MasterWorldModel> GetOpensForEvent()
	{
		// Event worlds are types 2 through 8 inclusive, also in reverse of load order.
		List<MasterWorldModel> resultList = new List<MasterWorldModel>(FindAll((x) => x.isOpen && (x.type >= 2) && (x.type <= 8)));
		resultList.Reverse();

		return resultList;
	}

	public static List<MasterWorldModel> GetShowsForEvent()
	{
		List<MasterWorldModel> resultList = new List<MasterWorldModel>(FindAll((x) => x.isShow && (x.type >= 2) && (x.type <= 8)));
		// Sorting ascending by priority and then reversing gives descending priority; for example,
		// priorities 1, 3, 2 become 3, 2, 1. The filter uses isShow, so guerrilla and type-8
		// worlds appear even while closed.
		resultList.Sort((x,y)=>x.priority-y.priority);
		resultList.Reverse();
		return resultList;
	}

	public static void Set(object jsonString)
	{
		// The old list is dropped before parsing, so an empty JSON array leaves no worlds at all.
		list = new List<MasterWorldModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
		{
			return;
		}		
		List<object> jsonWorld = jsonObject.GetList();
		for (int i = 0; i < jsonWorld.Count; i++)
		{
			list.Add(new MasterWorldModel(jsonWorld[i]));
		}
	}

	/**
	 * GETTER
	 */

	// ワールドタイプ
	public int type
	{
		get
		{
			return jsonObject.GetInt("type");
		}
	}

	// クリア条件
	public int clearId
	{
		get
		{
			return jsonObject.GetInt("clear_id");
		}
	}

	// 開放条件タイプ
	public int conditionType
	{
		get
		{
			return jsonObject.GetInt("condition_type");
		}
	}

	// 開放条件ID
	public int conditionId
	{
		get
		{
			return jsonObject.GetInt("condition_id");
		}
	}

	// 詳細
	public string detail
	{
		get
		{
			return jsonObject.GetString("detail");
		}
	}

	public string banner
	{
		get
		{
			return jsonObject.GetString("banner");
		}
	}

	public int extendValue
	{
		get
		{
			return jsonObject.GetInt("extend_value");
		}
	}

	public int priority
	{
		get
		{
			return this.jsonObject.GetInt("priority");
		}
	}

	public int mark
	{
		get{
			return jsonObject.GetInt("mark");
		}
	}
	public string startDate
	{
		get
		{
			return jsonObject.GetString("start_date");
		}
	}

	public string endDate
	{
		get
		{
			return jsonObject.GetString("end_date");
		}
	}

	/**
	 * ゲリラかどうか
	 */
	public bool isGuerrilla
	{
		get
		{
			return conditionType == 6 || conditionType == 7;
		}
	}

	// NEW表示
	public bool isNew
	{
		get
		{
			// True when none of this world's open dungeons is cleared, including when it has no
			// open dungeons. For example, three open dungeons with one cleared gives false.
			bool newDungeonFound = GetOpenDungeon().FindAll(x=>x.isClear).Count == 0;
			if(isOpen){
				return newDungeonFound == true;
			}
			else
			{
				return false;
			}
		}
	}

	/**
	 * クエストが開放されているかどうか
	 */
	public bool isOpen
	{
		get
		{
			// Each condition type has its own rule. Types 2 and 3 treat a conditionId below 1 as
			// having no prerequisite, and treat a missing referenced record as closed.
			if (conditionType == 2)
			{
				if (conditionId < 1)
				{
					return true;
				}
				MasterDungeonModel masterDungeon = MasterDungeonModel.Find((x) => x.id == conditionId);
				if (masterDungeon == null)
				{
					return false;
				}
				return masterDungeon.isClear;
			}
			else if (conditionType == 3)
			{
				if (conditionId < 1)
				{
					return true;
				}
				// Checks the other world's clear quest rather than its open state, so this does
				// not recurse through isOpen.
				MasterWorldModel masterWorld = MasterWorldModel.Find((x) => x.id == conditionId);
				if (masterWorld == null)
				{
					return false;
				}
				return masterWorld.isClear;
			}
			else if (conditionType == 4)
			{
				// 日付条件
				return XDate.NowUnixTime >= XDate.GetUnixTime(startDate) && XDate.NowUnixTime <= XDate.GetUnixTime(endDate);
			}
			else if (conditionType == 5)
			{
				// 曜日条件
				return conditionId == XDate.NowWeek;
			}
			else if (conditionType == 6)
			{
				// 常設ゲリラ
				return UserModel.myUser.GetNowGuerrillaNo(extendValue) > 0;
			}
			else if (conditionType == 7)
			{
				// 常設ゲリラ
				return UserModel.myUser.GetNowRotationGuerrillaNo(extendValue) > 0;
			}
			else if (conditionType == 8)
			{
				// Type 8 is always open.
				return true;
			}

			// Any condition type other than 2 to 8 counts as closed.
			return false;
		}
	}

	public InfoCampaignModel coinRateCampaign
	{
		get
		{
			return InfoCampaignModel.GetOpenCoinBonusCampaign(id);
		}
	}

	public InfoCampaignModel coinThreeRateCampaign
	{
		get
		{
			return InfoCampaignModel.GetOpenCoinBonusThreeCampaign(id);
		}
	}

	public float sRankRate
	{
		get
		{
			// The triple campaign takes precedence over the double one, and each check repeats the
			// campaign lookup. For example, with both active the rate is 3.
			if (coinThreeRateCampaign != null)
			{
				return 3f;
			}
			else
			{
				if (coinRateCampaign != null)
				{
					return 2f;
				}
			}

			return 1f;
		}
	}

	public string campaignLabel
	{
		get
		{
			// Uses the same precedence as sRankRate, and is empty when no campaign applies.
			if (coinThreeRateCampaign != null)
			{
				return coinThreeRateCampaign.detail;
			}	
			else {
				if (coinRateCampaign != null) {
					return coinRateCampaign.detail;
				}
			}

			return string.Empty;
		}	
	}

	/**
	 * ランキング・クエストで表示するかどうか
	 */
	public bool isShow
	{
		get
		{
			// Guerrilla and type-8 worlds are always listed, so a closed entry can still be shown.
			if (conditionType == 6 || conditionType == 7 || conditionType == 8)
			{
				return true;
			}
			return isOpen;
		}
	}

	public UIAtlas atlas
	{
		get
		{
			// The atlas name comes from mark; for example, mark 4 gives "quest_banner_4".
			// CreateAtlas is called on every access.
			GameObject obj = GameCore.instance.CreateAtlas("quest_banner_" + jsonObject.GetInt("mark"), false);
			return obj.GetComponent<UIAtlas>();
		}
	}

	/**
	 *  クエストクリア
	 */
	public bool isClear
	{
		get{
			// No user quest record for clearId means not cleared.
			UserQuestModel wh = UserQuestModel.GetByMasterQuestId(clearId);
			return wh != null ? wh.clear : false;
		}
	}

	public List<MasterDungeonModel> GetOpenDungeon(){
		// Open dungeons whose masterWorldId matches this world, in reverse of load order.
		List<MasterDungeonModel> resultList = new List<MasterDungeonModel>(MasterDungeonModel.FindAll((x)=>x.isOpen && x.masterWorldId == this.id));
		resultList.Reverse();
		return resultList;
	}
}
