/*
 * Lists the event worlds returned by MasterWorldModel.GetShowsForEvent as EventButtonAction rows.
 * Each row is labeled with its remaining or waiting time, and guerrilla worlds that are not
 * running are grayed. Create destroys the previous instance's component, then sets depth, fills
 * the UI and configures scrolling. GetTimeText picks a countdown by condition type, and
 * GetTimeLeftText formats the seconds in the largest whole unit. The header Normal button switches
 * to the normal world list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldEventListAction : CommonAction {

				public static WorldEventListAction instance = null;
				public static GameObject Create (GameObject parent, int depth)
				{
								DestroyImmediate (instance);
								GameObject thisObject = GameView.CreatePanel ("World/List", parent, depth);
								instance = thisObject.AddComponent<WorldEventListAction> ();
								instance.InitDepth ();
								instance.UpdateUI ();
								instance.SettingScroll ();
								return thisObject;
				}

				/// <summary>
				/// Recomputed on each access, so count and opens[i] query the model again on every
				/// loop iteration.
				/// </summary>
				List<MasterWorldModel> opens{ get { return MasterWorldModel.GetShowsForEvent (); } }
				int  count { get { return opens.Count; } }

				// UI UpDate------------------------
				public void UpdateUI ()
				{
								UpdateBackButton ();
								UpdateFooter ();
								UpdateListUI ();
								CustomGameObject.FindChild (Header, "Normal").SetActive (true);
								GameView.UpdateButtonAction (CustomGameObject.FindChild (Header, "Normal"), Action);
				}

				public void Action ()
				{
								GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().NormalWorld ());
				}

				public string GetTimeLeftText (int end_time)
				{
								// Seconds until end_time. The integer division below truncates:
								// 90000 gives 1日, exactly 86400 gives 24時間, 3600 gives 60分 and 60
								// gives 60秒.
								int remaining = end_time - XDate.NowUnixTime;
								if (remaining > 86400) {
												return Mathf.Floor (remaining / 86400).ToString () + "日";
								} else if (remaining > 3600) {
												return Mathf.Floor (remaining / 3600).ToString () + "時間";
								} else if (remaining > 60) {
												return Mathf.Floor (remaining / 60).ToString () + "分";
								} else {
												// Zero or negative remaining time is printed as it
												// is, for example -5秒.
												return remaining.ToString () + "秒";
								}
				}

				public string GetTimeText (MasterWorldModel master_world)
				{
								UserModel user = UserModel.myUser;
								int no = user.GetNowGuerrillaNo (master_world.extendValue);
								int rotationNo = user.GetNowRotationGuerrillaNo (master_world.extendValue);
				
								// Both guerrilla numbers are fetched up front with extendValue.
								// Branch order matters: the running cases for conditions 6 and 7
								// are tested before the not-running cases. Condition 5 counts down
								// to 23:59:59 of the current date.
								if (master_world.conditionType == 4) {
												// 条件が、期間限定
												return "残り" + GetTimeLeftText (XDate.GetUnixTime (master_world.endDate));
								} else if (master_world.conditionType == 5) {
												// 条件が、本日限定
												return "残り" + GetTimeLeftText (XDate.GetUnixTime (XDate.NowDate.ToShortDateString () + " 23:59:59"));
										
								} else if (master_world.conditionType == 6 && no > 0) {
												// extendValue is treated as minutes: a guerrilla
												// that starts at T with extendValue 30 ends at T +
												// 1800 seconds.
												return "残り" + GetTimeLeftText (XDate.GetUnixTime (user.GetGuerrillaStartTime (no)) + master_world.extendValue * 60);
								
								} else if (master_world.conditionType == 7 && user.GetNowRotationGuerrillaNo (master_world.extendValue) > 0) {
												return "残り" + GetTimeLeftText (XDate.GetUnixTime (user.GetRotationGuerrillaStartTime (rotationNo)) + master_world.extendValue * 60);
								
								} else if (master_world.conditionType == 6 && no <= 0) {
												// ゲリラダンジョンが存在している時刻でない
												if (user.nearGuerrillaNo <= 0) {
																// A non-positive nearest number means no later slot
																// is left today.
																return "本日分は終了";
												} else {
																// Counts down to the start time of the nearest
																// upcoming slot.
																return "" + GetTimeLeftText (XDate.GetUnixTime (user.GetGuerrillaStartTime (user.nearGuerrillaNo))) + "後に開始";
												}

								} else if (master_world.conditionType == 7 && rotationNo <= 0) {
												// 交代ゲリラダンジョンが存在している時刻でない
												if (user.nearRotationGuerrillaNo <= 0) {
																return "本日分は終了";
												} else {
																return "" + GetTimeLeftText (XDate.GetUnixTime (user.GetRotationGuerrillaStartTime (user.nearRotationGuerrillaNo))) + "後に開始";
												}
										
								} else {
												// Any other condition type shows no time.
												return string.Empty;
								}
				}

				void UpdateListUI ()
				{
								for (int i = 0; i < count; i++) {
												MasterWorldModel master = opens [i];
												GameObject obj = EventButtonAction.Generate (Objects, master, i);
												obj.name = "List" + i;
												// 時間
												CustomGameObject.FindChild (obj, "Time").GetComponent<UILabel> ().text = GetTimeText (master);
												// Gray marks the same non-running guerrilla worlds
												// whose taps EventButtonAction.Action ignores.
												if (!(UserModel.myUser.GetNowGuerrillaNo (master.extendValue) > 0) && master.conditionType == 6) {
																GameView.UpdateAllColor (obj, Color.gray);
												}
												if (!(UserModel.myUser.GetNowRotationGuerrillaNo (master.extendValue) > 0) && master.conditionType == 7) {
																GameView.UpdateAllColor (obj, Color.gray);
												}
		
												obj.AddComponent<UIDragScrollView> ();
												obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
												// Moved for each row, so EndPos ends at the last
												// row; with no event worlds it stays where it was.
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), obj.GetComponent<EventButtonAction> ().endPos);
								}
				}

				void UpdateBg ()
				{
								CustomGameObject.FindChild (gameObject, "Bg1").GetComponent<UIDragScrollView> ().scrollView = scrollView;
				}
}
