/*
 * Keeps unit evolution rows, each with up to five required item ids and counts, in a static list
 * that Set rebuilds. checkEvol finds the row for a unit and compares each requirement with the
 * user's owned counts from UserItemModel. evolutionUnit resolves the resulting unit through
 * MasterUnitModel.
 */
using System;
using System.Collections.Generic;

public class MasterUnitEvolutionModel : CommonModel {
    /* コンストラクタ */
    public MasterUnitEvolutionModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterUnitEvolutionModel> list = new List<MasterUnitEvolutionModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterUnitEvolutionModel Find(Predicate<MasterUnitEvolutionModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterUnitEvolutionModel> FindAll(Predicate<MasterUnitEvolutionModel> match)
    {
        return list.FindAll(match);
    }

    /* 進化判定 */
    public static bool checkEvol(int masterUnitId)
    {
        // Only the first row for a unit is checked. A unit with no row returns false.
        MasterUnitEvolutionModel model = Find(x => x.masterUnitId == masterUnitId);
        if (model == null) {
            return false;
        }

        // A slot whose item id is 0 or below is unused and skipped. A used slot fails when fewer
        // items are owned than required: item_count_1 of 3 with 2 owned returns false, while 3
        // owned passes. Any single failing slot ends the check.
        if (model.item_id_1 > 0 && UserItemModel.GetItemsCount(model.item_id_1) < model.item_count_1) {
            return false;
        }
        if (model.item_id_2 > 0 && UserItemModel.GetItemsCount(model.item_id_2) < model.item_count_2) {
            return false;
        }
        if (model.item_id_3 > 0 && UserItemModel.GetItemsCount(model.item_id_3) < model.item_count_3) {
            return false;
        }
        if (model.item_id_4 > 0 && UserItemModel.GetItemsCount(model.item_id_4) < model.item_count_4) {
            return false;
        }
        if (model.item_id_5 > 0 && UserItemModel.GetItemsCount(model.item_id_5) < model.item_count_5) {
            return false;
        }

        // This is reached only when every used slot has at least its required count.
        return true;
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterUnitEvolutionModel>();
        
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
            list.Add(new MasterUnitEvolutionModel(jsonData[i]));
        }
    }

    /* getter */
    public int evolutionUnitId			{ get { return jsonObject.GetInt("evolution_unit_id"); } }
    public int item_id_1			    { get { return jsonObject.GetInt("item_id_1"); } }
    public int item_count_1			    { get { return jsonObject.GetInt("item_count_1"); } }
    public int item_id_2			    { get { return jsonObject.GetInt("item_id_2"); } }
    public int item_count_2			    { get { return jsonObject.GetInt("item_count_2"); } }
    public int item_id_3			    { get { return jsonObject.GetInt("item_id_3"); } }
    public int item_count_3			    { get { return jsonObject.GetInt("item_count_3"); } }
    public int item_id_4			    { get { return jsonObject.GetInt("item_id_4"); } }
    public int item_count_4			    { get { return jsonObject.GetInt("item_count_4"); } }
    public int item_id_5			    { get { return jsonObject.GetInt("item_id_5"); } }
    public int item_count_5			    { get { return jsonObject.GetInt("item_count_5"); } }
    /* 進化後ユニット */
    public MasterUnitModel evolutionUnit {
        // Looked up on every access. Returns null when no MasterUnitModel has evolutionUnitId.
        get { return MasterUnitModel.Find(x=>x.id == evolutionUnitId); }
    }
}
