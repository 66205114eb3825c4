/*
 * Holds town goods rows, each naming a town and a master item, in a static list that Set rebuilds.
 * The display name and price come from the linked MasterItemModel, which is looked up again on
 * every access.
 */
using System;
using System.Collections.Generic;

public class MasterTownGoodsModel : CommonModel {
    /* コンストラクタ */
    public MasterTownGoodsModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterTownGoodsModel> list = new List<MasterTownGoodsModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterTownGoodsModel Find(Predicate<MasterTownGoodsModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterTownGoodsModel> FindAll(Predicate<MasterTownGoodsModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterTownGoodsModel>();
        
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
            list.Add(new MasterTownGoodsModel(jsonData[i]));
        }
    }

    /* getter */
    /* display */
    public string displayName {
        // Because count is fixed at 1, the ×count suffix is never added and the name is just the
        // item's name. This requires a matching MasterItemModel.
        get { return masterItem.name + string.Empty + ((count > 1) ? "×" + count : string.Empty); }
    }
    /* int */
    public int masterTownId         { get { return jsonObject.GetInt("master_town_id"); } }
    public int count                { get { return 1; } }
    public int sell                 { get { 
            int sell = jsonObject.GetInt("sell");
            // A positive sell on the goods row overrides the item's own price. A value of 0 or
            // less falls back to masterItem.sell, so sell 0 with an item price of 300 gives 300.
            if (sell > 0) {
                return sell * count;
            }
            return this.masterItem.sell * count; } 
    }
    /* model */
    public MasterItemModel masterItem   { 
        get {
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("master_item_id"));
        }
    }
}
