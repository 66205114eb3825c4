/*
 * Keeps player-level master rows from a JSON array in a static list that Set replaces, and answers
 * lookups by level. GetNeedExp goes through GetNowLevelStatus, which goes through Find, so every
 * result depends on Set having loaded the data.
 */
using System;
using System.Collections.Generic;

public class MasterLevelModel : CommonModel {
	/* コンストラクタ */
	public MasterLevelModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	/** 一覧 **/
	static List<MasterLevelModel> list = new List<MasterLevelModel>();
	
	/* 検索(List.FindのWrapper) */
	public static MasterLevelModel Find(Predicate<MasterLevelModel> match)
	{
		return list.Find(match);
	}
	
	/* 検索(List.FindAllのWrapper) */
	public static List<MasterLevelModel> FindAll(Predicate<MasterLevelModel> match)
	{
		return list.FindAll(match);
	}
	
	/* 検索(レベルで検索) */
	public static MasterLevelModel GetNowLevelStatus(int level)
	{
		// Returns the first row whose level matches, or null when no row has that level.
		return MasterLevelModel.Find (x => x.level == level);
	}
	
	/* 必要経験値 */
	public static int GetNeedExp(int level)
	{
		// Reads the row one level above the given one. With rows for levels 1 to 10, GetNeedExp(4)
		// returns level 5's need_exp, and GetNeedExp(10) finds no level 11 row and returns 0.
		MasterLevelModel levelModel = GetNowLevelStatus (level + 1);
		return (levelModel == null) ? 0 : levelModel.need_exp;
	}
	
	/* 格納 */
	public static void Set(object jsonString)
	{
		//リストの初期化
		list = new List<MasterLevelModel>();
		
		//jsonパース
		JsonObject jsonObject = new JsonObject(jsonString);
		
		//対象データが存在しない場合
		if (jsonObject == null) {
			return;
		}
		
		List<object> jsonData = jsonObject.GetList();
		
		//パースした分回す
		for (int i=0; i<jsonData.Count; i++) {
			//リスト追加
			list.Add(new MasterLevelModel(jsonData[i]));
		}
	}
	
	/* getter */
	public int level				{ get { return jsonObject.GetInt("level"); } }
	public int need_exp				{ get { return jsonObject.GetInt("need_exp"); } }
	public int friend_count			{ get { return jsonObject.GetInt("friend_count"); } }
	public int item_count			{ get { return jsonObject.GetInt("item_count"); } }
	public int unit_count			{ get { return jsonObject.GetInt("unit_count"); } }
	public int ap			        { get { return jsonObject.GetInt("ap"); } }
}
