/*
 * Holds the player's units as a static cache of UserUnitModel entries, each backed by a
 * JsonObject. Set rebuilds the cache from a server array, Replace merges a partial array into it,
 * and the static Find helpers and many instance properties read from it. Instance properties
 * derive the sell price, fusion experience, equipped items and flags for selling, fusion,
 * power-up, skill extension, evolution and crystals. They do this by combining the unit's own JSON
 * with master tables and the selection held in GameValue. Several flags compare against the unit
 * found by GameValue.selectUserUnitId, so that unit must be in the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UserUnitModel : CommonUnitModel
{
    /// <summary>
    /// Shared by all instances; Set replaces it whole and Replace edits it in place.
    /// </summary>
    static List<UserUnitModel> list = new List<UserUnitModel>();
    public UserUnitModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }
    public static UserUnitModel GetSelect()
    {
        // Returns null when the selected id is not in the cache.
        return Find(x => x.id == GameValue.selectUserUnitId);
    }

    public static UserUnitModel Find(Predicate<UserUnitModel> match)
    {
        return list.Find(match);
    }

    public static List<UserUnitModel> FindAll(Predicate<UserUnitModel> match)
    {
        return list.FindAll(match);
    }

    public static List<UserUnitModel> GetAllUnits()
    {
        if (list == null) return new List<UserUnitModel>();
        // Keeps only units owned by the current user, while Find, FindAll and GetEquipCrystalCount
        // search the whole cache.
        return FindAll(x => x.userId == UserModel.myUser.userId);
    }

    public static int GetEquipCrystalCount(int id)
    {
        return list.FindAll(x => x.crystal == id).Count;
    }

    public static IEnumerator Replace(object jsonString)
    {
        if (jsonString == null) yield break;

        JsonObject json = new JsonObject(jsonString);

        if (json == null) yield break;

        List<object> jsonList = json.GetList();

        for (int i = 0; i < jsonList.Count; i++)
        {
            // Null array elements are skipped.
            if (jsonList[i] == null) continue;

            UserUnitModel data = new UserUnitModel(jsonList[i]);
            UserUnitModel now = UserUnitModel.list.Find(x => x.id == data.id);

            // An entry with status 0, or with no status key, which reads as 0, is removed.
            // List.Remove with no match, null included, just returns false. Any other entry
            // replaces the cached entry with the same id at its index, or is appended if there is
            // none.
            if (data.jsonObject.GetInt("status") == 0)
            {
                UserUnitModel.list.Remove(now);
            }
            else
            {
                if (now == null)
                {
                    UserUnitModel.list.Add(data);
                }
                else
                {
                    int index = UserUnitModel.list.FindIndex(x => x.id == data.id);
                    UserUnitModel.list[index] = data;
                }
                // Waits a frame after each add or update, spreading a large merge over frames.
                // Removals do not wait.
                yield return null;
            }
        }
    }

    public static void Set(object jsonString)
    {
        // The old cache is dropped first, so if the input is not an array, GetList returns null,
        // the loop throws and the cache is left empty.
        UserUnitModel.list = new List<UserUnitModel>();

        JsonObject json = new JsonObject(jsonString);

        if (json == null) return;

        List<object> jsonList = json.GetList();

        for (int i = 0; i < jsonList.Count; i++)
        {
            list.Add(new UserUnitModel(jsonList[i]));
        }
    }

    public List<MasterSkillModel> jobAllSkills
    {
        get
        {
            return MasterJobSkillModel.GetValidSkills(mainJob.id, mainJob.maxLevel, mainJob.element);
        }
    }

    public int releaseSkillSlot
    {
        get
        {
            return jsonObject.GetInt("release_skill_slot");
        }
    }

    public override int powerUpCount
    {
        get
        {
            return jsonObject.GetInt("up_count");
        }
    }

    public UserItemModel equip_user_1
    {
        get
        {
            // Slots 1 to 5 look up this unit's item of master category 4 to 8 in turn, and each
            // read runs UserItemModel.Find again.
            return UserItemModel.Find(x => x.userUnitId == id && (x.masterItem.category == 4));
        }
    }

    public UserItemModel equip_user_2
    {
        get
        {
            return UserItemModel.Find(x => x.userUnitId == id && (x.masterItem.category == 5));
        }
    }

    public UserItemModel equip_user_3
    {
        get
        {
            return UserItemModel.Find(x => x.userUnitId == id && (x.masterItem.category == 6));
        }
    }

    public UserItemModel equip_user_4
    {
        get
        {
            return UserItemModel.Find(x => x.userUnitId == id && (x.masterItem.category == 7));
        }
    }

    public UserItemModel equip_user_5
    {
        get
        {
            return UserItemModel.Find(x => x.userUnitId == id && (x.masterItem.category == 8));
        }
    }

    public override MasterItemModel equip_1
    {
        get
        {
            // The equip_user getter runs twice here, so each read does two lookups. The result is
            // null when the slot is empty.
            return equip_user_1 != null ? equip_user_1.masterItem : null;
        }
    }

    public override MasterItemModel equip_2
    {
        get
        {
            return equip_user_2 != null ? equip_user_2.masterItem : null;
        }
    }

    public override MasterItemModel equip_3
    {
        get
        {
            return equip_user_3 != null ? equip_user_3.masterItem : null;
        }
    }

    public override MasterItemModel equip_4
    {
        get
        {
            return equip_user_4 != null ? equip_user_4.masterItem : null;
        }
    }

    public override MasterItemModel equip_5
    {
        get
        {
            return equip_user_5 != null ? equip_user_5.masterItem : null;
        }
    }

    public List<UserItemModel> GetValidEquipUserItem(int category = 0)
    {
        // Category 0 or below returns the whole list from UserItemModel.GetByType for the valid
        // equip items, and a positive value keeps only that master category.
        List<UserItemModel> models = UserItemModel.GetByType(GetValidEquipItem().ToArray());
        if (category > 0)
        {
            return models.FindAll(x => x.masterItem.category == category);
        }
        return models;
    }

    public int maxSkillSlot
    {
        get
        {
            // For example, release_skill_slot 2 with START_SKILL_SLOT 3 gives 5.
            return jsonObject.GetInt("release_skill_slot") + MasterDefineModel.GetValueToInt("START_SKILL_SLOT");
        }
    }

    public override int maxLv
    {
        get
        {
            return base.maxLv;
        }
    }

    public int sell
    {
        get
        {
            int addTotal = addHp + addMp + addAtk + addDef + addSpd + addMat + addMdf;
            int money = MasterDefineModel.GetValueToInt("SELL_UNIT_MONEY_" + rare);
            // The base money for the rarity grows 5% for each level above 1, plus 500 for each
            // plus point. For example, money 1000, lv 11 and a plus total of 2 give 1000 * 1.5 +
            // 1000 = 2500.
            return UnityEngine.Mathf.FloorToInt(money * (1 + (lv - 1) * 0.05f) + (addTotal * 500));
        }
    }

    public bool isParty
    {
        get
        {
            return UserPartyModel.CheckUnitParty(id);
        }
    }

    public bool isPartyEdit
    {
        get
        {
            return UserPartyModel.CheckUnitNowParty(id);
        }
    }

    public bool isSell
    {
        get
        {
            // Favorites and party members cannot be picked, and no unit can be picked once ten are
            // selected.
            if (favorite > 0) return false;
            if (isParty) return false;
            if (GameValue.selectList.Count >= 10) return false;
            return true;
        }
    }

    public bool isPowerUpMaterial
    {
        get
        {
            // Throws NullReferenceException when the selected unit is missing, unless the power-up
            // check returns first.
            UserUnitModel baseUnit = Find(x => x.id == GameValue.selectUserUnitId);

            if (powerUpCount >= GameValue.maxPowerUp) return false;
            if (masterUnitId != baseUnit.masterUnitId) return false;
            if (id == GameValue.selectUserUnitId) return false;
            return true;
        }
    }

    public bool isFusionMaterial
    {
        get
        {
            UserUnitModel baseUnit = Find(x => x.id == GameValue.selectUserUnitId);

            if (favorite > 0) return false;
            if (isParty) return false;
            if (GameValue.selectList.Count >= 10) return false;
            if (GameValue.selectUserUnitId == id) return false;

            // The checks run in order. Once the exclusions pass, a unit of the same master type
            // with power-up room always qualifies. Otherwise any material works while the base is
            // below max level. At max level the material needs a plus stat the base can still
            // raise, for example base addAtk below maxPlusValue and material addAtk 3.
            if (powerUpCount < GameValue.maxPowerUp && masterUnitId == baseUnit.masterUnitId) return true;

            if (baseUnit.isMaxLv == false)
            {
                return true;
            }
            else
            {
                if (totalAdd <= 0)
                {
                    return false;
                }
                else
                {
                    if (baseUnit.addHp < GameValue.maxPlusValue && addHp > 0) return true;
                    if (baseUnit.addMp < GameValue.maxPlusValue && addMp > 0) return true;
                    if (baseUnit.addAtk < GameValue.maxPlusValue && addAtk > 0) return true;
                    if (baseUnit.addDef < GameValue.maxPlusValue && addDef > 0) return true;
                    if (baseUnit.addSpd < GameValue.maxPlusValue && addSpd > 0) return true;
                    if (baseUnit.addMat < GameValue.maxPlusValue && addMat > 0) return true;
                    if (baseUnit.addMdf < GameValue.maxPlusValue && addMdf > 0) return true;

                    return false;
                }
            }
        }
    }

    public bool isFusion
    {
        get
        {
            // True while anything can still grow: unit level, either job level, any of the seven
            // plus stats, or the power-up count.
            if (isMaxLv == false) return true;

            if (baseUserJob.isMaxLv == false) return true;
            if (nowUserJob.isMaxLv == false) return true;

            if (addHp < GameValue.maxPlusValue) return true;
            if (addMp < GameValue.maxPlusValue) return true;
            if (addAtk < GameValue.maxPlusValue) return true;
            if (addDef < GameValue.maxPlusValue) return true;
            if (addSpd < GameValue.maxPlusValue) return true;
            if (addMat < GameValue.maxPlusValue) return true;
            if (addMdf < GameValue.maxPlusValue) return true;

            if (powerUpCount < GameValue.maxPowerUp) return true;
            return false;
        }
    }

    public bool isSkillExtend
    {
        get
        {
            UserUnitModel baseUnit = Find(x => x.id == GameValue.selectUserUnitId);

            if (favorite > 0) return false;
            if (isParty) return false;
            if (GameValue.selectUserUnitId == id) return false;
            // The material must share the base unit's element.
            if (baseUnit.element != element) return false;

            return true;
        }
    }

    public bool isEvolutionSelect
    {
        get
        {
            MasterUnitEvolutionModel model = MasterUnitEvolutionModel.Find(x => x.masterUnitId == masterUnitId);
            return model != null;
        }
    }

    public bool isEvolution
    {
        get
        {
            // Needs max normal level and an evolution entry that checkEvol accepts, whereas
            // isEvolutionSelect only checks that an entry exists.
            if (isMaxNormalLv == false) return false;
            if (MasterUnitEvolutionModel.checkEvol(masterUnitId) == false) return false;
            return true;
        }
    }

    public bool isCrystal
    {
        get
        {
            if (isMaxFinalLv == false) return false;
            if (baseUserJob.isMaxLv == false) return false;
            return true;
        }
    }

    public int totalExp
    {
        get
        {
            // The experience needed to reach the current level at this rarity, plus the experience
            // gained within that level.
            return MasterLevelUnitModel.GetTotalExpCastLv(lv, rare) + exp;
        }
    }

    public int GetFusionExp(int element)
    {
        int rareExp = MasterDefineModel.GetValueToInt("FUSION_UNIT_EXP_" + rare);
        int mag = MasterDefineModel.GetValueToInt("FUSION_DIFFERENT_ELEMENT_EXP_MAG");
        // A material of the same element as the given one uses the same-element multiplier instead
        // of the different-element one.
        if (element == this.element)
        {
            mag = MasterDefineModel.GetValueToInt("FUSION_SAME_ELEMENT_EXP_MAG");
        }
        // For example, totalExp 1000, rareExp 100, mag 150 and bonusExp 0 give floor(200 + 100) *
        // 150 / 100 = 450. The multiply comes before the integer division, so only the final
        // division truncates.
        return UnityEngine.Mathf.FloorToInt(totalExp * 0.2f + rareExp) * mag / 100 + masterUnit.bonusExp;
    }
}
