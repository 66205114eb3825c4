/*
 * Builds a dungeon-information window. Create instantiates the "World/DungeonInfo" panel under the
 * parent at the given depth and attaches this component. It then lifts the component's main panel
 * one depth higher and runs Init with the chosen dungeon model, followed by UpdateUI.
 */
using UnityEngine;

public class DungeonInfoAction : CommonWindowAction {

			
				MasterDungeonModel masterDungeon;

				public static GameObject Create (GameObject parent, int depth, MasterDungeonModel masterDungeon)
				{
								GameObject thisObject = GameView.CreatePanel ("World/DungeonInfo", parent, depth);
								thisObject.AddComponent<DungeonInfoAction> ();
								// Set before Init and UpdateUI run; depth + 1 places the main
								// panel one level above the depth passed to CreatePanel.
								thisObject.GetComponent<DungeonInfoAction> ().MainPanel.GetComponent<UIPanel> ().depth = depth + 1;
								thisObject.GetComponent<DungeonInfoAction> ().Init (masterDungeon);
								thisObject.GetComponent<DungeonInfoAction> ().UpdateUI ();
								return thisObject;
				}

				public GameObject Head{ get { return CustomGameObject.FindChild (Window, "Head"); } }
				public GameObject Foot{ get { return CustomGameObject.FindChild (Window, "Foot"); } }

				public void Init (MasterDungeonModel masterDungeon)
				{
								
				}

				public void UpdateUI ()
				{
								
				}

				public void UpdateHead ()
				{
								
				}

				public void UpdateFoot ()
				{
								
				}

				public void UpdateQuest ()
				{
								
				}

				public void UpdateQuestDetail (GameObject Button, MasterQuestModel masterQuest)
				{

				}

				public void ActionDungeon (object param)
				{

				}
}
