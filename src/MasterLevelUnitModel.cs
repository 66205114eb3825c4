/*
 * Stores unit level rows, matched by rarity and level, in a static list loaded by Set, and
 * converts between a level and accumulated experience. Each row's needExp is treated as the cost
 * of reaching that level from the one below. The conversion methods walk upward from level 1 with
 * one Find per level.
 */
using System;
using System.Collections.Generic;

public class MasterLevelUnitModel : CommonModel {
    /* コンストラクタ */
    public MasterLevelUnitModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /** 一覧 **/
    static List<MasterLevelUnitModel> list = new List<MasterLevelUnitModel>();

    /* 検索(List.FindのWrapper) */
    public static MasterLevelUnitModel Find(Predicate<MasterLevelUnitModel> match)
    {
        return list.Find(match);
    }

    /* 検索(List.FindAllのWrapper) */
    public static List<MasterLevelUnitModel> FindAll(Predicate<MasterLevelUnitModel> match)
    {
        return list.FindAll(match);
    }

    /* 検索(LvとRareで検索) */
    public static MasterLevelUnitModel GetLv(int lv, int rare)
    {
        return MasterLevelUnitModel.Find(x => x.rare == rare && x.level == lv);
    }

    /* 検索(LvとRareで検索：総数) */
    public static int GetTotalExpCastLv(int lv, int rare)
    {
        int total = 0;

        // Sums needExp for levels 1 through lv of this rarity and skips levels that have no row.
        // With needExp 0, 100 and 200 for levels 1 to 3, lv 3 gives 300; lv 0 or below gives 0.
        for (int i = 1; i <= lv; i++) {
            MasterLevelUnitModel levelUnit = MasterLevelUnitModel.Find(x => x.rare == rare && x.level == i);
            if (levelUnit != null) {
                total += levelUnit.needExp;
            }
        }

        return total;
    }

    /* 検索(LvとRareで検索：総数→level) */
    public static int GetLvCastTotalExp(int totalExp, int rare)
    {
        int lv = 1;
        int cnt = 1;

        //レベルアップ必要経験値を総数より引いて判定
        while (totalExp >= 0) {
            lv = cnt;
            MasterLevelUnitModel levelUnit = MasterLevelUnitModel.Find(x => x.rare == rare && x.level == lv);
            if (levelUnit != null) {
                totalExp -= levelUnit.needExp;
            } else {
                break;
            }
            cnt++;
        }

        return lv -1;
    }

    /* 検索(LvとRareで検索：総数→残りexp) */
    public static int GetExpCastTotalExp(int totalExp, int rare)
    {
        int lv = 1;
        int exp = 0;
        int cnt = 1;

        //レベルアップ必要経験値を総数より引いて判定
        while (totalExp >= 0) {
            lv = cnt;
            MasterLevelUnitModel levelUnit = MasterLevelUnitModel.Find(x => x.rare == rare && x.level == lv);
            // Takes the balance before this level's cost is subtracted, so the result is what is
            // left after the last fully paid level. With the costs above, totalExp 150 returns 50.
            exp = totalExp;

            if (levelUnit != null) {
                totalExp -= levelUnit.needExp;
            } else {
                break;
            }
            cnt++;
        }

        return exp;
    }

    /* 格納 */
    public static void Set(object jsonString)
    {
        //リストの初期化
        list = new List<MasterLevelUnitModel>();
        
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
            list.Add(new MasterLevelUnitModel(jsonData[i]));
        }
    }

    /* getter */
    public int level				{ get { return jsonObject.GetInt("level"); } }
    public int rare				    { get { return jsonObject.GetInt("rare"); } }
    public int needExp				{ get { return jsonObject.GetInt("need_exp"); } }
}
