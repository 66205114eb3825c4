/*
 * Holds the player's unit collection records in a static list. Set loads the list wholesale, and
 * Replace merges updates using the same rule as the quest records, where status 0 removes an
 * entry. The queries return entries with get_flg 2, or entries with a positive trans_count for a
 * given element, checked through each entry's masterUnit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UserUnitBookModel : CommonModel
{
    #region Constructor
    public UserUnitBookModel(object jsonString) { this.jsonObject = new JsonObject(jsonString); }
    #endregion

    #region Static.Variable
    private static List<UserUnitBookModel> list = new List<UserUnitBookModel>();
    #endregion

    #region Static.Method
    public static UserUnitBookModel Find(Predicate<UserUnitBookModel> match) { return list.Find(match); }
    public static List<UserUnitBookModel> FindAll(Predicate<UserUnitBookModel> match) { return list.FindAll(match); }
    /// <summary>
    /// Keeps only entries whose get_flg is exactly 2; every other value is left out.
    /// </summary>
    public static List<UserUnitBookModel> GetBooks()
    {
        return list.FindAll(x => x.getFlg == 2);
    }

    /// <summary>
    /// Needs trans_count above 0 and a master unit of the requested element; masterUnit is looked
    /// up for each entry during the scan.
    /// </summary>
    public static List<UserUnitBookModel> GetPossibleSetCrystal(int element)
    {
        return list.FindAll(x => x.transCount > 0 && x.masterUnit.element == element);
    }

    /// <summary>
    /// Same merge-by-id coroutine as UserQuestModel.Replace: status 0 removes the entry, any other
    /// status adds or overwrites it, and it yields after each add or overwrite.
    /// </summary>
    public static IEnumerator Replace(object jsonString)
    {
        if (jsonString == null) yield break;
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) yield break;
        // This local hides the static field, which is why the code below writes
        // UserUnitBookModel.list.
        List<object> list = jsonObject.GetList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            var data = new UserUnitBookModel(list[i]);
            var now = UserUnitBookModel.list.Find(x => x.id == data.id);

            if (data.jsonObject.GetInt("status") == 0)
            {
                UserUnitBookModel.list.Remove(now);
                continue;
            }

            if (now == null)
            {
                UserUnitBookModel.list.Add(data);
            }
            else
            {
                int index = UserUnitBookModel.list.FindIndex(x => x.id == data.id);
                UserUnitBookModel.list[index] = data;
            }
            yield return null;
        }
    }

    public static void Set(object jsonString)
    {
        list = new List<UserUnitBookModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) return;
        List<object> _list = jsonObject.GetList();
        for (int i = 0; i < _list.Count; i++)
        {
            UserUnitBookModel data = new UserUnitBookModel(_list[i]);
            list.Add(data);
        }
    }
    #endregion

    #region Public.Member
    public int getFlg { get { return this.jsonObject.GetInt("get_flg"); } }
    public int transCount { get { return this.jsonObject.GetInt("trans_count"); } }
    /// <summary>
    /// Not stored in the JSON: counts the equipped crystals for this entry's master unit through
    /// UserUnitModel on each read.
    /// </summary>
    public int settingCount { get { return UserUnitModel.GetEquipCrystalCount(this.masterUnit.id); } }
    #endregion
}
