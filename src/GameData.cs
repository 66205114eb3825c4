/*
 * Applies server replacement data by running model Replace coroutines on GameCore.instance, which
 * hosts them: one master table in ReplaceForMaster and seven user tables in JunctionForUser.
 */
using UnityEngine;
using System.Collections;

public class GameData {
  
  public static IEnumerator ReplaceForMaster(JsonObject jsonObject) {
    yield return GameCore.instance.StartCoroutine(MasterItemShopModel.Replace(jsonObject.GetObject("replace-master_item_shop")));
  }
  public static IEnumerator JunctionForUser(JsonObject jsonObject) {
    // Each yield waits for the previous Replace to finish, so the user tables are updated strictly
    // one after another in this order.
    yield return GameCore.instance.StartCoroutine(UserDungeonModel.Replace(jsonObject.GetObject("replace-user_dungeon")));
    yield return GameCore.instance.StartCoroutine(UserUnitModel.Replace(jsonObject.GetObject("replace-user_unit")));
    yield return GameCore.instance.StartCoroutine(UserJobModel.Replace(jsonObject.GetObject("replace-user_job")));
    yield return GameCore.instance.StartCoroutine(UserItemModel.Replace(jsonObject.GetObject("replace-user_item")));
    yield return GameCore.instance.StartCoroutine(UserUnitBookModel.Replace(jsonObject.GetObject("replace-user_unit_book")));
    yield return GameCore.instance.StartCoroutine(UserItemShopModel.Replace(jsonObject.GetObject("replace-user_item_shop")));
    yield return GameCore.instance.StartCoroutine(UserQuestModel.Replace(jsonObject.GetObject("replace-user_quest")));
  }

}
