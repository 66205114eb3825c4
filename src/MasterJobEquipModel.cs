/*
 * Holds the job equipment master records, which Set loads into a static list. The types property
 * turns the underscore-separated item_type string into a list of ints. MasterJobModel finds a
 * record here by matching masterJobId to the job's id.
 */
using System.Collections.Generic;
public class MasterJobEquipModel : CommonModel
{
	/// <summary>
	/// Holds the parsed types; it is filled on the first read of types and reused afterwards.
	/// </summary>
	List<int> _types = null;

	public MasterJobEquipModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	static List<MasterJobEquipModel> list = new List<MasterJobEquipModel>();
	public static MasterJobEquipModel Find(System.Predicate<MasterJobEquipModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterJobEquipModel> FindAll(System.Predicate<MasterJobEquipModel> match)
	{
		return list.FindAll(match);
	}
	public static void Set(object jsonString)
	{
		list = new List<MasterJobEquipModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterJobEquipModel(jsonList[i]));
	}

	string itemType { get { return jsonObject.GetString("item_type"); } }
	public List<int> types {
		get {
			if (_types == null) {
				_types = new List<int>();
				// Example: 4_5_12 gives [4, 5, 12]. A piece that is not an integer, such as one
				// left by a doubled underscore, makes int.Parse throw.
				string[] typeList = itemType.Split('_');
				foreach( string type in typeList ) {
					_types.Add(int.Parse(type));
				}
			}
			// Returns the cached list itself, so changes a caller makes show up in later reads.
			return _types;
		}
	}
}
