/// <summary>
/// Holds the player's account state in eight JSON blocks, shared through the single instance
/// returned by myUser. The SetUser* methods replace these blocks wholesale from server data. Nearly
/// every public property reads its block again on each call and falls back to a default while that
/// block is null, so values follow the last Set call without caching. Derived values combine these
/// fields with master tables and the XDate clock, for example AP regeneration, daily guerrilla
/// event windows and arena battle points. A separate group of properties stores local selections
/// and options through CommonModel's Save/Load helpers under fixed keys.
/// </summary>
public class UserModel : CommonModel
{
    #region Variable(JSON_NAME)
    /// <summary>
    /// Account record set by SetUser; userId and gameId read from it, and the guerrilla grouping
    /// depends on userId.
    /// </summary>
    private JsonObject user;
    /// <summary>
    /// Main status block set by SetUserStatus: level, exp, name, currencies, AP, tutorial progress
    /// and first-time flags.
    /// </summary>
    private JsonObject userStatus;
    /// <summary>
    /// Counts of purchased capacity extensions for units, items and friends; each count is
    /// multiplied by a define step to get extra slots.
    /// </summary>
    private JsonObject userExtension;
    /// <summary>
    /// Login counters compared by isLoginReadSync.
    /// </summary>
    private JsonObject userLogin;
    /// <summary>
    /// Current quest run; a positive master_quest_id in it marks a quest in progress.
    /// </summary>
    private JsonObject userQuestAction;
    /// <summary>
    /// Arena rank data: rank, medals, points, stored BP and the last battle time used by
    /// arenaNowBp.
    /// </summary>
    private JsonObject userArenaBattleRank;
    /// <summary>
    /// Current arena battle; its type field separates rank battles (1) from rank-up battles (2).
    /// </summary>
    private JsonObject userArenaAction;
    /// <summary>
    /// Current dungeon run; a positive master_dungeon_id in it marks an active dungeon.
    /// </summary>
    private JsonObject userDungeonAction;
    #endregion

    #region Variable(PERSISTENT_DATA_NAME)
    /// <summary>
    /// Keys passed to CommonModel's Save/Load helpers by the Public.Member properties; the option*
    /// properties pass literal keys instead.
    /// </summary>
    private readonly string nameGameKey = "game_key";
    private readonly string nameSelectParty = "select_party";
    private readonly string nameSelectWorld = "select_world";
    private readonly string nameSelectDungeon = "select_dungeon";
    private readonly string nameSelectQuest = "select_quest";
    private readonly string namePageUserUnit = "page_user_unit";
    private readonly string nameBattleTactics = "battle_tactics";
    private readonly string nameSortForUnit = "sort_for_unit";
    #endregion

    #region Constructor
    public UserModel() { }
    #endregion

    #region Static.Method
    private static UserModel _myUser = null;
    /// <summary>
    /// Creates the instance on first read and reuses it after that, so every caller of myUser
    /// shares one set of JSON fields.
    /// </summary>
    public static UserModel myUser
    {
        get
        {
            if (_myUser == null)
            {
                //インスタンス新規作成
                _myUser = new UserModel();
            }
            return _myUser;
        }
    }
    #endregion

    #region Public.Variable
    /// <summary>
    /// Returns -1 before SetUser has run.
    /// </summary>
    public int userId { get { return user == null ? -1 : user.GetInt("id"); } }
    public string gameId { get { return user == null ? string.Empty : user.GetString("game_id"); } }
    /// <summary>
    /// Puts the player in one of five groups A–E by userId modulo 5, e.g. id 12 leaves remainder 2
    /// and gets group C. With no user record userId is -1, and in C# -1 % 5 is -1, which matches no
    /// branch and reaches the final return of A.
    /// </summary>
    public string guerrillaGroup
    {
        get
        {
            if (userId % 5 == 0 || userId % 5 == 5)
            {
                return "A";
            }
            else if (userId % 5 == 1)
            {
                return "B";
            }
            else if (userId % 5 == 2)
            {
                return "C";
            }
            else if (userId % 5 == 3)
            {
                return "D";
            }
            else if (userId % 5 == 4)
            {
                return "E";
            }
            return "A";
        }
    }

