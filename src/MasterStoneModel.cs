/*
 * Keeps stone product rows in a static list that Set loads from a JSON array. The shops property
 * filters that list, and each row splits its total amount into paid and bonus parts.
 */
using System;
using System.Collections.Generic;

public class MasterStoneModel : CommonModel {
    /* コンストラクタ */
    public MasterStoneModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterStoneModel> list = new List<MasterStoneModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterStoneModel Find(Predicate<MasterStoneModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterStoneModel> FindAll(Predicate<MasterStoneModel> match)
    {
        return list.FindAll(match);
    }

    /* 検索(購入タブ) */
    public static List<MasterStoneModel> shops {
        // Returns rows of type 1 only. The filter runs on every access and returns a new list each
        // time, which is empty when no type 1 rows have been loaded.
        get { return MasterStoneModel.FindAll(x => x.type == 1); }
    }

    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterStoneModel>();
        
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
            list.Add(new MasterStoneModel(jsonData[i]));
        }
    }
    
    /* getter */
    public int num                    { get { return jsonObject.GetInt("num"); } }
    public int omakeNum               { get { return jsonObject.GetInt("omake_num"); } }
    /// <summary>
    /// The bonus count is taken out of num: num 60 with omake_num 10 gives payNum 50 and freeNum
    /// 10. payNum goes negative if omake_num exceeds num.
    /// </summary>
    public int payNum                 { get { return num - omakeNum; } }
    public int freeNum                { get { return omakeNum; } }
    public int sell                   { get { return jsonObject.GetInt("sell"); } }
    public int type                   { get { return jsonObject.GetInt("type"); } }
    public string code                { get { return jsonObject.GetString("code"); } }
}
