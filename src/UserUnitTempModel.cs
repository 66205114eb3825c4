/*
 * Caches unit entries in a static list that Set rebuilds from a server array. Its overrides read
 * level, job ids, job levels, equipment ids and added skills straight from the entry's own JSON
 * fields, and resolve the ids through the master tables. Personality is never available for these
 * units.
 */
using System;
using System.Collections.Generic;

public class UserUnitTempModel : CommonUnitModel
{
    static List<UserUnitTempModel> list = new List<UserUnitTempModel>();
    public UserUnitTempModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    public static UserUnitTempModel Find(Predicate<UserUnitTempModel> match)
    {
        return list.Find(match);
    }

    public static List<UserUnitTempModel> FindAll(Predicate<UserUnitTempModel> match)
    {
        return list.FindAll(match);
    }

    public static void Set(object jsonString)
    {
        UserUnitTempModel.list = new List<UserUnitTempModel>();

        JsonObject json = new JsonObject(jsonString);

        if (json == null) return;

        List<object> jsonList = json.GetList();

        for (int i = 0; i < jsonList.Count; i++)
        {
            list.Add(new UserUnitTempModel(jsonList[i]));
        }
    }

    /// <summary>
    /// The key is read exactly as spelled, "add_sklls". Empty tokens are dropped, so an empty string
    /// gives an empty list.
    /// </summary>
    public override List<MasterSkillModel> addSkills
    {
        get
        {
            List<MasterSkillModel> result = new List<MasterSkillModel>();

            string[] skills = jsonObject.GetString("add_sklls").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string skillstr in skills)
            {
                // int.Parse runs inside the predicate, so a non-numeric token throws at the first
                // comparison. Ids with no master skill are dropped.
                MasterSkillModel model = MasterSkillModel.Find(x => x.id == int.Parse(skillstr));
                if (model != null)
                {
                    result.Add(model);
                }
            }
            return result;
        }
    }

    public override MasterItemModel equip_1
    {
        get
        {
            // A missing key reads as 0, so the slot resolves to whatever master item has id 0, if
            // any. GetInt runs again for each item compared.
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("equip_1"));
        }
    }

    public override MasterItemModel equip_2
    {
        get
        {
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("equip_2"));
        }
    }

    public override MasterItemModel equip_3
    {
        get
        {
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("equip_3"));
        }
    }

    public override MasterItemModel equip_4
    {
        get
        {
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("equip_4"));
        }
    }

    public override MasterItemModel equip_5
    {
        get
        {
            return MasterItemModel.Find(x => x.id == jsonObject.GetInt("equip_5"));
        }
    }

    public override int lv
    {
        get
        {
            return jsonObject.GetInt("lv");
        }
    }

    public override MasterJobModel nowMasterJob
    {
        get
        {
            return MasterJobModel.Find(x => x.id == jsonObject.GetInt("now_job_id"));
        }
    }

    public override MasterJobModel baseMasterJob
    {
        get
        {
            return MasterJobModel.Find(x => x.id == jsonObject.GetInt("base_job_id"));
        }
    }

    /// <summary>
    /// The level for now_job_id is reported as mainJobLv, and the level for base_job_id as
    /// subJobLv.
    /// </summary>
    public override int mainJobLv
    {
        get
        {
            return jsonObject.GetInt("now_job_lv");
        }
    }

    public override int subJobLv
    {
        get
        {
            return jsonObject.GetInt("base_job_lv");
        }
    }

    public override MasterPersonalityModel masterPersonality
    {
        get
        {
            // Always null, so callers get no personality for these units.
            return null;
        }
    }
}
