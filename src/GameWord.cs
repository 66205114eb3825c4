/*
 * Turns numeric codes from master data into Japanese display labels through fixed static tables,
 * and formats effect, reward and stat-difference text with bracketed hex color tags closed by
 * "[-]". Every lookup getter checks the key first and returns an empty string for an unknown code,
 * except the skill-type getter, which falls back to the "other" label. GetEffectStatusDetail
 * builds on GetEffectStatusName, choosing a suffix and color from the entry's type, effect range,
 * hit and value, and the three-argument battle command overload wraps the plain lookup in a state
 * color.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameWord {
	// アイテム種別
	private static readonly Dictionary<int, string> itemTypeName = new Dictionary<int, string>
	{
	  {1, "消費"},
	  {2, "その他"},
	  {3, "その他"},
	  {4, "剣"},
	  {5, "刀"},
	  {6, "槍"},
	  {7, "爪"},
	  {8, "拳"},
	  {9, "弓"},
	  {10, "楽器"},
	  {11, "ムチ"},
	  {12, "短剣"},
	  {13, ""},
	  {14, "斧"},
	  {15, ""},
	  {16, "杖"},
	  {17, "兜"},
	  {18, "鎧"},
	  {19, "盾"},
	  {20, "装飾"},
	  {21, "帽子"},
	  {22, "服"},
	  {23, ""},
	  {24, ""}
	};
	// 生物種別
	private static readonly Dictionary<int, string> unitTypeName = new Dictionary<int, string>
	{
	  {1, "人間"},
	  {2, "魔物"},
	  {3, "人間"}
	};
	// 属性名
	private static readonly Dictionary<int, string> elementTypeName = new Dictionary<int, string>
	{
	  {1, "無"},
	  {2, "火"},
	  {3, "水"},
	  {4, "木"},
	  {5, "光"},
	  {6, "闇"}
	};
	// スキルモード
	private static readonly Dictionary<int, string> skillModeName = new Dictionary<int, string>
	{
	  {0, "特殊"},
	  {1, "特技"},
	  {2, "呪文"},
	  {3, "パッシブ"}
	};
	// スキルタイプ
	private static readonly Dictionary<int, string> skillTypeName = new Dictionary<int, string>
	{
	  {0, "その他"},
	  {1, "物理"},
	  {2, "魔法"},
	  {3, "ブレス"},
	  {4, "体技"},
	  {5, "道具"},
	  {6, "回復魔法"},
	  {7, "回復"}
	};
	// ターゲットタイプ
	private static readonly Dictionary<int, string> effectTargetName = new Dictionary<int, string>
	{
	  {0, ""},
	  {1, "敵単体"},
	  {2, "味方単体"},
	  {3, "敵全体"},
	  {4, "味方全体"},
	  {5, "自分自身"},
	  {6, "敵ランダム"},
	  {7, "味方ランダム"},
	  {8, "全体ランダム"}
	};
	// エフェクト名
	private static readonly Dictionary<int, string> effectStatusName = new Dictionary<int, string>
	{
	  {7,"呪文封じ"},
	  {8,"特技封じ"},
	  {9,"道具封じ "},
	  {10,"毒"},
	  {11,"睡眠"},
	  {12,"幻惑"},
	  {13,"かばう"},
	  {14,"即死"},
	  {15,"アンデッド"},
	  {16,"精神汚染 "},
	  {17,"オートリバイブ"},
	  {18,"再生 "},
	  {19,"HP再生"},
	  {20,"MP再生"},
	  {23,"限界突破 "},
	  {24,"行動不能"},
	  {25,"限界突破制限 "},
	  {60,"火 "},
	  {61,"水 "},
	  {62,"木 "},
	  {63,"光 "},
	  {64,"闇 "},
	  {65,"物理攻撃"},
	  {66,"魔法攻撃"},
	  {67,"ブレス攻撃"},
	  {68,"体技"},
	  {69,"道具"},
	  {70,"回復スキル強化"},
	  {71,"回復"},
	  {100,"耐性火 "},
	  {101,"耐性水 "},
	  {102,"耐性木 "},
	  {103,"耐性光 "},
	  {104,"耐性闇 "},
	  {105,"耐性毒"},
	  {106,"耐性眠り"},
	  {107,"耐性幻惑"},
	  {108,"耐性行動不能"},
	  {109,"耐性呪文不能"},
	  {110,"耐性特技不能"},
	  {111,"耐性道具不能"},
	  {112,"物理耐性"},
	  {113,"魔法耐性"},
	  {114,"ブレス耐性"},
	  {115,"体技 "},
	  {116,"即死"},
	  {117,"アンデッド化"},
	  {118,"精神汚染"},
	  {136,"物理攻撃"},
	  {137,"魔法攻撃"},
	  {138,"ブレス攻撃"},
	  {139,"物理耐性"},
	  {140,"魔法耐性"},
	  {141,"火"},
	  {142,"水"},
	  {143,"木"},
	  {144,"光"},
	  {145,"闇"},
	  {146,"攻撃"},
	  {147,"防御"},
	  {148,"魔攻"},
	  {149,"魔防"},
	  {150,"素早さ"},
	  {151,"命中率 "},
	  {152,"回避率 "},
	  {153,"必殺率 "},
	  {154,"ブレス耐性"},
	  {156,"追加ダメージ 物理攻撃(無)"},
	  {157,"追加ダメージ 物理攻撃(火)"},
	  {158,"追加ダメージ 物理攻撃(水)"},
	  {159,"追加ダメージ 物理攻撃(木)"},
	  {160,"追加ダメージ 物理攻撃(光)"},
	  {161,"追加ダメージ 物理攻撃(闇)"},
	  {162,"追加ダメージ 魔法攻撃(無)"},
	  {163,"追加ダメージ 魔法攻撃(火)"},
	  {164,"追加ダメージ 魔法攻撃(水)"},
	  {165,"追加ダメージ 魔法攻撃(木)"},
	  {166,"追加ダメージ 魔法攻撃(光)"},
	  {167,"追加ダメージ 魔法攻撃(闇)"},
	  {171,"HP+1"},
	  {172,"MP+1"},
	  {173,"攻撃+1"},
	  {174,"防御+1"},
	  {175,"素早さ+1"},
	  {176,"魔攻+1"},
	  {177,"魔防+1"},
	  {185,"熟練度ポイント獲得"},
	  {186,"上限解放 Dランク"},
	  {187,"上限解放 Cランク"},
	  {188,"上限解放 Bランク"},
	  {189,"上限解放 Aランク"},
	  {190,"上限解放 Sランク"},
	  {191,"上限解放 SSランク"},
	  {192,"スキル枠+1"},
	  {194,"HP"},
	  {195,"MP"},
	  {196,"攻撃"},
	  {197,"防御"},
	  {198,"素早さ"},
	  {199,"魔攻"},
	  {200,"魔防"},
	  {201,"HP"},
	  {202,"MP"},
	  {203,"攻撃"},
	  {204,"防御"},
	  {205,"素早さ"},
	  {206,"魔攻"},
	  {207,"魔防"},
	  {208,"命中率"},
	  {209,"回避率"},
	  {210,"必殺率"},
	  {211,"開始MP増加"},
	  {212,"自動MP回復量増加"},
	  {213,"常時HP"},
	  {214,"常時MP"},
	  {215,"HP再生"},
	  {216,"MP再生"},
	};

	// 特技グループ名
	private static readonly Dictionary<int, string> groupName = new Dictionary<int, string>
	{
	  {0, ""},
	  {1, "A"},
	  {2, "B"},
	  {3, "C"},
	  {4, "D"},
	  {5, "E"},
	  {6, "F"},
	  {7, "G"},
	  {8, "H"}
	};
	// バトルコマンド名
	private static readonly Dictionary<int, string> battleCommandName = new Dictionary<int, string>
	{
	  {0, ""},
	  {1, "こうげき"},
	  {2, "とくぎ"},
	  {3, "どうぐ"},
	  {4, "ぼうぎょ"},
	  {5, "限界突破"}
	};
	// バトル作戦名
	private static readonly Dictionary<int, string> battleTacticsName = new Dictionary<int, string>
	{
	  {1, "攻撃オンリー"},
	  {2, "フルボッコ"},
	};
	/// <summary>
	/// Codes 1 to 24 are all present but several map to empty labels, so a known code can still
	/// yield an empty string.
	/// </summary>
	public static string GetItemTypeName(int value)
    {
    	if (itemTypeName.ContainsKey(value)) {
			return itemTypeName [value];
		} else {
			return "";
		}
    }

	public static string GetUnitTypeName(int value)
    {
    	if (unitTypeName.ContainsKey(value)) {
			return unitTypeName [value];
		} else {
			return "";
		}
    }

    public static string GetElementName(int value)
    {
    	if (elementTypeName.ContainsKey(value)) {
			return elementTypeName [value];
		} else {
			return "";
		}
    }

    public static string GetSkillModeName(int value)
    {
    	if (skillModeName.ContainsKey(value)) {
			return skillModeName [value];
		} else {
			return "";
		}
    }

    /// <summary>
    /// Unlike the other getters, an unknown type returns the "other" label, the same text as type
    /// 0.
    /// </summary>
    public static string GetSkillTypeName(int value)
    {
    	if (skillTypeName.ContainsKey(value)) {
			return skillTypeName [value];
		} else {
			return "その他";
		}
    }

    public static string GetEffectTargetName(int value)
    {
    	if (effectTargetName.ContainsKey(value)) {
			return effectTargetName [value];
		} else {
			return "";
		}
    }

    /// <summary>
    /// The suffix is appended only when the code is known; an unknown code returns an empty string
    /// and drops the suffix.
    /// </summary>
    public static string GetEffectStatusName(int value, string tailStr = "")
    {
    	if (effectStatusName.ContainsKey(value)) {
			return effectStatusName [value] + tailStr;
		} else {
			return "";
		}
    }

    /// <summary>
    /// Only type 3 ("付与") and type 5 ("回復") yield text; every other type, including unlisted ones,
    /// gives an empty string.
    /// </summary>
    public static string GetEffectStatusTypeText(MasterEffectStatusModel es)
    {
    	string tailStr = "";

		if (es.type == 1) {
			tailStr = "";
		} else if (es.type == 2)
        {
            tailStr = "";
        }
        else if (es.type == 3)
        {
            tailStr = "付与";
        }
        else if (es.type == 4)
        {
            tailStr = "";
        }
        else if (es.type == 5)
        {
            tailStr = "回復";
        }
        else if (es.type == 6)
        {
            tailStr = "";
        }

        return tailStr;
    }

    /// <summary>
    /// Returns the status name, a space, then the suffix wrapped in a color tag: "[00FF00]" while
    /// isPlus stays true, "[ff0000]" otherwise. For example effect 10 with type 1 and hit 100 gives
    /// "毒 [00FF00]無効[-]".
    /// </summary>
    public static string GetEffectStatusDetail(MasterEffectStatusModel es)
    {
        string name = GetEffectStatusName(es.effect);
    	// 種別で変換
    	string tailStr = "";
    	bool isPlus = true;

        // Type 3 always counts as negative and type 5 as positive, and both skip the effect-range
        // rules below.
        if (es.type == 3)
        {
            isPlus = false;
            tailStr += "付与";
        }
        else if (es.type == 5)
        {
            tailStr += "回復";
        }
        else
        {
            // 効果毎の特殊対応
            if (es.effect >= 7 && es.effect <= 25) {
                // A hit of exactly 100 reads as full immunity; any other hit reads as resistance,
                // and neither changes the color.
                tailStr += (es.hit == 100) ? "無効" : "耐性";
            }

            if (es.effect >= 136 && es.effect <= 154) {
                // Negative values are negated after an explicit minus sign, so value -15 gives
                // "-15%" in the red tag, and 0 gives "+0%" in the green one.
                if (es.value >= 0)
                {
                    tailStr += "+" + es.value.ToString() + "%";
                }
                else
                {
                    tailStr += "-" + (es.value * -1).ToString() + "%";
                    isPlus = false;
                }
            }

            // Effect 155 has no name entry, so its text starts with only the space before the
            // color tag.
            if (es.effect >= 155 && es.effect <= 167) {
                if (es.value >= 0)
                {
                    tailStr += "増加";
                }
                else
                {
                    tailStr += "減少";
                    isPlus = false;
                }
            }

            if (es.effect >= 194 && es.effect <= 210) {
                if (es.value >= 0)
                {
                    tailStr += "+" + es.value.ToString() + "%";
                }
                else
                {
                    tailStr += "-" + (es.value * -1).ToString() + "%";
                    isPlus = false;
                }
            }

            // Effect 185 shows a bare amount followed by a gain or loss word, with no percent
            // sign.
            if (es.effect == 185) {
                if (es.value >= 0)
                {
                    tailStr += es.value.ToString() + "付与";
                }
                else
                {
                    tailStr += (es.value * -1).ToString() + "減少";
                    isPlus = false;
                }
            }

            // Effects 213 to 216 show an amount with a recovery word when non-negative and a
            // damage word when negative.
            if (es.effect >= 213 && es.effect <= 216) {
                if (es.value >= 0) {
                    tailStr += es.value.ToString() + "回復";
                } else {
                    tailStr += (es.value * -1).ToString() + "ダメージ";
                    isPlus = false;
                }
            }
        }

        // 先頭にEffect表示
        tailStr = name + " " + ((isPlus) ? "[00FF00]" + tailStr : "[ff0000]" + tailStr);

        tailStr += "[-]";

        return tailStr;
    }

    public static string GetGroupName(int value)
    {
    	if (groupName.ContainsKey(value)) {
			return groupName [value];
		} else {
			return "";
		}
    }

    public static string GetBattleCommandName(int value)
    {
    	if (battleCommandName.ContainsKey(value)) {
			return battleCommandName [value];
		} else {
			return "";
		}
    }

    public static string GetBattleTacticsName(int value)
    {
    	if (battleTacticsName.ContainsKey(value)) {
			return battleTacticsName [value];
		} else {
			return "";
		}
    }

    /// <summary>
    /// An inactive command is tagged dark grey whether or not it is selected, since that check
    /// comes first; an active selected one is tagged yellow and any other is returned untagged.
    /// </summary>
    public static string GetBattleCommandName(int value, int selected, bool isActive)
    {
    	if (!isActive) {
			return "[333333]" + GetBattleCommandName (value) + "[-]";
		} else if (value == selected) {
			return "[FFFF00]" + GetBattleCommandName (value) + "[-]";
		}
		return "" + GetBattleCommandName (value) + "";
    }

    public static string GetMailRewardDisplayName(int type, int id, int value)
    {
    	// Type 1 shows the item's name and count, type 2 a gold amount such as 500 giving "500G",
    	// type 3 a coin count, type 5 a unit's name; any other type, including 4, returns an empty
    	// string.
    	if (type == 1) {
			MasterItemModel model = MasterItemModel.Find (x => x.id == id);
			return model.name + "×" + value;
		}else if (type == 2) {
			return value + "G";
		}else if (type == 3) {
			return "魔金貨" + value + "枚";
		}else if (type == 5) {
			MasterUnitModel model = MasterUnitModel.Find (x => x.id == id);
			return model.name;
		}
		return "";
    }

    /// <summary>
    /// Positive values get a green tag and an explicit plus; negative values already carry their
    /// minus sign and get red; zero returns "±0" with no tag.
    /// </summary>
    public static string GetDisplayAddValue(int value)
    {
    	if (value > 0) {
			return "[00FF00]+" + value + "[-]";
		} else if (value < 0) {
			return "[FF0000]" + value + "[-]";
		} else {
			return "±0";
		}
    }

    /// <summary>
    /// Shows value minus diff_value, so 12 against 10 gives "[00FF00]+2[-]".
    /// </summary>
    public static string GetDisplayAddValue(int value, int diff_value)
    {
    	return GetDisplayAddValue (value - diff_value);
    }
}
