/*
 * Draws one normal-world row with its name, detail, clear and new markers, and on tap records the
 * world in GameValue.selectWorld. Generate instantiates "World/ButtonWorld", stores the world and
 * row index, then draws the row.
 */
using UnityEngine;

public class WorldButtonAction : CommonObjectAction {

				MasterWorldModel masterWorld;

				public static GameObject Generate (GameObject parent, MasterWorldModel masterWorld, int line)
				{
								GameObject obj = GameView.CreateParts ("World/ButtonWorld", parent);
								obj.AddComponent<WorldButtonAction> ();
								obj.GetComponent<WorldButtonAction> ().Setting (masterWorld, line);
								obj.GetComponent<WorldButtonAction> ().UpdateUI ();
								return obj;
				}

				public void Setting (MasterWorldModel masterWorld, int line)
				{
								this.masterWorld = masterWorld;
								this.uu = line;
				}

				public void UpdateUI ()
				{
								CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = masterWorld.name;
								CustomGameObject.FindChild (gameObject, "Detail").GetComponent<UILabel> ().text = masterWorld.detail;
								CustomGameObject.FindChild (gameObject, "Clear").SetActive (masterWorld.isClear);
								CustomGameObject.FindChild (gameObject, "New").SetActive (masterWorld.isNew);
								CustomGameObject.FindChild (gameObject, "Campaign").GetComponent<UILabel> ().text = string.Empty;

								// Rows stack in steps of height + 10 from startPos, matching the
								// layout of EventButtonAction.
								CustomGameObject.SetPositionY (this.gameObject, this.startPos - this.uu * (this.height + 10));
								GameView.UpdateButtonAction (gameObject, Action);
				}

				public void Action ()
				{
								// ワールドID保持
								GameValue.selectWorld = masterWorld.id;
								// selectWorld is written even during a tutorial. In that case only
								// tutorial point 3 on world 101 advances the tutorial, and every
								// other tutorial tap stops here without opening the dungeon list.
								if (tutorialPoint != 0) {
												if (tutorialPoint == 3 && masterWorld.id == 101) {
																GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().Next ());
												}
												return;
								}

								GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().Dungeon ());
				}
}
