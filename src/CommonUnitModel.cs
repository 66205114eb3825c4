/*
 * Models one game unit on top of a JSON-backed base, turning stored values such as lv, job ids,
 * crystal and personality into level caps, skill lists, stats and sprite names. Skill lists are
 * assembled from the main job, the sub job, the crystal job and per-unit extra skills, and the
 * passive ones feed GetAddEffectValues, which supplies flat and percentage bonuses. Each final
 * stat sums a level-based base (CalParam plus job character growth), an add value, skill bonuses,
 * equipment bonuses and, for five stats, a personality term. Base, skill and equipment stats are
 * cached on first read and refreshed by ReloadStatus, ReloadSkillStatus and ReloadEquipStatus,
 * base first, because the other two multiply the cached base values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Raw values (lv, exp, job ids, crystal, personality, favorite) are read from the inherited
/// jsonObject, and everything else is resolved through static Find lookups on master and user
/// tables, so most getters recompute on every read; only the base, skill and equipment stats, seven
/// of each, are cached.
/// </summary>
public class CommonUnitModel : CommonModel, InterfaceModel
{
    /**
     * [コンストラクタ]
     */
    public CommonUnitModel()
    {
    }

    /**
     * [PowerUpCount]
     * 変身最大値取得
     */
    public virtual int powerUpCount
    {
        // Returns 0 here, so CalParam adds no power-up rate and extendLv stays 0 unless a derived
        // class overrides this; both read it through the virtual property.
        get { return 0; }
    }
    /**
     * [Crystal]
     * 変身ユニットID取得
     */
    public virtual int crystal
    {
        // Stored as an int under "crystal"; the setter writes straight back but clears none of the
        // cached stats, which depend on the crystal through masterJobChara and the passive list,
        // so call the Reload methods after changing it.
        get { return jsonObject.GetInt("crystal"); }
        set { jsonObject.SetInt("crystal", value); }
    }

    /**
     * [CrystalUnit]
     * 変身マスタユニット情報を取得
     */
    public virtual MasterUnitModel crystalUnit
    {
        get
        {
            // Matches the master unit whose id equals crystal; crystalJob treats a null result
            // here as "no crystal unit".
            return MasterUnitModel.Find((x) =>
            {
                return x.id == crystal;
            });
        }
    }

    /**
     * [CrystalJob]
     * 変身ジョブ情報を取得
     */
    public virtual MasterJobModel crystalJob
    {
        // Repeats the crystalUnit lookup on every read; a null unit gives a null job, and every
        // crystal-dependent getter below branches on that null.
        get { return (crystalUnit == null ? null : crystalUnit.masterJob); }
    }

    /**
     * [CrystalJobSkill]
     * 変身ジョブスキル情報を取得
     */
    public virtual List<MasterSkillModel> crystalSkill
    {
        get
        {
            // With no crystal job an empty new list is returned rather than null, so callers can
            // AddRange it directly.
            if (crystalJob == null)
            {
                return new List<MasterSkillModel>();
            }
            // Passes the crystal job's maxLevel as the level, unlike the main and sub jobs, which
            // pass the user's stored job levels; the unit's element is the filter in all three
            // cases.
            return MasterJobSkillModel.GetValidSkills(
                crystalJob.id,
                crystalJob.maxLevel,
                element
            );
        }
    }

    /**
     * [MasterJobChara]
     * マスタジョブキャラ情報を取得
     */
    public virtual MasterJobCharaModel masterJobChara
    {
        get
        {
            // The crystal job's character record wins; otherwise the id 1 record is used, which is
            // also what originJobChara returns, so without a crystal job the GetLv* formulas add
            // that record's growth twice.
            if (crystalJob != null)
            {
                return crystalJob.masterJobChara;
            }
            return MasterJobCharaModel.Find((x) =>
            {
                return x.id == 1;
            });
        }
    }

    /**
     * [OriginJobChara]
     * 元々のjob_charaのみ
     */
    public virtual MasterJobCharaModel originJobChara
    {
        // Always the id 1 record, whatever the crystal, giving the GetLv* formulas a second growth
        // term that does not change with the crystal.
        get { return MasterJobCharaModel.Find((x) => { return x.id == 1; }); }
    }

    /**
     * [ValidSkills]
     * 有効なスキル一覧(スキルが重複している場合、スキルは省略）
     */
    public virtual List<MasterSkillModel> validSkills
    {
        get
        {
            List<MasterSkillModel> resultList = new List<MasterSkillModel>();

            // Keeps the first occurrence of each skill in validDupSkills order, comparing with
            // List.Contains and so with the skill type's Equals; main [A,B] plus sub [B,C] gives
            // [A,B,C]. The Contains scan makes this quadratic in the list length.
            foreach (MasterSkillModel skill in validDupSkills)
            {
                if (!resultList.Contains(skill))
                {
                    resultList.Add(skill);
                }
            }
            return resultList;
        }
    }

    /**
     * [ValidDupSkills]
     * 有効なスキル一覧(スキルが重複している場合、スキルも重複して表示)
     */
    public virtual List<MasterSkillModel> validDupSkills
    {
        get
        {
            // Built in a fixed order: main job skills, sub job skills, crystal skills, then added
            // skills. Duplicates are kept, so passiveSkills and every effect sum built on it count
            // a skill once per source.
            List<MasterSkillModel> validSkills = new List<MasterSkillModel>();
            validSkills.AddRange(this.jobSkills);
            // The sub job is added only when its id differs from the main job's; with equal ids
            // only the main job list at mainJobLv is used and subJobLv is ignored.
            if (mainJob.id != subJob.id)
            {
                validSkills.AddRange(MasterJobSkillModel.GetValidSkills(subJob.id, subJobLv, element));

            }

            // crystalSkill would return an empty list anyway; this check skips its lookups in that
            // case.
            if (crystalJob != null)
            {
                validSkills.AddRange(crystalSkill);
            }

            validSkills.AddRange(this.addSkills);

            return validSkills;
        }
    }
    /**
     * [ValidDupSkills2]
     * 有効なスキル一覧(スキルが重複している場合、スキルも重複して表示)
     */
    public virtual List<MasterSkillModel> validDupSkills2
    {
        get
        {
            // Same order and rules as validDupSkills but without the crystal job's skills, giving
            // the skill list as it stands without the crystal contribution.
            List<MasterSkillModel> validSkills = new List<MasterSkillModel>();
            validSkills.AddRange(this.jobSkills);
            if (mainJob.id != subJob.id)
            {
                validSkills.AddRange(MasterJobSkillModel.GetValidSkills(subJob.id, subJobLv, element));

            }

            validSkills.AddRange(this.addSkills);
            return validSkills;
        }
    }

    public virtual List<MasterSkillModel> jobSkills
    {
        get
        {
            // Main job skills at the user's main job level and the unit's element, copied into a
            // fresh list so callers can append to it without touching the list GetValidSkills
            // returned.
            List<MasterSkillModel> validSkills = new List<MasterSkillModel>();
            validSkills.AddRange(
                MasterJobSkillModel.GetValidSkills(
                  mainJob.id,
                  mainJobLv,
                  element
                )
            );
            return validSkills;
        }
    }

    public virtual List<MasterSkillModel> addSkills
    {
        get
        {
            List<MasterSkillModel> resultList = new List<MasterSkillModel>();
            // Per-unit extra skills keyed by this unit's id; entries whose masterSkill resolves to
            // null are dropped rather than added as nulls.
            List<UserUnitSkillModel> list = UserUnitSkillModel.GetAddSkills(id);
            foreach (UserUnitSkillModel userUnitSkillModel in list)
            {
                if (userUnitSkillModel.masterSkill != null)
                {
                    resultList.Add(userUnitSkillModel.masterSkill);
                }
            }

            return resultList;
        }
    }


    /**
     * [PassiveSkills]
     */
    public virtual List<MasterSkillModel> passiveSkills
    {
        get
        {
            // Filters the duplicate-keeping list, so a passive reachable from two sources appears
            // twice and GetAddEffectValues sums its effect twice. The whole skill list is rebuilt
            // on each read.
            return validDupSkills.FindAll((x) =>
            {
                var isPassive = true; return x.isPassive == isPassive;
            });
        }
    }

    /**
     * [equip_1（腕）]
     */
    public virtual MasterItemModel equip_1
    {
        // Each of the five slots returns null here, so GetEquip and the GetEquip* sums see no gear
        // unless a derived class overrides these virtual slots.
        get { return null; }
    }
    /**
     * [equip_2（アクセ1）]
     */
    public virtual MasterItemModel equip_2
    {
        get { return null; }
    }
    /**
     * [equip_3（アクセ2）]
     */
    public virtual MasterItemModel equip_3
    {
        get { return null; }
    }
    /**
     * [equip_4（アクセ3）]
     */
    public virtual MasterItemModel equip_4
    {
        get { return null; }
    }
    /**
     * [equip_5（アクセ4）]
     */
    public virtual MasterItemModel equip_5
    {
        get { return null; }
    }

    /**
     * [装備情報を返却]
     */
    public MasterItemModel GetEquip(int category)
    {
        // Maps item category 4 to equip_1 through 8 to equip_5; category 6, for example, returns
        // equip_3, and any category outside 4 to 8 returns null.
        if (category == 4)
        {
            return equip_1;
        }
        else if (category == 5)
        {
            return equip_2;
        }
        else if (category == 6)
        {
            return equip_3;
        }
        else if (category == 7)
        {
            return equip_4;
        }
        else if (category == 8)
        {
            return equip_5;
        }

        return null;
    }

    /**
     * [変数再取得]
     */
    public void ReloadStatus()
    {
        // Clears all seven base-stat cache flags so the next read of hp through mdf recomputes
        // from the current lv and jobs. Call this before ReloadSkillStatus and ReloadEquipStatus,
        // whose percentage terms multiply these cached base values.
        hp_ = mp_ = atk_ = def_ = spd_ = mat_ = mdf_ = false;

        int a = 0;
        a = _hp;
        a = _mp;
        a = _atk;
        a = _def;
        a = _spd;
        a = _mat;
        a = _mdf;
    }

    /**
     * [hp]
     */
    public virtual int hp
    {
        get
        {
            // Computed once from the current lv and cached behind hp_; later changes to lv, job or
            // crystal are not seen until ReloadStatus clears the flag. The other six base stats
            // follow the same pattern.
            if (!hp_)
            {
                hp_ = true;
                _hp = GetLvHp(lv, 0);
            }
            return _hp;
        }
    }

    /// <summary>
    /// Cache flag for hp: false means _hp must be recomputed on the next read.
    /// </summary>
    bool hp_ = false;
    int _hp;

    /**
     * [mp]
     */
    public virtual int mp
    {
        get
        {
            if (!mp_)
            {
                mp_ = true;
                // Same lazy pattern as hp, using GetLvMp at the current lv.
                _mp = GetLvMp(lv, 0);
            }
            return _mp;
        }
    }

    bool mp_ = false;
    int _mp;

    /**
     * [atk]
     */
    public virtual int atk
    {
        get
        {
            if (!atk_)
            {
                atk_ = true;
                // Same lazy pattern as hp, using GetLvAtk; fixedAtk adds personalAtk on top, which
                // is not cached.
                _atk = GetLvAtk(lv, 0);
            }
            return _atk;
        }
    }

    bool atk_ = false;
    int _atk;

    /**
     * [def]
     */
    public virtual int def
    {
        get
        {
            if (!def_)
            {
                def_ = true;
                _def = GetLvDef(lv, 0);
            }
            return _def;
        }
    }

    bool def_ = false;
    int _def;

    /**
     * [spd]
     */
    public virtual int spd
    {
        get
        {
            if (!spd_)
            {
                spd_ = true;
                _spd = GetLvSpd(lv, 0);
            }
            return _spd;
        }
    }

    bool spd_ = false;
    int _spd;

    /**
     * [mat]
     */
    public virtual int mat
    {
        get
        {
            if (!mat_)
            {
                mat_ = true;
                _mat = GetLvMat(lv, 0);
            }
            return _mat;
        }
    }

    bool mat_ = false;
    int _mat;

    /**
     * [mdf]
     */
    public virtual int mdf
    {
        get
        {
            if (!mdf_)
            {
                mdf_ = true;
                _mdf = GetLvMdf(lv, 0);
            }
            return _mdf;
        }
    }
    bool mdf_ = false;
    int _mdf;
    /**
     * [変数再取得]
     */
    public void ReloadSkillStatus()
    {
        // Clears the seven skill-stat flags and then reads each property, so the values are
        // recomputed and re-cached right away instead of on first use.
        skillHp_ = skillMp_ = skillAtk_ = skillDef_ = skillSpd_ = skillMat_ = skillMdf_ = false;

        int a = 0;
        // Order of these reads does not matter: each skill stat depends only on the passive list
        // and its own base stat, which is recomputed lazily if ReloadStatus cleared it.
        a = skillHp;
        a = skillMp;
        a = skillAtk;
        a = skillDef;
        a = skillMdf;
        a = skillMat;
        a = skillSpd;
    }

    /**
     * [skillHp]
     */
    public virtual int skillHp
    {
        get
        {
            // The value depends on the passive skill list and on hp, so a stale hp cache is
            // carried into it until both caches are reloaded.
            if (!skillHp_)
            {
                skillHp_ = true;
                // A crystal or job change alters passiveSkills, which this cached value will not
                // reflect until ReloadSkillStatus runs.
                _skillHp = GetSkillAddHp();
            }
            return _skillHp;
        }
    }

    int _skillHp;
    bool skillHp_ = false;

    /**
     * [skillMp]
     */
    public virtual int skillMp
    {
        get
        {
            if (!skillMp_)
            {
                skillMp_ = true;
                _skillMp = GetSkillAddMp();
            }
            return _skillMp;
        }
    }

    int _skillMp;
    bool skillMp_ = false;

    /**
     * [skillAtk]
     */
    public virtual int skillAtk
    {
        get
        {
            if (!skillAtk_)
            {
                skillAtk_ = true;
                _skillAtk = GetSkillAddAtk();
            }
            return _skillAtk;
        }
    }

    int _skillAtk;
    bool skillAtk_ = false;

    /**
     * [skillDef]
     */
    public virtual int skillDef
    {
        get
        {
            if (!skillDef_)
            {
                skillDef_ = true;
                _skillDef = GetSkillAddDef();
            }
            return _skillDef;
        }
    }

    int _skillDef;
    bool skillDef_ = false;

    /**
     * [skillSpd]
     */
    public virtual int skillSpd
    {
        get
        {
            if (!skillSpd_)
            {
                skillSpd_ = true;
                _skillSpd = GetSkillAddSpd();
            }
            return _skillSpd;
        }
    }

    int _skillSpd;
    bool skillSpd_ = false;

    /**
     * [skillMat]
     */
    public virtual int skillMat
    {
        get
        {
            if (!skillMat_)
            {
                skillMat_ = true;
                _skillMat = GetSkillAddMat();
            }
            return _skillMat;
        }
    }

    int _skillMat;
    bool skillMat_ = false;

    /**
     * [skillMdf]
     */
    public virtual int skillMdf
    {
        get
        {
            if (!skillMdf_)
            {
                skillMdf_ = true;
                _skillMdf = GetSkillAddMdf();
            }
            return _skillMdf;
        }
    }

    int _skillMdf;
    bool skillMdf_ = false;

    /**
     * [変数再取得]
     */
    public void ReloadEquipStatus()
    {
        // Clears the equipment caches and recomputes them at once; the percentage part multiplies
        // the cached base stats, so run ReloadStatus first when the level has changed.
        equipHp_ = equipMp_ = equipAtk_ = equipDef_ = equipSpd_ = equipMat_ = equipMdf_ = false;

        int a = 0;
        a = equipHp;
        a = equipMp;
        a = equipAtk;
        a = equipDef;
        a = equipSpd;
        a = equipMat;
        a = equipMdf;
    }


    /**
     * [equipHp]
     */
    public virtual int equipHp
    {
        get
        {
            if (!equipHp_)
            {
                equipHp_ = true;
                // Calls GetEquipHp with no arguments, so it uses this unit's own slots; the other
                // six equipment stats do the same.
                _equipHp = GetEquipHp();
            }
            return _equipHp;
        }
    }

    int _equipHp;
    bool equipHp_ = false;

    /**
     * [equipMp]
     */
    public virtual int equipMp
    {
        get
        {
            if (!equipMp_)
            {
                equipMp_ = true;
                _equipMp = GetEquipMp();
            }
            return _equipMp;
        }
    }

    int _equipMp;
    bool equipMp_ = false;

    /**
     * [equipAtk]
     */
    public virtual int equipAtk
    {
        get
        {
            if (!equipAtk_)
            {
                equipAtk_ = true;
                _equipAtk = GetEquipAtk();
            }
            return _equipAtk;
        }
    }

    int _equipAtk;
    bool equipAtk_ = false;

    /**
     * [equipDef]
     */
    public virtual int equipDef
    {
        get
        {
            if (!equipDef_)
            {
                equipDef_ = true;
                _equipDef = GetEquipDef();
            }
            return _equipDef;
        }
    }

    int _equipDef;
    bool equipDef_ = false;

    /**
     * [equipSpd]
     */
    public virtual int equipSpd
    {
        get
        {
            if (!equipSpd_)
            {
                equipSpd_ = true;
                _equipSpd = GetEquipSpd();
            }
            return _equipSpd;
        }
    }

    int _equipSpd;
    bool equipSpd_ = false;

    /**
     * [equipMat]
     */
    public virtual int equipMat
    {
        get
        {
            if (!equipMat_)
            {
                equipMat_ = true;
                _equipMat = GetEquipMat();
            }
            return _equipMat;
        }
    }

    int _equipMat;
    bool equipMat_ = false;

    /**
     * [equipMdf]
     */
    public virtual int equipMdf
    {
        get
        {
            if (!equipMdf_)
            {
                equipMdf_ = true;
                _equipMdf = GetEquipMdf();
            }
            return _equipMdf;
        }
    }

    int _equipMdf;
    bool equipMdf_ = false;

    /**
     * [fixedHp]
     */
    public virtual int fixedHp
    {
        // Sum of independently cached or derived parts; for example hp 500, addHp 0, skillHp 45
        // and equipHp 80 give 625. HP and MP have no personality term, unlike the five stats
        // below.
        get { return this.hp + this.addHp + this.skillHp + this.equipHp; }
    }

    /**
     * [fixedMp]
     */
    public virtual int fixedMp
    {
        // Same sum as fixedHp with the MP parts, and likewise no personality term.
        get { return this.mp + this.addMp + this.skillMp + this.equipMp; }
}

    /**
     * [fixedAtk]
     */
    public virtual int fixedAtk
    {
        // Adds personalAtk, which is recomputed from lv on every read and so follows level changes
        // even while the other parts are still cached.
        get { return this.atk + this.addAtk + this.skillAtk + this.equipAtk + personalAtk; }
    }

    /**
     * [fixedDef]
     */
    public virtual int fixedDef
    {
        get { return this.def + this.addDef + this.skillDef + this.equipDef + personalDef; }
    }

    /**
     * [fixedSpd]
     */
    public virtual int fixedSpd
    {
        get { return this.spd + this.addSpd + this.skillSpd + this.equipSpd + personalSpd; }
    }

    /**
     * [fixedMat]
     */
    public virtual int fixedMat
    {
        get { return this.mat + this.addMat + this.skillMat + this.equipMat + personalMat; }
    }

    /**
     * [fixedMdf]
     */
    public virtual int fixedMdf
    {
        get { return this.mdf + this.addMdf + this.skillMdf + this.equipMdf + personalMdf; }
}

    /**
     * [fixedHit]
     */
    public virtual int fixedHit
    {
        // Hit, avoid and critical have no base value: they are only the summed passive effects, so
        // a unit with no matching passive gets 0.
        get { return this.GetAddEffectValues(GameValue.effectPassiveHit); }
    }

    /**
     * [fixedAvoid]
     */
    public virtual int fixedAvoid
    {
        get { return this.GetAddEffectValues(GameValue.effectPassiveAvoid); }
    }

    /**
     * [fixedCritical]
     */
    public virtual int fixedCritical
    {
        get { return this.GetAddEffectValues(GameValue.effectPassiveCritical); }
}

    /**
     * [PersonalAtk]
     */
    public virtual int personalAtk
    {
        // Scales the personality's addAtk by lv/99 and floors: lv 50 with addAtk 30 gives floor(50
        // * 0.30303) = 15. Without a personality record the term is 0.
        get { return (masterPersonality == null) ? 0 : Mathf.FloorToInt(lv * (masterPersonality.addAtk / 99f)); }
    }

    /**
     * [PersonalDef]
     */
    public virtual int personalDef
    {
        get { return (masterPersonality == null) ? 0 : Mathf.FloorToInt(lv * (masterPersonality.addDef / 99f)); }
    }

    /**
     * [PersonalSpd]
     */
    public virtual int personalSpd
    {
        get { return (masterPersonality == null) ? 0 : Mathf.FloorToInt(lv * (masterPersonality.addSpd / 99f)); }
    }

    /**
     * [PersonalMat]
     */
    public virtual int personalMat
    {
        get { return (masterPersonality == null) ? 0 : Mathf.FloorToInt(lv * (masterPersonality.addMat / 99f)); }
    }

    /**
     * [PersonalMdf]
     */
    public virtual int personalMdf
    {
        get { return (masterPersonality == null) ? 0 : Mathf.FloorToInt(lv * (masterPersonality.addMdf / 99f)); }
    }

    /**
     * [レベル時HP]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるHP上昇値
     */
    public int GetLvHp(int nowLv = 0, int add_powerup_count = 0)
    {
        // Three parts: CalParam's rate applied to the master unit's hp, plus a tenth of the job
        // character's hp per level above 1, plus the same for the id 1 record. Integer division
        // truncates each tenth separately: lv 36 with job-chara hp 25 gives 25 * 35 / 10 = 87 per
        // term. The default nowLv of 0 makes (nowLv - 1) negative, so both growth terms subtract.
        return CalParam(masterUnit.hp, nowLv, add_powerup_count) +
          ((masterJobChara.hp * (nowLv - 1 )) / 10) + ((originJobChara.hp * (nowLv - 1 )) / 10);
    }

    /**
     * [レベル時MP]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるMP上昇値
     */
    public int GetLvMp(int nowLv = 0, int add_powerup_count = 0)
    {
        // Same three-part formula as GetLvHp, using the mp fields of the master unit and of both
        // job character records.
        return CalParam(masterUnit.mp, nowLv, add_powerup_count) +
          ((masterJobChara.mp * (nowLv - 1 )) / 10) + ((originJobChara.mp * (nowLv - 1 )) / 10);
    }

    /**
     * [レベル時ATK]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるATK上昇値
     */
    public int GetLvAtk(int nowLv = 0, int add_powerup_count = 0)
    {
        // Same three-part formula as GetLvHp with the atk fields; the hp worked example applies
        // unchanged.
        return CalParam(masterUnit.atk, nowLv, add_powerup_count) +
          ((masterJobChara.atk * (nowLv - 1 )) / 10) + ((originJobChara.atk * (nowLv - 1 )) / 10);
    }

    /**
     * [レベル時DEF]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるDEF上昇値
     */
    public int GetLvDef(int nowLv = 0, int add_powerup_count = 0)
    {
        return CalParam(masterUnit.def, nowLv, add_powerup_count) +
          ((masterJobChara.def * (nowLv - 1 )) / 10) + ((originJobChara.def * (nowLv - 1 )) / 10);
    }

    /**
     * [レベル時SPD]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるSPD上昇値
     */
    public int GetLvSpd(int nowLv = 0, int add_powerup_count = 0)
    {
        return CalParam(masterUnit.spd, nowLv, add_powerup_count) +
          ((masterJobChara.spd * (nowLv - 1 )) / 10) + ((originJobChara.spd * (nowLv - 1 )) / 10);
    }
    /**
     * [レベル時MAT]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるMAT上昇値
     */
    public int GetLvMat(int nowLv = 0, int add_powerup_count = 0)
    {
        return CalParam(masterUnit.mat, nowLv, add_powerup_count) +
          ((masterJobChara.mat * (nowLv - 1 )) / 10) + ((originJobChara.mat * (nowLv - 1 )) / 10);
    }

    /**
     * [レベル時MDF]
     * @param {int} nowLv
     * @param {int} add_powerup_count
     * @return レベルによるMDF上昇値
     */
    public int GetLvMdf(int nowLv = 0, int add_powerup_count = 0)
    {
        return CalParam(masterUnit.mdf, nowLv, add_powerup_count) +
          ((masterJobChara.mdf * (nowLv - 1 )) / 10) + ((originJobChara.mdf * (nowLv - 1 )) / 10);
    }
    /**
     * [レベル計算]
     * @param {int} val
     * @param {int} lv
     * @param {int} add_powerup_count
     * @return レベルによる上昇値
     */
    public virtual int CalParam(int val, int lv = 0, int add_powerup_count = 0)
    {
        // Rate parts: a fixed 0.15, up to 0.7 for normal levels, the extended-level part, and up
        // to 0.05 for power-ups; their sum multiplies val.
        var base_rate = 0.15f;
        float normal_lv_rate = 0f;
        float extend_lv_rate = 0f;
        float power_rate = 0f;

        // Normal levels grow linearly from 0 at lv 1 to 0.7 at normalLvMax, and the rate stays at
        // 0.7 past it. For rare 5 (normalLvMax 70), lv 36 gives 35 / 69 * 0.7 ≈ 0.355; lv 0 or 1
        // leaves it at 0.
        if (lv > 1 && lv <= normalLvMax) normal_lv_rate = ((float)(lv - 1) / (float)(normalLvMax - 1)) * 0.7f;
        else if (lv > 1 && lv > normalLvMax) normal_lv_rate = 0.7f;
        // Above normalLvMax with a positive extendLvMax the rate is (lv - normalLvMax) /
        // extendLvMax * 0.1, so lv 80 at rare 5 gives 10 / 20 * 0.1 = 0.05; this branch has no
        // upper clamp. The fixed 0.1 branch is reached only when extendLvMax is 0 and lv is above
        // normalLvMax, as for rare 8 and up.
        if (lv > normalLvMax && 0 < extendLvMax) extend_lv_rate = ((float)(lv - normalLvMax) / (float)extendLvMax) * 0.1f;
        else if (lv > extendLvMax + normalLvMax) extend_lv_rate = 0.1f;
        // The unit's power-up count plus the caller's extra count is divided by 5 and clamped to 1
        // before the 0.05 weight: a total of 2 gives 0.02, and 5 or more gives 0.05.
        if (powerUpCount + add_powerup_count > 0)
        {
            power_rate = ((powerUpCount + add_powerup_count) / 5f);
            if (power_rate > 1) power_rate = 1;
            power_rate *= 0.05f;
        }

        // Floors the product: val 1000 at rare 5, lv 36, no power-ups gives floor(1000 * 0.50507)
        // = 505.
        return Mathf.FloorToInt(val * (base_rate + normal_lv_rate + extend_lv_rate + power_rate));
    }

    /**
     * [装備HP計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるHP上昇値
     */
    public int GetEquipHp(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        // A null argument falls back to the unit's own slot, so a caller previewing gear can
        // replace a slot but cannot force it empty by passing null.
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_hp = 0;
        // Each item adds its flat addHp plus its HP-rate passive as a percent of the cached base
        // hp, floored per item: hp 500, addHp 30 and rate 10 give 30 + 50 = 80. The percent is
        // taken of base hp, not of fixedHp.
        if (equip_1 != null) result_hp +=
            equip_1.addHp + Mathf.FloorToInt(hp * (equip_1.GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));
        if (equip_2 != null) result_hp +=
            equip_2.addHp + Mathf.FloorToInt(hp * (equip_2.GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));
        if (equip_3 != null) result_hp +=
            equip_3.addHp + Mathf.FloorToInt(hp * (equip_3.GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));
        if (equip_4 != null) result_hp +=
            equip_4.addHp + Mathf.FloorToInt(hp * (equip_4.GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));
        if (equip_5 != null) result_hp +=
            equip_5.addHp + Mathf.FloorToInt(hp * (equip_5.GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));

        return result_hp;
    }

    /**
     * [装備MP計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるMP上昇値
     */
    public int GetEquipMp(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        // Same slot fallback and per-item flat-plus-percent sum as GetEquipHp, using mp and the
        // MP-rate effect.
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_mp = 0;
        if (equip_1 != null) result_mp +=
            equip_1.addMp + Mathf.FloorToInt(mp * (equip_1.GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));
        if (equip_2 != null) result_mp +=
            equip_2.addMp + Mathf.FloorToInt(mp * (equip_2.GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));
        if (equip_3 != null) result_mp +=
            equip_3.addMp + Mathf.FloorToInt(mp * (equip_3.GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));
        if (equip_4 != null) result_mp +=
            equip_4.addMp + Mathf.FloorToInt(mp * (equip_4.GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));
        if (equip_5 != null) result_mp +=
            equip_5.addMp + Mathf.FloorToInt(mp * (equip_5.GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));

        return result_mp;
    }

    /**
     * [装備ATK計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるATK上昇値
     */
    public int GetEquipAtk(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_atk = 0;
        // Per item: flat addAtk plus floor of the cached base atk times the item's ATK-rate
        // percent; flooring per item means two 5% items can total less than one 10% item.
        if (equip_1 != null) result_atk +=
            equip_1.addAtk + Mathf.FloorToInt(atk * (equip_1.GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));
        if (equip_2 != null) result_atk +=
            equip_2.addAtk + Mathf.FloorToInt(atk * (equip_2.GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));
        if (equip_3 != null) result_atk +=
            equip_3.addAtk + Mathf.FloorToInt(atk * (equip_3.GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));
        if (equip_4 != null) result_atk +=
            equip_4.addAtk + Mathf.FloorToInt(atk * (equip_4.GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));
        if (equip_5 != null) result_atk +=
            equip_5.addAtk + Mathf.FloorToInt(atk * (equip_5.GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));

        return result_atk;
    }

    /**
     * [装備DEF計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるDEF上昇値
     */
    public int GetEquipDef(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_def = 0;
        // Same per-item rule as the other equipment sums, with def and the DEF-rate effect.
        if (equip_1 != null) result_def +=
            equip_1.addDef + Mathf.FloorToInt(def * (equip_1.GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));
        if (equip_2 != null) result_def +=
            equip_2.addDef + Mathf.FloorToInt(def * (equip_2.GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));
        if (equip_3 != null) result_def +=
            equip_3.addDef + Mathf.FloorToInt(def * (equip_3.GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));
        if (equip_4 != null) result_def +=
            equip_4.addDef + Mathf.FloorToInt(def * (equip_4.GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));
        if (equip_5 != null) result_def +=
            equip_5.addDef + Mathf.FloorToInt(def * (equip_5.GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));

        return result_def;
    }

    /**
     * [装備SPD計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるSPD上昇値
     */
    public int GetEquipSpd(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_spd = 0;
        // Same per-item rule with spd and the SPD-rate effect; empty slots contribute nothing.
        if (equip_1 != null) result_spd +=
            equip_1.addSpd + Mathf.FloorToInt(spd * (equip_1.GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));
        if (equip_2 != null) result_spd +=
            equip_2.addSpd + Mathf.FloorToInt(spd * (equip_2.GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));
        if (equip_3 != null) result_spd +=
            equip_3.addSpd + Mathf.FloorToInt(spd * (equip_3.GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));
        if (equip_4 != null) result_spd +=
            equip_4.addSpd + Mathf.FloorToInt(spd * (equip_4.GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));
        if (equip_5 != null) result_spd +=
            equip_5.addSpd + Mathf.FloorToInt(spd * (equip_5.GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));

        return result_spd;
    }

    /**
     * [装備MAT計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるMAT上昇値
     */
    public int GetEquipMat(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_mat = 0;
        // Same per-item rule with mat and the MAT-rate effect.
        if (equip_1 != null) result_mat +=
            equip_1.addMat + Mathf.FloorToInt(mat * (equip_1.GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));
        if (equip_2 != null) result_mat +=
            equip_2.addMat + Mathf.FloorToInt(mat * (equip_2.GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));
        if (equip_3 != null) result_mat +=
            equip_3.addMat + Mathf.FloorToInt(mat * (equip_3.GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));
        if (equip_4 != null) result_mat +=
            equip_4.addMat + Mathf.FloorToInt(mat * (equip_4.GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));
        if (equip_5!= null) result_mat +=
            equip_5.addMat + Mathf.FloorToInt(mat * (equip_5.GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));

        return result_mat;
    }

    /**
     * [装備MDF計算]
     * @param {MasterItemModel} equip_1 装備の数値計算が必要な場合、代入。代入されていない場合、ユーザーの装備情報から取得する
     * @param {MasterItemModel} equip_2
     * @param {MasterItemModel} equip_3
     * @param {MasterItemModel} equip_4
     * @param {MasterItemModel} equip_5
     * @return 装備によるMDF上昇値
     */
    public int GetEquipMdf(
        MasterItemModel equip_1 = null,
        MasterItemModel equip_2 = null,
        MasterItemModel equip_3 = null,
        MasterItemModel equip_4 = null,
        MasterItemModel equip_5 = null)
    {
        if (equip_1 == null) equip_1 = this.equip_1;
        if (equip_2 == null) equip_2 = this.equip_2;
        if (equip_3 == null) equip_3 = this.equip_3;
        if (equip_4 == null) equip_4 = this.equip_4;
        if (equip_5 == null) equip_5 = this.equip_5;

        int result_mdf = 0;
        // Same per-item rule with mdf and the MDF-rate effect.
        if (equip_1 != null) result_mdf +=
            equip_1.addMdf + Mathf.FloorToInt(mdf * (equip_1.GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));
        if (equip_2 != null) result_mdf +=
            equip_2.addMdf + Mathf.FloorToInt(mdf * (equip_2.GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));
        if (equip_3 != null) result_mdf +=
            equip_3.addMdf + Mathf.FloorToInt(mdf * (equip_3.GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));
        if (equip_4 != null) result_mdf +=
            equip_4.addMdf + Mathf.FloorToInt(mdf * (equip_4.GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));
        if (equip_5 != null) result_mdf +=
            equip_5.addMdf + Mathf.FloorToInt(mdf * (equip_5.GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));

        return result_mdf;
    }

    /**
     * [スキルHP上昇値を返却]
     */
    public int GetSkillAddHp()
    {
        // Flat HP passive total plus the HP-rate passive total as a percent of the cached base hp,
        // floored once: hp 500, flat 20 and rate 5 give 20 + 25 = 45. Each GetAddEffectValues call
        // rebuilds the passive list, so this makes two full rebuilds.
        return GetAddEffectValues(GameValue.effectPassiveHp) +
            Mathf.FloorToInt(hp * (GetAddEffectValues(GameValue.effectPassiveHpRate) / 100f));
    }

    /**
     * [スキルMP上昇値を返却]
     */
    public int GetSkillAddMp()
    {
        return GetAddEffectValues(GameValue.effectPassiveMp) +
            Mathf.FloorToInt(mp * (GetAddEffectValues(GameValue.effectPassiveMpRate) / 100f));
    }

    /**
     * [スキルATK上昇値を返却]
     */
    public int GetSkillAddAtk()
    {
        // Same flat-plus-percent rule as GetSkillAddHp, with the ATK effects and the cached base
        // atk.
        return GetAddEffectValues(GameValue.effectPassiveAtk) +
            Mathf.FloorToInt(atk * (GetAddEffectValues(GameValue.effectPassiveAtkRate) / 100f));
    }

    /**
     * [スキルDEF上昇値を返却]
     */
    public int GetSkillAddDef()
    {
        return GetAddEffectValues(GameValue.effectPassiveDef) +
            Mathf.FloorToInt(def * (GetAddEffectValues(GameValue.effectPassiveDefRate) / 100f));
    }

    /**
     * [スキルSPD上昇値を返却]
     */
    public int GetSkillAddSpd()
    {
        return GetAddEffectValues(GameValue.effectPassiveSpd) +
            Mathf.FloorToInt(spd * (GetAddEffectValues(GameValue.effectPassiveSpdRate) / 100f));
    }

    /**
     * [スキルMAT上昇値を返却]
     */
    public int GetSkillAddMat()
    {
        return GetAddEffectValues(GameValue.effectPassiveMat) +
            Mathf.FloorToInt(mat * (GetAddEffectValues(GameValue.effectPassiveMatRate) / 100f));
    }

    /**
     * [スキルMDF上昇値を返却]
     */
    public int GetSkillAddMdf()
    {
        return GetAddEffectValues(GameValue.effectPassiveMdf) +
            Mathf.FloorToInt(mdf * (GetAddEffectValues(GameValue.effectPassiveMdfRate) / 100f));
    }

    /**
     * [パッシブ上昇値を探索]
     * @param {int} effect パッシブ効果ID
     */
    public int GetAddEffectValues(int effect)
    {
        var values = 0;
        // Rebuilds passiveSkills, and through it every skill lookup, on each call; duplicates in
        // that list add their value again, and with no passives the result is 0.
        foreach(var skill in passiveSkills)
        {
            values += skill.GetAddEffectValues(effect);
        }
        return values;
    }

    /**
     * [isMaxLv]
     * 現在のレベルが通常・限界突破を含め、最大レベルかどうか
     */
    public virtual bool isMaxLv
    {
        // Compares against normalLvMax plus the unlocked extendLv, while isMaxFinalLv uses the
        // full extendLvMax; with no power-ups the two thresholds differ by extendLvMax.
        get { return lv >= maxLv; }
    }

    /**
     * [isMaxNormalLv]
     * 現在の通常レベルが最大レベルに達しているかどうか
     */
    public virtual bool isMaxNormalLv
    {
        get { return lv >= normalLvMax; }
    }

    /**
     * [isMaxFinalLv]
     * 現在の最大レベルが限界突破も達した最大値かどうか
     */
    public virtual bool isMaxFinalLv
    {
        get { return lv >= normalLvMax + extendLvMax; }
    }

    /**
     * [normalLvMax]
     * 通常時のレベル最大値
     */
    public virtual int normalLvMax
    {
        // Ten levels per rarity step plus 20: rare 5 gives 70, rare 1 gives 30.
        get { return this.rare * 10 + 20; }
    }

    /**
     * [extendLv]
     * 限界突破で拡張されたユニットのレベル数(上限あり)
     */
    public virtual int extendLv
    {
        get
        {
            // Each power-up unlocks 4 levels up to extendLvMax: 3 power-ups give 12, while at rare
            // 7 (cap 9) they give 9.
            var value = this.powerUpCount * 4;
            if (value > extendLvMax) value = extendLvMax;
            return value;
        }
    }

    /**
     * [extendLvMax]
     * 限界突破で拡張される可能性があるレベルの最大値
     */
    public virtual int extendLvMax
    {
        get
        {
            // Rarity 8 and up gets no extension, 7 gets 9 levels, 6 gets 19 and all others 20;
            // rare 6 thus tops out at 80 + 19 = 99.
            if (rare >= 8) return 0;
            if (rare == 7) return 9;
            if (rare == 6) return 19;
            return 20;
        }
    }

    /**
     * [lv]
     */
    public virtual int lv
    {
        // Read fresh each time, whereas the cached base stats keep the lv they saw when first
        // computed.
        get { return jsonObject.GetInt("lv"); }
    }

    /**
     * [maxLv]
     * 限界突破を含めた最大値
     */
    public virtual int maxLv
    {
        // Current cap, counting only the extended levels already unlocked by power-ups.
        get { return this.normalLvMax + extendLv; }
    }

    /**
     * [maxFixMax]
     * 通常レベルアップ + 拡張レベルを加算した最大値
     */
    public virtual int maxFixMax
    {
        // Uses the cap rather than the unlocked count, so this is the level reachable after all
        // power-ups: rare 5 gives 70 + 20 = 90.
        get { return this.normalLvMax + extendLvMax; }
    }

    /**
     * [exp]
     */
    public virtual int exp
    {
        get { return jsonObject.GetInt("exp"); }
    }

    /**
     * [nextExp]
     */
    public virtual int nextExp
    {
        // Experience still needed: the next level's needExp minus current exp, so needExp 1200 and
        // exp 900 give 300; with no matching record, as past the last listed level, it is 0.
        get { return (nextLevel == null) ? 0 : nextLevel.needExp - exp; }
    }

    /**
     * [rare]
     */
    public virtual int rare
    {
        // Rarity comes from the base job, found through baseUserJobId, so it does not change with
        // the current job or crystal; every level cap and CalParam reads it through this lookup
        // chain.
        get { return baseMasterJob.rare; }
    }

    /**
     * [favorite]
     */
    public virtual int favorite
    {
        get { return jsonObject.GetInt("favorite"); }
        set { jsonObject.SetInt("favorite", value); }
    }

    /**
     * [element]
     */
    public virtual int element
    {
        // Element comes from the master unit's own job, not from the current, base or crystal job,
        // and filters every skill lookup.
        get { return masterUnit.masterJob.element; }
    }

    /**
     * [now_user_job_id]
     */
    public virtual int nowUserJobId
    {
        get { return jsonObject.GetInt("now_user_job_id"); }
    }

    /**
     * [base_user_job_id]
     */
    public virtual int baseUserJobId
    {
        get { return jsonObject.GetInt("base_user_job_id"); }
    }

    /**
     * [master_personality_id]
     */
    public virtual int masterPersonalityId
    {
        get { return jsonObject.GetInt("master_personality_id"); }
    }

    /**
     * [nowUserJob]
     * 現在ユーザージョブ情報を取得
     */
    public virtual UserJobModel nowUserJob
    {
        get
        {
            // Finds the user job by id on every read; nowMasterJob, mainJob and mainJobLv all
            // repeat this lookup.
            return UserJobModel.Find((x) =>
            {
                return x.id == nowUserJobId;
            });
        }
    }

    /**
     * [baseUserJob]
     * ベースユーザージョブ情報を取得
     */
    public virtual UserJobModel baseUserJob
    {
        get
        {
            return UserJobModel.Find((x) =>
            {
                return x.id == baseUserJobId;
            });
        }
    }

    /**
     * [nowMasterJob]
     * 現在ジョブ情報を取得
     */
    public virtual MasterJobModel nowMasterJob
    {
        get { return nowUserJob.masterJob; }
    }

    /**
     * [baseMasterJob]
     * ベースジョブ情報を取得
     */
    public virtual MasterJobModel baseMasterJob
    {
        get { return baseUserJob.masterJob; }
    }

    /**
     * [mainJob]
     */
    public virtual MasterJobModel mainJob
    {
        // Main is the current job and sub is the base job; validDupSkills compares their ids so
        // the same job is not listed twice.
        get { return nowMasterJob; }
    }

    /**
     * [subJob]
     */
    public virtual MasterJobModel subJob
    {
        get { return baseMasterJob; }
    }

    /**
     * [mainJobLv]
     */
    public virtual int mainJobLv
    {
        get { return nowUserJob.level; }
    }

    /**
     * [subJobLv]
     */
    public virtual int subJobLv
    {
        get { return baseUserJob.level; }
    }

    /**
     * [nextLevel]
     */
    public virtual MasterLevelUnitModel nextLevel
    {
        get {
            return MasterLevelUnitModel.Find((x) =>
            {
                // Matches both level and rare, so the experience table is kept per rarity.
                return x.level == this.lv + 1 && x.rare == rare;
            });
        }
    }

    /**
     * [masterPersonality]
     */
    public virtual MasterPersonalityModel masterPersonality
    {
        get
        {
            return MasterPersonalityModel.Find((x) =>
            {
                return x.id == masterPersonalityId;
            });
        }
    }

    /**
     * 画像ID（ジョブ）
     */
    public virtual int imageId
    {
        // Image id comes from the base job for this element; the frame and full sprite names
        // append it, so image id 12 gives "frame_12".
        get { return baseMasterJob.GetImageJob(element); }
    }

    /**
     * 顔のフレームのスプライト名
     */
    public virtual string frameSptiteName
    {
        get { return "frame_" + imageId; }
    }

    /**
     * ユニットの立ち絵の名前
     */
    public virtual string fullSptiteName
    {
        get { return "full_" + imageId; }
    }

    /**
     * 現在のジョブ(基本的にメインに見合ったジョブ)で装備可能な装備IDのリストを取得する
     */
    public virtual List<int> GetValidEquipItem()
    {
        // Uses the main (current) job, while images and rarity use the base job.
        return mainJob.masterJobEquip.types;
    }

    /**
     * ランクスプライト名
     * 該当しない場合は空文字を返却する
     */
    public string rankSpriteName()
    {
        // Rarities 1 to 6 map to a rank sprite; anything else, including 7 and above, returns an
        // empty string.
        if (rare == 6) return "rank_ss";
        if (rare == 5) return "rank_s";
        if (rare == 4) return "rank_a";
        if (rare == 3) return "rank_b";
        if (rare == 2) return "rank_c";
        if (rare == 1) return "rank_d";
        return string.Empty;
    }

    /**
     * 属性アイコンスプライト名
     */
    public string elementSpriteName()
    {
        // D2 pads to two digits: element 3 gives "unit_zokusei_03", element 12 gives
        // "unit_zokusei_12".
        return "unit_zokusei_" + this.element.ToString("D2");
    }

    /**
     * 属性人形スプライト名
     */
    public string elementDollSpriteName()
    {
        // Same two-digit padding as elementSpriteName, with the list background prefix.
        return "unit_list_bg_" + this.element.ToString("D2");
    }

    /**
     * 立ち絵アトラス
     */
    public UIAtlas uiAtlasFull
    {
        get
        {
          // The full art and the frame atlas below are taken from the base job. Either returns null
          // when no atlas object is found.
          var _atlas = this.baseMasterJob.GetAtlasForFull(this.element);
          return _atlas != null ? _atlas.GetComponent<UIAtlas>() : null;
        }
    }

    /**
     * フレームアトラス
     */
    public UIAtlas uiAtlasFrame
    {
        get
        {
            var _atlas = this.baseMasterJob.GetAtlasForFrame(this.element);
            return _atlas != null ? _atlas.GetComponent<UIAtlas>() : null;
        }
    }
}
