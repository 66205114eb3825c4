/*
 * Extends the common JSON model with skill data: it resolves three effect ids into master effect
 * records and their per-status entries, then classifies the skill from the battle effect's mode
 * and type to pick a frame sprite and category flags. Each effect property re-runs a master lookup
 * on access, so flags such as isBattle perform several lookups per read. Only the equip-effect
 * value lookup is cached, per instance and per effect number.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonSkillModel : CommonModel {

    /// <summary>
    /// Maps an effect number to its computed value; entries are never removed, so a result stays
    /// fixed for this object's lifetime.
    /// </summary>
    private Dictionary<int, int> addEffectValuesCache = new Dictionary<int, int>();

    // 説明文
    public virtual string detail { get { return jsonObject.GetString("detail"); } }
    // 値
    public virtual int value { get { return jsonObject.GetInt("value"); } }
    // 値2
    public virtual int value2 { get { return jsonObject.GetInt("value2"); } }
    // 属性
    public virtual int element { get { return jsonObject.GetInt("element"); } }

    /// <summary>
    /// Raw effect ids; values below 1 make addBattleEffect and addEquipEffect return empty lists
    /// without a lookup.
    /// </summary>
    protected virtual int battleEffectId { get { return jsonObject.GetInt("battle_effect_id"); } }
    protected virtual int equipEffectId { get { return jsonObject.GetInt("equip_effect_id"); } }
    protected virtual int fieldEffectId { get { return jsonObject.GetInt("field_effect_id"); } }

    // 戦闘で使用可能か
    public virtual bool isBattle { get { return battleEffect == null ? false : battleEffect.mode == 1 || battleEffect.mode == 2; } }
    // パッシブ能力
    public virtual bool isPassive { get { return equipEffect == null ? false : equipEffect.mode == 3; } }
    // スキル自体のモード
	public virtual int mode { get { return battleEffect != null ? battleEffect.mode : equipEffect != null ? equipEffect.mode : 0; } }
    // スキルのbattle時タイプ
    public virtual int battleType { get { return battleEffect != null ? battleEffect.type : 0; } }

	// 蘇生スキルを持っているか
	public virtual bool isRevive { get { return addBattleEffect.FindAll(x => x.type == 6 && x.value > 0).Count > 0; } }
	// 回復スキル
	public virtual bool isHeal { get { return battleType == 6 || battleType == 7 || battleType == 8 || battleType == 9; } }
	// 物理スキルか
	public virtual bool isAttack { get { return battleType == 1 || battleType == 2 || battleType == 3 || battleType == 4 || battleType == 10 || battleType == 11; } }
	// 魔法スキルか
	public virtual bool isMagic { get { return battleType == 2; } }
	// ブレススキルか
	public virtual bool isBreath { get { return battleType == 3; } }
	// その他スキルか
	public virtual bool isOther { get { return !isHeal && !isRevive && !isAttack && !isMagic && !isBreath; } }
	// 属性アイコン
	public virtual string zokuzeiSprite { get { return "unit_zokusei_" + element.ToString("D2"); } }

	// フレームスプライト名
	public virtual string frameSprite { get {
			// バトルスキルあるかどうか
			if (isBattle) {
				// Heal types 6 to 9 are checked before attack types, and a battle skill that is
				// neither falls back to the same sprite as a non-battle skill.
				if (isHeal) {
					return "battle_skill_green_btn";
				} else if (isAttack) {
					return "battle_skill_red_btn";
				} else {
					return "battle_skill_yellow_btn";
				}
			}
			return "battle_skill_yellow_btn";
		} }

	// スキルの指定アディショナルエフェクトのvalue取得
	public int GetAddEffectValues(int effect) {
        // Stays 0 when no equip status entry matches the effect.
        int values = 0;
        // 計算量計算が膨大のでキャッシュを使う
        if (addEffectValuesCache.ContainsKey(effect))
        {
            return addEffectValuesCache[effect];
        }
        List<MasterEffectStatusModel> res = GetAddEffect(effect);
		foreach (MasterEffectStatusModel model in res) {
			// Each pass overwrites, so the result is the value of the last matching entry in list
			// order.
			values = model.value;
		}
        // Stores the result, including 0, so later calls for the same effect skip the search.
        addEffectValuesCache.Add(effect, values);
        return addEffectValuesCache[effect];
	}

	// スキルの指定アディショナルエフェクトを取得
	public List<MasterEffectStatusModel> GetAddEffect(int effect) {
		// Filters the equip effect's status entries by effect number; empty when equipEffectId is
		// below 1.
		return addEquipEffect.FindAll(x => x.effect == effect);
	}

    // 戦闘エフェクトのマスターデータ取得
    public MasterEffectModel battleEffect {
		get {
			return MasterEffectModel.Find(x => x.id == battleEffectId);
		}
	}

	// 装備エフェクトのマスターデータ取得
	public MasterEffectModel equipEffect {
		get {
			return MasterEffectModel.Find (x => x.id == equipEffectId);
		}
	}

	// フィールドエフェクトのマスターデータ取得
	public MasterEffectModel fieldEffect {
		get {
			return MasterEffectModel.Find(x => x.id == fieldEffectId);
		}
	}

	// 戦闘時発動効果をバトル使用可能から全て取得
	public List<MasterEffectStatusModel> addBattleEffect {
		get {
			if (battleEffectId < 1) {
				return new List<MasterEffectStatusModel>();
			}
			return MasterEffectStatusModel.GetEffects(battleEffectId);
		}
	}

	// 戦闘時発動効果を装備スキルから全て取得
	public List<MasterEffectStatusModel> addEquipEffect {
		get {
			if (equipEffectId < 1) {
				return new List<MasterEffectStatusModel>();
			}
			return MasterEffectStatusModel.GetEffects(equipEffectId);
		}
	}
}
