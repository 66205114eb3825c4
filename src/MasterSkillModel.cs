/*
 * Loads skill master rows from a JSON array into a static list that Set replaces. It adds weapon,
 * consume and effect id getters on top of CommonSkillModel, each read from the row's JSON on every
 * access.
 */
using System;
using System.Collections.Generic;

public class MasterSkillModel : CommonSkillModel {
    /* コンストラクタ */
    public MasterSkillModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }
    
    /** 一覧 **/
    static List<MasterSkillModel> list = new List<MasterSkillModel>();
    
    /* 検索(List.FindのWrapper) */
    public static MasterSkillModel Find(Predicate<MasterSkillModel> match)
    {
        // Searches only the rows from the latest Set. Before any Set the list is empty and Find
        // returns null.
        return list.Find(match);
    }
    
    /* 検索(List.FindAllのWrapper) */
    public static List<MasterSkillModel> FindAll(Predicate<MasterSkillModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterSkillModel>();
        
        //jsonパース
        JsonObject jsonObject = new JsonObject(jsonString);
        
        //対象データが存在しない場合
        if (jsonObject == null) {
            return;
        }
        
        // Rows are added in array order, so Find yields the earliest matching element.
        List<object> jsonData = jsonObject.GetList();
        
        //パースした分回す
        for (int i=0; i<jsonData.Count; i++) {
            //リスト追加
            list.Add(new MasterSkillModel(jsonData[i]));
        }
    }
    
    /* getter */
    public int goodWeapon					{ get { return jsonObject.GetInt("good_weapon"); } }
    public int consume					    { get { return jsonObject.GetInt("consume"); } }
    public int battleEffectId			    { get { return jsonObject.GetInt("battle_effect_id"); } }
    public int equipEffectId			    { get { return jsonObject.GetInt("equip_effect_id"); } }
}
