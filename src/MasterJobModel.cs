/*
 * Holds the job master records, which Set loads into a static list. Each job links to its
 * character, equipment and image records by a linear search on every access, and to its skills
 * through MasterJobSkillModel. Image ids become atlas keys, with 100 full-body images per atlas
 * and 400 face images per atlas. GetAtlasForFull and GetAtlasForFrame pass those keys to GameCore
 * to create the atlas object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobModel : CommonModel
{
	public MasterJobModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<MasterJobModel> list = new List<MasterJobModel>();
	public static MasterJobModel Find(System.Predicate<MasterJobModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterJobModel> FindAll(System.Predicate<MasterJobModel> match)
	{
		return list.FindAll(match);
	}
	public static void Set(object jsonString)
	{
		list = new List<MasterJobModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterJobModel(jsonList[i]));
	}

	// 詳細
	public string detail { get { return jsonObject.GetString("detail"); } }
	// 属性
	public int element { get { return jsonObject.GetInt("element"); } }
	// タイプ
	public int type { get { return jsonObject.GetInt("type"); } }
	// 性別
	public int sex { get { return jsonObject.GetInt("sex"); } }
	// レア
	public int rare { get { return jsonObject.GetInt("rare"); } }
	// レベル上限
	public int maxLevel { get { return jsonObject.GetInt("max_level"); } }

	// キャラ情報マスター
	public MasterJobCharaModel masterJobChara {
		get {
			return MasterJobCharaModel.Find((x) => {
				// Matches the character record whose id equals this job's master_job_chara_id, or
				// returns null if there is none.
				return x.id == jsonObject.GetInt("master_job_chara_id");
			});
		}
	}
	// 装備情報マスター
	public MasterJobEquipModel masterJobEquip {
		get {
			return MasterJobEquipModel.Find((x) => {
				// Reverse lookup that returns the first equip record whose masterJobId is this
				// job's id.
				return x.masterJobId == id;
			});
		}
	}

	// 画像情報マスター
	public MasterJobImageModel masterJobImage {
		get {
			return MasterJobImageModel.Find((x) => {
				return x.masterJobId == id;
			});
		}
	}

	// 習得スキル
	public virtual List<MasterSkillModel> learnSkill {
		get {
			// Returns all skills granted at levels up to maxLevel, for this job's own element or
			// for element 0.
			return MasterJobSkillModel.GetValidSkills(id, maxLevel, element);
		}
	}
	
	public MasterSkillModel GetDisplayLearnSkillOne(int level) {
		// Returns only the skill for exactly this level, using the cache in MasterJobSkillModel.
		return MasterJobSkillModel.GetValidSkill(id, level, element);
	}

	public string GetFullKey(int element = -1) {
		return "full_" + GetAtlasNumFull(element);
	}
	public string GetFrameKey(int element = -1) {
		return "frame_" + GetAtlasNumFrame(element);
	}

	// 全身画像のアトラス何枚目にあるか (1開始)
	public int GetAtlasNumFull(int element = -1) {
		// The division is integer division, done before FloorToInt. Example: image 250 gives 250 /
		// 100 = 2, so atlas 3 and key full_3.
		return Mathf.FloorToInt(GetImageJob(element) / 100) + 1;
	}
	// 顔画像のアトラス何枚目にあるか (1開始)
	public int GetAtlasNumFrame(int element = -1) {
		// Example: image 250 gives 250 / 400 = 0, so face atlas 1 and key frame_1.
		return Mathf.FloorToInt(GetImageJob(element) / 400) + 1;
	}

	public GameObject GetAtlasForFull(int element = -1) {
		return GameCore.instance.CreateAtlas(GetFullKey(element), true);
	}
	public GameObject GetAtlasForFrame(int element = -1) {
		return GameCore.instance.CreateAtlas(GetFrameKey(element), true);
	}

	// 使用する職業画像
	public int GetImageJob(int element = -1) {
		// Element variants apply only to type 1 jobs; other types always use the default image
		// i_d. The job needs an image record, because masterJobImage is dereferenced directly.
		element = (type == 1) ? element : -1;
		return masterJobImage.GetImageId(element);
	}
}
