/*
 * Keeps quest master rows in a static list that Set rebuilds from a JSON array. Each row exposes
 * its world, dungeon, enemy, battle count, section and music ids as integers read from its JSON on
 * every access.
 */
using System;
using System.Collections.Generic;

public class MasterQuestModel : CommonModel {
    /* コンストラクタ */
    public MasterQuestModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterQuestModel> list = new List<MasterQuestModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterQuestModel Find(Predicate<MasterQuestModel> match)
    {
        // Returns null when no row matches. FindAll returns an empty list instead of null.
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterQuestModel> FindAll(Predicate<MasterQuestModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterQuestModel>();
        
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
            list.Add(new MasterQuestModel(jsonData[i]));
        }
    }

    /* getter */
    public int masterWorldId			{ get { return jsonObject.GetInt("master_world_id"); } }
    public int masterDungeonId			{ get { return jsonObject.GetInt("master_dungeon_id"); } }
    public int battleCount			    { get { return jsonObject.GetInt("battle_count"); } }
    public int section			        { get { return jsonObject.GetInt("section"); } }
    public int masterEnemyId			{ get { return jsonObject.GetInt("master_enemy_id"); } }
    public int bgm			            { get { return jsonObject.GetInt("bgm"); } }
    public int bossBgm			        { get { return jsonObject.GetInt("boss_bgm"); } }
    /// <summary>
    /// Builds a background name from the integer bg field with no padding: bg 7 gives bg_7 and bg
    /// 12 gives bg_12.
    /// </summary>
    public string battle_bg             { get { return "bg_" + jsonObject.GetInt("bg"); } }
}
