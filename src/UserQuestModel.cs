/*
 * Tracks the player's per-quest progress records in a static list. Set fills the list wholesale,
 * and the Replace coroutine updates it one entry at a time. Each record reads its clear state,
 * play count and three mission values directly from its JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UserQuestModel : CommonModel
{
    #region Constructor
    public UserQuestModel(object jsonString) { this.jsonObject = new JsonObject(jsonString); }
    #endregion

    #region Static.Variable
    private static List<UserQuestModel> list = new List<UserQuestModel>();
    #endregion

    #region Static.Method
    public static UserQuestModel Find(Predicate<UserQuestModel> match) { return list.Find(match); }
    public static List<UserQuestModel> FindAll(Predicate<UserQuestModel> match) { return list.FindAll(match); }
    public static UserQuestModel GetByMasterQuestId(int masterQuestId) { return Find(x => x.masterQuestId == masterQuestId); }
    /// <summary>
    /// Merges a partial update by id: status 0 removes the matching entry, and any other status
    /// adds the entry or overwrites it in place. It yields once after each add or overwrite so the
    /// caller can step through it; removals and null items do not yield.
    /// </summary>
    public static IEnumerator Replace(object jsonString)
    {
        if (jsonString == null) yield break;
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) yield break;
        // This local hides the static field, which is why the code below writes
        // UserQuestModel.list.
        List<object> list = jsonObject.GetList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            var data = new UserQuestModel(list[i]);
            var now = UserQuestModel.list.Find(x => x.id == data.id);

            if (data.jsonObject.GetInt("status") == 0)
            {
                // When no entry matches, now is null and List.Remove finds nothing, so the list is
                // left unchanged.
                UserQuestModel.list.Remove(now);
                continue;
            }

            if (now == null)
            {
                UserQuestModel.list.Add(data);
            }
            else
            {
                int index = UserQuestModel.list.FindIndex(x => x.id == data.id);
                UserQuestModel.list[index] = data;
            }
            yield return null;
        }
    }

    public static void Set(object jsonString)
    {
        // Replaces the whole list, dropping entries that Replace added before.
        list = new List<UserQuestModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) return;
        List<object> _list = jsonObject.GetList();
        for (int i = 0; i < _list.Count; i++)
        {
            UserQuestModel data = new UserQuestModel(_list[i]);
            list.Add(data);
        }
    }
    #endregion

    #region Public.Member
    /// <summary>
    /// A quest counts as new until count reaches 1; clear needs a positive clear value.
    /// </summary>
    public bool isNew { get { return this.count < 1; } }
    public bool clear { get { return this._clear > 0; } }
    public int masterQuestId { get { return this.jsonObject.GetInt("master_quest_id"); } }
    public int _clear { get { return this.jsonObject.GetInt("clear"); } }
    public int count { get { return this.jsonObject.GetInt("count"); } }
    public int mission_1 { get { return this.jsonObject.GetInt("mission_1"); } }
    public int mission_2 { get { return this.jsonObject.GetInt("mission_2"); } }
    public int mission_3 { get { return this.jsonObject.GetInt("mission_3"); } }
    #endregion
}
