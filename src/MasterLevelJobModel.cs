/*
 * Holds master rows, each with level, rare and need_exp, in a static list that Set rebuilds from a
 * JSON array. Find and FindAll search only that list, so Set must run first or every search comes
 * back empty.
 */
using System;
using System.Collections.Generic;

public class MasterLevelJobModel : CommonModel {
    /* コンストラクタ */
    public MasterLevelJobModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterLevelJobModel> list = new List<MasterLevelJobModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterLevelJobModel Find(Predicate<MasterLevelJobModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterLevelJobModel> FindAll(Predicate<MasterLevelJobModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterLevelJobModel>();
        
        //jsonパース
        JsonObject jsonObject = new JsonObject(jsonString);
        
        //対象データが存在しない場合
        if (jsonObject == null) {
            return;
        }
        
        // Each array element becomes one row in array order, so Find returns the earliest match
        // and a repeated level/rare pair is hidden behind the first one.
        List<object> jsonData = jsonObject.GetList();
        
        //パースした分回す
        for (int i=0; i<jsonData.Count; i++) {
            //リスト追加
            list.Add(new MasterLevelJobModel(jsonData[i]));
        }
    }

    /* getter */
    public int level				{ get { return jsonObject.GetInt("level"); } }
    public int rare				    { get { return jsonObject.GetInt("rare"); } }
    public int needExp				{ get { return jsonObject.GetInt("need_exp"); } }
}
