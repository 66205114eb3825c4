/*
 * Caches the skills added to user units as a static list of JSON-backed entries. Set rebuilds the
 * list from a server array, and GetAddSkills picks the entries for one unit id. masterSkill
 * resolves an entry's skill through MasterSkillModel on every read.
 */
using System;
using System.Collections.Generic;

public class UserUnitSkillModel : CommonModel
{
    static List<UserUnitSkillModel> list = new List<UserUnitSkillModel>();
    public UserUnitSkillModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    public static UserUnitSkillModel Find(Predicate<UserUnitSkillModel> match)
    {
        return list.Find(match);
    }

    public static List<UserUnitSkillModel> FindAll(Predicate<UserUnitSkillModel> match)
    {
        return list.FindAll(match);
    }

    public static List<UserUnitSkillModel> GetAddSkills(int userUnitId)
    {
        return FindAll(x => x.userUnitId == userUnitId);
    }

    public static void Set(object jsonString)
    {
        // The previous list is discarded first, so no entries from an earlier Set remain.
        UserUnitSkillModel.list = new List<UserUnitSkillModel>();

        JsonObject json = new JsonObject(jsonString);

        if (json == null) return;

        List<object> jsonList = json.GetList();

        for (int i = 0; i < jsonList.Count; i++)
        {
            list.Add(new UserUnitSkillModel(jsonList[i]));
        }
    }

    public override int userUnitId
    {
        get
        {
            // A missing key reads as 0.
            return jsonObject.GetInt("user_unit_id");
        }
    }

    public int masterSkillId
    {
        get
        {
            return jsonObject.GetInt("master_skill_id");
        }
    }

    public MasterSkillModel masterSkill
    {
        get
        {
            return MasterSkillModel.Find(x => x.id == masterSkillId);
        }
    }
}
