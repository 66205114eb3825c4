/*
 * Holds the job skill master rows. Each row grants masterSkillId to a job from level lv, either
 * for one element or, when element is 0, for every element. GetValidSkill returns the skill
 * granted at exactly one level and keeps the result in a static cache. GetValidSkills returns
 * every skill granted up to a level.
 */
using System.Collections.Generic;

public class MasterJobSkillModel : CommonModel
{
	public MasterJobSkillModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<MasterJobSkillModel> list = new List<MasterJobSkillModel>();
	public static MasterJobSkillModel Find(System.Predicate<MasterJobSkillModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterJobSkillModel> FindAll(System.Predicate<MasterJobSkillModel> match)
	{
		return list.FindAll(match);
	}

	/// <summary>
	/// Keyed by job_level_element strings, for example 12_5_3. Misses are stored as null too, and
	/// nothing shown removes entries, including Set.
	/// </summary>
	static Dictionary<string, MasterSkillModel> cache = new Dictionary<string, MasterSkillModel>();
	public static MasterSkillModel GetValidSkill(int masterJobId, int lv, int element)
	{
		if (cache.ContainsKey(masterJobId + "_" + lv + "_" + element)) {
			return cache[masterJobId + "_" + lv + "_" + element];
		}
		MasterJobSkillModel data;
		// Find returns the first row in list order. When an element 0 row and an element-specific
		// row share a level, whichever comes first wins.
		data = MasterJobSkillModel.Find(x => { return x.masterJobId == masterJobId && x.lv == lv && (x.element == 0 || x.element == element); });
		cache[masterJobId + "_" + lv + "_" + element] = (data != null) ? data.masterSkill : null;
		return cache[masterJobId + "_" + lv + "_" + element];
	}

	public static List<MasterSkillModel> GetValidSkills(int masterJobId, int lv, int element) {
		List<MasterJobSkillModel> list = GetValidJobSkills(masterJobId, lv, element);
		List<MasterSkillModel> rs = new List<MasterSkillModel>();
		foreach(MasterJobSkillModel item in list) {
			// A row whose master_skill_id has no MasterSkillModel adds null, and the order follows
			// the list.
			rs.Add(item.masterSkill);
		}
		return rs;
	}
	public static List<MasterJobSkillModel> GetValidJobSkills(int masterJobId, int lv, int element)
	{
		// Uses lv <= level, so a job at level 10 gets every matching row from level 1 to 10.
		return MasterJobSkillModel.FindAll(x => { return x.masterJobId == masterJobId && x.lv <= lv && (x.element == 0 || x.element == element); });
	}
	public static void Set(object jsonString)
	{
		list = new List<MasterJobSkillModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterJobSkillModel(jsonList[i]));
	}

	// 取得条件レベル
	public int lv { get { return jsonObject.GetInt("lv"); } }
	// 属性 0:指定なし
	public int element { get { return jsonObject.GetInt("element"); } }
	// マスタースキルID
	public int masterSkillId { get { return jsonObject.GetInt("master_skill_id"); } }

	// スキルマスター
	public MasterSkillModel masterSkill {
		get {
			return MasterSkillModel.Find(x => {
				return x.id == masterSkillId;
			});
		}
	}
}
