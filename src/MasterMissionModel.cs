/*
 * Loads mission master rows from a JSON array into a static list that Set replaces on every call.
 * Each row exposes its reward type, id and value as integers read from the row's JSON on every
 * access.
 */
using System;
using System.Collections.Generic;

public class MasterMissionModel : CommonModel {
    /* コンストラクタ */
    public MasterMissionModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterMissionModel> list = new List<MasterMissionModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterMissionModel Find(Predicate<MasterMissionModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterMissionModel> FindAll(Predicate<MasterMissionModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterMissionModel>();
        
        //jsonパース
        JsonObject jsonObject = new JsonObject(jsonString);
        
        //対象データが存在しない場合
        if (jsonObject == null) {
            return;
        }
        
        // If parsing or GetList throws, the list has already been swapped for the empty one above
        // and stays empty until a later Set succeeds.
        List<object> jsonData = jsonObject.GetList();
        
        //パースした分回す
        for (int i=0; i<jsonData.Count; i++) {
            //リスト追加
            list.Add(new MasterMissionModel(jsonData[i]));
        }
    }

    /* getter */
    public int rewardType			    { get { return jsonObject.GetInt("reward_type"); } }
    public int rewardId				    { get { return jsonObject.GetInt("reward_id"); } }
    public int rewardValue		        { get { return jsonObject.GetInt("reward_value"); } }
}
