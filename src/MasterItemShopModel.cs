/*
 * Holds the shop product master records. Set rebuilds the static list from a JSON array, while
 * Replace merges a JSON array into the existing list by id, one record per enumerator step. Each
 * record exposes the product, price, payment type, purchase limit and sale window as raw JSON
 * fields. It resolves goodId to an item or unit master according to goodType.
 */
using System.Collections;
using System.Collections.Generic;

public class MasterItemShopModel : CommonModel
{
	public MasterItemShopModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<MasterItemShopModel> list = new List<MasterItemShopModel>();
	public static MasterItemShopModel Find(System.Predicate<MasterItemShopModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterItemShopModel> FindAll(System.Predicate<MasterItemShopModel> match)
	{
		return list.FindAll(match);
	}
	public static IEnumerator Replace(object jsonString)
	{
		// A null payload ends the enumeration and leaves the list unchanged; unlike Set, Replace
		// never empties the list.
		if(jsonString == null) yield break;
		var jsonObject = new JsonObject(jsonString);
		if(jsonObject == null) yield break;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) {
			MasterItemShopModel data = new MasterItemShopModel(jsonList[i]);
			MasterItemShopModel now = MasterItemShopModel.list.Find(x => x.id == data.id);
			// New ids are appended. An existing id is overwritten in place at the index of its
			// first occurrence, so the list order is kept. Within one payload, a later duplicate
			// id replaces the earlier one.
			if(now == null) MasterItemShopModel.list.Add(data);
			else {
				int index = MasterItemShopModel.list.FindIndex(x => x.id == data.id);
				MasterItemShopModel.list[index] = data;
			}
			// One yield per record, so a caller driving the enumerator, such as a Unity coroutine,
			// spreads the merge over steps. Between steps the list is only partly updated.
			yield return null;
		}
	}
	public static void Set(object jsonString)
	{
		list = new List<MasterItemShopModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterItemShopModel(jsonList[i]));
	}

	// 詳細内容
	public string detail { get { return jsonObject.GetString("detail"); } }
	// 商品タイプ
	private int goodType { get { return jsonObject.GetInt("good_type"); } }
	// 商品ID
	private int goodId { get { return jsonObject.GetInt("good_id"); } }
	// 商品数
	public int goodValue { get { return jsonObject.GetInt("good_value"); } }
	// 販売価格
	public int sellValue { get { return jsonObject.GetInt("sell_value"); } }
	// 支払いタイプ
	public int sellType { get { return jsonObject.GetInt("sell_type"); } }
	// 購入可能個数
	public int sellCount { get { return jsonObject.GetInt("sell_count"); } }
	// 開始時間
	public string startDate { get { return jsonObject.GetString("start_date"); } }
	// 終了時間
	public string endDate { get { return jsonObject.GetString("end_date"); } }

	// マスターアイテム
	public MasterItemModel masterItem {
		get {
			// Searched on every access, and returns null when goodId has no item record. The
			// result is meaningful when isItem holds.
			return MasterItemModel.Find((x) => {
				return x.id == goodId;
			});
		}
	}

	// マスターユニット
	public MasterUnitModel masterUnit {
		get {
			// Looks up the same goodId among the unit masters; the result is meaningful when
			// isUnit holds.
			return MasterUnitModel.Find((x) => {
				return x.id == goodId;
			});
		}
	}

	// 表示中かどうか
	public bool isOpen {
		get {
			return true;
		}
	}

	// アイテムかどうか
	public bool isItem { get { return (goodType == 1); } }
	// ユニットかどうか
	public bool isUnit { get { return (goodType == 5); } }
}
