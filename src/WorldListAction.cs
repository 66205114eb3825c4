/*
 * Shows the open normal worlds from MasterWorldModel.GetOpens as WorldButtonAction rows, with a
 * header Event button that leads to the event world list. Create destroys the previous instance's
 * component, then sets depth, builds the UI and configures scrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldListAction : CommonAction {

				public static WorldListAction instance = null;
				public static GameObject Create (GameObject parent, int depth)
				{
								DestroyImmediate ( instance);
								GameObject thisObject = GameView.CreatePanel ("World/List", parent, depth);
								instance = thisObject.AddComponent<WorldListAction> ();
								instance.InitDepth ();
								instance.UpdateUI ();
								instance.SettingScroll ();
								return thisObject;
				}

				/// <summary>
				/// Re-queried on every access, including each loop iteration in UpdateListUI.
				/// </summary>
				List<MasterWorldModel> opens{ get { return MasterWorldModel.GetOpens (); } }
				int  count { get { return opens.Count; } }

		
				// UI UpDate------------------------
				public void UpdateUI ()
				{
								UpdateBackButton ();
								UpdateFooter ();
								UpdateListUI ();
								CustomGameObject.FindChild (Header, "Event").SetActive (true);
								GameView.UpdateButtonAction (CustomGameObject.FindChild (Header, "Event"), Action);
				}
		
				public void Action ()
				{
								// Switching to the event list is blocked during any tutorial step.
								if (tutorialPoint != 0) {
												return;
								}
								GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().EventWorld ());
				}

				void UpdateListUI ()
				{
								for (int i = 0; i < count; i++) {
												MasterWorldModel master = opens [i];
												GameObject obj = WorldButtonAction.Generate (Objects, master, i);
												obj.name = "List" + i;
												obj.AddComponent<UIDragScrollView> ();
												obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
												// Set for each row, so EndPos ends at the last
												// world's end position; an empty list leaves it
												// unchanged.
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), obj.GetComponent<WorldButtonAction> ().endPos);
								}
				}

				void UpdateBg ()
				{
								CustomGameObject.FindChild (gameObject, "Bg1").GetComponent<UIDragScrollView> ().scrollView = scrollView;
				}
}
