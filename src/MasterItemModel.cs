/*
 * Holds the item master records: Set rebuilds a static list of MasterItemModel from a JSON array,
 * and Find/FindAll search it. Each record reads its fields from its JsonObject on every access,
 * except the seven stat bonuses. Those are computed once per instance and kept in _cache. The
 * bonuses combine the equip effect values with value or value2 for the weapon and guard
 * categories. The three display strings format them as colored text, either as absolute figures or
 * as a difference against the item the unit has equipped in the same slot.
 */
using System.Collections.Generic;

public class MasterItemModel : CommonSkillModel
{
	/// <summary>
	/// Per-instance store of stat bonuses, keyed by the GameValue.effectPassive* constants. Each
	/// key is filled on its first read and never removed, so later reads skip both
	/// GetAddEffectValues and the value/value2 additions.
	/// </summary>
	private Dictionary<int, int> _cache = new Dictionary<int, int>();

	public MasterItemModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	static List<MasterItemModel> list = new List<MasterItemModel>();
	public static MasterItemModel Find(System.Predicate<MasterItemModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterItemModel> FindAll(System.Predicate<MasterItemModel> match)
	{
		return list.FindAll(match);
	}
	public static void Set(object jsonString)
	{
		// A fresh list replaces the old one, so earlier records drop out of lookups. Records that
		// callers already hold stay usable but are no longer found.
		list = new List<MasterItemModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		// Each array element becomes one record, in source order. Find returns the first match, so
		// when ids repeat the earlier element wins.
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterItemModel(jsonList[i]));
	}

	// 汎用の値
	public int value { get { return jsonObject.GetInt("value"); } }
	/// <summary>
	/// Second generic value. It is added to addMat for weapons and to addMdf for guards, while
	/// value plays the same role for addAtk and addDef.
	/// </summary>
	public int value2 { get { return jsonObject.GetInt("value2"); } }
	// カテゴリ
	public int category { get { return jsonObject.GetInt("category"); } }
	// タイプ
	public int type { get { return jsonObject.GetInt("type"); } }
	// 売値
	public int sell { get { return jsonObject.GetInt("sell"); } }
	// 所持数上限
	public int count { get { return jsonObject.GetInt("max_count"); } }
	// 武器かどうか
	public bool isWeapon { get { return (category == 4); } }
	// ガードかどうか
	public bool isGuard { get { return (category >= 5 && category <= 8); } }
	// ユニットが装備可能かどうか
	public bool isUnitUse { get { return (category == 99); } }
	// 戦闘アイテムかどうか
	public override bool isBattle { get { return (battleEffect != null); } }

	// 所持数
	public int haveCount {
		get {
			// Read from the user's inventory on every access, so unlike the stat bonuses it tracks
			// current holdings.
			return UserItemModel.GetItemsCount(id);
		}
	}

	// 装備時表示（短）用
	public string shortDisplayDetail {
		// Walks attack, magic attack, defense, magic defense, HP, MP and speed in that order. Each
		// non-zero bonus is written as its label plus a green +N or a red N color-tagged value,
		// with full-width spaces between entries. At most three entries are shown. Example: atk
		// 10, def -3, hp 50 and spd 2 give the first three entries followed by an ellipsis, and
		// speed is dropped.
		get {
			// count holds how many stats have been written so far; zero-valued stats are skipped
			// and are not counted.
			int count = 0;
			string result = string.Empty;
			int effect = 0;

			effect = addAtk;
			if (effect > 0) {
				// The check runs before appending, so it only fires once three entries already
				// exist (count is 3).
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "攻撃 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				// A negative int already prints its own minus sign, so only the red tag is added
				// here.
				result += "攻撃 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addMat;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "魔攻 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "魔攻 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addDef;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "防御 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "防御 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addMdf;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "魔防 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "魔防 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addHp;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "HP " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "HP " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addMp;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "MP " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "MP " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addSpd;
			if (effect > 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "素早さ " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 2) return result + "…";
				if (count > 0) result += "　";
				result += "素早さ " + "[FF0000]" + effect + "[-]";
				count++;
			}
			// Empty when every bonus is zero.
			return result;
		}
	}

	// 装備時表示（短）用 / 装備してるジョブアイテムと比較した差分表示
	public string shortDisplayDetailForCompare(UserUnitModel unit) {
		// Same layout and three-entry limit as shortDisplayDetail. Here each value is this item's
		// bonus minus the bonus of the item the unit has in the matching slot.
		int count = 0;
		string result = string.Empty;
		int effect = 0;	
		MasterItemModel equip = null;
		// Categories 4 to 8 map to equip_1 through equip_5, and unit is only read for those
		// categories.
		if (category == 4) equip = unit.equip_1;
		else if (category == 5) equip = unit.equip_2;
		else if (category == 6) equip = unit.equip_3;
		else if (category == 7) equip = unit.equip_4;
		else if (category == 8) equip = unit.equip_5;
		// Other categories, or an empty slot, fall back to the absolute figures. Example: this
		// item's addAtk of 40 against an equipped 25 shows +15, and a stat that is equal on both
		// items shows nothing.
		if (equip == null) {
			return shortDisplayDetail;
		}

		effect = addAtk - equip.addAtk;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "攻撃 " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "攻撃 " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addMat - equip.addMat;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "魔攻 " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "魔攻 " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addDef - equip.addDef;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "防御 " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "防御 " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addMdf - equip.addMdf;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "魔防 " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "魔防 " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addHp - equip.addHp;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "HP " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "HP " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addMp - equip.addMp;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "MP " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "MP " + "[FF0000]" + effect + "[-]";
			count++;
		}

