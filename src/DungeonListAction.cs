/*
 * Shows the open dungeons of the world named by GameValue.selectWorld as a scrollable list. Create
 * destroys the previous instance's component, builds the "World/List" panel, then sets depth,
 * fills the UI and configures scrolling, in that order. UpdateUI sets the title, back target,
 * footer and rows, then picks the hint text from the world's condition type.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonListAction : CommonAction {

				/// <summary>
				/// Remembers the latest list so that the next Create can destroy its component
				/// first; only one DungeonListAction is tracked at a time.
				/// </summary>
				public static DungeonListAction instance = null;
				public static GameObject Create (GameObject parent, int depth)
				{
								DestroyImmediate (instance);
								GameObject thisObject = GameView.CreatePanel ("World/List", parent, depth);
								instance = thisObject.AddComponent<DungeonListAction> ();
								instance.InitDepth ();
								instance.UpdateUI ();
								instance.SettingScroll ();
								return thisObject;
				}

				/// <summary>
				/// Looked up on every access, so it always reflects the current
				/// GameValue.selectWorld; it relies on that id matching an existing world.
				/// </summary>
				MasterWorldModel masterWorld { get { return MasterWorldModel.Find (x => x.id == GameValue.selectWorld); } }

				/// <summary>
				/// Recomputed on each access, so count and opens[i] in UpdateListUI query the model
				/// again on every loop iteration.
				/// </summary>
				List<MasterDungeonModel> opens { get { return masterWorld.GetOpenDungeon (); } }
				int  count { get { return opens.Count; } }

				// UI UpDate------------------------
				public void UpdateUI ()
				{
								SettingTitle (masterWorld.name);
								// Type 1 sends the back button to "NormalWorld"; any other type
								// sends it to "EventWorld".
								if (masterWorld.type == 1) {
												UpdateBackButton ("World", "NormalWorld");
								} else {
												UpdateBackButton ("World", "EventWorld");
								}
								UpdateFooter ();
								UpdateListUI ();
								CustomGameObject.FindChild (BottomAnchor, "DetailWindow").SetActive (true);
								// Condition type 8 gets the notice that a key is needed and is
								// consumed on each attempt; every other type gets the tap-an-icon
								// hint.
								if (masterWorld.conditionType == 8) {
												CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Label").GetComponent<UILabel> ().text = "鍵ダンジョンの挑戦には鍵が必要です。\n挑戦時に鍵を消費します。";
								} else {
												CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Label").GetComponent<UILabel> ().text = "アイコンをタップすると、\nダンジョンの情報を見ることができます。";
								}
				}

				void UpdateListUI ()
				{

								GameObject lastObj = null;
								for (int i = 0; i < count; i++) {
												MasterDungeonModel master = opens [i];
												GameObject obj = DungeonButtonAction.Generate (Objects, master, i);
												obj.name = "List" + i;
												obj.AddComponent<UIDragScrollView> ();
												obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
												lastObj = obj;
								}
								// Only the last row decides the end marker, so with no open
								// dungeons EndPos keeps its prefab position.
								if (lastObj != null) {
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), lastObj.GetComponent<DungeonButtonAction> ().endPos);
								}
				}

				void UpdateBg ()
				{
								CustomGameObject.FindChild (gameObject, "Bg1").GetComponent<UIDragScrollView> ().scrollView = scrollView;
				}
}