    /// <summary>
    /// Same five-way grouping, offset by XDate.NowDay, so the group moves whenever that value
    /// changes; e.g. userId 12 with NowDay 1 gives 13 % 5 = 3, group D.
    /// </summary>
    public string rotationGuerrillaGroup
    {
        get
        {
            int value = userId + XDate.NowDay;

          
            if (value % 5 == 0)
            {
                return "A";
            }
            else if (value % 5 == 1)
            {
                return "B";
            }
            else if (value % 5 == 2)
            {
                return "C";
            }
            else if (value % 5 == 3)
            {
                return "D";
            }
            else if (value % 5 == 4)
            {
                return "E";
            }
            return "A";
        }
    }

    /// <summary>
    /// Reads the define GUERRILLA_GROUP_&lt;group&gt;_&lt;no&gt;, e.g. GUERRILLA_GROUP_C_2, and
    /// puts today's year, month and day in front, joined by dashes and without zero padding. The
    /// result is the string that XDate.GetUnixTime parses in the window checks below.
    /// </summary>
    public string GetGuerrillaStartTime(int no)
    {
        string time = MasterDefineModel.GetValueToString("GUERRILLA_GROUP_" + guerrillaGroup + "_" + no.ToString());
        return XDate.NowDate.Year + "-" + XDate.NowDate.Month + "-" + XDate.NowDate.Day + " " + time;
    }

    /// <summary>
    /// Same as GetGuerrillaStartTime but keyed by the rotating group.
    /// </summary>
    public string GetRotationGuerrillaStartTime(int no)
    {
        string time = MasterDefineModel.GetValueToString("GUERRILLA_GROUP_" + rotationGuerrillaGroup + "_" + no.ToString());
        return XDate.NowDate.Year + "-" + XDate.NowDate.Month + "-" + XDate.NowDate.Day + " " + time;
    }

