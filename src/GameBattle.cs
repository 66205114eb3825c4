/*
 * Runs a turn-based battle out of static state. That state is a shared list of Unit objects,
 * integer and text slots for battle-wide values, lists of item ids, and a queue of BattleEvent
 * records that describe what to show. The Init methods either resume from the encrypted save file,
 * when CheckInit finds one, or reset and build fresh player units and, in rank modes, enemy units;
 * normal battles build each phase's enemies from the user's quest troop strings. Each round,
 * commands are queued by ExecuteAI or input, ExecuteDecisionUnit picks the next unit by speed, and
 * ExecuteBattleAction resolves its commands, appends events, advances turn or phase and saves.
 * Unit keeps its stats in keyed dictionaries so the whole battle serializes to JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using System.Text;

public class GameBattle
{
    /// <summary>
    /// Plain file name only; savePath encrypts it with CustomString and URL-escapes the result, so
    /// the name on disk is not this text.
    /// </summary>
    private static readonly string saveFilePath = "battle.txt";

    /// <summary>
    /// Every unit in the current battle: players, helpers and enemies. Unit.Init and the JSON
    /// constructor of Unit append to it, and each new Unit takes its id from this list's count at
    /// construction.
    /// </summary>
    public static List<Unit> units = new List<Unit>();
    /// <summary>
    /// Battle-wide integer values keyed by slot number, read through GetDataFlg, which returns -1
    /// for a missing slot. Properties such as turn and phase wrap single slots. Saved under key 1.
    /// </summary>
    static Dictionary<int, int> dataFlg = new Dictionary<int, int>();
    /// <summary>
    /// Battle-wide strings keyed by slot number (background, token, enemy display name and rank). A
    /// missing slot reads as an empty string. Saved under key 4.
    /// </summary>
    static Dictionary<int, string> textData = new Dictionary<int, string>();

    /// <summary>
    /// User item ids consumed so far, one entry per use, so the same id can repeat; GetUseItemCount
    /// and GetBattleItems subtract these entries.
    /// </summary>
    static List<int> useItemList = new List<int>();
    /// <summary>
    /// User item ids allowed in this battle, one entry per allowed copy, so an id repeats for each
    /// copy; filled by the Init methods up to a per-master-item cap.
    /// </summary>
    static List<int> possibleItemList = new List<int>();
    /// <summary>
    /// Presentation queue. ExecuteBattleAction replaces it with an empty list at its start, and
    /// BattleEvent.AddAction appends each new event to it.
    /// </summary>
    public static List<BattleEvent> battleEvents = new List<BattleEvent>();
    /// <summary>
    /// Rolling message buffer. AddUpdateText starts it over once it holds eight lines, and
    /// ExecuteBattleAction starts it over for each command.
    /// </summary>
    static List<string> updateText = new List<string>();
    /// <summary>
    /// Ids of units that have already acted this turn; ExecuteDecisionUnit skips them. The tutorial
    /// picker fills it with -1 placeholders, so there only its count matters.
    /// </summary>
    static List<int> battleCompleteUnit = new List<int>();

    #region now
    /// <summary>
    /// Arena troop strings: the user's arenaTroops split on commas. arenaTroop reads only the first
    /// entry.
    /// </summary>
    static List<string> araneTroops
    {
        get
        {
            List<string> result = new List<string>();
            string[] strs = UserModel.myUser.arenaTroops.Split(',');
            foreach (string troop in strs)
            {
                result.Add(troop);
            }
            return result;
        }
    }
    /// <summary>
    /// Master enemies of the first arena troop, looked up in order, one per underscore-separated
    /// id, so list position decides each enemy's partyMember number.
    /// </summary>
    static List<MasterEnemyModel> arenaTroop
    {
        get
        {
            List<MasterEnemyModel> result = new List<MasterEnemyModel>();
            string[] ids = araneTroops[0].Split('_');
            foreach (string id in ids)
            {
                string troop_str = id;
                result.Add(MasterEnemyModel.Find(x => x.id.ToString() == troop_str));
            }
            return result;
        }
    }
    /// <summary>
    /// Quest troop strings, one per phase: questTroops '1_2_2,5' gives '1_2_2' for phase 1 and '5'
    /// for phase 2. The count becomes phaseMax in the normal Init paths.
    /// </summary>
    static List<string> troops
    {
        get
        {
            List<string> result = new List<string>();
            string[] strs = UserModel.myUser.questTroops.Split(',');
            foreach (string troop in strs)
            {
                result.Add(troop);
            }
            return result;
        }
    }
    /// <summary>
    /// Master enemies of the current phase from troops[phase-1], so phase must be at least 1 here.
    /// Repeated ids stay, so '1_2_2' yields three models, two of them the same.
    /// </summary>
    static List<MasterEnemyModel> troop
    {
        get
        {
            List<MasterEnemyModel> result = new List<MasterEnemyModel>();
            string[] ids = troops[phase-1].Split('_');
            foreach (string id in ids)
            {
                string troop_str = id;
                result.Add(MasterEnemyModel.Find(x => x.id.ToString() == troop_str));
            }
            return result;
        }
    }
    /// <summary>
    /// Per-phase money strings from questMoneys, aligned with troops: entry i holds one
    /// underscore-separated amount per enemy slot, '0' meaning nothing.
    /// </summary>
    public static List<string> dropMoneys
    {
        get
        {
            List<string> result = new List<string>();
            string[] strs = UserModel.myUser.questMoneys.Split(',');
            foreach (string troop in strs)
            {
                result.Add(troop);
            }
            return result;
        }
    }
    /// <summary>
    /// Money earned so far. It sums every nonzero amount of the phases before the current one, plus
    /// the current phase's amounts for enemies whose units are dead. Example: moneys '10_0,5_7,20',
    /// phaseMax 3 and phase 2 with only enemy 2 dead gives 10 + 7 = 17.
    /// </summary>
    public static int nowDropMoney
    {
        get
        {
            List<int> reslut = new List<int>();
            if (phase < 1)
                return 0;

            // Phases before the current one are summed in full without checking units, because
            // their enemies are no longer in units.
            int count = phase - 1;
            for (int i = 0;i < count;i++)
            {
                // An earlier phase is skipped when dropUnits, not dropMoneys, has no entry at that
                // index.
                if (dropUnits.Count <= i)
                    continue;

                string[] strs = dropMoneys[i].Split('_');
                foreach (string str in strs)
                {
                    if (str == "0")
                        continue;
                    reslut.Add(int.Parse(str));
                }
            }

            // The current phase is counted only while phase is below phaseMax, and only for
            // defeated enemies, matched by slot: the n-th amount belongs to the enemy whose
            // partyMember is n.
            if (phase < phaseMax)
            {
                int index = phase - 1;
                string[] strs = dropMoneys[index].Split('_');
                // The slot counter advances for every entry, '0' included, so positions stay
                // aligned with partyMember numbers.
                int member = 1;
                foreach (string str in strs)
                {
                    if (str != "0" && str != string.Empty)
                    {
                        Unit u = GameBattle.units.Find(x => x.isEnemy && x.partyMember == member);
                        if (u != null && u.isDead)
                        {
                            reslut.Add(int.Parse(str));
                        }
                    }
                    member++;
                }
            }

            int sum = 0;
            foreach (int sumX in reslut)
                sum += sumX;

            return sum;
        }
    }
    /// <summary>
    /// Same walk as nowDropMoney, but it returns the individual amounts, and it also counts the
    /// current phase when phase equals phaseMax.
    /// </summary>
    public static List<int> nowDropMoneys
    {
        get
        {
            List<int> reslut = new List<int>();
            if (phase < 1)
                return reslut;

            int count = phase - 1;
            for (int i = 0; i < count; i++)
            {
                if (dropUnits.Count <= i)
                    continue;

                string[] strs = dropMoneys[i].Split('_');
                foreach (string str in strs)
                {
                    if (str == "0")
                        continue;
                    reslut.Add(int.Parse(str));
                }
            }

            if (phase <= phaseMax)
            {
                int index = phase - 1;
                string[] strs = dropMoneys[index].Split('_');
                int member = 1;
                foreach (string str in strs)
                {
                    if (str != "0" && str != string.Empty)
                    {
                        Unit u = GameBattle.units.Find(x => x.isEnemy && x.partyMember == member);
                        if (u != null && u.isDead)
                        {
                            reslut.Add(int.Parse(str));
                        }
                    }
                    member++;
                }
            }

            return reslut;
        }
    }
    /// <summary>
    /// Alias of GetDropMoney.
    /// </summary>
    public static int GetDropGold(int member)
    {
        return GetDropMoney(member);
    }
    /// <summary>
    /// Money dropped by enemy slot member (1-based) in the current phase. Returns 0 outside normal
    /// battles or when phase has no money entry. Example: phase 1 with '10_0_25' and member 3
    /// returns 25. member must not exceed the number of entries in that string, or the array index
    /// throws.
    /// </summary>
    public static int GetDropMoney(int member)
    {
        if (isNormalBattle == false)
            return 0;

        int index = phase - 1;
        int menberIndex = member - 1;
        if (dropMoneys.Count <= index || index < 0)
            return 0;
        string str = dropMoneys[index];
        string[] strs = str.Split('_');

        return int.Parse(strs[menberIndex]);
    }
    /// <summary>
    /// Master unit dropped by enemy slot member in the current phase. It is read from the part
    /// before ':' in an entry such as '12:3'. An id of '0', a missing phase entry or a mode other
    /// than normal gives null.
    /// </summary>
    public static MasterUnitModel GetDropUnit(int member)
    {
        if (isNormalBattle == false)
            return null;

        int index = phase - 1;
        int menberIndex = member - 1;
        if (dropUnits.Count <= index || index < 0)
            return null;
        string str = dropUnits[index];
        string[] strs = str.Split('_');

        string troop_str = strs[menberIndex].Split(':')[0];
        if (troop_str == "0")
            return null;
        return MasterUnitModel.Find(x => x.id.ToString() == troop_str);
    }
    /// <summary>
    /// Master item dropped by enemy slot member, read like GetDropUnit from the part before ':' of
    /// the current phase's dropItems entry.
    /// </summary>
    public static MasterItemModel GetDropItem(int member)
    {
        if (isNormalBattle == false)
            return null;

        int index = phase - 1;
        int menberIndex = member - 1;
        if (dropItems.Count <= index || index < 0)
            return null;
        string str = dropItems[index];
        string[] strs = str.Split('_');

        string troop_str = strs[menberIndex].Split(':')[0];
        if (troop_str == "0")
            return null;
        return MasterItemModel.Find(x => x.id.ToString() == troop_str);
    }
    /// <summary>
    /// Per-phase unit drop strings from questUnits; each member entry has the form unitId:enemyId.
    /// </summary>
    public static List<string> dropUnits
    {
        get
        {
            List<string> result = new List<string>();
            string[] strs = UserModel.myUser.questUnits.Split(',');
            foreach (string troop in strs)
            {
                result.Add(troop);
            }
            return result;
        }
    }
    /// <summary>
    /// Master units obtained so far, walked like nowDropMoneys. Every entry must contain ':',
    /// because the part after it is parsed as an integer even when the unit id is '0'.
    /// </summary>
    public static List<MasterUnitModel> nowDropUnits
    {
        get
        {
            List<MasterUnitModel> reslut = new List<MasterUnitModel>();
            if (phase < 1)
                return reslut;

            int count = phase - 1;
            for (int i = 0; i < count; i++)
            {
                if (dropUnits.Count <= i)
                    continue;

                string[] strs = dropUnits[i].Split('_');
                foreach (string str in strs)
                {
                    string master_unit_id = str.Split(':')[0];
                    int master_enemy_id = int.Parse(str.Split(':')[1]);
                    if (master_unit_id == "0")
                        continue;
                    reslut.Add(MasterUnitModel.Find(x=>x.id.ToString() == master_unit_id));
                }
            }

            if (phase <= phaseMax)
            {
                int index = phase - 1;
                string[] strs = dropUnits[index].Split('_');
                int member = 1;
                foreach (string str in strs)
                {
                    string master_unit_id = str.Split(':')[0];
                    int master_enemy_id = int.Parse(str.Split(':')[1]);
                    if (master_unit_id != "0" && master_unit_id != string.Empty)
                    {
                        Unit u = GameBattle.units.Find(x => x.isEnemy && x.partyMember == member);
                        if (u != null && u.isDead)
                        {
                            reslut.Add(MasterUnitModel.Find(x => x.id.ToString() == master_unit_id));
                        }
                    }
                    member++;
                }
            }

            return reslut;
        }
    }
    /// <summary>
    /// Per-phase item drop strings from questItems, with entries shaped itemId:dropper.
    /// </summary>
    public static List<string> dropItems
    {
        get
        {
            List<string> result = new List<string>();
            string[] strs = UserModel.myUser.questItems.Split(',');
            foreach (string troop in strs)
            {
                result.Add(troop);
            }
            return result;
        }
    }
    /// <summary>
    /// Item drop entries obtained so far, returned as the raw 'itemId:dropper' strings rather than
    /// as models; each entry must contain ':' for the same parsing reason as nowDropUnits.
    /// </summary>
    public static List<string> nowDropItems
    {
        get
        {
            List<string> reslut = new List<string>();
            if (phase < 1)
                return reslut;

            // This local phaseMax hides the property and holds the number of completed phases; the
            // later comparison names GameBattle.phaseMax to reach the real maximum.
            int phaseMax = phase - 1;

            for (int i = 0; i < phaseMax; i++)
            {
                if (dropItems.Count <= i)
                    continue;

                string[] strs = dropItems[i].Split('_');
                foreach (string str in strs)
                {
                    string master_item_id = str.Split(':')[0];
                    int master_item_dropper = int.Parse(str.Split(':')[1]);
                    if (master_item_id == "0")
                        continue;
                    reslut.Add(str);
                }
            }

            if (phase <= GameBattle.phaseMax)
            {
                int index = phase - 1;
                string[] strs = dropItems[index].Split('_');
                int member = 1;
                foreach (string str in strs)
                {
                    string master_item_id = str.Split(':')[0];
                    int master_item_dropper = int.Parse(str.Split(':')[1]);
                    if (master_item_id != "0" && master_item_id != string.Empty)
                    {
                        Unit u = GameBattle.units.Find(x => x.isEnemy && x.partyMember == member);
                        if (u != null && u.isDead)
                        {
                            reslut.Add(str);
                        }
                    }
                    member++;
                }
            }

            return reslut;
        }
    }
    /// <summary>
    /// Party number used to build player units: the party picked in GameValue for rank and rank-up
    /// battles, otherwise the user's dungeon party.
    /// </summary>
    static int partyNumber
    {
        get
        {
            if (isRankBattle)
            {
                return GameValue.selectParty;
            }
            else if (isRankUpBattle)
            {
                return GameValue.selectParty;
            }
            else
            {
                return UserModel.myUser.dungeonPartyNumber;
            }
        }
    }
    /// <summary>
    /// Quest token from the user record; InitNormal and InitDungeonNormal copy it into battleToken.
    /// </summary>
    static string token
    {
        get
        {
            return UserModel.myUser.questToken;
        }
    }
    /// <summary>
    /// Master quest matching the user's current quest id, looked up again on every read.
    /// </summary>
    public static MasterQuestModel masterQuest
    {
        get
        {
            return MasterQuestModel.Find(x => x.id == UserModel.myUser.questNowId);
        }
    }
    static UserPartyModel userParty
    {
        get
        {
            return UserPartyModel.GetByNumber(partyNumber);
        }
    }
    /// <summary>
    /// Boss messages for the current quest and phase, looked up again on every read.
    /// </summary>
    public static List<string> bossMessage
    {
        get
        {
            return MasterQuestMessageModel.GetTexts(masterQuest.id,phase);
        }
    }
    #endregion

    #region get set
    #region common
    static string saveDirectory
    {
        get { return GameDefine.SavePath; }
    }
    /// <summary>
    /// Full save file path: the save directory plus the encrypted, URL-escaped file name,
    /// recomputed on each read.
    /// </summary>
    static string savePath
    {
        get
        {
            return saveDirectory + "/" + WWW.EscapeURL(CustomString.EncryptString(saveFilePath));
        }
    }
    /// <summary>
    /// Turn counter in slot 10. Reset starts it at 1, and ExecuteDecisionUnit and
    /// ExecuteBattleAction advance it.
    /// </summary>
    public static int turn
    {
        get { return GetDataFlg(10); }
        set { SetDataFlg(10, value); }
    }
    static int _continueCount
    {
        get { return GetDataFlg(11); }
        set { SetDataFlg(11, value); }
    }
    /// <summary>
    /// Damage statistics, fed by SetDamage and SetDamageForEnemy from Unit.ExecuteDamageHp; Reset
    /// sets them to 0.
    /// </summary>
    static int totalDamage
    {
        get { return GetDataFlg(12); }
        set { SetDataFlg(12, value); }
    }
    static int maxDamage
    {
        get { return GetDataFlg(13); }
        set { SetDataFlg(13, value); }
    }
    static int totalEnemyDamage
    {
        get { return GetDataFlg(14); }
        set { SetDataFlg(14, value); }
    }
    static int maxEnemyDamage
    {
        get { return GetDataFlg(15); }
        set { SetDataFlg(15, value); }
    }
    /// <summary>
    /// Action counters that live in dataFlg, so they are saved and loaded with the rest of the
    /// slots; Reset sets them to 0.
    /// </summary>
    static int useItemCount
    {
        get { return GetDataFlg(16); }
        set { SetDataFlg(16, value); }
    }
    static int useSkillCount
    {
        get { return GetDataFlg(17); }
        set { SetDataFlg(17, value); }
    }
    static int useGuardCount
    {
        get { return GetDataFlg(18); }
        set { SetDataFlg(18, value); }
    }
    static int useAttackCount
    {
        get { return GetDataFlg(19); }
        set { SetDataFlg(19, value); }
    }
    /// <summary>
    /// Current phase, slot 20. It is 0 after Reset and becomes 1 when the first enemies are built.
    /// ExecuteBattleAction raises it one past phaseMax on clear.
    /// </summary>
    public static int phase
    {
        get { return GetDataFlg(20); }
        set { SetDataFlg(20, value); }
    }
    /// <summary>
    /// Number of phases: troops.Count in normal battles, 1 in rank and rank-up battles, 0 after
    /// Reset.
    /// </summary>
    public static int phaseMax
    {
        get { return GetDataFlg(21); }
        set { SetDataFlg(21, value); }
    }
    static int playerDeadCount
    {
        get { return GetDataFlg(22); }
        set { SetDataFlg(22, value); }
    }
    /// <summary>
    /// Turn limit; 0 means no limit, which displayTurn shows by leaving out the '/max' part.
    /// </summary>
    public static int turnMax
    {
        get { return GetDataFlg(23); }
        set { SetDataFlg(23, value); }
    }
    /// <summary>
    /// Background music ids; PlayBgm plays bossBgm instead when isBossPhase holds.
    /// </summary>
    static int bgm
    {
        get { return GetDataFlg(24); }
        set { SetDataFlg(24, value); }
    }
    static int bossBgm
    {
        get { return GetDataFlg(25); }
        set { SetDataFlg(25, value); }
    }
    /// <summary>
    /// Battle mode as set by the Init methods: 0 after Reset, 1 normal, 2 rank, 3 rank-up, 10
    /// dungeon. The is*Battle properties read it.
    /// </summary>
    static int battleMode
    {
        get { return GetDataFlg(26); }
        set { SetDataFlg(26, value); }
    }
    /// <summary>
    /// Adds the slot or overwrites its value.
    /// </summary>
    static void SetDataFlg(int key, int value)
    {
        dataFlg[key] = value;
    }
    /// <summary>
    /// A missing slot reads as -1, so any value not written since Reset or Load comes back as -1
    /// rather than 0.
    /// </summary>
    static int GetDataFlg(int key)
    {
        return dataFlg.ContainsKey(key) ? dataFlg[key] : -1;
    }
    /// <summary>
    /// Background atlas key, 'bg_1' after Reset; bgAtlas builds an atlas from it.
    /// </summary>
    static string battleBg
    {
        get { return GetText(10); }
        set { SetText(10, value); }
    }
    static string battleToken
    {
        get { return GetText(11); }
        set { SetText(11, value); }
    }
    public static string enemyDisplayName
    {
        get { return GetText(12); }
        set { SetText(12, value); }
    }
    public static string enemyDisplayRank
    {
        get { return GetText(13); }
        set { SetText(13, value); }
    }
    static void SetText(int key, string value)
    {
        textData[key] = value;
    }
    /// <summary>
    /// A missing text slot reads as an empty string.
    /// </summary>
    static string GetText(int key)
    {
        return textData.ContainsKey(key) ? textData[key] : string.Empty;
    }
    #endregion

    /// <summary>
    /// Quests the current dungeon has opened, asked of masterDungeon on every read; sectionCount is
    /// its size.
    /// </summary>
    public static List<MasterQuestModel> opens
    {
        get { return masterDungeon.GetOpenQuest(); }
    }
    public static MasterDungeonModel masterDungeon
    {
        get
        {
            return MasterDungeonModel.Find(x => x.id == UserModel.myUser.dungeonNowId);
        }
    }
    public static int nowSection
    {
        get
        {
            return UserModel.myUser.dungeonNowSection;
        }
    }
    public static int sectionCount
    {
        get
        {
            return opens.Count;
        }
    }

    /// <summary>
    /// Phase banner text: a label followed by phase and phaseMax, e.g. '2 / 3' on the second of
    /// three phases. Unlike displayPhase it does not cap phase.
    /// </summary>
    public static string displayFadePhase
    {
        get
        {
            return "フェイズ　" + phase + " / " + phaseMax;
        }
    }
    /// <summary>
    /// Phase counter for the HUD. In normal battles phase is capped at phaseMax, because clearing
    /// the last phase raises phase one past it. Other modes show nothing.
    /// </summary>
    public static string displayPhase
    {
        get
        {
            if (isNormalBattle)
                return (phase > phaseMax ? phaseMax : phase) + "/" + phaseMax;
            else if (isRankUpBattle)
                return string.Empty;
            else
                return string.Empty;
        }
    }
    /// <summary>
    /// Turn text such as '3', or '3/10' when the turn limit is 10.
    /// </summary>
    public static string displayTurn
    {
        get
        {
            return string.Empty + turn + ((turnMax > 0) ? "/" + turnMax : string.Empty);
        }
    }
    /// <summary>
    /// True on the last phase only while bossBgm is positive; Reset sets bossBgm to 2, so it holds
    /// unless an Init path stores a bossBgm of 0 or less.
    /// </summary>
    public static bool isBossPhase
    {
        get { return bossBgm > 0 && phase == phaseMax; }
    }
    public static bool isFirstPhase
    {
        get { return phase == 1; }
    }
    #region モード判定
    public static bool isNormalBattle
    {
        get { return battleMode == 1; }
    }
    /// <summary>
    /// Rank and rank-up checks also accept the user record's own flags, while isDungeon needs both
    /// mode 10 and the user flag.
    /// </summary>
    public static bool isRankBattle
    {
        get { return battleMode == 2 || UserModel.myUser.isRankBattle; }
    }
    public static bool isRankUpBattle
    {
        get { return battleMode == 3 || UserModel.myUser.isRankUpBattle; }
    }
    public static bool isDungeon
    {
        get { return battleMode == 10 && UserModel.myUser.isDungeon; }
    }
    #endregion

    #region コンティニュー有無
    //継続可能かどうか
    public static bool isContinue
    {
        // A negative maximum means unlimited continues; otherwise the user's continue count must
        // be below the maximum, e.g. a maximum of 3 with 2 used allows one more.
        get { return continueMaxCount < 0 || continueMaxCount > continueCount; }
    }
    //継続回数
    public static int continueCount
    {
        get { return UserModel.myUser.dungeonContinueCount; }
    }
    //継続可能な最大回数
    public static int continueMaxCount
    {
        get { return masterDungeon.continueMode; }
    }
    #endregion

    /// <summary>
    /// Replaces units, the item lists, both slot dictionaries and the acted-unit list, then writes
    /// an explicit default to each slot, because unset slots would read back as -1. battleEvents
    /// and updateText are left as they are.
    /// </summary>
    public static void Reset()
    {
        units = new List<Unit>();
        useItemList = new List<int>();
        possibleItemList = new List<int>();
        // The slot dictionaries are recreated before the setters below, so no value from an
        // earlier battle survives.
        dataFlg = new Dictionary<int, int>();
        textData = new Dictionary<int, string>();
        turn = 1;
        _continueCount = 0;
        maxDamage = 0;
        totalDamage = 0;
        maxEnemyDamage = 0;
        totalEnemyDamage = 0;
        useItemCount = 0;
        useSkillCount = 0;
        useGuardCount = 0;
        useAttackCount = 0;
        phase = 0;
        phaseMax = 0;
        playerDeadCount = 0;
        turnMax = 0;
        battleBg = "bg_1";
        battleToken = string.Empty;
        bgm = 1;
        bossBgm = 2;
        battleMode = 0;
        battleCompleteUnit = new List<int>();
    }

    /// <summary>
    /// Starts or resumes a dungeon run. With a non-empty save file the state is loaded; otherwise
    /// the battle is reset to mode 10, the allowed item list is built, player units are created and
    /// the state is saved. The helper selection is cleared in both cases.
    /// </summary>
    public static void InitDungeonBegin()
    {
        if (CheckInit())
        {
            Load();
        }
        else
        {
            Reset();
            battleMode = 10;
            // Battle-usable items in stock. Each user item id is added once per copy, up to
            // masterDungeon.item_mode copies per master item across all stacks. Example with a cap
            // of 2: a stack of 5 adds its id twice, and a second stack of the same master item
            // adds nothing.
            List<UserItemModel> target = UserItemModel.FindAll(x => x.count > 0 && x.masterItem.isBattle);
            List<int> counter = new List<int>();
            foreach (UserItemModel userItem in target)
            {
                for (int i = 0; i < userItem.count; i++)
                {
                    // counter holds one master id per accepted copy, so this count tells how many
                    // copies of this master item are already allowed; once the cap is reached the
                    // inner loop for that stack stops.
                    if (counter.FindAll(x => x == userItem.masterItemId).Count < masterDungeon.item_mode)
                    {
                        counter.Add(userItem.masterItemId);
                        possibleItemList.Add(userItem.id);
                    }
                    else
                        break;
                }
            }
            // Player units must exist before Save so that they are written to the file.
            GenerateNormalPlayerUnit();
            Save();
        }
        GameUnitModel.ResetHelper();
        GameValue.selectHelper = -1;
    }

    /// <summary>
    /// Switches a loaded dungeon run into a normal quest battle. When the mode is not already 1,
    /// phase and phaseMax are set from troops, quest visuals and music are applied and enemies are
    /// removed, while player units keep their current HP and MP.
    /// </summary>
    public static void InitDungeonNormal()
    {
        Load();

        if (isNormalBattle)
        {
        }
        else
        {
            battleMode = 1;
            turn = 1;
            // Phase 0, so the first GenerateNormalEnemyUnits call raises it to 1 before troops is
            // read.
            phase = 0;
            phaseMax = troops.Count;
            battleBg = masterQuest.battle_bg;
            battleToken = token;
            bgm = masterQuest.bgm;
            bossBgm = masterQuest.bossBgm;
            units.RemoveAll(x => x.isEnemy);
            Save();
        }
    }

    /// <summary>
    /// Puts a loaded battle back into dungeon mode 10 and saves it.
    /// </summary>
    public static void InitDungeonNormalForEnd()
    {
        Load();
        battleMode = 10;
        Save();
    }

    /// <summary>
    /// Same resume-or-create flow as InitDungeonBegin, for a quest battle, with a fixed cap of two
    /// allowed copies per master item. No enemies are built here; phase stays 0 until
    /// GenerateNormalEnemyUnits runs.
    /// </summary>
    public static void InitNormal()
    {
        if (CheckInit())
        {
            Load();
        }
        else
        {
            Reset();
            battleMode = 1;
            phaseMax = troops.Count;
            battleBg = masterQuest.battle_bg;
            battleToken = token;
            bgm = masterQuest.bgm;
            bossBgm = masterQuest.bossBgm;
            List<UserItemModel> target = UserItemModel.FindAll(x => x.count > 0 && x.masterItem.isBattle);
            List<int> counter = new List<int>();
            foreach (UserItemModel userItem in target)
            {
                for (int i = 0; i < userItem.count; i++)
                {
                    if (counter.FindAll(x => x == userItem.masterItemId).Count < 2)
                    {
                        counter.Add(userItem.masterItemId);
                        possibleItemList.Add(userItem.id);
                    }
                    else
                        break;
                }
            }
            GenerateNormalPlayerUnit();
            Save();
        }
        GameUnitModel.ResetHelper();
        GameValue.selectHelper = -1;
    }

    /// <summary>
    /// Rank battle setup: one phase, fixed background and music, and an enemy team built from the
    /// selected rival's data. The rival's name and level also fill the enemy display texts.
    /// </summary>
    public static void InitRankBattle()
    {
        if (CheckInit())
        {
            Load();
        }
        else
        {
            Reset();
            battleMode = 2;
            phaseMax = 1;
            battleBg = "bg_30";
            battleToken = "sample";
            bgm = 17;
            bossBgm = 17;
            turnMax = 0;

            enemyDisplayName = GameValue.selectRival.GetString("user_name") + "団";
            enemyDisplayRank = "プレイヤーランク：" + GameValue.selectRival.GetString("lv") + string.Empty;

            // Players are built before enemies, so they receive the lower ids.
            GenerateNormalPlayerUnit();
            GenerateRankBattleEnemyUnits();
            Save();
        }
        GameUnitModel.ResetHelper();
        GameValue.selectHelper = -1;
    }

    /// <summary>
    /// Rank-up battle setup. It works like InitRankBattle, but the enemies come from the first
    /// arena troop of master enemies.
    /// </summary>
    public static void InitRankUpBattle()
    {
        if (CheckInit())
        {
            Load();
        }
        else
        {
            Reset();
            battleMode = 3;
            phaseMax = 1;
            battleBg = "bg_30";
            battleToken = "sample";
            bgm = 18;
            bossBgm = 18;
            turnMax = 0;

            GenerateNormalPlayerUnit();
            GenerateRankUpBattleEnemyUnits();
            Save();
        }
        GameUnitModel.ResetHelper();
        GameValue.selectHelper = -1;
    }

    /// <summary>
    /// Between phases: when no enemy is alive, removes every enemy and deletes its view, then
    /// builds the troop for the current phase value, without changing phase, and saves.
    /// </summary>
    public static void ExecuteStartPhase()
    {
        if (CheckPlayerWin())
        {
            foreach (Unit enemy in GetUnitByEnemies())
            {
                if (enemy.reference != null)
                    enemy.reference.Delete();
                units.Remove(enemy);
            }
            GenerateNormalEnemyUnit();
            Save();
        }
    }

    /// <summary>
    /// Adds player units from party slots 1 to 4, skipping empty slots so partyMember numbers stay
    /// contiguous, then the selected helper when GameValue.selectHelper is a valid index. Slots 1,
    /// 3 and 4 filled give partyMember 1, 2 and 3, and the helper 4. Each constructor registers its
    /// unit in units through Init, which is why the result is not kept.
    /// </summary>
    static void GenerateNormalPlayerUnit()
    {
        int memberCount = 1;
        if (userParty.GetMemeber(1) != null)
        {
            Unit u = new Unit(userParty.GetMemeber(1), memberCount);
            memberCount++;
        }
        if (userParty.GetMemeber(2) != null)
        {
            Unit u = new Unit(userParty.GetMemeber(2), memberCount);
            memberCount++;
        }
        if (userParty.GetMemeber(3) != null)
        {
            Unit u = new Unit(userParty.GetMemeber(3), memberCount);
            memberCount++;
        }
        if (userParty.GetMemeber(4) != null)
        {
            Unit u = new Unit(userParty.GetMemeber(4), memberCount);
            memberCount++;
        }

        if (GameUnitModel.GetHelpers().Count > GameValue.selectHelper && GameValue.selectHelper >= 0)
        {
            GameUnitModel helper = GameUnitModel.GetHelpers()[GameValue.selectHelper];
            Unit u = new Unit(helper, memberCount, true);
            memberCount++;
        }
    }
    /// <summary>
    /// Advances to the next phase: removes every enemy and deletes its view, increments phase, then
    /// builds that phase's troop and saves. phase must rise first, because troop and the drop
    /// lookups in the enemy constructor read it.
    /// </summary>
    public static void GenerateNormalEnemyUnits()
    {
        foreach (Unit enemy in GetUnitByEnemies())
        {
            if (enemy.reference != null)
                enemy.reference.Delete();
            units.Remove(enemy);
        }

        phase++;
        GenerateNormalEnemyUnit();
        Save();
    }
    /// <summary>
    /// Builds one enemy unit per troop entry, numbering partyMember from 1 and passing a per-id
    /// occurrence count so that repeats get distinct display names. Example: troop '4_7_4' gives
    /// group counts 1, 1 and 2.
    /// </summary>
    static void GenerateNormalEnemyUnit()
    {
        int memberCount = 1;
        List<int> counter = new List<int>();
        foreach (MasterEnemyModel masterEnemy in troop)
        {
            Unit u = new Unit(masterEnemy, memberCount, counter.FindAll(id => id == masterEnemy.id).Count + 1);
            memberCount++;
            counter.Add(masterEnemy.id);
        }
    }
    public static void GenerateRankUpBattleEnemyUnits()
    {
        GenerateRankUpBattleEnemyUnit();
        Save();
    }
    /// <summary>
    /// Same numbering as GenerateNormalEnemyUnit, using the first arena troop instead of the
    /// current phase's troop.
    /// </summary>
    static void GenerateRankUpBattleEnemyUnit()
    {
        int memberCount = 1;
        List<int> counter = new List<int>();
        foreach (MasterEnemyModel masterEnemy in  arenaTroop)
        {
            Unit u = new Unit(masterEnemy, memberCount, counter.FindAll(id => id == masterEnemy.id).Count + 1);
            memberCount++;
            counter.Add(masterEnemy.id);
        }
    }
    public static void GenerateRankBattleEnemyUnits()
    {
        GenerateRankBattleEnemyUnit();
        Save();
    }
    /// <summary>
    /// Builds one enemy unit per element of the rival's 'user_arena_unit_list' as an enemy-flagged
    /// GameUnitModel unit. That gives each one unitRoutine -1, so ExecuteAI sends it to
    /// TacticsArena.
    /// </summary>
    static void GenerateRankBattleEnemyUnit()
    {
        int memberCount = 1;
        foreach (object unitData in GameValue.selectRival.GetList("user_arena_unit_list"))
        {
            GameUnitModel u = new GameUnitModel(unitData);
            Unit uu = new Unit(u, memberCount, true, true);
            memberCount++;
        }
    }

    /// <summary>
    /// Records damage dealt to an enemy: it adds to the total and keeps the largest single value.
    /// </summary>
    public static void SetDamage(int damage)
    {
        totalDamage += damage;
        if (maxDamage < damage)
            maxDamage = damage;
    }
    /// <summary>
    /// Records damage taken on the player side the same way.
    /// </summary>
    public static void SetDamageForEnemy(int damage)
    {
        totalEnemyDamage += damage;
        if (maxEnemyDamage < damage)
            maxEnemyDamage = damage;
    }

    public static List<Unit> GetUnitByAlive()
    {
        return units.FindAll(x => x.isAlive == true);
    }
    public static List<Unit> GetUnitByPlayersAndHelper()
    {
        return units.FindAll(x => x.isPlayer);
    }
    /// <summary>
    /// unitType 1 only, so helpers (type 2) are left out, unlike GetUnitByPlayersAndHelper.
    /// </summary>
    public static List<Unit> GetUnitByPlayers()
    {
        return units.FindAll(x => x.unitType == 1);
    }
    public static List<Unit> GetUnitByAlivePlayers()
    {
        return units.FindAll(x => x.isPlayer && x.isAlive == true);
    }
    public static List<Unit> GetUnitByDeadPlayers()
    {
        return units.FindAll(x => x.isPlayer && x.isDead == true);
    }
    public static List<Unit> GetUnitByHelper()
    {
        return units.FindAll(x => x.unitType == 2);
    }
    public static List<Unit> GetUnitByEnemies()
    {
        return units.FindAll(x => x.isEnemy);
    }
    public static List<Unit> GetUnitByAliveEnemies()
    {
        return units.FindAll(x => x.isEnemy && x.isAlive == true);
    }
    public static List<Unit> GetUnitByDeadEnemies()
    {
        return units.FindAll(x => x.isEnemy && x.isDead == true);
    }

    /// <summary>
    /// Resolves a target code relative to the actor's side, where isEnemy is the actor's side. 1
    /// gives all opposing units and 2 all own-side units; 3 and 4 give the living ones of each. 6
    /// gives one random living opponent, 7 one random living player or helper whatever the actor's
    /// side, and 8 one random living unit of either side. Code 5 and unknown codes give an empty
    /// list, and codes 6 to 8 add null when no unit qualifies.
    /// </summary>
    public static List<Unit> GetUnitsByTarget(int target, bool isEnemy)
    {
        List<Unit> reslut = new List<Unit>();
        if (target == 1)
        {
            reslut = isEnemy ? GetUnitByPlayersAndHelper() : GetUnitByEnemies();
        }
        else if (target == 2)
        {
            reslut = !isEnemy ? GetUnitByPlayersAndHelper() : GetUnitByEnemies();
        }
        else if (target == 3)
        {
            reslut = isEnemy ? GetUnitByAlivePlayers() : GetUnitByAliveEnemies();
        }
        else if (target == 4)
        {
            reslut = !isEnemy ? GetUnitByAlivePlayers() : GetUnitByAliveEnemies();
        }
        else if (target == 5)
        {

        }
        else if (target == 6)
        {
            reslut.Add(GetRandUnitForAlive(isEnemy));
        }
        else if (target == 7)
        {
            reslut.Add(GetRandUnitForAlive(true));
        }
        else if (target == 8)
        {
            reslut.Add(GetRandAllUnitForAlive());
        }

        return reslut;
    }
    /// <summary>
    /// Random unit chosen from a target code; null when the list is empty or holds the null that
    /// codes 6 to 8 add.
    /// </summary>
    public static Unit GetRandUnitForTarget(int target, bool isEnemy)
    {
        List<Unit> allUnits = GetUnitsByTarget(target, isEnemy);
        if (allUnits.Count < 1)
            return null;

        return allUnits[UnityEngine.Random.Range(0,allUnits.Count)];
    }
    /// <summary>
    /// Random living unit of the side opposing isEnemy; with the default true it picks from players
    /// and helpers.
    /// </summary>
    public static Unit GetRandUnitForAlive(bool isEnemy = true)
    {
        List<Unit> allUnits = GetUnitsByTarget(1, isEnemy);
        allUnits = allUnits.FindAll(x => x.isAlive == true);
        if (allUnits.Count < 1)
            return null;

        return allUnits[UnityEngine.Random.Range(0, allUnits.Count)];
    }
    /// <summary>
    /// Random dead unit of the side opposing isEnemy, or null.
    /// </summary>
    public static Unit GetRandUnitForDead(bool isEnemy = true)
    {
        List<Unit> allUnits = GetUnitsByTarget(1, isEnemy);
        allUnits = allUnits.FindAll(x => x.isDead == true);
        if (allUnits.Count < 1)
            return null;

        return allUnits[UnityEngine.Random.Range(0, allUnits.Count)];
    }
    /// <summary>
    /// Draws from every living player, helper and enemy together.
    /// </summary>
    public static Unit GetRandAllUnitForAlive()
    {
        List<Unit> allUnits = new List<Unit>(GetUnitByAlivePlayers());
        allUnits.AddRange(GetUnitByAliveEnemies());
        if (allUnits.Count < 1)
            return null;

        return allUnits[UnityEngine.Random.Range(0, allUnits.Count)];
    }

    /// <summary>
    /// Dead-unit counterpart of GetUnitsByTarget. 1 gives one random dead opponent, 2 one random
    /// dead own-side unit, 3 all dead opponents and 4 all dead own-side units; other codes give an
    /// empty list. Codes 1 and 2 add null when no one qualifies.
    /// </summary>
    public static List<Unit> GetDeadUnitsByTarget(int target, bool isEnemy)
    {
        List<Unit> reslut = new List<Unit>();
        if (target == 1)
        {
            reslut.Add(GetRandUnitForDead(isEnemy));
        }
        else if (target == 2)
        {
            reslut.Add(GetRandUnitForDead(!isEnemy));
        }
        else if (target == 3)
        {
            reslut = isEnemy ? GetUnitByDeadPlayers() : GetUnitByDeadEnemies();
        }
        else if (target == 4)
        {
            reslut = !isEnemy ? GetUnitByDeadPlayers() : GetUnitByDeadEnemies();
        }
        else if (target == 5)
        {

        }
        else if (target == 6)
        {

        }
        else if (target == 7)
        {

        }
        else if (target == 8)
        {
        }

        return reslut;
    }
    #region 判定
    public static bool CheckAppearEnemy()
    {
        return GetUnitByEnemies().Count > 0;
    }
    /// <summary>
    /// A win means no enemy is alive, which is also true before any enemy has been built.
    /// </summary>
    public static bool CheckPlayerWin()
    {
        return GetUnitByAliveEnemies().Count < 1;
    }
    /// <summary>
    /// A loss means no player or helper is alive.
    /// </summary>
    public static bool CheckPlayerLose()
    {
        return GetUnitByAlivePlayers().Count < 1;
    }
    /// <summary>
    /// Rank modes end on the first win; other modes need the win on the last phase or later.
    /// </summary>
    public static bool CheckClear()
    {
        if(isRankBattle || isRankUpBattle)
        {
            return CheckPlayerWin();
        }
        else if (CheckPlayerWin() && phase >= phaseMax)
            return true;
        else
            return false;
    }
    #endregion
    /// <summary>
    /// Copies still available: owned count minus recorded uses minus copies queued in unit
    /// commands. Example: 5 owned, 1 used and 1 queued gives 3. The user item must exist, since its
    /// count is read directly.
    /// </summary>
    public static int GetUseItemCount(int userItemId)
    {
        int result = UserItemModel.Find(x => x.id == userItemId).count;
        int initCount = useItemList.FindAll(x => x == userItemId).Count;
        int unitCount = 0;
        foreach (Unit sorceUnit in units)
        {
            unitCount += sorceUnit.GetCountForItem(userItemId);
        }
        return result - initCount - unitCount;
    }
    public static List<int> GetPossibleItems()
    {
        // Returns the live list, not a copy, so changes by the caller change battle state.
        return possibleItemList;
    }
    public static List<int> GetUseItems()
    {
        return useItemList;
    }
    public static void AddUseItems(int id)
    {
        useItemList.Add(id);
    }
    /// <summary>
    /// Groups allowed user item ids by master item into GameItemModel entries, records used ids
    /// against the matching entry, then drops entries whose count is 0. A used id with no allowed
    /// entry for its master item is ignored.
    /// </summary>
    public static List<GameItemModel> GetBattleItems()
    {
        List<GameItemModel> reslut = new List<GameItemModel>();

        foreach (int possibleItemId in GetPossibleItems())
        {
            UserItemModel item = UserItemModel.Find(x => x.id == possibleItemId);
            GameItemModel itemModel = reslut.Find(x => x.masterItemId == item.masterItemId);
            if (itemModel == null)
            {
                itemModel = new GameItemModel();
                itemModel.SettingId(item.masterItemId);
                itemModel.AddPossible(possibleItemId);
                reslut.Add(itemModel);
            }
            else
            {
                itemModel.AddPossible(possibleItemId);
            }
        }
        foreach (int useItemId in GetUseItems())
        {
            UserItemModel item = UserItemModel.Find(x => x.id == useItemId);
            GameItemModel itemModel = reslut.Find(x => x.masterItemId == item.masterItemId);
            if (itemModel != null)
            {
                itemModel.AddUse(useItemId);
            }
        }

        reslut.RemoveAll(x => x.count == 0);

        return reslut;
    }
    public static UIAtlas bgAtlas
    {
        // Builds a new atlas object for the background each time it is read.
        get { return GameCore.instance.CreateAtlas(battleBg).GetComponent<UIAtlas>(); }
    }
    public static void PlayBgm()
    {
        SoundManager.Instance.PlayBGM(isBossPhase ? bossBgm : bgm);
    }

    public static void ExecuteAI()
    {
        // AI runs over a copy of the living units, so changes to units during AI do not disturb
        // the loop.
        List<Unit> aliveUnits = new List<Unit>(units.FindAll(x => x.isAlive));
        foreach(Unit u in aliveUnits)
        {
            u.ExecuteAI();
        }
    }
    /// <summary>
    /// Number of entries in the acted-unit list, placeholders included.
    /// </summary>
    public static int compCount
    {
        get
        {
            return battleCompleteUnit.Count;
        }
    }
    public static bool isTutorial
    {
        get
        {
            return UserModel.myUser.tutorialPoint > 0;
        }
    }
    public static bool isTutorial1
    {
        get
        {
            // The tutorial steps apply at tutorialPoint 7 in phase 1 and are told apart by how
            // many units have acted; ExecuteDecisionUnitForTutorial pushes -1 placeholders to move
            // from one step to the next.
            return UserModel.myUser.tutorialPoint == 7 && phase == 1 && compCount == 0;
        }
    }
    public static bool isTutorial2
    {
        get
        {
            return UserModel.myUser.tutorialPoint == 7 && phase == 1 && compCount == 1;
        }
    }
    public static bool isTutorial3
    {
        get
        {
            return UserModel.myUser.tutorialPoint == 7 && phase == 1 && compCount == 2;
        }
    }
    /// <summary>
    /// Forces the first two actors of the tutorial. With no one done, party member 1 acts and the
    /// list becomes one placeholder; with one done, member 2 acts and the list becomes two. Any
    /// other state returns null, e.g. the third step.
    /// </summary>
    public static Unit ExecuteDecisionUnitForTutorial()
    {
        if (UserModel.myUser.tutorialPoint == 7 && phase == 1)
        {
            if (compCount == 0)
            {
                battleCompleteUnit = new List<int>();
                battleCompleteUnit.Add(-1);
                return GetUnitByPlayers().Find(x => x.partyMember == 1);
            }
            else if (compCount == 1)
            {
                battleCompleteUnit = new List<int>();
                battleCompleteUnit.Add(-1);
                battleCompleteUnit.Add(-1);
                return GetUnitByPlayers().Find(x => x.partyMember == 2);
            }
        }

        return null;
    }
    public static void DecisionReset()
    {
        battleCompleteUnit = new List<int>();
    }
    /// <summary>
    /// Picks the next unit to act. Tutorial points 7 and 8 defer to the tutorial picker, which may
    /// return null. Otherwise dead units leave the acted list, and when every living unit has acted
    /// the turn advances and the list empties. The fastest living unit not yet acted is returned
    /// and recorded; with speeds 30, 20 and 10 and the 30 unit done, the 20 unit is returned.
    /// </summary>
    public static Unit ExecuteDecisionUnit()
    {
        if (UserModel.myUser.tutorialPoint == 7)
        {
            return ExecuteDecisionUnitForTutorial();
        }
        else if (UserModel.myUser.tutorialPoint == 8)
        {
            return ExecuteDecisionUnitForTutorial();
        }

        List<Unit> targets = new List<Unit>(units.FindAll(x => x.isAlive));
        List<Unit> deadTargets = new List<Unit>(units.FindAll(x => x.isDead));

        // An ascending sort on battleSpd followed by Reverse gives fastest first. battleSpd
        // includes speed buffs, so the order can change between picks.
        targets.Sort((x, y) => x.battleSpd - y.battleSpd);
        targets.Reverse();
        foreach(Unit duuuu in deadTargets)
        {
            if (battleCompleteUnit.Contains(duuuu.id))
            {
                battleCompleteUnit.Remove(duuuu.id);
            }
        }
        // When the count of acted units reaches the count of living units, the turn advances and
        // the acted list starts over.
        if (targets.Count <= battleCompleteUnit.Count)
        {
            turn++;
            battleCompleteUnit = new List<int>();
        }
        foreach(int deleteUnitId in battleCompleteUnit)
        {
            targets.RemoveAll(x => x.id == deleteUnitId);
        }

        // Requires at least one living unit, since targets[0] is read.
        battleCompleteUnit.Add(targets[0].id);

        return targets[0];
    }
    #endregion

    /// <summary>
    /// Resolves one unit's queued commands and fills battleEvents for playback. Guard and charge
    /// flags are set from the commands first. Each command is then announced, checked against seal
    /// effects, animated, and applied to every target attackCount times. Afterwards turn-end
    /// effects run, phase or turn may advance, MP regenerates, the commands are cleared and the
    /// state is saved.
    /// </summary>
    public static void ExecuteBattleAction(Unit battleUnit)
    {
        battleEvents = new List<BattleEvent>();
        updateText = new List<string>();
        bool isAction = true;
        bool isGuard = false;
        bool isCharge = false;
        // A sleeping, blocked or dead unit, or a battle already decided, still gets its flags and
        // wake message updated, but its commands are not carried out.
        if (!battleUnit.isAction)
        {
            isAction = false;
        }
        if (CheckPlayerWin())
        {
            isAction = false;
        }
        if (CheckPlayerLose())
        {
            isAction = false;
        }
        // The last guard (action 4) or charge (action 10) command decides the flags, since each
        // one clears the other.
        foreach (Dictionary<int, int> command in battleUnit.commands)
        {
            int action = command[1];
            int target = command[2];
            int commandId = command[3];
            if (action == 4 && isAction)
            {
                isGuard = true;
                isCharge = false;
            }
            else if (action == 10 && isAction)
            {
                isGuard = false;
                isCharge = true;
            }
        }
        battleUnit.isGuard = isGuard;
        battleUnit.isCharge = isCharge;
        // isReleaseSleep is set elsewhere; here the wake message is shown once and the flag
        // cleared.
        if (battleUnit.isReleaseSleep)
        {
            battleUnit.isReleaseSleep = false;
            AddUpdateText(battleUnit.displayName + "の睡眠の効果が切れた");
        }
        if (isAction)
        {
            // The loop stops as soon as either side is wiped out, so later commands after a
            // finishing blow are dropped.
            foreach (Dictionary<int, int> command in battleUnit.commands)
            {
                if (CheckPlayerWin())
                    break;
                if (CheckPlayerLose())
                    break;
                int action = command[1];
                int target = command[2];
                int commandId = command[3];
                // Each command starts a fresh message block.
                updateText = new List<string>();
                GameCommandModel gameCommand = new GameCommandModel(battleUnit, action, target, commandId);
                // Recorded as the last command even when the command is sealed below.
                battleUnit.SetCommandForLast(action, target, commandId);
                if (action == 1)
                {
                    AddUpdateText(battleUnit.displayName + "の攻撃！");
                }
                else if (action == 2)
                {
                    // A skill command is blocked by the seal effect that matches its effect mode
                    // (1 or 2). A blocked command consumes no MP and skips the attack part through
                    // continue.
                    if (battleUnit.CheckEffect(3, GameValue.effectNotSkill) && gameCommand.masterEffect.mode == 1)
                    {
                        AddUpdateText(battleUnit.displayName + "は特技を封じられている！");
                        continue;
                    }
                    else if (battleUnit.CheckEffect(3, GameValue.effectNotMagic) && gameCommand.masterEffect.mode == 2)
                    {
                        AddUpdateText(battleUnit.displayName + "は呪文を封じられている！");
                        continue;
                    }
                    else
                    {
                        AddUpdateText(battleUnit.displayName + "は" + gameCommand.masterEffect.GetDisplayDetail(gameCommand.masterSkill.name));
                        // MP is spent after the announcement, using the skill's consume cost.
                        battleUnit.ExecuteConsumeMp(gameCommand.gameSkill.consume);
                    }
                }
                else if (action == 3)
                {
                    // Item commands are blocked by the item seal effect; a blocked item is not
                    // recorded as used.
                    if (battleUnit.CheckEffect(3, GameValue.effectNotItem))
                    {
                        AddUpdateText(battleUnit.displayName + "は道具を封じられている！");
                        continue;
                    }
                    else
                    {
                        AddUpdateText(battleUnit.displayName + "は" + gameCommand.masterEffect.GetDisplayDetail(gameCommand.masterItem.name));
                        // The user item id is recorded as used as soon as the item is announced,
                        // which lowers GetUseItemCount.
                        useItemList.Add(commandId);
                    }
                }
                else if (action == 4)
                {
                    // Guard and charge have no attack part; continue skips the animation and
                    // targeting below.
                    AddUpdateText(battleUnit.displayName + "は守りを固めている");
                    continue;
                }
                else if (action == 10)
                {
                    AddUpdateText(battleUnit.displayName + "は集中している");
                    // Charge restores MP by mp / 30 + 20 in integer division through a negative MP
                    // damage; a maximum of 90 gives 3 + 20 = 23. ExecuteDamageMp clamps the gain
                    // at the maximum, while the message shows the full amount.
                    battleUnit.ExecuteDamageMp(-1 * ((battleUnit.mp / 30) + 20));
                    ActionForHealMp(battleUnit, (battleUnit.mp / 30) + 20);
                    AddUpdateText("無防備状態になった！");
                    continue;
                }
                #region 攻撃演出
                // The attacker pulses to 1.2 scale and back, with a 0.1 s wait after each step.
                BattleEvent.AddUpdateUnitAttack(battleUnit, 1.2f);
                BattleEvent.AddWaitAttack();
                BattleEvent.AddUpdateUnitAttack(battleUnit, 1f);
                BattleEvent.AddWaitAttack();

                BattleEvent.AddUpdateRightNowUnit(battleUnit);
                // Targets are drawn once per command, and each is hit attackCount times.
                List<Unit> targets = gameCommand.DrawTargets(battleUnit);
                bool isPlayCritical = false;
                bool isPlayEffect = false;
                foreach (Unit targetX in targets)
                {
                    Unit target2 = targetX;
                    for (int i = 0; i < gameCommand.attackCount; i++)
                    {
                        // Protection applies when the target carries a type-8 protect effect and
                        // the command is either a single-target (effectTarget 1) effect of types 1
                        // to 4 or a plain attack with no effect, skill or item.
                        if (target2.CheckEffect(8, GameValue.effectProtect) && (gameCommand.masterEffect != null && gameCommand.effectTarget == 1 && (
                            gameCommand.effectType == 1 ||
                            gameCommand.effectType == 2 ||
                            gameCommand.effectType == 3 ||
                            gameCommand.effectType == 4)
                            ||
                            (gameCommand.masterEffect == null && gameCommand.masterSkill == null && gameCommand.masterItem == null)
                            ))
                        {
                            Dictionary<int, int> protectEffect = target2.GetEffect(8, GameValue.effectProtect);
                            if (protectEffect != null)
                            {
                                // Key 9 of an effect holds its extend value, here the partyMember
                                // of the protecting unit on the target's side.
                                int protectExtend = protectEffect[9];

                                Unit protectUnit = null;
                                if (target2.isPlayer)
                                {
                                    protectUnit = GetUnitByPlayersAndHelper().Find(x => x.partyMember == protectExtend);
                                }
                                else
                                {
                                    protectUnit = GetUnitByEnemies().Find(x => x.partyMember == protectExtend);
                                }
                                // A missing or dead protector ends the effect. A protector who is
                                // asleep or can't act leaves the effect in place. Otherwise the
                                // protector takes this hit and the effect is used up.
                                if (protectUnit == null || protectUnit.isDead)
                                {
                                    target2.RemoveEffect(protectEffect);
                                }
                                else if (!protectUnit.isSleep && protectUnit.isAction)
                                {
                                    AddUpdateText(protectUnit.displayName + "は" + target2.displayName + "をかばった！");
                                    target2.RemoveEffect(protectEffect);
                                    target2 = protectUnit;
                                }
                            }
                        }

                        // Tutorial battles always hit and never land critical hits.
                        bool isHit = isTutorial ? true : gameCommand.DrawHit(battleUnit, target2);
                        bool isCritical = isTutorial ? false : gameCommand.DrawCritical(battleUnit, target2);

                        int damage = 0;
                        // Plain attacks animate by weapon type; commands with an effect use that
                        // effect's animation.
                        int animationId = gameCommand.masterEffect == null ? battleUnit.attackAnimationId : gameCommand.masterEffect.animationId;

                        // The critical message and sound play once per command, even when several
                        // hits are critical.
                        if (isCritical && !isPlayCritical)
                        {
                            AddUpdateText("必殺の一撃！");
                            BattleEvent.AddPlaySE(74);
                            BattleEvent.AddWait(0.35f);
                            isPlayCritical = true;
                        }

                        // The effect animation is queued once per command over the whole target
                        // list, before any damage numbers.
                        if (!isPlayEffect && !isPlayEffect)
                        {
                            BattleEvent.AddPlayEffect(animationId, targets);
                            isPlayEffect = true;
                        }
                        #region エフェクト処理
                        //効果に基づき判定
                        if (gameCommand.effectType >= 1 && gameCommand.effectType <= 5)
                        {
                            //ダメージ表示
                            if (isHit && gameCommand.value1 > 0)
                            {
                                // A dead target is skipped; continue moves on to the next hit of
                                // the same target, not to the next target.
                                if (target2.isDead)
                                    continue;
                                // Base damage comes from value1 and is then adjusted by
                                // DamageLate. elementValue is used here only for the weak (1) and
                                // resist (-1) flags passed to ActionForDamage.
                                damage = GameBattleCal.Damage(battleUnit, target2, gameCommand.value1, gameCommand.masterEffect, isCritical);
                                damage = GameBattleCal.DamageLate(battleUnit, target2, damage, gameCommand);
                                int elementValue = GameBattleCal.GetElementRate(gameCommand.element, target2);
                                target2.ExecuteDamageHp(damage);
                                ActionForDamage(target2, damage, string.Empty, isCritical, elementValue == 1, elementValue == -1, gameCommand.element, animationId);
                            }
                            else if (gameCommand.value1 > 0)
                            {
                                // A miss on an HP effect still shows a zero-damage hit.
                                ActionForDamage(target2, 0, string.Empty, false, false, false, gameCommand.element, animationId);
                            }
                            // value2 drains MP; it uses Damage without the DamageLate step and
                            // passes no element flags.
                            if (isHit && gameCommand.value2 > 0)
                            {
                                if (target2.isDead)
                                    continue;
                                damage = GameBattleCal.Damage(battleUnit, target2, gameCommand.value2, gameCommand.masterEffect, isCritical);
                                target2.ExecuteDamageMp(damage);
                                ActionForDamage(target2, damage, string.Empty, isCritical);
                            }
                            else if (gameCommand.value2 > 0)
                            {
                                ActionForDamage(target2, 0, string.Empty);
                            }
                        }
                        //回復処理
                        else if (gameCommand.effectType == 6 || gameCommand.effectType == 7)
                        {
                            if (isHit && gameCommand.value1 > 0)
                            {
                                if (target2.isDead)
                                    continue;
                                // The heal amount is computed like damage; units with the undead
                                // effect take it as HP damage instead.
                                damage = GameBattleCal.Damage(battleUnit, target2, gameCommand.value1, gameCommand.masterEffect, isCritical);
                                int elementValue = GameBattleCal.GetElementRate(gameCommand.element, target2);
                                if (target2.CheckEffect(3, GameValue.effectUndead))
                                {
                                    target2.ExecuteDamageHp(damage);
                                    ActionForDamage(target2, damage, string.Empty, isCritical, elementValue == 1, elementValue == -1, gameCommand.element, animationId);
                                }
                                else
                                {
                                    // Negative damage heals; ExecuteDamageHp clamps the result at
                                    // max HP.
                                    target2.ExecuteDamageHp(-1 * damage);
                                    ActionForHeal(target2, damage);
                                }
                            }
                            if (isHit && gameCommand.value2 > 0)
                            {
                                if (target2.isDead)
                                    continue;
                                damage = GameBattleCal.Damage(battleUnit, target2, gameCommand.value2, gameCommand.masterEffect, isCritical);
                                target2.ExecuteDamageMp(-1 * damage);
                                ActionForHealMp(target2, damage);
                            }
                        }
                        else if (gameCommand.effectType == 8)
                        {
                            if (target2.isDead)
                                continue;
                            // Type 8 heals a flat value1 plus value2 percent of max HP, floored:
                            // value1 50, value2 10 and hp 300 heal 50 + 30 = 80.
                            damage = gameCommand.value1 + Mathf.FloorToInt(gameCommand.value2 / 100f * target2.hp);
                            target2.ExecuteDamageHp(-1 * damage);
                            ActionForHeal(target2, damage);
                        }
                        else if (gameCommand.effectType == 9)
                        {
                            if (target2.isDead)
                                continue;
                            // Type 9 heals only the percentage part of max HP.
                            damage = Mathf.FloorToInt(gameCommand.value2 / 100f * target2.hp);
                            target2.ExecuteDamageHp(-1 * damage);
                            ActionForHeal(target2, damage);
                        }
                        else
                        {
                            // Other effect types count as a hit, so their added status effects
                            // below still apply.
                            isHit = true;
                        }
                        // Added status effects receive the last damage value computed. A skill
                        // passes its effectHitRate, while items and plain attacks pass 1.0.
                        if (isHit && gameCommand.masterEffect != null && gameCommand.masterEffect.addEffect.Count > 0)
                        {
                            foreach (MasterEffectStatusModel masterEffectStatus in gameCommand.masterEffect.addEffect)
                            {
                                GameBattleEffect.ExcuteEffect(battleUnit, target2, masterEffectStatus, damage, gameCommand.gameSkill == null ? 1.0f : gameCommand.gameSkill.effectHitRate);
                            }
                        }
                        #endregion
                    }
                }
                #endregion
            }
        }
        // Turn-end effects run only while the battle is still undecided after this unit's action.
        if (!CheckPlayerWin())
        {
            if (!CheckPlayerLose())
            {
                GameBattleEffect.ExecuteTurnEndEffect(battleUnit);
                GameBattleEffect.ExecuteBattleEnd(battleUnit);
            }
        }
        // On clear the acted list is emptied and phase rises past the current one, e.g. from 3 to
        // 4 with phaseMax 3, which displayPhase caps.
        if (CheckClear())
        {
            battleCompleteUnit = new List<int>();
        }
        if (CheckClear())
        {
            phase++;
        }
        else
        {
            // A phase won but not cleared starts a new turn with an empty acted list and phase MP
            // regeneration for this unit. A loss changes nothing here. Otherwise the unit gets
            // normal MP regeneration.
            if (CheckPlayerWin())
            {
                battleCompleteUnit = new List<int>();
                turn++;
                battleUnit.ExecuteAutoMpRecoverForPhase();
            }
            else if (CheckPlayerLose())
            {
            }
            else
            {
                battleUnit.ExecuteAutoMpRecover();
            }
        }
        // Commands are cleared after use, so ExecuteAI queues new ones later; a final pause and a
        // save follow.
        battleUnit.ResetCommand();
        BattleEvent.AddWaitText();
        Save();
    }

    /// <summary>
    /// Appends a line, then queues the whole buffer as one display event and a 0.5 s pause. The
    /// buffer starts over after eight lines, so a ninth line is shown alone.
    /// </summary>
    public static void AddUpdateText(string text)
    {
        if (updateText.Count >= 8)
            updateText = new List<string>();

        updateText.Add(text);
        BattleEvent.AddDisplayText(updateText);
        BattleEvent.AddWaitText();
    }
    /// <summary>
    /// Same as AddUpdateText, without the pause.
    /// </summary>
    public static void AddUpdateTextNonWait(string text)
    {
        if (updateText.Count >= 8)
            updateText = new List<string>();

        updateText.Add(text);
        BattleEvent.AddDisplayText(updateText);
    }

    /// <summary>
    /// Queues the hit sound, a HUD refresh, a shake, the damage number and a message. Positive
    /// damage also runs ActionForDead, so a killing blow is shown right after the number.
    /// </summary>
    public static void ActionForDamage(Unit targetUnit, int damage, string addDetail = "", bool isCritical = false, bool isWeak = false, bool isDefence = false, int element = 1,int animId = 0)
    {
        MasterAnimationModel master_animation = MasterAnimationModel.Find(x => x.id == animId);

        BattleEvent.AddPlaySE(70);
        BattleEvent.AddUpdateRightNowUnit(targetUnit);
        // The shake runs when no animation record matches animId, or for mode-2 animations with
        // positive damage. The offsets 8, -8, 7, -7, 4, -4 and 0 with 0.05 s waits add up to 0.35
        // s.
        if(master_animation == null || (master_animation.mode == 2 && damage > 0))
        {
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, 8.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, -8.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, 7.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, -7.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, 4.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, -4.0f);
            BattleEvent.AddWaitShake();
            BattleEvent.AddUpdateUnitDamageShake(targetUnit, 0.0f);
            BattleEvent.AddWaitShake();
        }
        BattleEvent.AddPlayDamageEffect(targetUnit, damage, isCritical, isWeak, isDefence,false, element);

        // Zero damage shows the no-damage message and skips the death check.
        if (damage > 0)
        {
            AddUpdateText(targetUnit.displayName + "は" + addDetail + "" + damage + "ポイントのダメージを受けた！");
            ActionForDead(targetUnit);
        }
        else
        {
            AddUpdateText(targetUnit.displayName + "はダメージを受けなかった");
        }
    }
    /// <summary>
    /// Acts only on dead units. It queues the death view and message, then applies auto-revive with
    /// floor(hp * value / 100) HP, e.g. 400 max HP and 25 give 100. All effects are cleared
    /// afterwards, revived units included, so auto-revive fires only once.
    /// </summary>
    public static void ActionForDead(Unit targetUnit)
    {
        if (targetUnit.isDead)
        {
            BattleEvent.AddUpdateRightNowUnitDead(targetUnit);
            AddUpdateText(targetUnit.displayName + "は倒れた");
            if(targetUnit.CheckEffect(3,GameValue.effectAutoRevive))
            {
                AddUpdateText(targetUnit.displayName + "は自動蘇生した。");
                // ExecuteRevive raises a value of 0 or less to 1, so a small percentage still
                // revives.
                targetUnit.ExecuteRevive(Mathf.FloorToInt(targetUnit.hp * (targetUnit.GetEffectValue(3,GameValue.effectAutoRevive) / 100f)));
                ActionForRevive(targetUnit);
            }
            targetUnit.RemoveAllEffect();
        }
    }
    /// <summary>
    /// Refreshes the HP view and dead state after a revive; isDead is read when the event is
    /// queued, so it is already false here.
    /// </summary>
    public static void ActionForRevive(Unit targetUnit)
    {
        AddUpdateText(targetUnit.displayName + "は蘇生した！");
        BattleEvent.AddUpdateRightNowUnit(targetUnit);
        BattleEvent.AddUpdateRightNowUnitDead(targetUnit);
    }

    /// <summary>
    /// damage is the amount healed; the last flag marks the number as healing.
    /// </summary>
    public static void ActionForHeal(Unit targetUnit, int damage)
    {
        BattleEvent.AddUpdateRightNowUnit(targetUnit);
        BattleEvent.AddPlayDamageEffect(targetUnit, damage,false,false,false,true);
        AddUpdateText(targetUnit.displayName + "はＨＰが" + damage + "ポイント回復した！");
    }
    public static void ActionForHealMp(Unit targetUnit, int damage)
    {
        BattleEvent.AddUpdateRightNowUnit(targetUnit);
        BattleEvent.AddPlayDamageEffect(targetUnit, damage, false, false, false, true);
        AddUpdateText(targetUnit.displayName + "はＭＰが" + damage + "ポイント回復した！");
    }
    /// <summary>
    /// Silent MP animation from startValue to endValue, used by auto MP regeneration; no message is
    /// queued.
    /// </summary>
    public static void ActionForHealMpLight(Unit targetUnit,int damage,int startValue,int endValue)
    {
        BattleEvent.AddUpdateRightNowUnit(targetUnit);
        BattleEvent.AddUpdateAsyncMp(targetUnit, startValue, endValue);
    }

    public static void AddPlayStEffect(Unit targetUnit, string text)
    {
        BattleEvent.AddPlayStEffect(targetUnit, text);
    }

    /// <summary>
    /// Deletes the save file and resets memory, so the next Init call builds a fresh battle.
    /// </summary>
    public static void Refresh()
    {
        if (!Directory.Exists(saveDirectory))
            Directory.CreateDirectory(saveDirectory);

        File.Delete(savePath);
        Reset();
    }
    /// <summary>
    /// Save layout: key 1 dataFlg, 2 used items, 3 each unit's own JSON string in a list, 4 text
    /// slots, 5 acted unit ids, 6 allowed items. The dictionary is JSON-encoded and then encrypted.
    /// </summary>
    public static string GenerateSave()
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        List<string> jsonStrs = new List<string>();

        dic[1] = JsonObject.JsonEncode(dataFlg);
        dic[2] = JsonObject.JsonEncode(useItemList);
        foreach (Unit unit in units)
        {
            jsonStrs.Add(unit.GenerateJsonString());
        }
        dic[3] = JsonObject.JsonEncode(jsonStrs);
        dic[4] = JsonObject.JsonEncode(textData);
        dic[5] = JsonObject.JsonEncode(battleCompleteUnit);
        dic[6] = JsonObject.JsonEncode(possibleItemList);

        return CustomString.EncryptString(JsonObject.JsonEncode(dic));
    }
    /// <summary>
    /// Writes the encrypted snapshot, creating the directory when needed. The Init methods, the
    /// enemy generators and ExecuteBattleAction call this.
    /// </summary>
    public static void Save()
    {
        if (!Directory.Exists(saveDirectory))
            Directory.CreateDirectory(saveDirectory);

        File.WriteAllText(savePath, GenerateSave());
    }
    /// <summary>
    /// Restores state from the save file; with no directory or file nothing changes. Keys 1 to 4
    /// must be present, while 5 and 6 may be absent and then load as empty lists.
    /// </summary>
    public static void Load()
    {
        if (!Directory.Exists(saveDirectory))
            return;
        if (!File.Exists(savePath))
            return;

        string jsonString = CustomString.DecryptString(File.ReadAllText(savePath));

        // Each value under keys 1 to 6 was encoded as its own JSON string, so it is decoded a
        // second time below.
        Dictionary<string, object> dataJson = new Dictionary<string, object>(JsonObject.JsonDecode(jsonString) as Dictionary<string, object>);

        Dictionary<string, object> dataJsonDataFlg = JsonObject.JsonDecode(dataJson["1"].ToString()) as Dictionary<string, object>;
        List<object> dataJsonUseItemList = JsonObject.JsonDecode(dataJson["2"].ToString()) as List<object>;
        List<object> dataJsonUnits = JsonObject.JsonDecode(dataJson["3"].ToString()) as List<object>;
        Dictionary<string, object> dataJsonText = JsonObject.JsonDecode(dataJson["4"].ToString()) as Dictionary<string, object>;
        List<object> dataJsonBattleComp = dataJson.ContainsKey("5") ? JsonObject.JsonDecode(dataJson["5"].ToString()) as List<object> : new List<object>();
        List<object> dataJsonItemList = dataJson.ContainsKey("6") ? JsonObject.JsonDecode(dataJson["6"].ToString()) as List<object> : new List<object>();

        List<string> histories = new List<string>();

        //初期化
        dataFlg = new Dictionary<int, int>();
        useItemList = new List<int>();
        possibleItemList = new List<int>();
        textData = new Dictionary<int, string>();
        // Units are rebuilt through Unit(string), which adds itself to units, so this list must be
        // emptied first.
        units = new List<Unit>();
        battleCompleteUnit = new List<int>();

        //設定
        foreach (KeyValuePair<string,object> dataJsonDataFlgItem in dataJsonDataFlg)
        {
            int dataK = int.Parse(dataJsonDataFlgItem.Key.ToString());
            int dataV = int.Parse(dataJsonDataFlgItem.Value.ToString());
            SetDataFlg(dataK, dataV);
        }
        foreach(object dataJsonUseItemListItem in dataJsonUseItemList)
        {
            useItemList.Add(int.Parse(dataJsonUseItemListItem.ToString()));
        }
        foreach(object dataJsonUnitsItem in dataJsonUnits)
        {
            // The constructor's own step of adding itself to units is what this call relies on.
            new Unit(dataJsonUnitsItem.ToString());
        }
        foreach(object ic in dataJsonBattleComp)
        {
            battleCompleteUnit.Add(int.Parse(ic.ToString()));
        }
        foreach (object ic in dataJsonItemList)
        {
            possibleItemList.Add(int.Parse(ic.ToString()));
        }
        foreach (KeyValuePair<string, object> dataJsonDataFlgItem in dataJsonText)
        {
            int dataK = int.Parse(dataJsonDataFlgItem.Key.ToString());
            string dataV = dataJsonDataFlgItem.Value.ToString();
            SetText(dataK, dataV);
        }
    }
    /// <summary>
    /// A battle counts as started when the save file exists and is not empty; the Init methods then
    /// resume instead of resetting.
    /// </summary>
    public static bool CheckInit()
    {
        if (!Directory.Exists(saveDirectory))
            return false;

        if (!File.Exists(savePath))
            return false;

        return !string.IsNullOrEmpty(File.ReadAllText(savePath));
    }

    /// <summary>
    /// One queued presentation step. The static Add helpers copy the needed values into a new event
    /// and append it to battleEvents. The action string names the step, and most names match a
    /// method here, such as WaitSecond or PlaySE.
    /// </summary>
    public class BattleEvent
    {
        #region メンバー
        public string action = string.Empty;
        private float time;
        private string text = string.Empty;
        private int damage;
        private int animationId;
        private int hp;
        private int mp;
        private int index;
        private int element;
        private int startValue;
        private int endValue;


        private int type;
        private float damageRate;
        private float position;
        private bool isEnemy;
        private bool isDead;
        private bool isBlink;
        private bool isCritical;
        private bool isWeak;
        private bool isGuard;
        private bool isHeal;
        /// <summary>
        /// View of the unit the event animates, taken from Unit.reference when the event is queued.
        /// </summary>
        private BattleUnitAction bua;
        private List<Unit> targets = new List<Unit>();
        private float scale = 1f;
        #endregion

        #region 実行部分
        public WaitForSeconds WaitSecond()
        {
            return new WaitForSeconds(time);
        }
        public void DisplayText()
        {
            BattleAction.Instance.UpdateFootText(text);
        }
        public void PlaySE()
        {
            GameCore.instance.PlaySE(index);
        }
        public void UpdateUnitDamageBlink()
        {
            bua.UpdateDamageBlink(isBlink);
        }
        public void UpdateUnitDamageShake()
        {
            bua.UpdatePosX(position);
        }
        public void UpdateUnitAttack()
        {
            bua.UpdateScale(scale);

        }
        public void UpdateAsyncMp()
        {
            bua.UpdateAsyncMp(startValue, endValue);
        }
        /// <summary>
        /// Spawns the effect object for animationId, gives it the targets, starts its coroutine on
        /// GameCore and returns the action.
        /// </summary>
        public EffectAction PlayEffect()
        {
            EffectAction ea = EffectAction.Create(animationId).GetComponent<EffectAction>();
            ea.AddUnits(targets);
            GameCore.instance.StartCoroutine(ea.Execute());
            return ea;
        }
        /// <summary>
        /// Spawns a damage number on the unit's view with the stored flags and element.
        /// </summary>
        public void PlayDamageEffect()
        {
            DamageAction da = DamageAction.Create(bua.gameObject);
            da.Setting(damage, isCritical, isWeak, isGuard, isHeal);
            da.SettingElement(element);
            da.Play();
        }
        public void PlayStEffect()
        {
            StEffectAction da = StEffectAction.Create(bua.gameObject, text);
        }
        /// <summary>
        /// Applies the HP, MP and damage rate captured when the event was queued, not the unit's
        /// present values.
        /// </summary>
        public void UpdateRightNowUnit()
        {
            bua.UpdateRightNowUnit(hp, mp, damageRate, isEnemy);
        }
        public void UpdateRightNowUnitDead()
        {
            bua.UpdateDeadUnit(isDead);
        }
        #endregion
        #region アクション追加部分
        /// <summary>
        /// The text is the buffer joined with newlines at queue time, so later buffer changes do
        /// not alter this event.
        /// </summary>
        public static void AddDisplayText(List<string> texts)
        {
            AddAction(new BattleEvent()
            {
                action = "DisplayText",
                text = string.Join("\n", texts.ToArray()),
            });
        }
        public static void AddWait(float time)
        {
            AddAction(new BattleEvent()
            {
                action = "WaitSecond",
                time = time,
            });
        }
        /// <summary>
        /// Waits are fixed: 0.5 s after text, 0.1 s for blink and attack steps, 0.05 s for shake
        /// steps.
        /// </summary>
        public static void AddWaitText()
        {
            AddAction(new BattleEvent()
            {
                action = "WaitSecond",
                time = 0.5f,
            });
        }
        public static void AddWaitBlink()
        {
            AddAction(new BattleEvent()
            {
                action = "WaitSecond",
                time = 0.1f,
            });
        }
        public static void AddWaitShake()
        {
            AddAction(new BattleEvent()
            {
                action = "WaitSecond",
                time = 0.05f,
            });
        }
        public static void AddWaitAttack()
        {
            AddAction(new BattleEvent()
            {
                action = "WaitSecond",
                time = 0.1f,
            });
        }
        /// <summary>
        /// Carries no data beyond its action name.
        /// </summary>
        public static void AddWaitForClick()
        {
            AddAction(new BattleEvent()
            {
                action = "WaitForClick",
            });
        }
        /// <summary>
        /// Stores the target list itself, not a copy.
        /// </summary>
        public static void AddPlayEffect(int animationId, List<Unit> targets)
        {
            AddAction(new BattleEvent()
            {
                action = "PlayEffect",
                animationId = animationId,
                targets = targets
            });
        }
        public static void AddPlaySE(int se)
        {
            AddAction(new BattleEvent()
            {
                action = "PlaySE",
                index = se,
            });
        }
        /// <summary>
        /// Snapshot of current HP, MP and damage rate, so playback shows the state after each step
        /// rather than the final state.
        /// </summary>
        public static void AddUpdateRightNowUnit(Unit unit)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateRightNowUnit",
                hp = unit.nowHp,
                mp = unit.nowMp,
                isEnemy = unit.isEnemy,
                damageRate = unit.damageRate,
                bua = unit.reference,
            });
        }
        public static void AddUpdateRightNowUnitDead(Unit unit)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateRightNowUnitDead",
                isDead = unit.isDead,
                bua = unit.reference,
            });
        }
        public static void AddUpdateAsyncMp(Unit unit,int startValue,int endValue)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateAsyncMp",
                startValue = startValue,
                endValue = endValue,
                bua = unit.reference,
            });
        }
        public static void AddUpdateUnitDamageBlink(Unit unit, bool isBlink)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateUnitDamageBlink",
                isBlink = isBlink,
                bua = unit.reference
            });
        }
        public static void AddUpdateUnitAttack(Unit unit, float scale)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateUnitAttack",
                scale = scale,
                bua = unit.reference
            });
        }
        public static void AddUpdateUnitDamageShake(Unit unit, float position)
        {
            AddAction(new BattleEvent()
            {
                action = "UpdateUnitDamageShake",
                position = position,
                bua = unit.reference
            });
        }
        public static void AddPlayDamageEffect(Unit unit, int damage, bool isCritical, bool isWeak, bool isGuard, bool isHeal,int element = 1)
        {
            AddAction(new BattleEvent()
            {
                action = "PlayDamageEffect",
                damage = damage,
                bua = unit.reference,
                isCritical = isCritical,
                isWeak = isWeak,
                isGuard = isGuard,
                isHeal = isHeal,
                element = element,
            });
        }
        public static void AddPlayStEffect(Unit unit, string text)
        {
            AddAction(new BattleEvent()
            {
                action = "PlayStEffect",
                text = text,
                bua = unit.reference,
            });
        }

        /// <summary>
        /// Appends to the outer class's static battleEvents list.
        /// </summary>
        static void AddAction(BattleEvent battleEvent)
        {
            battleEvents.Add(battleEvent);
        }
        #endregion
    }
    /// <summary>
    /// Battle participant. Stats and identity live in dataInt and dataStr under fixed keys so that
    /// GenerateJsonString can save them; status effects and commands are lists of int-keyed
    /// dictionaries. A unit is built from a user unit, a helper or rival unit, a master enemy, or
    /// saved JSON.
    /// </summary>
    public class Unit
    {
        #region 基本部分
        /// <summary>
        /// Scene view of this unit; events and gameObject read it.
        /// </summary>
        public BattleUnitAction reference;

        /// <summary>
        /// Integer slots by key; a missing key reads as -1 through GetInt.
        /// </summary>
        Dictionary<int, int> dataInt = new Dictionary<int, int>();
        Dictionary<int, string> dataStr = new Dictionary<int, string>();

        /// <summary>
        /// Status effects with key 1 status id, 2 effect, 3 turn, 4 value, 5 type and 9 extend, as
        /// written by AddEffect.
        /// </summary>
        List<Dictionary<int, int>> effects = new List<Dictionary<int, int>>();

        List<int> skills = new List<int>();
        /// <summary>
        /// Queued commands with key 1 action, 2 target and 3 command id (a skill id, a user item id
        /// or -1). ResetCommand clears them after each action.
        /// </summary>
        public List<Dictionary<int, int>> commands = new List<Dictionary<int, int>>();
        public List<Dictionary<int, int>> saveCommands = new List<Dictionary<int, int>>();
        /// <summary>
        /// Cache for GetPassiveValue: an effect is summed once, and the cached value is returned
        /// after that.
        /// </summary>
        public Dictionary<int, int> passiveValues = new Dictionary<int, int>();
        /// <summary>
        /// Last three distinct battle skills used, oldest first.
        /// </summary>
        List<int> skillHistories = new List<int>();

        /// <summary>
        /// Copy of the command most recently resolved by ExecuteBattleAction.
        /// </summary>
        Dictionary<int, int> lastCommand = new Dictionary<int, int>();

        #region ステータスの経験値計算処理
        /// <summary>
        /// 計算前ユニットレベル
        /// </summary>
        public int unitBeforeLv = 0;
        /// <summary>
        /// 計算前ジョブレベル
        /// </summary>
        public int jobBeforeLv = 0;
        /// <summary>
        /// 計算前ユニット経験値
        /// </summary>
        public int unitBeforeExp = 0;
        /// <summary>
        /// 計算前ジョブ経験値
        /// </summary>
        public int jobBeforeExp = 0;
        /// <summary>
        /// 計算後ユニットレベル
        /// </summary>
        public int unitPlayLv = 0;
        /// <summary>
        /// 計算後ユニット経験値
        /// </summary>
        public int unitPlayExp = 0;
        /// <summary>
        /// 計算後ジョブレベル
        /// </summary>
        public int jobPlayLv = 0;
        /// <summary>
        /// 計算後ジョブ経験値
        /// </summary>
        public int jobPlayExp = 0;
        #endregion
        /// <summary>
        /// isGuard and isCharge are rewritten at the start of each ExecuteBattleAction for this
        /// unit.
        /// </summary>
        public bool isGuard;
        public bool isCharge;
        public bool isReleaseSleep;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="member"></param>
        /// <param name="isInit"></param>
        public Unit(UserUnitModel unit, int member, bool isInit = true)
        {
            // id is the unit count plus one, taken before this unit is added. With isInit false
            // the unit is built but not added to units, and nowHp and nowMp stay unset (-1).
            id = GameBattle.units.Count + 1;
            unitLv = unit.lv;
            element = unit.element;
            hp = unit.fixedHp;
            mp = unit.fixedMp;
            atk = unit.fixedAtk;
            def = unit.fixedDef;
            spd = unit.fixedSpd;
            mat = unit.fixedMat;
            mdf = unit.fixedMdf;
            hit = unit.fixedHit;
            avoid = unit.fixedAvoid;
            critical = unit.fixedCritical;
            // Weapon type of equipment slot 1, or 0 when empty; attackAnimationId maps it to an
            // animation.
            attackWeaponType = unit.equip_1 == null ? 0 : unit.equip_1.type;
            // unitType 1 marks the user's own unit.
            unitType = 1;
            unitImageId = unit.baseMasterJob.GetImageJob(element);
            unitRoutine = 0;
            partyMember = member;
            unitFriend = false;
            masterId = unit.id;
            jobNowLv = unit.mainJobLv;
            jobId = unit.baseMasterJob.id;
            fullKeyName = unit.baseMasterJob.GetFullKey(element);
            frameKeyName = unit.baseMasterJob.GetFrameKey(element);
            displayName = unit.name;
            // Equipment ids, -1 for an empty slot; itemEquip1 to itemEquip5 look them up.
            equip_1 = unit.equip_1 == null ? -1 : unit.equip_1.id;
            equip_2 = unit.equip_2 == null ? -1 : unit.equip_2.id;
            equip_3 = unit.equip_3 == null ? -1 : unit.equip_3.id;
            equip_4 = unit.equip_4 == null ? -1 : unit.equip_4.id;
            equip_5 = unit.equip_5 == null ? -1 : unit.equip_5.id;
            // Non-passive skills are added every time they appear, passive ones only once, so [a,
            // a, p, p] with p passive stores a, a, p.
            foreach (MasterSkillModel masterSkill in unit.validDupSkills)
            {
                if (!masterSkill.isPassive)
                {
                    skills.Add(masterSkill.id);
                }
                else if (masterSkill.isPassive && !skills.Contains(masterSkill.id))
                {
                    skills.Add(masterSkill.id);
                }
            }

            if (!isInit)
                return;

            Init();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="member"></param>
        /// <param name="isInit"></param>
        public Unit(GameUnitModel unit, int member, bool isInit = true, bool isEnemy = false)
        {
            // Helper or rival unit, with the same id rule as above. unitType is 2 for helpers and
            // 3 when isEnemy is set.
            id = GameBattle.units.Count + 1;
            unitLv = unit.lv;
            element = unit.element;
            hp = unit.fixedHp;
            mp = unit.fixedMp;
            atk = unit.fixedAtk;
            def = unit.fixedDef;
            spd = unit.fixedSpd;
            mat = unit.fixedMat;
            mdf = unit.fixedMdf;
            hit = unit.fixedHit;
            avoid = unit.fixedAvoid;
            critical = unit.fixedCritical;
            attackWeaponType = unit.equip_1 == null ? 0 : unit.equip_1.type;
            unitType = isEnemy ? 3 : 2;
            unitImageId = unit.baseMasterJob.GetImageJob(element);
            // unitRoutine -1 makes enemy units of this kind use TacticsArena in ExecuteAI.
            unitRoutine = -1;
            partyMember = member;
            // Friend flag comes from the user's friend list for the owning user id.
            unitFriend = UserFriendModel.CheckFriend(unit.userId);
            masterId = unit.id;
            jobNowLv = unit.mainJobLv;
            jobId = unit.baseMasterJob.id;
            userId = unit.userId;
            fullKeyName = unit.baseMasterJob.GetFullKey(element);
            frameKeyName = unit.baseMasterJob.GetFrameKey(element);
            displayName = unit.name;
            equip_1 = unit.equip_1 == null ? -1 : unit.equip_1.id;
            equip_2 = unit.equip_2 == null ? -1 : unit.equip_2.id;
            equip_3 = unit.equip_3 == null ? -1 : unit.equip_3.id;
            equip_4 = unit.equip_4 == null ? -1 : unit.equip_4.id;
            equip_5 = unit.equip_5 == null ? -1 : unit.equip_5.id;
            foreach (MasterSkillModel masterSkill in unit.validDupSkills)
            {
                if (!masterSkill.isPassive)
                {
                    skills.Add(masterSkill.id);
                }
                else if (masterSkill.isPassive && !skills.Contains(masterSkill.id))
                {
                    skills.Add(masterSkill.id);
                }
            }

            if (!isInit)
                return;

            Init();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="member"></param>
        /// <param name="isInit"></param>
        public Unit(MasterEnemyModel unit, int member, int groupCount, bool isInit = true)
        {
            // Enemy built from master data. The drop values are read for slot member of the
            // current phase, so phase must be set before construction.
            id = GameBattle.units.Count + 1;
            unitLv = unit.lv;
            element = unit.element;
            hp = unit.fixedHp;
            mp = unit.fixedMp;
            atk = unit.fixedAtk;
            def = unit.fixedDef;
            spd = unit.fixedSpd;
            mat = unit.fixedMat;
            mdf = unit.fixedMdf;
            hit = unit.fixedHit;
            avoid = unit.fixedAvoid;
            critical = unit.fixedCritical;
            attackWeaponType = 0;
            unitType = 3;
            unitImageId = unit.baseMasterJob.GetImageJob(element);
            // unitRoutine holds the master enemy id.
            unitRoutine = unit.id;
            partyMember = member;
            unitFriend = false;
            masterId = unit.id;
            jobId = unit.baseMasterJob.id;
            dropGold = GameBattle.GetDropMoney(member);
            dropItem = GameBattle.GetDropItem(member) == null ? -1 : GameBattle.GetDropItem(member).id;
            dropUnit = GameBattle.GetDropUnit(member) == null ? -1 : GameBattle.GetDropUnit(member).id;
            fullKeyName = unit.baseMasterJob.GetFullKey(element);
            frameKeyName = unit.baseMasterJob.GetFrameKey(element);
            // The display name gets a suffix derived from groupCount, so repeated enemies can be
            // told apart.
            displayName = unit.name + GameWord.GetGroupName(groupCount);
            equip_1 = unit.equip_1 == null ? -1 : unit.equip_1.id;
            equip_2 = unit.equip_2 == null ? -1 : unit.equip_2.id;
            equip_3 = unit.equip_3 == null ? -1 : unit.equip_3.id;
            equip_4 = unit.equip_4 == null ? -1 : unit.equip_4.id;
            equip_5 = unit.equip_5 == null ? -1 : unit.equip_5.id;
            foreach (MasterSkillModel masterSkill in unit.validDupSkills)
            {
                if (!masterSkill.isPassive)
                {
                    skills.Add(masterSkill.id);
                }
                else if (masterSkill.isPassive && !skills.Contains(masterSkill.id))
                {
                    skills.Add(masterSkill.id);
                }
            }

            if (!isInit)
                return;

            Init();
        }
        /// <summary>
        /// Rebuilds a saved unit from GenerateJsonString output and adds it to units directly,
        /// keeping the saved nowHp and nowMp instead of refilling them. Commands, skill history,
        /// the view and the caches are not restored.
        /// </summary>
        public Unit(string jsonString)
        {
            Dictionary<string, object> dataJson = new Dictionary<string, object>(JsonObject.JsonDecode(jsonString) as Dictionary<string, object>);

            Dictionary<string, object> dataJsonDataInt = dataJson["1"] as Dictionary<string, object>;
            Dictionary<string, object> dataJsonDataStr = dataJson["2"] as Dictionary<string, object>;
            List<object> dataJsonEffects = dataJson["3"] as List<object>;
            List<object> dataJsonSkills = dataJson["4"] as List<object>;

            //初期化
            dataInt = new Dictionary<int, int>();
            dataStr = new Dictionary<int, string>();
            effects = new List<Dictionary<int, int>>();
            skills = new List<int>();

            //設定
            foreach (KeyValuePair<string, object> dataJsonDataIntItem in dataJsonDataInt)
            {
                int dataK = int.Parse(dataJsonDataIntItem.Key.ToString());
                int dataV = int.Parse(dataJsonDataIntItem.Value.ToString());
                dataInt.Add(dataK, dataV);
            }
            foreach (KeyValuePair<string, object> dataJsonDataStrItem in dataJsonDataStr)
            {
                int dataK = int.Parse(dataJsonDataStrItem.Key.ToString());
                string dataV = dataJsonDataStrItem.Value.ToString();
                dataStr.Add(dataK, dataV);
            }
            foreach (object dataJsonEffectsItem in dataJsonEffects)
            {
                Dictionary<string, object> dataJsonDataIntItem = dataJsonEffectsItem as Dictionary<string, object>;
                Dictionary<int, int> result = new Dictionary<int, int>();
                foreach (KeyValuePair<string, object> dataJsonDataInt2Item in dataJsonDataIntItem)
                {
                    int dataK = int.Parse(dataJsonDataInt2Item.Key.ToString());
                    int dataV = int.Parse(dataJsonDataInt2Item.Value.ToString());
                    result.Add(dataK, dataV);
                }
                effects.Add(result);
            }
            foreach (object dataJsonUnitsItem in dataJsonSkills)
            {
                skills.Add(int.Parse(dataJsonUnitsItem.ToString()));
            }

            // Added without Init, so the saved current HP and MP are kept.
            units.Add(this);
        }
        #endregion
        #region get set
        public GameObject gameObject
        {
            // reference must be set before this is read.
            get { return reference.gameObject; }
        }
        public string displayName
        {
            get { return GetStr(10); }
            set { SetStr(10, value); }
        }
        public string fullKeyName
        {
            get { return GetStr(11); }
            set { SetStr(11, value); }
        }
        public string frameKeyName
        {
            get { return GetStr(12); }
            set { SetStr(12, value); }
        }
        /// <summary>
        /// Each property below maps one slot of dataInt or dataStr; reading an unset slot gives -1
        /// or an empty string.
        /// </summary>
        public int id
        {
            get { return GetInt(1); }
            set { SetInt(1, value); }
        }
        public int unitLv
        {
            get { return GetInt(10); }
            set { SetInt(10, value); }
        }
        /// <summary>
        /// hp and mp are the maximum values; nowHp and nowMp hold the current ones.
        /// </summary>
        public int hp
        {
            get { return GetInt(11); }
            set { SetInt(11, value); }
        }
        public int mp
        {
            get { return GetInt(12); }
            set { SetInt(12, value); }
        }
        public int atk
        {
            get { return GetInt(13); }
            set { SetInt(13, value); }
        }
        public int def
        {
            get { return GetInt(14); }
            set { SetInt(14, value); }
        }
        public int spd
        {
            get { return GetInt(15); }
            set { SetInt(15, value); }
        }
        public int mat
        {
            get { return GetInt(16); }
            set { SetInt(16, value); }
        }
        public int mdf
        {
            get { return GetInt(17); }
            set { SetInt(17, value); }
        }
        public int attackWeaponType
        {
            get { return GetInt(18); }
            set { SetInt(18, value); }
        }
        public int unitType
        {
            get { return GetInt(19); }
            set { SetInt(19, value); }
        }
        public int unitImageId
        {
            get { return GetInt(20); }
            set { SetInt(20, value); }
        }
        public int unitRoutine
        {
            get { return GetInt(21); }
            set { SetInt(21, value); }
        }
        public int partyMember
        {
            get { return GetInt(22); }
            set { SetInt(22, value); }
        }
        public int element
        {
            get { return GetInt(23); }
            set { SetInt(23, value); }
        }
        public int nowHp
        {
            get { return GetInt(24); }
            set { SetInt(24, value); }
        }
        public int nowMp
        {
            get { return GetInt(25); }
            set { SetInt(25, value); }
        }
        public int hit
        {
            get { return GetInt(26); }
            set { SetInt(26, value); }
        }
        public int avoid
        {
            get { return GetInt(27); }
            set { SetInt(27, value); }
        }
        public int critical
        {
            get { return GetInt(28); }
            set { SetInt(28, value); }
        }
        public int masterId
        {
            get { return GetInt(29); }
            set { SetInt(29, value); }
        }
        public int jobNowLv
        {
            get { return GetInt(30); }
            set { SetInt(30, value); }
        }
        public int jobId
        {
            get { return GetInt(31); }
            set { SetInt(31, value); }
        }
        public int reviveCount
        {
            get { return GetInt(32); }
            set { SetInt(32, value); }
        }
        public int dropItem
        {
            get { return GetInt(33); }
            set { SetInt(33, value); }
        }
        public int dropUnit
        {
            get { return GetInt(34); }
            set { SetInt(34, value); }
        }
        public int dropGold
        {
            get { return GetInt(35); }
            set { SetInt(35, value); }
        }
        public int equip_1
        {
            get { return GetInt(36); }
            set { SetInt(36, value); }
        }
        public int equip_2
        {
            get { return GetInt(37); }
            set { SetInt(37, value); }
        }
        public int equip_3
        {
            get { return GetInt(38); }
            set { SetInt(38, value); }
        }
        public int equip_4
        {
            get { return GetInt(39); }
            set { SetInt(39, value); }
        }
        public int equip_5
        {
            get { return GetInt(40); }
            set { SetInt(40, value); }
        }
        public int userId
        {
            get { return GetInt(41); }
            set { SetInt(41, value); }
        }
        public bool unitFriend
        {
            // Stored as 1 or 0; an unset slot (-1) reads as false.
            get { return GetInt(80) > 0; }
            set { SetInt(80, value ? 1 : 0); }
        }
        public void SetInt(int key, int value)
        {
            dataInt[key] = value;
        }
        public int GetInt(int key)
        {
            return dataInt.ContainsKey(key) ? dataInt[key] : -1;
        }
        public void SetStr(int key, string value)
        {
            dataStr[key] = value;
        }
        public string GetStr(int key)
        {
            return dataStr.ContainsKey(key) ? dataStr[key] : string.Empty;
        }
        #region state
        public bool isDead
        {
            // Dead once nowHp falls below 1; an unset nowHp (-1) also counts as dead.
            get { return nowHp < 1; }
        }
        public bool isAlive
        {
            get { return !isDead; }
        }
        public bool isSleep
        {
            get { return CheckEffect(3, GameValue.effectSleep); }
        }
        /// <summary>
        /// Asleep or action-blocked units cannot act, and neither can dead ones.
        /// </summary>
        public bool isAction
        {
            get
            {
                if (CheckEffect(3, GameValue.effectSleep))
                    return false;
                if (CheckEffect(3, GameValue.effectNotAction))
                    return false;

                return isAlive;
            }
        }
        #endregion
        #region 入出力時の判定
        public bool isPosibbleRevive
        {
            get
            {
                // Revive is possible only on dead units.
                return isDead;
            }
        }
        public bool isPosibbleAttack
        {
            get { return true; }
        }
        public bool isPosibbleSkill
        {
            get { return battleSkills.Count > 0; }
        }
        public bool isPosibbleItem
        {
            get
            {
                // The no-item passive effect blocks items; otherwise items are always allowed.
                if (CheckEffect(3, GameValue.effectPassiveDefNonItm))
                    return false;

                return true;
            }
        }
        public bool isPosibbleGuard
        {
            get { return true; }
        }
        public bool isPosibbleOverLimit
        {
            get { return false; }
        }
        #endregion
        #region セカンドデータ
        public bool isPlayer
        {
            get { return unitType == 1 || unitType == 2; }
        }
        public bool isEnemy
        {
            get { return unitType == 3; }
        }
        public int damageRate
        {
            // Percent of max HP lost, floored: 200 max with 150 left gives 25.
            get { return Mathf.FloorToInt(100f - ((float)nowHp / (float)hp) * 100f); }
        }
        public float attack1Rate
        {
            // Attack multipliers start at 1 and add the passive percentage and the battle buff: a
            // passive of 20 and a buff of 10 give 1.3. Type 4 reuses type 1, and types 5 to 7 have
            // no buff part.
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType1) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleAttack); }
        }
        public float attack2Rate
        {
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType2) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleMAttack); }
        }
        public float attack3Rate
        {
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType3) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleBreathA); }
        }
        public float attack4Rate
        {
            get { return attack1Rate; }
        }
        public float attack5Rate
        {
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType5) / 100f;}
        }
        public float attack6Rate
        {
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType6) / 100f; }
        }
        public float attack7Rate
        {
            get { return 1f + GetPassiveValue(GameValue.effectPassiveAtkType7) / 100f; }
        }

        public float defence1Rate
        {
            // Defence rates are additive fractions starting at 0, built the same way; type 4
            // mirrors type 1, and types 5 to 7 are always 0.
            get { return 0f + GetPassiveValue(GameValue.effectPassiveDefType1) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleDefence); }
        }
        public float defence2Rate
        {
            get { return 0f + GetPassiveValue(GameValue.effectPassiveDefType2) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleMDefence); }
        }
        public float defence3Rate
        {
            get { return 0f + GetPassiveValue(GameValue.effectPassiveDefType3) / 100f + GetEffectValueForRate(1, GameValue.effectBuffBattleBreathG); }
        }
        public float defence4Rate
        {
            get { return defence1Rate; }
        }
        public float defence5Rate
        {
            get { return 0f; }
        }
        public float defence6Rate
        {
            get { return 0f; }
        }
        public float defence7Rate
        {
            get { return 0f; }
        }

        /// <summary>
        /// Tells whether an item would do anything on this unit. Type-7 effects qualify when their
        /// HP or MP value is set, that value is below max and the unit is alive, and type-8 effects
        /// when HP is below max. Revive items qualify on a dead unit, and any item qualifies whose
        /// added effect the unit already carries as a type-3 effect.
        /// </summary>
        public bool CheckUseItem(GameItemModel item)
        {
            if (item.masterItem.battleEffect.type == 7 && item.masterItem.value > 0 && hp > nowHp && !isDead)
            {
                return true;
            }
            if (item.masterItem.battleEffect.type == 7 && item.masterItem.value2 > 0 && mp > nowMp && !isDead)
            {
                return true;
            }
            if (item.masterItem.battleEffect.type == 8 && hp > nowHp)
            {
                return true;
            }
            if (item.masterItem.isRevive && isDead)
            {
                return true;
            }
            foreach (MasterEffectStatusModel masterEffectStatus in item.masterItem.battleEffect.addEffect)
            {
                if (CheckEffect(3, masterEffectStatus.effect))
                {
                    return true;
                }
            }
            return false;
        }
        public int battleAtk
        {
            // Buffed stats are base * (1 + buff / 100), floored: atk 120 with a 25 buff gives 150.
            get { return Mathf.FloorToInt(atk * (1.0f + GetEffectValueForRate(1, GameValue.effectBuffAttack))); }
        }
        public int battleDef
        {
            get { return Mathf.FloorToInt(def * (1.0f + GetEffectValueForRate(1, GameValue.effectBuffDefence))); }
        }
        public int battleSpd
        {
            get { return Mathf.FloorToInt(spd * (1.0f + GetEffectValueForRate(1, GameValue.effectBuffBattleSpd))); }
        }
        public int battleMat
        {
            get { return Mathf.FloorToInt(mat * (1.0f + GetEffectValueForRate(1, GameValue.effectBuffMAttack))); }
        }
        public int battleMdf
        {
            get { return Mathf.FloorToInt(mdf * (1.0f + GetEffectValueForRate(1, GameValue.effectBuffMDefence))); }
        }
        public int battleHit
        {
            // Hit starts at 100 and adds the mist effects of types 3 and 4 plus the hit buff.
            get { return 100 + hit + GetEffectValue(3, GameValue.effectMist) + GetEffectValue(4, GameValue.effectMist) + GetEffectValue(1, GameValue.effectBuffBattleHit); }
        }
        public int battleAvoid
        {
            // Avoid adds the avoid buff to the base value.
            get { return 0 + avoid + GetEffectValue(1, GameValue.effectBuffBattleAvoid); }
        }
        public int battleCritical
        {
            // Critical starts at 5 and adds the unit's critical value and the critical buff.
            get { return 5 + critical + GetEffectValue(1, GameValue.effectBuffBattleCritical); }
        }
        #region 攻撃モーション
        /// <summary>
        /// Maps weapon type to an animation id; unlisted types, as well as 15 and 16, give 4.
        /// </summary>
        public int attackAnimationId
        {
            get
            {
                int weaponType = attackWeaponType;
                if (
                    weaponType == 4 ||
                    weaponType == 5 ||
                    weaponType == 12)
                {
                    return 1;
                }
                else if (
                    weaponType == 14
                    )
                {
                    return 2;
                }
                else if (
                    weaponType == 15 ||
                    weaponType == 16
                    )
                {
                    return 4;
                }
                else if (
                    weaponType == 8
                    )
                {
                    return 5;
                }
                else if (
                    weaponType == 10
                    )
                {
                    return 6;
                }
                else if (
                    weaponType == 6 ||
                    weaponType == 9
                    )
                {
                    return 7;
                }
                else if (
                    weaponType == 11
                    )
                {
                    return 8;
                }
                else if (
                    weaponType == 7
                    )
                {
                    return 9;
                }
                else if (
                    weaponType == 13
                    )
                {
                    return 10;
                }
                else
                {
                    return 4;
                }
            }
        }
        #endregion
        #endregion
        #region 装備品
        public MasterItemModel itemEquip1
        {
            // Equipment lookups run a master search on every read and give null for -1.
            get { return MasterItemModel.Find(x => x.id == equip_1); }
        }
        public MasterItemModel itemEquip2
        {
            get { return MasterItemModel.Find(x => x.id == equip_2); }
        }
        public MasterItemModel itemEquip3
        {
            get { return MasterItemModel.Find(x => x.id == equip_3); }
        }
        public MasterItemModel itemEquip4
        {
            get { return MasterItemModel.Find(x => x.id == equip_4); }
        }
        public MasterItemModel itemEquip5
        {
            get { return MasterItemModel.Find(x => x.id == equip_5); }
        }
        #endregion
        #endregion
        #region スキル系
        List<MasterSkillModel> _allSkills = null;
        /// <summary>
        /// Master skill list built from the skill ids on first read and reused after that.
        /// </summary>
        public List<MasterSkillModel> allSkills
        {
            get
            {
                if (_allSkills == null)
                {
                    _allSkills = new List<MasterSkillModel>();
                    foreach (int skill in skills)
                    {
                        MasterSkillModel masterSkill = MasterSkillModel.Find(x => x.id == skill);
                        if (_allSkills != null)
                            _allSkills.Add(masterSkill);
                    }
                }
                return _allSkills;
            }
        }
        List<MasterSkillModel> battleSkills_ = null;
        /// <summary>
        /// Skills flagged for battle, filtered from allSkills once and cached.
        /// </summary>
        public List<MasterSkillModel> battleSkills
        {
            get
            {
                if (battleSkills_ == null)
                {
                    battleSkills_ = allSkills.FindAll(x => x.isBattle == true);
                }

                return battleSkills_;
            }
        }
        List<MasterSkillModel> passibeSkills_ = null;
        /// <summary>
        /// Passive skills, filtered once and cached; GetPassiveValue sums over them.
        /// </summary>
        public List<MasterSkillModel> passibeSkills
        {
            get
            {
                if (passibeSkills_ == null)
                {
                    passibeSkills_ = allSkills.FindAll(x => x.isPassive == true);
                }

                return passibeSkills_;
            }
        }
        /// <summary>
        /// Battle skills without repeats in first-seen order, since non-passive skills can repeat
        /// in skills.
        /// </summary>
        public List<MasterSkillModel> battleDisplaySkills
        {
            get
            {
                List<MasterSkillModel> reslut = new List<MasterSkillModel>();
                foreach (MasterSkillModel masterSkill in battleSkills)
                {
                    if (!reslut.Contains(masterSkill))
                        reslut.Add(masterSkill);
                }
                return reslut;
            }
        }
        #endregion
        /// <summary>
        /// Number of queued item commands (action 3) for this user item id.
        /// </summary>
        public int GetCountForItem(int userItemId)
        {
            return commands.FindAll(x => x[1] == 3 && x[3] == userItemId).Count;
        }
        #region パッシブ効果とエフェクトの取得
        /// <summary>
        /// Sum of an effect's value over passive skills and the five equipment slots, computed on
        /// the first request for that effect and then returned from passiveValues. Example: a
        /// passive giving 10 and equipment giving 5 cache 15.
        /// </summary>
        public int GetPassiveValue(int effect)
        {
            int reslut = 0;

            if (passiveValues.ContainsKey(effect))
            {
                return passiveValues[effect];
            }

            foreach (MasterSkillModel passibeSkill in passibeSkills)
            {
                reslut += passibeSkill.GetAddEffectValues(effect);
            }
            reslut += itemEquip1 == null ? 0 : itemEquip1.GetAddEffectValues(effect);
            reslut += itemEquip2 == null ? 0 : itemEquip2.GetAddEffectValues(effect);
            reslut += itemEquip3 == null ? 0 : itemEquip3.GetAddEffectValues(effect);
            reslut += itemEquip4 == null ? 0 : itemEquip4.GetAddEffectValues(effect);
            reslut += itemEquip5 == null ? 0 : itemEquip5.GetAddEffectValues(effect);

            passiveValues.Add(effect, reslut);
            return reslut;
        }
        #endregion

        #region 効果付与
        public Dictionary<int, int> GetEffect(int _type, int _effect)
        {
            // First effect with this effect id and type, or null.
            return effects.Find(x => x[2] == _effect && x[5] == _type);
        }
        public List<Dictionary<int, int>> GetEffects()
        {
            return this.effects;
        }
        /// <summary>
        /// アイコン表示に使う
        /// </summary>
        /// <returns></returns>
        public List<Dictionary<int, int>> GetEffectsShow()
        {
            // Only effects whose status record exists and is flagged for an icon.
            return effects.FindAll(x =>
                MasterEffectStatusModel.Find(y => y.id == (x.ContainsKey(1) ? x[1] : -1) && y.isIcon) != null);
        }
        public List<Dictionary<int, int>> GetEffectsForTurnOnEffect()
        {
            // Effects with turns (key 3) left above 0.
            return GetEffects().FindAll(x => x[3] > 0);
        }
        public MasterEffectStatusModel GetEffectForMasterEffectStatus(int _type, int _effect)
        {
            Dictionary<int, int> effect = effects.Find(x => x[2] == _effect && x[5] == _type);
            if (effect == null)
                return null;

            return MasterEffectStatusModel.Find(x => x.id == effect[1]);
        }
        /// <summary>
        /// Sum of the key 4 values over all matching effects: two effects of 10 and 15 give 25, and
        /// none gives 0.
        /// </summary>
        public int GetEffectValue(int _type, int _effect)
        {
            int result = 0;

            List<Dictionary<int, int>> effect = effects.FindAll(x => x[2] == _effect && x[5] == _type);
            if (effect == null)
                return 0;

            foreach (Dictionary<int, int> e in effect)
            {
                result += e[4];
            }
            return result;
        }
        public float GetEffectValueForRate(int type, int effect)
        {
            return GetEffectValue(type, effect) / 100f;
        }
        public void RemoveAllEffect()
        {
            // Replaces the list, so dictionaries still held elsewhere no longer belong to the
            // unit.
            this.effects = new List<Dictionary<int, int>>();
        }
        public void RemoveEffect(Dictionary<int, int> effect)
        {
            this.GetEffects().Remove(effect);
        }
        /// <summary>
        /// True when at least one effect matches both effect id and type.
        /// </summary>
        public bool CheckEffect(int _type, int _effect)
        {
            List<Dictionary<int, int>> effect = effects.FindAll(x => x[2] == _effect && x[5] == _type);
            return !(effect == null || effect.Count < 1);
        }
        public void AddEffect(MasterEffectStatusModel masterEffectStatus, int extend = 0)
        {
            AddEffect(masterEffectStatus.id, masterEffectStatus.effect, masterEffectStatus.turn, masterEffectStatus.value, masterEffectStatus.type, extend);
        }
        /// <summary>
        /// Repeats are allowed, and repeated applications add up in GetEffectValue.
        /// </summary>
        public void AddEffect(int id, int effect, int turn, int value, int type, int extend)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            result[1] = id;
            result[2] = effect;
            result[3] = turn;
            result[4] = value;
            result[5] = type;
            result[9] = extend;
            effects.Add(result);
        }
        #endregion

        #region データ更新
        /// <summary>
        /// Positive values damage and negative values heal; nowHp stays within 0 and hp. Dead units
        /// are ignored, so healing cannot revive. The raw value goes to the statistics: damage to
        /// enemies into totalDamage, the rest into totalEnemyDamage.
        /// </summary>
        public void ExecuteDamageHp(int value)
        {
            if (isDead)
                return;

            nowHp = nowHp - value;
            if (nowHp < 0)
                nowHp = 0;
            if (nowHp > hp)
                nowHp = hp;

            if (isEnemy)
            {
                GameBattle.SetDamage(value);
            }
            else
            {
                GameBattle.SetDamageForEnemy(value);
            }
        }
        /// <summary>
        /// MP counterpart of ExecuteDamageHp without statistics, clamped between 0 and mp.
        /// </summary>
        public void ExecuteDamageMp(int value)
        {
            if (isDead)
                return;

            nowMp = nowMp - value;
            if (nowMp < 0)
                nowMp = 0;
            if (nowMp > mp)
                nowMp = mp;
        }
        /// <summary>
        /// MP cost, floored at 0 only.
        /// </summary>
        public void ExecuteConsumeMp(int value)
        {
            if (isDead)
                return;

            nowMp = nowMp - value;
            if (nowMp < 0)
                nowMp = 0;
        }
        /// <summary>
        /// Revives a dead unit with at least 1 HP, capped at max HP, and counts the revive.
        /// </summary>
        public void ExecuteRevive(int value)
        {
            if (isAlive)
                return;

            if (value <= 0)
                value = 1;

            nowHp = nowHp + value;
            reviveCount++;
            if (nowHp < 0)
                nowHp = 0;
            if (nowHp > hp)
                nowHp = hp;
        }
        /// <summary>
        /// Regenerates MP by the unit's passive MP-charge value unless it has the mind-damage
        /// passive, is an enemy in a normal battle, or is already full. The view animates silently
        /// from the old to the new MP.
        /// </summary>
        public void ExecuteAutoMpRecover()
        {
            if (CheckEffect(3, GameValue.effectPassiveMindDamage))
                return;
            if (isEnemy && GameBattle.isNormalBattle)
                return;
            if (nowMp >= mp)
                return;

            int oldNowMp = nowMp;
            int value = GetPassiveValue(GameValue.effectPassiveAddMpCharge);
            ExecuteDamageMp(value * -1);
            GameBattle.ActionForHealMpLight(this, value, oldNowMp, nowMp);
        }
        /// <summary>
        /// Same rule as ExecuteAutoMpRecover, called when a phase is won.
        /// </summary>
        public void ExecuteAutoMpRecoverForPhase()
        {
            if (CheckEffect(3, GameValue.effectPassiveMindDamage))
                return;
            if (isEnemy && GameBattle.isNormalBattle)
                return;
            if (nowMp >= mp)
                return;

            int oldNowMp = nowMp;
            int value = GetPassiveValue(GameValue.effectPassiveAddMpCharge);
            ExecuteDamageMp(value * -1);
            GameBattle.ActionForHealMpLight(this, value, oldNowMp, nowMp);
        }
        #endregion
        #region AI
        /// <summary>
        /// Queues commands only when none are queued. The target defaults to the living opponent
        /// with the lowest current HP, and a player's chosen enemy slot overrides it. Arena enemies
        /// use TacticsArena, other enemies take their routine's actions for this turn with target
        /// -1, and players follow GameValue.battleTactics: 2 uses TacticsType2AI, 3 queues nothing
        /// and any other value attacks.
        /// </summary>
        public void ExecuteAI()
        {
            if (commands.Count > 0)
                return;

            List<int> actions = new List<int>();
            List<Unit> targetUnits = isEnemy ? GameBattle.GetUnitByAlivePlayers() : GameBattle.GetUnitByAliveEnemies();
            // Ascending nowHp, so index 0 has the least HP left.
            targetUnits.Sort((x, y) => x.nowHp - y.nowHp);
            int targetId = targetUnits.Count == 0 ? -1 : targetUnits[0].id;
            if (isPlayer)
            {
                // selectTargetEnemy is a partyMember number; 0 or less means no choice.
                if (BattleAction.Instance.selectTargetEnemy > 0)
                {
                    if (targetUnits.Find(x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy) != null)
                        targetId = targetUnits.Find(x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy).id;
                }
            }

            if (unitRoutine == -1 && isEnemy)
            {
                //アリーナ
                TacticsArena();
                return;
            }

            if (isEnemy)
            {
                actions.AddRange(MasterEnemyRoutineModel.ExecuteActions(this, GameBattle.turn));
                targetId = -1;
            }
            else
            {
                if (GameValue.battleTactics == 1)
                {
                    actions.Add(-1);
                }
                else if (GameValue.battleTactics == 2)
                {
                    TacticsType2AI();
                    return;
                }
                else if (GameValue.battleTactics == 3)
                {
                }
                else
                {
                    actions.Add(-1);
                }
            }

            // Routine codes map to actions: -1 to 1, -2 to 4, -3 to 5, and positive values are
            // skill ids run as action 2. Any other code falls back to action 1.
            foreach (int a in actions)
            {
                int type = 1;
                if (a == -1)
                    type = 1;
                else if (a == -2)
                    type = 4;
                else if (a == -3)
                    type = 5;
                else if (a > 0)
                    type = 2;

                SetCommandForAuto(type, targetId, a);
            }
        }

        /// <summary>
        /// AIタイプ2の処理
        /// </summary>
        public void TacticsType2AI()
        {
            // Targets the weakest living opponent. It first looks for affordable attack skills
            // targeting 1 or 3 in the element mapped from the target's (2 to 3, 3 to 4, 4 to 2, 5
            // to 6, 6 to 5, otherwise 1). Next it takes any such skill except one second mapped
            // element; the highest value wins, and a plain attack is queued when none fits.
            List<Unit> targetUnits = isEnemy ? GameBattle.GetUnitByAlivePlayers() : GameBattle.GetUnitByAliveEnemies();
            List<MasterSkillModel> masterSkills = new List<MasterSkillModel>();
            targetUnits.Sort((x, y) => x.nowHp - y.nowHp);
            int targetId = targetUnits.Count == 0 ? -1 : targetUnits[0].id;
            if (targetId >= 0)
            {
                Unit targetUnit = targetUnits[0];
                int loadElement = 1;
                if (targetUnit.element == 2)
                    loadElement = 3;
                else if (targetUnit.element == 3)
                    loadElement = 4;
                else if (targetUnit.element == 4)
                    loadElement = 2;
                else if (targetUnit.element == 5)
                    loadElement = 6;
                else if (targetUnit.element == 6)
                    loadElement = 5;

                masterSkills = battleSkills.FindAll(x => (x.battleEffect.target == 1 || x.battleEffect.target == 3) && x.consume <= nowMp && x.isAttack && x.element == loadElement);
                if (masterSkills.Count < 1)
                {
                    // The second mapping picks the element to leave out: 2 to 4, 3 to 2, 4 to 3,
                    // while 5 and 6 map to themselves.
                    if (targetUnit.element == 2)
                        loadElement = 4;
                    else if (targetUnit.element == 3)
                        loadElement = 2;
                    else if (targetUnit.element == 4)
                        loadElement = 3;
                    else if (targetUnit.element == 5)
                        loadElement = 5;
                    else if (targetUnit.element == 6)
                        loadElement = 6;
                    masterSkills = battleSkills.FindAll(x => (x.battleEffect.target == 1 || x.battleEffect.target == 3) && x.consume <= nowMp && x.isAttack && x.element != loadElement);
                }

                if (masterSkills.Count < 1)
                {
                    SetCommandForAuto(1, targetId, -1);
                }
                else
                {
                    // Ascending sort on value, then Reverse, so index 0 has the highest value.
                    masterSkills.Sort((x, y) => x.value - y.value);
                    masterSkills.Reverse();
                    SetCommandForAuto(2, targetId, masterSkills[0].id);
                }
            }
            else
            {
                // Reached when targetId is negative, which happens when no opponent is alive;
                // skills are then queued with target -1.
                int targetCount = targetUnits.Count;
                //ターゲットIDが取れない場合＝敵全体か、敵が存在しなかった場合
                //敵全体をもとめる
                masterSkills = battleSkills.FindAll(x => x.battleEffect.target == (targetCount > 1 ? 3 : 1) && x.consume <= nowMp && x.isAttack);
                if (masterSkills.Count < 1)
                {
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 1 && x.consume <= nowMp && x.isAttack);
                }
                if (masterSkills.Count < 1)
                {
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 3 && x.consume <= nowMp && x.isAttack);
                }
                if (masterSkills.Count < 1)
                {
                    SetCommandForAuto(1, targetId, -1);
                    return;
                }

                List<int> eles = new List<int>();
                foreach (Unit enemy in targetUnits)
                {
                    eles.Add(enemy.element);
                }

                // Takes the most common element among the targets, needing at least two of it;
                // ties keep the lower number, since only a strictly larger count replaces it. That
                // element is mapped as in the first pass and used to prefer skills of it.
                int typeElement = 1;
                int typeElementCount = 1;
                for (int i = 2; i <= 6; i++)
                {
                    if (eles.FindAll(x => x == i).Count > typeElementCount)
                    {
                        typeElementCount = eles.FindAll(x => x == i).Count;
                        typeElement = i;
                    }
                }
                if (typeElement == 2)
                    typeElement = 3;
                else if (typeElement == 3)
                    typeElement = 4;
                else if (typeElement == 4)
                    typeElement = 2;
                else if (typeElement == 5)
                    typeElement = 6;
                else if (typeElement == 6)
                    typeElement = 5;

                List<MasterSkillModel> masterSkills2 = masterSkills.FindAll(x => x.element == typeElement);
                if (masterSkills2.Count > 0)
                {
                    masterSkills2.Sort((x, y) => x.value - y.value);
                    masterSkills2.Reverse();
                    SetCommandForAuto(2, -1, masterSkills2[0].id);
                }
                else
                {
                    masterSkills.Sort((x, y) => x.value - y.value);
                    masterSkills.Reverse();
                    SetCommandForAuto(2, -1, masterSkills[0].id);
                }
            }
        }
        /// <summary>
        /// Queues nothing.
        /// </summary>
        public void TacticsType3AI()
        {
        }

        /// <summary>
        /// アリーナ用AIの処理
        /// </summary>
        public void TacticsArena()
        {
            // Like TacticsType2AI, but it tries target-3 skills before target-1 skills, each with
            // the matched-element pass and then the excluded-element pass. That makes up to four
            // searches before it falls back to a plain attack.
            List<Unit> targetUnits = isEnemy ? GameBattle.GetUnitByAlivePlayers() : GameBattle.GetUnitByAliveEnemies();
            List<MasterSkillModel> masterSkills = new List<MasterSkillModel>();
            targetUnits.Sort((x, y) => x.nowHp - y.nowHp);
            int targetId = targetUnits.Count == 0 ? -1 : targetUnits[0].id;
            if (targetId >= 0)
            {
                Unit targetUnit = targetUnits[0];
                int loadElement = 1;
                if (targetUnit.element == 2)
                    loadElement = 3;
                else if (targetUnit.element == 3)
                    loadElement = 4;
                else if (targetUnit.element == 4)
                    loadElement = 2;
                else if (targetUnit.element == 5)
                    loadElement = 6;
                else if (targetUnit.element == 6)
                    loadElement = 5;

                masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 3 && x.consume <= nowMp && x.isAttack && x.element == loadElement);
                if (masterSkills.Count < 1)
                {
                    if (targetUnit.element == 2)
                        loadElement = 4;
                    else if (targetUnit.element == 3)
                        loadElement = 2;
                    else if (targetUnit.element == 4)
                        loadElement = 3;
                    else if (targetUnit.element == 5)
                        loadElement = 5;
                    else if (targetUnit.element == 6)
                        loadElement = 6;
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 3 && x.consume <= nowMp && x.isAttack && x.element != loadElement);
                }

                if (masterSkills.Count < 1)
                {
                    if (targetUnit.element == 2)
                        loadElement = 3;
                    else if (targetUnit.element == 3)
                        loadElement = 4;
                    else if (targetUnit.element == 4)
                        loadElement = 2;
                    else if (targetUnit.element == 5)
                        loadElement = 6;
                    else if (targetUnit.element == 6)
                        loadElement = 5;
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 1 && x.consume <= nowMp && x.isAttack && x.element == loadElement);
                }

                if (masterSkills.Count < 1)
                {
                    if (targetUnit.element == 2)
                        loadElement = 4;
                    else if (targetUnit.element == 3)
                        loadElement = 2;
                    else if (targetUnit.element == 4)
                        loadElement = 3;
                    else if (targetUnit.element == 5)
                        loadElement = 5;
                    else if (targetUnit.element == 6)
                        loadElement = 6;
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 1 && x.consume <= nowMp && x.isAttack && x.element != loadElement);
                }

                if (masterSkills.Count < 1)
                {
                    SetCommandForAuto(1, targetId, -1);
                }
                else
                {
                    masterSkills.Sort((x, y) => x.value - y.value);
                    masterSkills.Reverse();
                    SetCommandForAuto(2, targetId, masterSkills[0].id);
                }
            }
            else
            {
                int targetCount = targetUnits.Count;
                //ターゲットIDが取れない場合＝敵全体か、敵が存在しなかった場合
                //敵全体をもとめる
                masterSkills = battleSkills.FindAll(x => x.battleEffect.target == (targetCount > 1 ? 3 : 1) && x.consume <= nowMp && x.isAttack);
                if (masterSkills.Count < 1)
                {
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 1 && x.consume <= nowMp && x.isAttack);
                }
                if (masterSkills.Count < 1)
                {
                    masterSkills = battleSkills.FindAll(x => x.battleEffect.target == 3 && x.consume <= nowMp && x.isAttack);
                }
                if (masterSkills.Count < 1)
                {
                    SetCommandForAuto(1, targetId, -1);
                    return;
                }

                List<int> eles = new List<int>();
                foreach (Unit enemy in targetUnits)
                {
                    eles.Add(enemy.element);
                }

                int typeElement = 1;
                int typeElementCount = 1;
                for (int i = 2; i <= 6; i++)
                {
                    if (eles.FindAll(x => x == i).Count > typeElementCount)
                    {
                        typeElementCount = eles.FindAll(x => x == i).Count;
                        typeElement = i;
                    }
                }
                if (typeElement == 2)
                    typeElement = 3;
                else if (typeElement == 3)
                    typeElement = 4;
                else if (typeElement == 4)
                    typeElement = 2;
                else if (typeElement == 5)
                    typeElement = 6;
                else if (typeElement == 6)
                    typeElement = 5;

                List<MasterSkillModel> masterSkills2 = masterSkills.FindAll(x => x.element == typeElement);
                if (masterSkills2.Count > 0)
                {
                    masterSkills2.Sort((x, y) => x.value - y.value);
                    masterSkills2.Reverse();
                    SetCommandForAuto(2, -1, masterSkills2[0].id);
                }
                else
                {
                    masterSkills.Sort((x, y) => x.value - y.value);
                    masterSkills.Reverse();
                    SetCommandForAuto(2, -1, masterSkills[0].id);
                }
            }
        }
        #endregion

        public void ResetCommand()
        {
            // Replaces the list, so the next ExecuteAI call can queue again.
            this.commands = new List<Dictionary<int, int>>();
        }

        #region スキル履歴
        public List<int> GetSkillHistories()
        {
            return skillHistories;
        }
        /// <summary>
        /// Keeps at most three distinct battle skills. Unknown ids, non-battle skills and ids
        /// already listed are ignored, and a fourth skill drops the oldest: [a, b, c] plus d gives
        /// [b, c, d].
        /// </summary>
        public void SetSkillHistories(int id)
        {
            if (skillHistories.Contains(id))
                return;

            MasterSkillModel model = MasterSkillModel.Find(x => x.id == id);

            if (model == null)
                return;
            if (!battleSkills.Contains(model))
                return;

            if (skillHistories.Count < 3)
            {
            }
            else
            {
                skillHistories.RemoveAt(0);
            }
            skillHistories.Add(id);
        }
        #endregion

        /// <summary>
        /// Manual command; skill commands also go into the skill history.
        /// </summary>
        public void SetCommand(int action, int target, int commandId)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            result[1] = action;
            result[2] = target;
            result[3] = commandId;
            this.commands.Add(result);

            if (action == 2)
            {
                SetSkillHistories(commandId);
            }
        }
        /// <summary>
        /// Stores a new dictionary, so one returned earlier by GetCommandForLast is left unchanged.
        /// </summary>
        public void SetCommandForLast(int action, int target, int commandId)
        {
            lastCommand = new Dictionary<int, int>();
            lastCommand[1] = action;
            lastCommand[2] = target;
            lastCommand[3] = commandId;
        }
        public Dictionary<int,int> GetCommandForLast()
        {
            return lastCommand;
        }
        /// <summary>
        /// AI command; unlike SetCommand it does not touch the skill history.
        /// </summary>
        public void SetCommandForAuto(int action, int target, int commandId)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            result[1] = action;
            result[2] = target;
            result[3] = commandId;
            this.commands.Add(result);
        }

        #region AtlasFullIcon
        public UIAtlas uiAtlasFrame
        {
            get
            {
                // Creates the atlas object on each read; null when creation gives no object.
                GameObject go = GameCore.instance.CreateAtlas(frameKeyName, true);
                return go != null ? go.GetComponent<UIAtlas>() : null;
            }
        }
        public UIAtlas uiAtlasFull
        {
            get
            {
                GameObject go = GameCore.instance.CreateAtlas(fullKeyName, true);
                return go != null ? go.GetComponent<UIAtlas>() : null;
            }
        }
        #endregion
        #region 初期化と更新
        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // Fills HP and MP, then registers the unit in GameBattle.units; the constructors call
            // this last, after all stats are set.
            nowHp = hp;
            nowMp = mp;
            GameBattle.units.Add(this);
        }
        /// <summary>
        /// Refreshes stats from a user unit and fully restores HP and MP, dead units included, and
        /// rebuilds the skill ids. Equipment ids stay as they were, while attackWeaponType is
        /// refreshed.
        /// </summary>
        public void Update(UserUnitModel unit)
        {
            unitLv = unit.lv;
            element = unit.element;
            hp = unit.fixedHp;
            nowHp = hp;
            mp = unit.fixedMp;
            nowMp = mp;
            atk = unit.fixedAtk;
            def = unit.fixedDef;
            spd = unit.fixedSpd;
            mat = unit.fixedMat;
            mdf = unit.fixedMdf;
            hit = unit.fixedHit;
            avoid = unit.fixedAvoid;
            critical = unit.fixedCritical;
            attackWeaponType = unit.equip_1 == null ? 0 : unit.equip_1.type;
            unitType = 1;
            unitImageId = unit.baseMasterJob.GetImageJob(element);
            masterId = unit.id;
            jobNowLv = unit.mainJobLv;
            jobId = unit.baseMasterJob.id;
            fullKeyName = unit.baseMasterJob.GetFullKey(element);
            frameKeyName = unit.baseMasterJob.GetFrameKey(element);
            displayName = unit.name;

            skills = new List<int>();
            foreach (MasterSkillModel masterSkill in unit.validDupSkills)
            {
                if (!masterSkill.isPassive)
                {
                    skills.Add(masterSkill.id);
                }
                else if (masterSkill.isPassive && !skills.Contains(masterSkill.id))
                {
                    skills.Add(masterSkill.id);
                }
            }
        }
        /// <summary>
        /// Dungeon refresh: like Update, except that only living units are refilled, so dead units
        /// stay dead.
        /// </summary>
        public void UpdateForDungeon(UserUnitModel unit)
        {
            unitLv = unit.lv;
            element = unit.element;
            // hp is set before the refill, so a living unit refills to the new maximum.
            hp = unit.fixedHp;
            if (isAlive)
                nowHp = hp;
            mp = unit.fixedMp;
            if (isAlive)
                nowMp = mp;
            atk = unit.fixedAtk;
            def = unit.fixedDef;
            spd = unit.fixedSpd;
            mat = unit.fixedMat;
            mdf = unit.fixedMdf;
            hit = unit.fixedHit;
            avoid = unit.fixedAvoid;
            critical = unit.fixedCritical;
            attackWeaponType = unit.equip_1 == null ? 0 : unit.equip_1.type;
            unitType = 1;
            unitImageId = unit.baseMasterJob.GetImageJob(element);
            masterId = unit.id;
            jobNowLv = unit.mainJobLv;
            jobId = unit.baseMasterJob.id;
            fullKeyName = unit.baseMasterJob.GetFullKey(element);
            frameKeyName = unit.baseMasterJob.GetFrameKey(element);
            displayName = unit.name;

            skills = new List<int>();
            foreach (MasterSkillModel masterSkill in unit.validDupSkills)
            {
                if (!masterSkill.isPassive)
                {
                    skills.Add(masterSkill.id);
                }
                else if (masterSkill.isPassive && !skills.Contains(masterSkill.id))
                {
                    skills.Add(masterSkill.id);
                }
            }
        }
        #endregion
        public string GenerateJsonString()
        {
            // Key 1 holds the int slots, 2 the string slots, 3 the effects and 4 the skill ids;
            // Unit(string) reads the same keys.
            Dictionary<int, object> dic = new Dictionary<int, object>();

            dic[1] = dataInt;
            dic[2] = dataStr;
            dic[3] = effects;
            dic[4] = skills;

            return JsonObject.JsonEncode(dic);
        }
    }
}
