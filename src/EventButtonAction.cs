/*
 * Renders one event-world banner row and opens that world's dungeons when tapped. Generate
 * instantiates the "World/ButtonEvent" part, stores the world and row index through Setting, then
 * draws the row. WorldEventListAction later fills in the Time label that is cleared here.
 */
using UnityEngine;

public class EventButtonAction : CommonObjectAction {

				MasterWorldModel masterWorld;

				public static GameObject Generate (GameObject parent, MasterWorldModel masterWorld, int line)
				{
								GameObject obj = GameView.CreateParts ("World/ButtonEvent", parent);
								obj.AddComponent<EventButtonAction> ();
								obj.GetComponent<EventButtonAction> ().Setting (masterWorld, line);
								obj.GetComponent<EventButtonAction> ().UpdateUI ();
								return obj;
				}

				public void Setting (MasterWorldModel masterWorld, int line)
				{
								this.masterWorld = masterWorld;
								this.uu = line;
				}

				public void UpdateUI ()
				{
								CustomGameObject.FindChild (gameObject, "Time").GetComponent<UILabel> ().text = string.Empty;
								// Rows stack downward in steps of height + 10; for example, with
								// height 100, row 2 sits 220 below startPos.
								CustomGameObject.SetPositionY (this.gameObject, this.startPos - this.uu * (this.height + 10));
								gameObject.GetComponent<UISprite> ().atlas = masterWorld.atlas;
								GameView.UpdateAllSprite (gameObject, masterWorld.banner);
								GameView.UpdateButtonAction (gameObject, Action);
				}

				public void Action ()
				{
								// These are the same guerrilla checks that gray the row in
								// WorldEventListAction: a tap on a non-running condition-6 or
								// condition-7 world returns before selectWorld is changed.
								if (!(UserModel.myUser.GetNowGuerrillaNo (masterWorld.extendValue) > 0) && masterWorld.conditionType == 6) {
												return;
								}
								if (!(UserModel.myUser.GetNowRotationGuerrillaNo (masterWorld.extendValue) > 0) && masterWorld.conditionType == 7) {
												return;
								}
								// ワールドID保持
								GameValue.selectWorld = masterWorld.id;
								
								GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().Dungeon ());
				}
}
