/*
 * Holds the game's shared client state as static members: selections carried between screens,
 * fixed tuning numbers and effect ids, and properties that read UserModel.myUser and clamp or
 * validate the stored value before returning it. The world, dungeon and quest getters look ids up
 * in master model tables, so they return nonzero only after SetDataForMaster has filled those
 * tables. SetDataForInfo, SetDataForUser and SetDataForMaster take a server JsonObject and pass
 * each known key to the matching model's Set, skipping keys whose object is missing. The paging
 * and screen-size helpers combine the constants here with live unit counts and Screen dimensions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

// ==================================================================
// ==================================================================
// ==================================================================
public class GameValue
{
	// 選択
	public static UnitContents selectUnitContents = UnitContents.None;
	/// <summary>
	/// The list is created once and never replaced in this class, so every reader and writer shares
	/// one instance; nothing here clears it.
	/// </summary>
	public static List<int> selectList = new List<int>();
	/// <summary>
	/// A single UserUnitModel reference shared across screens; it stays null until something
	/// assigns it.
	/// </summary>
	public static UserUnitModel tempUnit = null;
	/// <summary>
	/// The int selection fields start at -1 and keep it until assigned, so a read before any
	/// assignment gets -1 rather than a real id or index.
	/// </summary>
	public static int selectValue = -1;
	public static int selectUserUnitId = -1;
    public static int selectInfoGachaId = -1;
	public static int selectMaterial = -1;
	public static int selectHelper = -1;
	// 最後
	public static int lastPlayQuest = -1;
	public static bool isQuestFirstClear = false;
	// ランキング
	public static JsonObject Rivals = null;
	public static JsonObject selectRival = null;
	// 汎用
	public static string tempString = string.Empty;

	// ユニット使用 Enum
	public enum UnitContents : int {
		/// <summary>
		/// None is the first member and so has value 0, the value selectUnitContents starts with.
		/// </summary>
		None,					// 使用なし
		PartyEdit,				// パーティ編成
		List,					// 一覧
		Sell,					// 売却
		FusionBase,				// 進化ベース
		FusionMaterial,			// 進化素材
		SkillBaseList,			// スキル習得取得元
		SkillMaterialList,		// スキル習得素材
		EvolutionBase,			// 覚醒ベース
		CristalList				// 覚醒開放素材
	}
	// ユニット使用 Enum
	public enum UnitMode : int {
		/// <summary>
		/// None is value 0 here too, so a default UnitMode means no use set.
		/// </summary>
		None,					// 使用なし
		User,					// ユーザー
		Master,					// マスター
		Enemy,					// 敵
		Helper,					// ヘルパー
		Arena					// アリーナ
	}

	// ==================================================================// ==================================================================// ==================================================================// ==================================================================
	// カスタム定義
	// ==================================================================
    public static readonly int bgmMenu = 15;                         //!< メニューBGM
	/// <summary>
	/// Reference height in the same units as gameHeight; addScreenDiff subtracts it, so together
	/// with the 640 width in gameHeight it describes a 640x1136 layout.
	/// </summary>
	public static readonly int baseHeight = 1136;							//!< ベースの高さ
	public static readonly int iosFilter = 38;								//!< 透明度
	public static readonly int maxPlusValue = 30;							//!< 強化段階数
	public static readonly int maxPowerUp = 5;								//!< 強化値
	/// <summary>
	/// The two scale factors are separate readonly values for enemy and player units.
	/// </summary>
	public static readonly float enemyUnitScale = 1.3f;						//!< 敵
	public static readonly float playerUnitScale = 1.2f;						//!< 味方
	public static readonly int battleBaseHit = 95;							//!< 基礎命中率
	public static readonly int battleBaseAvoid = 0;							//!< 基礎回避率
	public static readonly int battleSelectOn = 85;							//!< ターゲット補助ON
	public static readonly int battleSelectOff = 75;						//!< ターゲット補助OFF
	/// <summary>
	/// Units per list page; pageMaxUserUnit divides the unit count by this.
	/// </summary>
	public static readonly int pageUnitCount = 20;							//!< ページ内ユニット数
	public static readonly int statusDistance = 100;						//!< ステータスアップ表示用ダメージ
	public static readonly int maxDupSkill = 3;								//!< 参照多重化スキル数

	// エフェクトタイプ
	public static readonly int effectTypeStateBuff = 1;						//!< 強化
	public static readonly int effectTypeState = 3;							//!< 継続
	public static readonly int effectTypeStateTemp = 4;						//!< 一時的
	public static readonly int effectTypeStateRecover = 5;					//!< 回復型
	public static readonly int effectTypeRevive = 6;						//!< 蘇生
	public static readonly int effectTypeReboundDamage = 7;					//!< 返すダメージ
	public static readonly int effectTypeProtect = 8;						//!< プロテクト
	public static readonly int effectTypeDeath = 9;							//!< 即死
	public static readonly int effectTypeOther = 99;						//!< その他

	// エフェクトID
	public static readonly int effectNotMagic = 7;							//!< 封印（魔法）
	public static readonly int effectNotSkill = 8;							//!< 封印（スキル）
	public static readonly int effectNotItem = 9;							//!< 封印（アイテム）
	public static readonly int effectPoison = 10;							//!< 毒
	public static readonly int effectSleep = 11;							//!< 睡眠
	public static readonly int effectMist = 12;								//!< 混乱
	public static readonly int effectProtect = 13;							//!< プロテクト
	public static readonly int effectDeath = 14;							//!< 即死
	public static readonly int effectUndead = 15;							//!< アンデット
	public static readonly int effectMindPoison = 16;						//!< 精神ダメージ
	public static readonly int effectAutoRevive = 17;						//!< 自動蘇生
	public static readonly int effectAutoHeal = 18;							//!< 自動HP・MP回復
	public static readonly int effectAutoHpHeal = 19;						//!< 自動HP回復
	public static readonly int effectAutoMpHeal = 20;						//!< 自動MP回復
	public static readonly int effectOverDrive = 23;						//!< オーバードライブ
	public static readonly int effectNotAction = 24;						//!< 行動不能
	public static readonly int effectNotOverDrive = 25;						//!< オーバードライブ封印

	// [エレメントパッシブ]攻撃
	public static readonly int effectPassiveAtkEle2 = 60;					//!< 火
	public static readonly int effectPassiveAtkEle3 = 61;					//!< 水
	public static readonly int effectPassiveAtkEle4 = 62;					//!< 風
	public static readonly int effectPassiveAtkEle5 = 63;					//!< 地
	public static readonly int effectPassiveAtkEle6 = 64;					//!< ゼロ
	// [タイプパッシブ]攻撃
	public static readonly int effectPassiveAtkType1 = 65;					//!< 剣
	public static readonly int effectPassiveAtkType2 = 66;					//!< 槍
	public static readonly int effectPassiveAtkType3 = 67;					//!< 斧
	public static readonly int effectPassiveAtkType4 = 65;					//!< 剣
	public static readonly int effectPassiveAtkType5 = 69;					//!< 弓
	public static readonly int effectPassiveAtkType6 = 70;					//!< 杖
	public static readonly int effectPassiveAtkType7 = 71;					//!< 本
	// [エレメントパッシブ]防御
	public static readonly int effectPassiveDefEle2 = 100;					//!< 火
	public static readonly int effectPassiveDefEle3 = 101;					//!< 水
	public static readonly int effectPassiveDefEle4 = 102;					//!< 風
	public static readonly int effectPassiveDefEle5 = 103;					//!< 地
	public static readonly int effectPassiveDefEle6 = 104;					//!< ゼロ
	// [耐性]
	public static readonly int effectPassiveDefPoison = 105;				//!< 毒無効
	public static readonly int effectPassiveDefSleep = 106;					//!< 麻痺無効
	public static readonly int effectPassiveDefMist = 107;					//!< 混乱無効
	public static readonly int effectPassiveDefNonAct = 108;				//!< 気絶無効
	public static readonly int effectPassiveDefNonSpl = 109;				//!< 封印(魔法)無効
	public static readonly int effectPassiveDefNonSkl = 110;				//!< 封印(スキル)無効
	public static readonly int effectPassiveDefNonItm = 111;				//!< 封印(アイテム)無効
	// [タイプパッシブ] 防御
	public static readonly int effectPassiveDefType1 = 112;					//!< 剣
	public static readonly int effectPassiveDefType2 = 113;					//!< 槍
	public static readonly int effectPassiveDefType3 = 114;					//!< 斧
	public static readonly int effectPassiveDefType4 = 112;					//!< 剣
	// [即死]
	public static readonly int effectPassiveDefDeath = 116;					//!< 即死無効
	public static readonly int effectPassiveUndead = 117;					//!< アンデッド
	public static readonly int effectPassiveMindDamage = 118;				//!< 精神ダメージ無効

	// 戦闘時強化
	public static readonly int effectBuffBattleAttack = 136;				//!< [BB]攻撃
	public static readonly int effectBuffBattleMAttack = 137;				//!< [BB]魔攻
	public static readonly int effectBuffBattleBreathA = 138;				//!< [BB]息A
	public static readonly int effectBuffBattleDefence = 139;				//!< [BB]防御
	public static readonly int effectBuffBattleMDefence = 140;				//!< [BB]魔防
	public static readonly int effectBuffElementG2 = 141;					//!< 火
	public static readonly int effectBuffElementG3 = 142;					//!< 水	
	public static readonly int effectBuffElementG4 = 143;					//!< 風
	public static readonly int effectBuffElementG5 = 144;					//!< 地
	public static readonly int effectBuffElementG6 = 145;					//!< ゼロ
	public static readonly int effectBuffAttack = 146;						//!< 攻撃
	public static readonly int effectBuffDefence = 147;						//!< 防御
	public static readonly int effectBuffMAttack = 148;						//!< 魔攻
	public static readonly int effectBuffMDefence = 149;					//!< 魔防
	public static readonly int effectBuffBattleSpd = 150;					//!< [BB]速度
	public static readonly int effectBuffBattleHit = 151;					//!< [BB]命中
	public static readonly int effectBuffBattleAvoid = 152;					//!< [BB]回避
	public static readonly int effectBuffBattleCritical = 153;				//!< [BB]会心
	public static readonly int effectBuffBattleBreathG = 154;				//!< [BB]息G

	// 攻撃時追加効果
	public static readonly int effectAddAttackType1E1 = 156;				//!< 剣-火
	/// <summary>
	/// The attack add-on ids cover two weapon types with six element slots each: id = 156 +
	/// 6×(type−1) + (element−1), so spear-wind 2E3 is 156 + 6 + 2 = 164.
	/// </summary>
	public static readonly int effectAddAttackType1E2 = 157;				//!< 剣-水	
	public static readonly int effectAddAttackType1E3 = 158;				//!< 剣-風
	public static readonly int effectAddAttackType1E4 = 159;				//!< 剣-地	
	public static readonly int effectAddAttackType1E5 = 160;				//!< 剣-ゼロ
	public static readonly int effectAddAttackType1E6 = 161;				//!< 剣-全	
	public static readonly int effectAddAttackType2E1 = 162;				//!< 槍-火
	public static readonly int effectAddAttackType2E2 = 163;				//!< 槍-水	
	public static readonly int effectAddAttackType2E3 = 164;				//!< 槍-風
	public static readonly int effectAddAttackType2E4 = 165;				//!< 槍-地	
	public static readonly int effectAddAttackType2E5 = 166;				//!< 槍-ゼロ
	public static readonly int effectAddAttackType2E6 = 167;				//!< 槍-全

	// 以下に動的に効果付与していく	
	public static readonly int effectPersistentHp = 171;					//!< HP
	public static readonly int effectPersistentMp = 172;					//!< MP
	public static readonly int effectPersistentAtk = 173;					//!< 攻撃
	public static readonly int effectPersistentDef = 174;					//!< 防御
	public static readonly int effectPersistentSpd = 175;					//!< 速度
	public static readonly int effectPersistentMat = 176;					//!< 魔攻
	public static readonly int effectPersistentMdf = 177;					//!< 魔防
	public static readonly int effectPersistentOverHp = 178;				//!< HP (OverDrive)
	public static readonly int effectPersistentOverMp = 179;				//!< MP (OverDrive)
	public static readonly int effectPersistentOverAtk = 180;				//!< 攻撃 (OverDrive)
	public static readonly int effectPersistentOverDef = 181;				//!< 防御 (OverDrive)
	public static readonly int effectPersistentOverSpd = 182;				//!< 速度 (OverDrive)
	public static readonly int effectPersistentOverMat = 183;				//!< 魔攻 (OverDrive)
	public static readonly int effectPersistentOverMdf = 184;				//!< 魔防 (OverDrive)

	public static readonly int effectJobExp = 185;							//!< 覚醒経験値
	/// <summary>
	/// Release rank ids run one apart in rank order, D 186 up to SS 191.
	/// </summary>
	public static readonly int effectReleaseRankD = 186;					//!< 覚醒開放-D
	public static readonly int effectReleaseRankC = 187;					//!< 覚醒開放-C
	public static readonly int effectReleaseRankB = 188;					//!< 覚醒開放-B
	public static readonly int effectReleaseRankA = 189;					//!< 覚醒開放-A
	public static readonly int effectReleaseRankS = 190;					//!< 覚醒開放-S
    public static readonly int effectReleaseRankSS = 191;                    //!<覚醒開放-SS
	// 覚醒パッシブ
	public static readonly int effectPassiveHpRate = 194;					//!< HP増加(%)
	public static readonly int effectPassiveMpRate = 195;					//!< MP増加(%)
	public static readonly int effectPassiveAtkRate = 196;					//!< 攻撃増加(%)
	public static readonly int effectPassiveDefRate = 197;					//!< 防御増加(%)
	public static readonly int effectPassiveSpdRate = 198;					//!< 速度増加(%)
	public static readonly int effectPassiveMatRate = 199;					//!< 魔法攻撃増加(%)
	public static readonly int effectPassiveMdfRate = 200;					//!< 魔法防増加(%)
	public static readonly int effectPassiveHp = 201;						//!< HP増加
	public static readonly int effectPassiveMp = 202;						//!< MP増加
	public static readonly int effectPassiveAtk = 203;						//!< 攻撃増加
	public static readonly int effectPassiveDef = 204;						//!< 防御増加
	public static readonly int effectPassiveSpd = 205;						//!< 速度増加
	public static readonly int effectPassiveMat = 206;						//!< 魔攻増加
	public static readonly int effectPassiveMdf = 207;						//!< 魔防増加
	public static readonly int effectPassiveHit = 208;						//!< 命中増加
	public static readonly int effectPassiveAvoid = 209;					//!< 回避増加
	public static readonly int effectPassiveCritical = 210;					//!< 会心増加
	public static readonly int effectPassiveStartAddMp = 211;				//!< 開始時MP付与
	public static readonly int effectPassiveAddMpCharge = 212;				//!< 行動後MP付与
	public static readonly int effectPassiveAutoHpHeal = 213;				//!< 行動後自動回復(%)
	public static readonly int effectPassiveAutoMpHeal = 214;				//!< 行動後自動回復(%)
	public static readonly int effectPassiveAutoHpVal = 215;				//!< 行動後自動回復
	public static readonly int effectPassiveAutoMpVal = 216;				//!< 行動後自動回復

	/// <summary>
	/// Screen height after scaling the screen so its width becomes 640, in the same units as
	/// baseHeight. Example: a 1080x1920 screen gives ratio 1080/640 = 1.6875 and 1920/1.6875 ≈
	/// 1137.8.
	/// </summary>
	public static int gameHeight{
		get{
			int targetWidth = 640;
			int widthDefault = Screen.width;
			float ratio = (float)widthDefault / (float)targetWidth;
			float retHeight = (float)Screen.height / ratio;
			// The cast truncates toward zero, so 1137.8 becomes 1137 rather than rounding to 1138.
			return (int)retHeight;
		}
	}

	// ==================================================================// ==================================================================// ==================================================================// ==================================================================
	// ゲームキー取得
	public static string gameKey{
		get{
			// Reads through UserModel.myUser like every user-backed property below, so a null
			// myUser throws here.
			return UserModel.myUser.gameKey;
		}
	}

	// 選択ワールド
	public static int selectWorld{
		get{
			int world = UserModel.myUser.selectWorld;
			// Checks the stored world against MasterWorldModel; an id with no master row,
			// including any id before master data is loaded, reads as 0. Unlike dungeon and quest
			// there is no lower clamp, so a stored 0 is looked up as it is.
			MasterWorldModel masterWorld = MasterWorldModel.Find(x => (x.id == world ));
			return masterWorld == null ? 0 : masterWorld.id;
		}
		set{
			UserModel.myUser.selectWorld = value;
		}
	}
	// 選択ダンジョン
	public static int selectDungeon{
		get{
			int dungeon = UserModel.myUser.selectDungeon;
			// Values below 1 are raised to 1 before the lookup, so an unset dungeon falls back to
			// id 1; the getter still returns 0 if no master row has that id.
			if( dungeon < 1 ){
				dungeon = 1;
			}
			MasterDungeonModel masterDungeon = MasterDungeonModel.Find(x => (x.id == dungeon ));
			return masterDungeon == null ? 0 : masterDungeon.id;
		}
		set{
			UserModel.myUser.selectDungeon = value;
		}
	}
	// 選択クエスト
	public static int selectQuest{
		get{
			int quest = UserModel.myUser.selectQuest;
			// Same rule as the dungeon: below 1 becomes 1, and an id missing from MasterQuestModel
			// reads as 0.
			if( quest < 1 ){
				quest = 1;
			}
			MasterQuestModel masterQuest = MasterQuestModel.Find(x => (x.id == quest ));
			return masterQuest == null ? 0 : masterQuest.id;
		}
		set{
			UserModel.myUser.selectQuest = value;
		}
	}
	// 選択パーティー
	public static int selectParty{
		get{
			int party = UserModel.myUser.selectParty;
			// The range wraps instead of clamping: 0 or less reads as 4 and 5 or more reads as 1,
			// so stepping past either end of parties 1–4 lands on the other end. The setter stores
			// values unchecked; the wrap happens only on read.
			if( party < 1 ){
				party = 4;
			}
			if( party > 4 ){
				party = 1;
			}
			return party;
		}
		set{
			UserModel.myUser.selectParty = value;
		}
	}
	// 戦闘戦術
	public static int battleTactics{
		get{
			int tactics = UserModel.myUser.battleTactics;
			// Only a lower bound: values under 1 read as 1, larger values pass through unchanged.
			if( tactics < 1 ){
				tactics = 1;
			}
			return tactics;
		}
		set{
			UserModel.myUser.battleTactics = value;
		}
	}
	// ==================================================================
	// ==================================================================
	// 現在ページ[ユニット一覧]
	public static int pageNowUserUnit{
		get{
			// ページ補正
			int nowPage = UserModel.myUser.pageUserUnit;
			if( nowPage < 1 ){
				nowPage = 1;
			}
			if( nowPage > pageMaxUserUnit ){
				nowPage = pageMaxUserUnit;
			}
			
			return nowPage;
		}
		set{
			UserModel.myUser.pageUserUnit = value;
		}
	}
	// 最大ページ[ユニット一覧]
	public static int pageMaxUserUnit{
		get{
			// Subtracting 1 keeps an exact multiple from opening an empty page: 40 units give
			// 39/20 = 1, plus 1 = 2 pages, while 41 give 40/20 = 2, plus 1 = 3. With 0 units,
			// -1/20 is 0 in C# integer division, so the maximum is still 1.
			int unitCount = UserModel.myUser.nowUnitCount - 1;
			// unitCount / pageUnitCount is integer division already done before FloorToInt sees
			// it, so truncation toward zero decides the result.
			return Mathf.FloorToInt( unitCount / pageUnitCount ) + 1;
		}
	}	
	// ==================================================================
	// ==================================================================
	public static bool isCreateUser{
		get{
			// True whenever the key differs from string.Empty; a null key also counts as created
			// because null is unequal to string.Empty.
			return gameKey != string.Empty;
		}
	}
	// ==================================================================
	// ==================================================================
	public static string displayUnitCount{
		get{
			// Only a count strictly over capacity is colored; equal counts print plain.
			// [FF0000]…[-] is NGUI label color markup, so 52 of 50 renders as "[FF0000]52[-]/50"
			// with the 52 in red.
			if( UserModel.myUser.nowUnitCount > UserModel.myUser.maxUnitCount  ) {
                return "[FF0000]" + UserModel.myUser.nowUnitCount + "[-]/" + UserModel.myUser.maxUnitCount + "";
			}
			return UserModel.myUser.nowUnitCount + "/" + UserModel.myUser.maxUnitCount + "";	
		}
	}
	// ==================================================================
	// ==================================================================
	public static string displayItemCount{
		get{
			if( UserModel.myUser.nowItemCount > UserModel.myUser.maxItemCount  ) {
				// Same format and same strictly-over rule as the unit count, applied to item
				// counts.
				return "[FF0000]" + UserModel.myUser.nowItemCount + "[-]/" + UserModel.myUser.maxItemCount + "";
			}
			return UserModel.myUser.nowItemCount + "/" + UserModel.myUser.maxItemCount + "";	
		}
	}
	// ==================================================================
	// ==================================================================
	public static int CalMaxPageCount(int count, int limit)
	{
		// Same arithmetic as pageMaxUserUnit for any count and page size: count 25 with limit 10
		// gives 24/10 = 2, plus 1 = 3 pages, and count 0 gives 1. A limit of 0 throws
		// DivideByZeroException.
		count--;
		return Mathf.FloorToInt( count / limit ) + 1;
	}
	// ==================================================================
	// ==================================================================
	public static int addScreenDiff{
		get{
			// オリジナルの高さを取得
			int srcHeight = GameValue.baseHeight;
			// 実スクリーンの高さを取得
			int dstHeight = GameValue.gameHeight;
			
			// Extra height beyond the 1136 reference, negative when the scaled screen is shorter;
			// with the 1080x1920 example from gameHeight it is 1137 − 1136 = 1.
			int addHeight = GameValue.gameHeight - srcHeight;
			return addHeight;
		}
	}
	// ==================================================================
	// ==================================================================
	public static void SetDataForInfo(JsonObject jsonObject){
		// Each info key present with a non-null object replaces that model's data through its Set;
		// absent or null keys leave the model as it was. GetObject is called twice per key, once
		// to test and once to pass on.
		if( jsonObject.GetObject("info_gacha") != null ){
			InfoGachaModel.Set( jsonObject.GetObject("info_gacha") );
		}
		if( jsonObject.GetObject("info_gacha_ui") != null ){
			InfoGachaUiModel.Set( jsonObject.GetObject("info_gacha_ui") );
		}
		if( jsonObject.GetObject("info_gacha_goods") != null ){
			InfoGachaGoodsModel.Set( jsonObject.GetObject("info_gacha_goods") );
		}
		if( jsonObject.GetObject("info_home_banner") != null ){
			InfoHomeBannerModel.Set( jsonObject.GetObject("info_home_banner" ) );
		}
        if (jsonObject.GetObject("info_campaign") != null)
        {
            InfoCampaignModel.Set(jsonObject.GetObject("info_campaign"));
        }
	}
	// ==================================================================
	// ==================================================================
	public static void SetDataForUser(JsonObject jsonObject){
		// ==================
		// ユーザーデータ登録
		// ==================
		if( jsonObject.GetObject("user") != null ){
			// Keys are handled in this fixed order, each only when present and non-null, so a
			// partial response updates just the parts it carries. The first six go to
			// UserModel.myUser itself; the rest go to separate static models.
			UserModel.myUser.SetUser( jsonObject.GetObject("user") );
		}
		if( jsonObject.GetObject("user_status") != null ){
			UserModel.myUser.SetUserStatus( jsonObject.GetObject("user_status") );
		}
		if( jsonObject.GetObject("user_login") != null ){
			UserModel.myUser.SetUserLogin( jsonObject.GetObject("user_login") );
		}
		if( jsonObject.GetObject("user_extension") != null ){
			UserModel.myUser.SetUserExtension( jsonObject.GetObject("user_extension") );
		}
		if( jsonObject.GetObject("user_arena_battle_rank") != null ){
			UserModel.myUser.SetUserArenaBattleRank( jsonObject.GetObject("user_arena_battle_rank") );
		}
		if( jsonObject.GetObject("user_arena_action") != null ){
			UserModel.myUser.SetUserArenaAction( jsonObject.GetObject("user_arena_action") );
		}
		if( jsonObject.GetObject("user_unit") != null ){
			UserUnitModel.Set( jsonObject.GetObject("user_unit") );
		}
		if( jsonObject.GetObject("user_party") != null ){
			UserPartyModel.Set( jsonObject.GetObject("user_party") );
		}
		if( jsonObject.GetObject("user_job") != null ){
			UserJobModel.Set( jsonObject.GetObject("user_job") );
		}
		// 御霊がnullの場合、空データも送ってるので個別に対応する。空にそう。
		if( jsonObject.CheckKey("user_item")){
			if( jsonObject.GetObject("user_item") != null )
				UserItemModel.Set( jsonObject.GetObject("user_item") );
			else
				UserItemModel.Reset();
		}
		if( jsonObject.GetObject("user_quest_action") != null ){
			UserModel.myUser.SetUserQuestAction( jsonObject.GetObject("user_quest_action") );
		}
		if( jsonObject.GetObject("user_quest") != null ){
			UserQuestModel.Set( jsonObject.GetObject("user_quest") );
		}
		if( jsonObject.GetObject("user_dungeon") != null ){
			UserDungeonModel.Set( jsonObject.GetObject("user_dungeon") );
		}
		if( jsonObject.GetObject("user_unit_skill") != null ){
			UserUnitSkillModel.Set( jsonObject.GetObject("user_unit_skill") );
		}
		if( jsonObject.GetObject("user_gacha") != null ){
			UserGachaModel.Set( jsonObject.GetObject("user_gacha") );
		}
		if( jsonObject.CheckKey("user_mail")){
			if( jsonObject.GetObject("user_mail") != null )
				UserMailModel.Set( jsonObject.GetObject("user_mail") );
			else
				UserMailModel.Reset();
		}
		if( jsonObject.GetObject("user_friend") != null ){
			UserFriendModel.Set( jsonObject.GetObject("user_friend") );
		}
		if( jsonObject.GetObject("user_unit_book") != null ){
			UserUnitBookModel.Set( jsonObject.GetObject("user_unit_book") );
		}
		if( jsonObject.GetObject("user_dungeon_action") != null ){
			UserModel.myUser.SetUserDungeonAction( jsonObject.GetObject("user_dungeon_action") );
		}

	}
	// ==================================================================
	// ==================================================================
	public static void SetDataForMaster(JsonObject jsonObject){
		// ゲーム内共通時間の保存
		XDate.Init(jsonObject.GetString( "now_date" ));
		// ==================
		// マスターデータ登録
		// ==================
		if( jsonObject.GetObject("master_download_list") != null ){
			// As with user data, a missing or null table key leaves that table unchanged;
			// MasterWorldModel, MasterDungeonModel and MasterQuestModel loaded here back the
			// selectWorld, selectDungeon and selectQuest getters.
			MasterDownloadModel.Set( jsonObject.GetObject("master_download_list") );
		}
		if( jsonObject.GetObject("master_define_list") != null ){
			MasterDefineModel.Set( jsonObject.GetObject("master_define_list") );
		}
		if( jsonObject.GetObject("master_unit") != null ){
			MasterUnitModel.Set( jsonObject.GetObject("master_unit") );
		}
		if( jsonObject.GetObject("master_unit_evolution") != null ){
			MasterUnitEvolutionModel.Set( jsonObject.GetObject("master_unit_evolution") );
		}
		if( jsonObject.GetObject("master_job") != null ){
			MasterJobModel.Set( jsonObject.GetObject("master_job") );
		}
		if( jsonObject.GetObject("master_job_image") != null ){
			MasterJobImageModel.Set( jsonObject.GetObject("master_job_image") );
		}
		if( jsonObject.GetObject("master_job_chara") != null ){
			MasterJobCharaModel.Set( jsonObject.GetObject("master_job_chara") );
		}
		if( jsonObject.GetObject("master_job_equip") != null ){
			MasterJobEquipModel.Set( jsonObject.GetObject("master_job_equip") );
		}
		if( jsonObject.GetObject("master_job_skill") != null ){
			MasterJobSkillModel.Set( jsonObject.GetObject("master_job_skill") );
		}
		if( jsonObject.GetObject("master_level") != null ){
			MasterLevelModel.Set( jsonObject.GetObject("master_level") );
		}
		if( jsonObject.GetObject("master_level_job") != null ){
			MasterLevelJobModel.Set( jsonObject.GetObject("master_level_job") );
		}
		if( jsonObject.GetObject("master_level_unit") != null ){
			MasterLevelUnitModel.Set( jsonObject.GetObject("master_level_unit") );
		}
		if( jsonObject.GetObject("master_personality") != null ){
			MasterPersonalityModel.Set( jsonObject.GetObject("master_personality") );
		}
		if( jsonObject.GetObject("master_item") != null ){
			MasterItemModel.Set( jsonObject.GetObject("master_item") );
		}
		if( jsonObject.GetObject("master_world") != null ){
			MasterWorldModel.Set( jsonObject.GetObject("master_world") );
		}
		if( jsonObject.GetObject("master_dungeon") != null ){
			MasterDungeonModel.Set( jsonObject.GetObject("master_dungeon") );
		}
		if( jsonObject.GetObject("master_skill") != null ){
			MasterSkillModel.Set( jsonObject.GetObject("master_skill") );
		}
		if( jsonObject.GetObject("master_effect") != null ){
			MasterEffectModel.Set( jsonObject.GetObject("master_effect") );
		}
		if( jsonObject.GetObject("master_effect_status") != null ){
			MasterEffectStatusModel.Set( jsonObject.GetObject("master_effect_status") );
		}
		if( jsonObject.GetObject("master_quest") != null ){
			MasterQuestModel.Set( jsonObject.GetObject("master_quest") );
		}
		if( jsonObject.GetObject("master_enemy") != null ){
			MasterEnemyModel.Set( jsonObject.GetObject("master_enemy") );
		}
		if( jsonObject.GetObject("master_mission") != null ){
			MasterMissionModel.Set( jsonObject.GetObject("master_mission") );
		}
		if( jsonObject.GetObject("master_enemy_routine") != null ){
			MasterEnemyRoutineModel.Set( jsonObject.GetObject("master_enemy_routine") );
		}
		if( jsonObject.GetObject("master_animation") != null ){
			MasterAnimationModel.Set( jsonObject.GetObject("master_animation") );
		}
		if( jsonObject.GetObject("master_town") != null ){
			MasterTownModel.Set( jsonObject.GetObject("master_town") );
		}
		if( jsonObject.GetObject("master_town_goods") != null ){
			MasterTownGoodsModel.Set( jsonObject.GetObject("master_town_goods") );
		}
		if( jsonObject.GetObject("master_arena_battle_rank") != null ){
			MasterArenaBattleRankModel.Set( jsonObject.GetObject("master_arena_battle_rank") );
		}
		if( jsonObject.GetObject("master_compose_item") != null ){
			MasterComposeItemModel.Set( jsonObject.GetObject("master_compose_item") );
		}
		if( jsonObject.GetObject("master_compose_item_condition") != null ){
			MasterComposeItemConditionModel.Set( jsonObject.GetObject("master_compose_item_condition") );
		}
		if( jsonObject.GetObject("master_arena_trade_medal") != null ){
			MasterArenaTradeMedalModel.Set( jsonObject.GetObject("master_arena_trade_medal") );
		}
		if( jsonObject.GetObject("master_stone") != null ){
			MasterStoneModel.Set( jsonObject.GetObject("master_stone") );
		}
		if( jsonObject.GetObject("master_dungeon_option") != null ){
			MasterDungeonOptionModel.Set( jsonObject.GetObject("master_dungeon_option") );
		}
		if( jsonObject.GetObject("master_quest_message") != null ){
			MasterQuestMessageModel.Set( jsonObject.GetObject("master_quest_message") );
		}
		
	}
}