		effect = addSpd - equip.addSpd;
		if (effect > 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "素早さ " + "[00FF00]+" + effect + "[-]";
			count++;
		} else if (effect < 0) {
			if (count > 2) return result + "…";
			if (count > 0) result += "　";
			result += "素早さ " + "[FF0000]" + effect + "[-]";
			count++;
		}
		// Empty when both items have identical bonuses in all seven stats.
		return result;
	}

	// 装備時表示（長）用
	public string longDisplayDetail {
		// Lists every non-zero stat in the same order and colors as shortDisplayDetail, without
		// truncation. It then appends effect descriptions from GameWord.GetEffectStatusDetail for
		// whichever of the battle, equip and field blocks apply. One item can match more than one
		// block.
		get {
			int count = 0;
			string result = string.Empty;
			int effect = 0;

			effect = addAtk;
			if (effect > 0) {
				if (count > 0) result += "　";
				// From the sixth stat on (count 5 or more), the literal two characters backslash
				// and n follow the separator. This applies only to the stat entries; the effect
				// entries below add only the separator.
				if (count > 4) result += "\\n";
				result += "攻撃 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "攻撃 " + "[FF0000]" + effect + "[-]";
				count++;
			}

			effect = addMat;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "魔攻 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "魔攻 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addDef;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "防御 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "防御 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addMdf;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "魔防 " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "魔防 " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addHp;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "HP " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "HP " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addMp;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "MP " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "MP " + "[FF0000]" + effect + "[-]";
				count++;
			}
			
			effect = addSpd;
			if (effect > 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "素早さ " + "[00FF00]+" + effect + "[-]";
				count++;
			} else if (effect < 0) {
				if (count > 0) result += "　";
				if (count > 4) result += "\\n";
				result += "素早さ " + "[FF0000]" + effect + "[-]";
				count++;
			}

			// 戦闘アイテム
			if (type <= 2 && battleEffectId > 0) {
				// Types up to 2 with a positive battleEffectId read battleEffect, so such records
				// need a battle effect that resolves.
				List<MasterEffectStatusModel> list = battleEffect.addEffect;
				foreach (MasterEffectStatusModel item in list) {
					if (count > 0) result += "　";
					result += GameWord.GetEffectStatusDetail(item);
					count++;
				}
			}
			
			// 装備類
			if (type >= 4 && type <= 26 && equipEffectId > 0) {
				// Covers types 4 to 26; type 3 falls into neither this block nor the battle block.
				List<MasterEffectStatusModel> list = equipEffect.addEffect;
				foreach (MasterEffectStatusModel item in list) {
					// Entries with effect codes 201 to 207 are left out of this text.
					if (item.effect >= 201 && item.effect <= 207) continue;
					if (count > 0) result += "　";
					result += GameWord.GetEffectStatusDetail(item);
					count++;
				}
			}
			
			// フィールドアイテム
			if (category == 99 && fieldEffectId > 0) {
				// Field effects apply only to category 99, the same test that isUnitUse uses.
				List<MasterEffectStatusModel> list = fieldEffect.addEffect;
				foreach (MasterEffectStatusModel item in list) {
					if (count > 0) result += "　";
					result += GameWord.GetEffectStatusDetail(item);
					count++;
				}
			}
			
			// Empty when no stat is non-zero and no block applies.
			return result;
		}
	}

	// アイコン表示名
	public string spriteName {
		get {
			// Pads to two digits: type 7 gives item_icon_07, and 123 gives item_icon_123.
			return "item_icon_" + type.ToString("D2");
		}
	}

	// 装備による追加HP
	public override int addHp {
		get {
			// Stores the equip effect value for this key, or 0 when there is no equip effect.
			int key = GameValue.effectPassiveHp;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			return _cache[key];
		}
	}
	// 装備による追加MP
	public override int addMp {
		get {
			int key = GameValue.effectPassiveMp;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			return _cache[key];
		}
	}
	// 装備による追加物攻
	public override int addAtk {
		get {
			int key = GameValue.effectPassiveAtk;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			// Weapons add value on top of the effect sum before caching. Example: an effect of 5
			// and a value of 30 give 35 on every read.
			_cache[key] += (isWeapon ? value : 0);
			return _cache[key];
		}
	}
	// 装備による追加物防
	public override int addDef {
		get {
			int key = GameValue.effectPassiveDef;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			// Guard categories 5 to 8 add value to defense, and the sum is cached as one number.
			_cache[key] += (isGuard ? value : 0);
			return _cache[key];
		}
	}
	// 装備による追加速度
	public override int addSpd {
		get {
			int key = GameValue.effectPassiveSpd;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			return _cache[key];
		}
	}
	// 装備による追加魔攻
	public override int addMat {
		get {
			int key = GameValue.effectPassiveMat;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			// Weapons add value2 to magic attack, cached together with the effect sum.
			_cache[key] += (isWeapon ? value2 : 0);
			return _cache[key];
		}
	}
	// 装備による追加魔防
	public override int addMdf {
		get {
			int key = GameValue.effectPassiveMdf;
			if (_cache.ContainsKey(key)) {
				return _cache[key];
			}
			_cache.Add(key, equipEffect != null ? GetAddEffectValues(key) : 0);
			// Guards add value2 to magic defense, cached together with the effect sum.
			_cache[key] += (isGuard ? value2 : 0);
			return _cache[key];
		}
	}
}
