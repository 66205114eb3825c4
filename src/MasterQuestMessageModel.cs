/*
 * Holds quest message rows, each tied to a quest id and a phase, in a static list that Set
 * rebuilds from a JSON array. GetTexts picks a row by those two keys and returns its message split
 * into separate strings by the texts getter.
 */
using System;
using System.Collections.Generic;

public class MasterQuestMessageModel : CommonModel {
    /* コンストラクタ */
    public MasterQuestMessageModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterQuestMessageModel> list = new List<MasterQuestMessageModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterQuestMessageModel Find(Predicate<MasterQuestMessageModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterQuestMessageModel> FindAll(Predicate<MasterQuestMessageModel> match)
    {
        return list.FindAll(match);
    }

    /* メッセージ一覧取得 */
    public static List<string> GetTexts(int masterQuestId, int phase)
    {
        // Only the first row for a quest/phase pair is used. When there is none, an empty list
        // comes back instead of null, so callers can iterate without a check.
        MasterQuestMessageModel model = Find(x => x.masterQuestId == masterQuestId && x.phase == phase);
        return (model != null) ? model.texts : new List<string>();
    }

    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterQuestMessageModel>();
        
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
            list.Add(new MasterQuestMessageModel(jsonData[i]));
        }
    }

    /* getter */
    public int masterQuestId		{ get { return jsonObject.GetInt("master_quest_id"); } }
    public int phase			    { get { return jsonObject.GetInt("phase"); } }
    public List<string> texts		{ get { 
            string text = jsonObject.GetString("message");
            // Splitting an empty string would yield one empty entry, so this case returns no
            // entries at all.
            if (text == string.Empty) {
                return new List<string>();
            }
            // Commas separate entries, so a single entry cannot contain a comma. Each access
            // builds a new list.
            return new List<string>(text.Split(','));
        } 
    }
}
