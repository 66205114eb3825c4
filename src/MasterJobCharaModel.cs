/*
 * Holds the job character master records: Set rebuilds a static list from a JSON array, and
 * Find/FindAll search it. The type declares no fields of its own, and
 * MasterJobModel.masterJobChara finds a record here by its id.
 */
using System.Collections.Generic;

public class MasterJobCharaModel : CommonModel
{
	public MasterJobCharaModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	static List<MasterJobCharaModel> list = new List<MasterJobCharaModel>();
	public static MasterJobCharaModel Find(System.Predicate<MasterJobCharaModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterJobCharaModel> FindAll(System.Predicate<MasterJobCharaModel> match)
	{
		return list.FindAll(match);
	}
	public static void Set(object jsonString)
	{
		// The old list is replaced, so lookups see only the new payload.
		list = new List<MasterJobCharaModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterJobCharaModel(jsonList[i]));
	}
}