    /// <summary>
    /// Checks slot 1 first and returns the first slot whose one-hour window contains the current
    /// time, with both ends inclusive; 0 when neither is running. Example: a slot starting at unix
    /// time 1000 counts as active from 1000 through 4600.
    /// </summary>
    public int nowGuerrillaNo
    {
        get
        {
            int now = XDate.NowUnixTime;
            for (int i = 1; i <= 2; i++)
            {
                int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(i));
                int endTime = unixTime + (60 * 60);//一時間後
                if (unixTime <= now && endTime >= now)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Rotating-group form of nowGuerrillaNo with the same inclusive one-hour window.
    /// </summary>
    public int nowRotationGuerrillaNo
    {
        get
        {
            int now = XDate.NowUnixTime;
            for (int i = 1; i <= 2; i++)
            {
                int unixTime = XDate.GetUnixTime(GetRotationGuerrillaStartTime(i));
                int endTime = unixTime + (60 * 60);//一時間後
                if (unixTime <= now && endTime >= now)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Like nowGuerrillaNo, but the window lasts extend_value minutes; e.g. 30 ends the window 1800
    /// seconds after the start, and 0 matches only the exact start second.
    /// </summary>
    public int GetNowGuerrillaNo(int extend_value)
    {
        int now = XDate.NowUnixTime;
        for (int i = 1; i <= 2; i++)
        {
            int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(i));
            int endTime = unixTime + (extend_value*60);
            if (unixTime <= now && endTime >= now)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Rotating-group form of GetNowGuerrillaNo with the same minute-based window.
    /// </summary>
    public int GetNowRotationGuerrillaNo(int extend_value)
    {
        int now = XDate.NowUnixTime;
        for (int i = 1; i <= 2; i++)
        {
            int unixTime = XDate.GetUnixTime(GetRotationGuerrillaStartTime(i));
            int endTime = unixTime + (extend_value * 60);
            if (unixTime <= now && endTime >= now)
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns the lowest-numbered slot whose start time is still later than now, without checking
    /// which start comes sooner; returns 0 once both of today's starts have passed.
    /// </summary>
    public int nearGuerrillaNo
    {
        get
        {
            int now = XDate.NowUnixTime;
            for (int i = 1; i <= 2; i++)
            {
                int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(i));
                if (now < unixTime)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Rotating-group form of nearGuerrillaNo.
    /// </summary>
    public int nearRotationGuerrillaNo
    {
        get
        {
            int now = XDate.NowUnixTime;
            for (int i = 1; i <= 2; i++)
            {
                int unixTime = XDate.GetUnixTime(GetRotationGuerrillaStartTime(i));
                if (now < unixTime)
                {
                    return i;
                }
            }
            return 0;
        }
    }



    /// <summary>
    /// Defaults to level 1 without a status block; masterLevel, maxAp and the capacity caps all
    /// follow from this value.
    /// </summary>
    public int level { get { return userStatus == null ? 1 : userStatus.GetInt("level"); } }//ユーザ状態
	
	public int exp { get { return userStatus == null ? 0 : userStatus.GetInt("exp"); } }//ユーザ状態
	
	/// <summary>
	/// Experience needed at the current level, taken from the level master.
	/// </summary>
	public int needExp { get { return MasterLevelModel.GetNeedExp(this.level); } }
	
	/// <summary>
	/// Returns a fixed default name until status data arrives; displayName adds a fixed suffix to
	/// whichever name is in effect.
	/// </summary>
	public string name { get { return userStatus == null ? "無名の戦士" : userStatus.GetString("name"); } }
    public string displayName { get { return name + "団"; } }
    public int gameMoney { get { return userStatus == null ? 0 : userStatus.GetInt("game_money"); } }
    public int gamePayCoin { get { return userStatus == null ? 0 : userStatus.GetInt("pay_stone"); } }
    public int gameFreeCoin { get { return userStatus == null ? 0 : userStatus.GetInt("free_stone"); } }
    /// <summary>
    /// Total currency is paid stones plus free stones.
    /// </summary>
    public int gameCoin { get { return this.gamePayCoin + this.gameFreeCoin; } }
    public int tutorialPoint { get { return userStatus == null ? 1 : userStatus.GetInt("tutorial"); } }
    /// <summary>
    /// Stored now_ap plus the AP regenerated since last_ap_heal, capped at maxAp. Example: stored
    /// 10, addAp 4 and maxAp 12 give 12.
    /// </summary>
    public int nowAp
    {
        get
        {
            int nowApValue = userStatus == null ? 0 : userStatus.GetInt("now_ap");
            nowApValue += addAp;
            if (nowApValue > maxAp)
            {
                nowApValue = maxAp;
            }
            return nowApValue;
        }
    }
    /// <summary>
    /// Returns 0 when the current level has no master row, which also caps nowAp at 0.
    /// </summary>
    public int maxAp { get { return this.masterLevel == null ? 0 : this.masterLevel.ap; } }
    /// <summary>
    /// Number of whole charge intervals since the last heal, by integer division; e.g. 1000 seconds
    /// with an AP_CHARGE_TIME of 300 gives 3. Zero or negative elapsed time gives 0.
    /// </summary>
    public int addAp { get { return apTimeDistance > 0 ? apTimeDistance / MasterDefineModel.GetValueToInt("AP_CHARGE_TIME") : 0; } }
    /// <summary>
    /// Seconds from last_ap_heal to now; negative if the stored heal time is later than the current
    /// time.
    /// </summary>
    public int apTimeDistance { get { return (XDate.NowUnixTime - XDate.GetUnixTime(lastApHeal)); } }
    /// <summary>
    /// Shows mm:ss until the next single AP point, not until AP is full. Trace with a charge time
    /// of 300, 1000 seconds elapsed and 2 AP missing: 2*300 = 600, minus 1000 % 300 = 100, leaves
    /// 500; then 500 % 300 = 200 seconds, shown as 03:20. Full AP or no elapsed time shows 00:00.
    /// </summary>
    public string displayApTime
    {
        get
        {
            if (apTimeDistance > 0)
            {
                int apDistatnce = maxAp - nowAp;
                if (apDistatnce > 0)
                {
                    int MAX_TIME = apDistatnce * MasterDefineModel.GetValueToInt("AP_CHARGE_TIME");
                    MAX_TIME = MAX_TIME - apTimeDistance%MasterDefineModel.GetValueToInt("AP_CHARGE_TIME");
                    if (MAX_TIME > 0)
                    {
                        int subTime = MAX_TIME % MasterDefineModel.GetValueToInt("AP_CHARGE_TIME");
                        int minTime = subTime / 60;
                        int second = subTime % 60;
                        return minTime.ToString("D2") + ":" + second.ToString("D2");
                    }
                    else
                    {
                        return "00:00";
                    }
                }
                else
                {
                    return "00:00";
                }
            }
            else
            {
                return "00:00";
            }
        }
    }
    /// <summary>
    /// Without a status block this returns a fixed timestamp far in the past, so apTimeDistance is
    /// large and nowAp is capped at maxAp.
    /// </summary>
    public string lastApHeal { get { return userStatus == null ? "1999/09/09 09:00:00" : userStatus.GetString("last_ap_heal"); } }
    public int nowExtendUnitCount { get { return this.userExtension == null ? 0 : this.userExtension.GetInt("unit"); } }
    /// <summary>
    /// Extra unit slots are purchased extensions times USER_EXTEND_UNIT_STEP; e.g. 3 extensions
    /// with a step of 5 add 15 slots. The item and friend versions below follow the same rule.
    /// </summary>
    public int extendUnitCount
    {
        get
        {
            int extendCount = this.nowExtendUnitCount;
            return extendCount * MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_STEP");
        }
    }
    /// <summary>
    /// Counts the units held in UserUnitModel rather than anything in this object's JSON.
    /// </summary>
    public int nowUnitCount { get { return UserUnitModel.GetAllUnits().Count; } }
    /// <summary>
    /// Level-based unit cap from masterLevel plus purchased slots; masterLevel is read with no null
    /// check, so it has to resolve for the current level.
    /// </summary>
    public int maxUnitCount { get { return this.extendUnitCount + this.masterLevel.unit_count; } }
    public int nowExtendItemCount { get { return this.userExtension == null ? 0 : this.userExtension.GetInt("item"); } }
    public int extendItemCount
    {
        get
        {
            int extendCount = this.nowExtendItemCount;
            return extendCount * MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_STEP");
        }
    }
    /// <summary>
    /// Counts every held item by passing a predicate that matches all entries.
    /// </summary>
    public int nowItemCount { get { return UserItemModel.FindAll((x) => { return true; }).Count; } }
    /// <summary>
    /// Built like maxUnitCount, using the level's item_count and the item extension step.
    /// </summary>
    public int maxItemCount { get { return this.extendItemCount + this.masterLevel.item_count; } }
    public int nowExtendFriendCount { get { return this.userExtension == null ? 0 : this.userExtension.GetInt("friend"); } }
    public int extendFriendCount
    {
        get
        {
            int extendCount = this.nowExtendFriendCount;
            return extendCount * MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_STEP");
        }
    }
    public int nowFriendCount { get { return UserFriendModel.GetList().Count; } }
    /// <summary>
    /// Built like maxUnitCount, using the level's friend_count and the friend extension step.
    /// </summary>
    public int maxFriendCount { get { return this.extendFriendCount + this.masterLevel.friend_count; } }
    /// <summary>
    /// Looked up again on every access from the current level; null when the level master has no
    /// row for it.
    /// </summary>
    public MasterLevelModel masterLevel { get { return MasterLevelModel.GetNowLevelStatus(this.level); } }
    /// <summary>
    /// Max level is reached when the master has no row for level + 1.
    /// </summary>
    public bool isMaxLv { get { return MasterLevelModel.GetNowLevelStatus(this.level + 1) == null; } }
    public bool isMaxAp { get { return this.nowAp >= this.maxAp; } }
    /// <summary>
    /// Uses arenaNowBp, so after the daily reset this is true even if the stored now_bp is lower.
    /// </summary>
    public bool isMaxBp { get { return this.arenaNowBp >= this.arenaMaxBp; } }
    /// <summary>
    /// The cap counts as reached once the purchased extension count equals the define maximum, not
    /// only when it goes past it.
    /// </summary>
    public bool isExtendMaxForUnit { get { return (MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_MAX") <= this.nowExtendUnitCount); } }
    public bool isExtendMaxForItem { get { return MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_MAX") <= this.nowExtendItemCount; } }
    public bool isExtendMaxForFriend { get { return MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_MAX") <= this.nowExtendFriendCount; } }
    /// <summary>
    /// True once the count reaches the cap, not only when it goes over it; isOverItem works the
    /// same way.
    /// </summary>
    public bool isOverUnit { get { return this.nowUnitCount >= this.maxUnitCount; } }
    public bool isOverItem { get { return this.nowItemCount >= this.maxItemCount; } }
    /// <summary>
    /// Each first-time flag counts as first when no status exists or when the stored value is 0;
    /// any nonzero value marks it done.
    /// </summary>
    public bool isFirstForCompose { get { return userStatus == null ? true : userStatus.GetInt("first_compose") == 0; } }
    public bool isFirstForEvolution { get { return userStatus == null ? true : userStatus.GetInt("first_evolution") == 0; } }
    public bool isFirstForCrystal { get { return userStatus == null ? true : userStatus.GetInt("first_crystal") == 0; } }
    public bool isFirstForExtend { get { return userStatus == null ? true : userStatus.GetInt("first_extend") == 0; } }
    public bool isFirstForArena { get { return userStatus == null ? true : userStatus.GetInt("first_arena") == 0; } }
    public bool isFirstForTown { get { return userStatus == null ? true : userStatus.GetInt("first_town") == 0; } }
    //ダンジョン
    public bool isDungeon { get { return (userDungeonAction == null) ? false : this.dungeonNowId > 0; } }
    /// <summary>
    /// isDungeon, declared just above, tests this id for a positive value; -1 means there is no
    /// dungeon action block.
    /// </summary>
    public int dungeonNowId { get { return (userDungeonAction == null) ? -1 : userDungeonAction.GetInt("master_dungeon_id"); } }
    public int dungeonReserveContinueStatus { get { return (userDungeonAction == null) ? -1 : userDungeonAction.GetInt("reserve_continue_status"); } }
    public int dungeonPartyNumber { get { return (userDungeonAction == null) ? -1 : userDungeonAction.GetInt("party_number"); } }
    /// <summary>
    /// Section is one more than the number of cleared quests, so a run with 2 cleared quests is in
    /// section 3; 1 without an action block.
    /// </summary>
    public int dungeonNowSection { get { return (userDungeonAction == null) ? 1 : userDungeonAction.GetInt("quest_clear_count") + 1; } }
    public int dungeonTurn { get { return (userDungeonAction == null) ? 0 : userDungeonAction.GetInt("turn"); } }
    public int dungeonContinueCount { get { return (userDungeonAction == null) ? 0 : userDungeonAction.GetInt("continue_count"); } }
    //クエスト
    public bool isQuest { get { return (userQuestAction == null) ? false : this.questNowId > 0; } }
    /// <summary>
    /// Like the dungeon fields, a positive master_quest_id marks a quest in progress. The
    /// properties below return the run's token, party and its troop and reward strings as stored.
    /// </summary>
    public int questNowId { get { return (userQuestAction == null) ? -1 : userQuestAction.GetInt("master_quest_id"); } }
    public string questToken { get { return (userQuestAction == null) ? string.Empty : userQuestAction.GetString("token"); } }
    public int questPartyNumber { get { return (userQuestAction == null) ? -1 : userQuestAction.GetInt("party_number"); } }
    public string questTroops { get { return (userQuestAction == null) ? string.Empty : userQuestAction.GetString("troops"); } }
    public string questMoneys { get { return (userQuestAction == null) ? string.Empty : userQuestAction.GetString("moneys"); } }
    public string questItems { get { return (userQuestAction == null) ? string.Empty : userQuestAction.GetString("items"); } }
    public string questUnits { get { return (userQuestAction == null) ? string.Empty : userQuestAction.GetString("units"); } }
    //ランキング戦
    public bool checkPlayRankBattle { get { return this.arenaNowBp > 0; } }
    /// <summary>
    /// Rank-up is playable once current points reach the points the rank needs; checkPlayRankBattle
    /// above only needs at least one BP left.
    /// </summary>
    public bool checkPlayRankUpBattle { get { return this.arenaMaxPoint <= this.arenaNowPoint; } }
    /// <summary>
    /// Both battle-type checks are false without an arena action block, whatever arenaBattleType
    /// would default to.
    /// </summary>
    public bool isRankBattle { get { return (userArenaAction == null) ? false : this.arenaBattleType == 1; } }
    public bool isRankUpBattle { get { return (userArenaAction == null) ? false : this.arenaBattleType == 2; } }
    public int arenaPartyNumber { get { return (userArenaAction == null) ? 0 : userArenaAction.GetInt("party_number"); } }
    public string arenaTroops { get { return (userArenaAction == null) ? string.Empty : userArenaAction.GetString("troops"); } }
    public int arenaBattleType { get { return (userArenaAction == null) ? 0 : userArenaAction.GetInt("type"); } }
    /// <summary>
    /// Defaults to rank 1 without rank data, which also sets the points arenaMaxPoint asks for.
    /// </summary>
    public int arenaBattleRank { get { return (userArenaBattleRank == null) ? 1 : userArenaBattleRank.GetInt("rank"); } }
    public int arenaMedal { get { return (userArenaBattleRank == null) ? 0 : userArenaBattleRank.GetInt("now_medal"); } }
    public int arenaTicket { get { return UserItemModel.GetItemsCount(5500); } }
    /// <summary>
    /// Battle points reset to 5 at 05:00 each day. If the last battle came before the most recent
    /// 05:00, the full 5 is reported even though the stored now_bp is lower.
    /// </summary>
    public int arenaNowBp
    {
        get
        {
            // Without rank data the player is treated as having full BP.
            if (userArenaBattleRank == null) return 5;
            int lastDate = XDate.GetUnixTime(userArenaBattleRank.GetString("battle_lastdate"));
            int unixTime = XDate.NowUnixTime;
            // Builds today's 05:00 from the short date string so it can be compared in unix
            // seconds.
            int boundarDate = XDate.GetUnixTime(XDate.NowDate.ToShortDateString() + " 05:00:00");
            // Before 05:00 the latest reset happened the previous day, so the boundary moves back
            // 24 hours; e.g. at 03:00 it becomes 05:00 of the day before.
            if (unixTime < boundarDate)
            {
                boundarDate -= 24 * 60 * 60;
            }
            // Both comparisons are strict, so a battle stamped exactly at the boundary keeps the
            // stored now_bp.
            if (lastDate < boundarDate && unixTime > boundarDate)
            {
                return 5;
            }
            return userArenaBattleRank.GetInt("now_bp");
        }
    }
    /// <summary>
    /// Fixed at 5, the same value arenaNowBp reports after a reset.
    /// </summary>
    public int arenaMaxBp { get { return 5; } }
    public int arenaNowPoint { get { return (userArenaBattleRank == null) ? 0 : userArenaBattleRank.GetInt("now_point"); } }
    /// <summary>
    /// Points needed for the current rank, from the arena rank master.
    /// </summary>
    public int arenaMaxPoint { get { return MasterArenaBattleRankModel.NeedPoint(this.arenaBattleRank); } }
    //ログイン
    public int loginTotalCount { get { return userLogin == null ? 0 : userLogin.GetInt("total_count"); } }
    public int loginReadCount { get { return userLogin == null ? 0 : userLogin.GetInt("read_count"); } }
    /// <summary>
    /// True while total_count is higher than read_count, meaning some logins are not yet marked as
    /// read.
    /// </summary>
    public bool isLoginReadSync { get { return this.loginTotalCount > this.loginReadCount; } }
    #endregion

    #region Public.Method
    /// <summary>
    /// Each setter wraps the payload in a new JsonObject and replaces the previous block entirely;
    /// the getters see it on their next read. The other setters below work the same way.
    /// </summary>
    public void SetUser(object data)
    {
        this.user = new JsonObject(data);
    }

    public void SetUserStatus(object data)
    {
        this.userStatus = new JsonObject(data);
    }

    public void SetUserExtension(object data)
    {
        this.userExtension = new JsonObject(data);
    }

    public void SetUserLogin(object data)
    {
        this.userLogin = new JsonObject(data);
    }

    public void SetUserQuestAction(object data)
    {
        this.userQuestAction = new JsonObject(data);
    }

    public void SetUserArenaBattleRank(object data)
    {
        this.userArenaBattleRank = new JsonObject(data);
    }

    public void SetUserArenaAction(object data)
    {
        this.userArenaAction = new JsonObject(data);
    }

    public void SetUserDungeonAction(object data)
    {
        this.userDungeonAction = new JsonObject(data);
    }
    #endregion

    #region Public.Member
    /// <summary>
    /// Read and written through CommonModel's string storage under nameGameKey, not through the
    /// JSON blocks set above.
    /// </summary>
    public string gameKey
    {
        set { this.SaveString(this.nameGameKey, value); }
        get { return this.LoadString(this.nameGameKey); }
    }

    /// <summary>
    /// Saved party number; UserPartyModel.GetNowSelect reads GameValue.selectParty, not this
    /// property.
    /// </summary>
    public int selectParty
    {
        set { this.SaveInt(nameSelectParty, value); }
        get { return this.LoadInt(nameSelectParty); }
    }

    public int selectWorld
    {
        set { this.SaveInt(nameSelectWorld, value); }
        get { return this.LoadInt(nameSelectWorld); }
    }

    public int selectDungeon
    {
        set { this.SaveInt(nameSelectDungeon, value); }
        get { return this.LoadInt(nameSelectDungeon); }
    }

    public int selectQuest
    {
        set { this.SaveInt(nameSelectQuest, value); }
        get { return this.LoadInt(nameSelectQuest); }
    }

    public int pageUserUnit
    {
        set { this.SaveInt(namePageUserUnit, value); }
        get { return this.LoadInt(namePageUserUnit); }
    }

    public int battleTactics
    {
        set { this.SaveInt(nameBattleTactics, value); }
        get { return this.LoadInt(nameBattleTactics); }
    }

    public int sortForUnit
    {
        set { this.SaveInt(nameSortForUnit, value); }
        get { return this.LoadInt(nameSortForUnit); }
    }

    /// <summary>
    /// The option properties use literal keys that match their own names.
    /// </summary>
    public int optionBgmOff
    {
        set { this.SaveInt("optionBgmOff", value); }
        get { return this.LoadInt("optionBgmOff"); }
    }

    public int optionSeOff
    {
        set { this.SaveInt("optionSeOff", value); }
        get { return this.LoadInt("optionSeOff"); }
    }

    public int optionEffectOff
    {
        set { this.SaveInt("optionEffectOff", value); }
        get { return this.LoadInt("optionEffectOff"); }
    }

    public int optionSpdOption
    {
        set { this.SaveInt("optionSpdOption", value); }
        get { return this.LoadInt("optionSpdOption"); }
    }
    #endregion
}
