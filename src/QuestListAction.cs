/*
 * Builds a scrolling list of the open dungeons of the world in GameValue.selectWorld, using
 * DungeonButtonAction rows, with a default back button and footer but no title or hint panel.
 * Create destroys the previous instance's component, then sets depth, fills the list and
 * configures scrolling, in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestListAction : CommonAction {

				public static QuestListAction instance = null;
				public static GameObject Create (GameObject parent, int depth)
				{
								DestroyImmediate (instance);
								GameObject thisObject = GameView.CreatePanel ("World/List", parent, depth);
								instance = thisObject.AddComponent<QuestListAction> ();
								instance.InitDepth ();
								instance.UpdateUI ();
								instance.SettingScroll ();
								return thisObject;
				}

				/// <summary>
				/// Resolved on every access; it relies on GameValue.selectWorld matching an
				/// existing world.
				/// </summary>
				MasterWorldModel masterWorld { get { return MasterWorldModel.Find (x => x.id == GameValue.selectWorld); } }

				List<MasterDungeonModel> opens { get { return masterWorld.GetOpenDungeon (); } }
				/// <summary>
				/// Each read calls GetOpenDungeon again, so the loop re-queries the model on every
				/// iteration.
				/// </summary>
				int  count { get { return opens.Count; } }

				// UI UpDate------------------------
				public void UpdateUI ()
				{
								UpdateBackButton ();
								UpdateFooter ();
								UpdateListUI ();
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
								// EndPos follows only the last row; an empty list leaves it
								// untouched.
								if (lastObj != null) {
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), lastObj.GetComponent<DungeonButtonAction> ().endPos);
								}
				}

				void UpdateBg ()
				{
								CustomGameObject.FindChild (gameObject, "Bg1").GetComponent<UIDragScrollView> ().scrollView = scrollView;
				}
}
