/*
 * Keeps the player's parties in a static list that Set rebuilds from a JSON array; each entry
 * stores up to four unit ids in member slots. Member ids are looked up in UserUnitModel on every
 * access, so a slot whose id matches no unit reads as null. The static checks report whether a
 * unit belongs to any party or to the selected one, and CheckArena rejects parties where two
 * members share a job.
 */
using System;
using System.Collections.Generic;

public class UserPartyModel : CommonModel
{
    #region Constructor
    public UserPartyModel(object jsonString) { this.jsonObject = new JsonObject(jsonString); }
    #endregion

    #region Static.Variable
    /// <summary>
    /// Replaced wholesale by Set; lists returned earlier by FindAll still hold the old entries.
    /// </summary>
    private static List<UserPartyModel> list = new List<UserPartyModel>();
    #endregion
    
    #region Static.Method
    public static UserPartyModel Find(Predicate<UserPartyModel> match) { return list.Find(match); }
    public static List<UserPartyModel> FindAll(Predicate<UserPartyModel> match) { return list.FindAll(match); }
    public static UserPartyModel GetByNumber(int num) { return list.Find(x => x.number == num); }
    /// <summary>
    /// The selection comes from GameValue.selectParty; null when no party has that number.
    /// </summary>
    public static UserPartyModel GetNowSelect() { return GetByNumber(GameValue.selectParty); }
    /// <summary>
    /// Compares raw slot ids, so a unit counts as being in a party even when its id no longer
    /// matches a unit.
    /// </summary>
    public static bool CheckUnitParty(int userUnitId)
    {
        if (list == null) return false;
        foreach (var value in list)
        {
            if (value.CheckParty(userUnitId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The result is inverted: true means the unit is not in the selected party, and it is also
    /// true when no list or no selected party exists. Only a selected party that holds the unit
    /// gives false.
    /// </summary>
    public static bool CheckUnitNowParty(int userUnitId)
    {
        if (list == null) return true;
        var nowParty = GetNowSelect();
        if (nowParty == null) return true;
        if (nowParty.CheckParty(userUnitId))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the list before parsing, so a null parse result leaves the list empty rather than
    /// stale.
    /// </summary>
    public static void Set(object jsonString)
    {
        list = new List<UserPartyModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) return;
        List<object> _list = jsonObject.GetList();
        for (int i = 0; i < _list.Count; i++)
        {
            UserPartyModel data = new UserPartyModel(_list[i]);
            list.Add(data);
        }
    }
    #endregion

    #region Public.Member
    public int number { get { return this.jsonObject.GetInt("number"); } }
    /// <summary>
    /// Raw unit ids from the JSON; the public member_N properties below turn them into units with a
    /// linear search of UserUnitModel.
    /// </summary>
    private int _member_1 { get { return this.jsonObject.GetInt("member_1"); } }
    private int _member_2 { get { return this.jsonObject.GetInt("member_2"); } }
    private int _member_3 { get { return this.jsonObject.GetInt("member_3"); } }
    private int _member_4 { get { return this.jsonObject.GetInt("member_4"); } }
    public UserUnitModel member_1 { get { return UserUnitModel.Find((x) => { return x.id == this._member_1; }); } }
    public UserUnitModel member_2 { get { return UserUnitModel.Find((x) => { return x.id == this._member_2; }); } }
    public UserUnitModel member_3 { get { return UserUnitModel.Find((x) => { return x.id == this._member_3; }); } }
    public UserUnitModel member_4 { get { return UserUnitModel.Find((x) => { return x.id == this._member_4; }); } }
    #endregion

    #region Public.Method
    /// <summary>
    /// Maps slot numbers 1–4 to their members; any other number returns null.
    /// </summary>
    public UserUnitModel GetMemeber(int member)
    {
        if (member == 1) return member_1;
        else if (member == 2) return member_2;
        else if (member == 3) return member_3;
        else if (member == 4) return member_4;
        else return null;
    }

    public bool CheckParty(int userUnitId)
    {
        if (this._member_1 == userUnitId) return true;
        if (this._member_2 == userUnitId) return true;
        if (this._member_3 == userUnitId) return true;
        if (this._member_4 == userUnitId) return true;
        return false;
    }

    /// <summary>
    /// Unlike the id overload, this needs at least one slot to match an existing unit.
    /// </summary>
    public bool CheckParty()
    {
        if (this.member_1 != null) return true;
        if (this.member_2 != null) return true;
        if (this.member_3 != null) return true;
        if (this.member_4 != null) return true;
        return false;
    }

    /// <summary>
    /// Compares every ordered pair of different slots; e.g. jobs 3, 5, 3 and an empty slot fail on
    /// slots 1 and 3. Empty slots read as -1 and members with a job id below 1 are skipped, so
    /// neither can cause a clash.
    /// </summary>
    public bool CheckArena()
    {
        if (!CheckParty()) return false;

        for (int i = 1; i <= 4; i++)
        {
            int job = 0;
            if (GetMemeber(i) != null)
            {
                job = GetMemeber(i).nowMasterJob.id;
            }
            else
            {
                job = -1;
            }

            if (job < 1) continue;

            for (int j = 1; j <= 4; j++)
            {
                if (i == j) continue;

                int jobNo = 0;
                if (GetMemeber(j) != null)
                {
                    jobNo = GetMemeber(j).nowMasterJob.id;
                }
                else
                {
                    jobNo = -1;
                }

                if (job == jobNo)
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
}
