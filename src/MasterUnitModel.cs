/*
 * Keeps unit master rows in a static list that Set loads, and builds a cached book list from them.
 * Element, type, rarity and sex come from masterJob. The sprite helpers turn rarity and element
 * into asset names, and bookFlg reads the user's book record for this unit.
 */
using System;
using System.Collections.Generic;

public class MasterUnitModel : CommonModel {
    /* コンストラクタ */
    public MasterUnitModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterUnitModel> list = new List<MasterUnitModel>();
    /* 図鑑一覧 */
    static List<MasterUnitModel> books_ = null;

    /* 検索(List.FindのWrapper) */
    public static MasterUnitModel Find(Predicate<MasterUnitModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterUnitModel> FindAll(Predicate<MasterUnitModel> match)
    {
        return list.FindAll(match);
    }

    /* 検索(図鑑で表示する一覧を取得) */
    public static List<MasterUnitModel> GetBookList()
    {
        // The first call builds the list and stores it in books_. Later calls return that same
        // instance, even after Set reloads the unit list, so any change a caller makes to it shows
        // up in later calls.
        if (books_ != null) {
            return books_;
        }
        // This local shadows the static field, hence the explicit MasterUnitModel.list. Only rows
        // with a positive book_id are kept, and they are sorted ascending by book_id.
        List<MasterUnitModel> list = MasterUnitModel.list.FindAll(x => x.bookId > 0);
        list.Sort((x, y) => {
            return x.bookId - y.bookId;
        });
        books_ = list;
        return list;
    }

    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterUnitModel>();
        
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
            list.Add(new MasterUnitModel(jsonData[i]));
        }
    }

    /* getter */
    public int element				{ get { return masterJob.element; } }
    public int type			    	{ get { return masterJob.type; } }
    public int rare					{ get { return masterJob.rare; } }
    public int sex					{ get { return masterJob.sex; } }
    public int bonusExp			    { get { return jsonObject.GetInt("bonus_exp"); } }
    public int bookId               { get { return jsonObject.GetInt("book_id"); } }
    public string rankSpriteName()
    {
        // Maps rarity 6 down to 1 onto rank_ss, rank_s, rank_a, rank_b, rank_c and rank_d. Any
        // other value gives an empty name.
        if (rare == 6) {
            return "rank_ss";
        }
        if (rare == 5) {
            return "rank_s";
        }
        if (rare == 4) {
            return "rank_a";
        }
        if (rare == 3) {
            return "rank_b";
        }
        if (rare == 2) {
            return "rank_c";
        }
        if (rare == 1) {
            return "rank_d";
        }
        return string.Empty;
    }

    public string elementSpriteName()
    {
        // Pads the element to two digits: element 3 gives unit_zokusei_03 and element 12 gives
        // unit_zokusei_12.
        return "unit_zokusei_" + element.ToString("D2");
    }

    public string elementDollSpriteName()
    {
        return "unit_list_bg_" + element.ToString("D2");
    }

    public int bookFlg {
        get {
            UserUnitBookModel userBook = UserUnitBookModel.Find(x => x.masterUnitId == id);
            // Returns 0 when the user has no book record for this unit.
            return (userBook != null) ? userBook.getFlg : 0;
        }
    }
}
