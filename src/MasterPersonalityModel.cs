/*
 * Loads personality master rows from a JSON array into a static list through Set, and computes
 * stat growth for a given level on each row. Each GetNow method multiplies that row's per-level
 * value for one stat by the number of levels above 1.
 */
using System;
using System.Collections.Generic;

public class MasterPersonalityModel : CommonModel {
    /* コンストラクタ */
    public MasterPersonalityModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterPersonalityModel> list = new List<MasterPersonalityModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterPersonalityModel Find(Predicate<MasterPersonalityModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterPersonalityModel> FindAll(Predicate<MasterPersonalityModel> match)
    {
        return list.FindAll(match);
    }
    
    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterPersonalityModel>();
        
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
            list.Add(new MasterPersonalityModel(jsonData[i]));
        }
    }

    /* 現在のHP */
    public int GetNowHp(int nowLv)
    {
        // Level 1 yields 0, so the first level adds nothing. With addHp 12 at level 5 the result
        // is 4 × 12 = 48. A level of 0 or below gives 0 or a negative value.
        int now = nowLv - 1;
        return now * addHp;
    }

    /* 現在のMP */
    public int GetNowMp(int nowLv)
    {
        int now = nowLv - 1;
        return now * addMp;
    }

    /* 現在のAtk */
    public int GetNowAtk(int nowLv)
    {
        int now = nowLv - 1;
        return now * addAtk;
    }

    /* 現在のDef */
    public int GetNowDef(int nowLv)
    {
        int now = nowLv - 1;
        return now * addDef;
    }

    /* 現在のSpd */
    public int GetNowSpd(int nowLv)
    {
        int now = nowLv - 1;
        return now * addSpd;
    }

    /* 現在のMat */
    public int GetNowMat(int nowLv)
    {
        int now = nowLv - 1;
        // All seven stat methods share the (nowLv - 1) × per-level rule, so any change to how
        // level 1 is counted has to be made in each of them.
        return now * addMat;
    }

    /* 現在のMdf */
    public int GetNowMdf(int nowLv)
    {
        int now = nowLv - 1;
        return now * addMdf;
    }
}
