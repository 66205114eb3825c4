/*
 * Stores town shop rows in a static list that Set loads, and decides which shops appear based on
 * the current user's arena rank, player level or cleared dungeons. Each row's needType picks the
 * rule: needTypeRank supplies the user's value, isOpen compares it with needRank, and needDisplay
 * gives the text shown for a locked shop. Lookups for the selected shop and its goods key off
 * GameValue.selectValue.
 */
using System;
using System.Collections.Generic;

public class MasterTownModel : CommonModel {
	/* コンストラクタ */
	public MasterTownModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	/** 一覧 **/
	static List<MasterTownModel> list = new List<MasterTownModel>();
	
	/* 検索(List.FindのWrapper) */
	public static MasterTownModel Find(Predicate<MasterTownModel> match)
	{
		return list.Find(match);
	}
	
	/* 検索(List.FindAllのWrapper) */
	public static List<MasterTownModel> FindAll(Predicate<MasterTownModel> match)
	{
		return list.FindAll(match);
	}
	
	/* 検索(タイプ別) */
	public static List<MasterTownModel> GetShops(int type)
	{
		// For needType 1 and 2, the second filter (needRank > needTypeRank) is exactly the
		// negation of isOpen. So each group adds every open shop plus only the first locked one in
		// master order.
		List<MasterTownModel> returnList = MasterTownModel.FindAll(x => x.type == type && x.needType == 1 && x.isOpen);
		List<MasterTownModel> checkList = MasterTownModel.FindAll(x => x.type == type && x.needType == 1 && (x.needRank > x.needTypeRank));
		
		if (checkList.Count > 0) {
			returnList.Add(checkList[0]);
		}
		
		returnList.AddRange(MasterTownModel.FindAll(x => x.type == type && x.needType == 2 && x.isOpen));
		
		checkList = MasterTownModel.FindAll(x => x.type == type && x.needType == 2 && (x.needRank > x.needTypeRank));
		
		if (checkList.Count > 0) {
			returnList.Add(checkList[0]);
		}
		
		returnList.AddRange(MasterTownModel.FindAll(x => x.type == type && x.needType == 3 && x.isOpen));
		
		checkList = MasterTownModel.FindAll(x => x.type == type && x.needType == 3 && !x.isOpen);
		
		if (checkList.Count > 0) {
			returnList.Add(checkList[0]);
		}
		
		// Reversing puts the groups in order 3, 2, 1, each led by its locked entry. For example,
		// open A and locked B of type 1 plus open C of type 3 come out as C, B, A. Rows with any
		// other needType are left out.
		returnList.Reverse();
		
		return returnList;
    }
    
    /* 選択中の店 */
    public static MasterTownModel GetSelectShop()
    {
        // GameValue.selectValue must hold the selected town id before these three lookups. This
        // one returns null if no town has that id.
        return MasterTownModel.Find(x => x.id == GameValue.selectValue);
    }
    
    /* 所持アイテム一覧 */
    public static List<MasterTownGoodsModel> GetSelectGoods()
    {
        return MasterTownGoodsModel.FindAll(x => x.masterTownId == GameValue.selectValue);
    }
    
    /* 錬成アイテム一覧 */
    public static List<MasterComposeItemModel> GetSelectMasterComposeItemList()
    {
        return MasterComposeItemModel.FindAll(x => x.masterTownId == GameValue.selectValue);
    }
    
    /* 武器屋 */
    public static List<MasterTownModel> GetWeaponShops()
    {
        return MasterTownModel.FindAll(x => x.type == 1 && x.isOpen);
    }

	/* 格納 */
	public static void Set(object jsonString)
	{
		//リストの初期化
		list = new List<MasterTownModel>();
		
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
			list.Add(new MasterTownModel(jsonData[i]));
		}
	}
	
	/* getter */
	public int type					{ get { return jsonObject.GetInt("type"); } }
	public int needType        		{ get { return jsonObject.GetInt("need_type"); } }
	public int needRank       		{ get { return jsonObject.GetInt("need_rank"); } }
	public int needTypeRank       		{ 
		get { 
            // For needType 3 this returns needRank itself, which then serves as a dungeon id. Any
            // other unlisted needType yields 0.
            if (needType == 1) {
			    return UserModel.myUser.arenaBattleRank;
            } else if (needType == 2) {
                return UserModel.myUser.level;
            } else if (needType == 3) {
                return needRank;
            }
            return 0; } 
	}
    public string needDisplay       {
        get { 
            if (needType == 1) {
                return "[b]バトルランク " + needRank + "必要[/b]";
            } else if (needType == 2) {
                return "[b]プレイヤーランク " + needRank + "必要[/b]";
            } else {
                return "[b]" + dungeon.name + "クリア[/b]";
            }
        }
    }
    MasterDungeonModel dungeon {
        get { return MasterDungeonModel.Find(x => x.id == needRank); }
    }
    public bool isOpen {
        get {
            if (needType == 3) {
                // For needType 3, the shop is open when the dungeon with id needRank is cleared.
                // Other types open once the user's value reaches needRank, so an unlisted needType
                // opens only when needRank is 0 or less.
                return UserDungeonModel.CheckClear(needTypeRank);
            }
            
            return needTypeRank >= needRank;
        }
    }
	/* オブジェクト表示 */
	public List<MasterTownGoodsModel> Goods {
		get { return MasterTownGoodsModel.FindAll(x => x.masterTownId == id); }
	}
}
