/*
 * Draws one helper-unit row for the helper picker and for the confirm dialog, reading its data
 * from GameUnitModel.GetHelpers() at the stored index. Generate builds and fills a row at once.
 * GenerateForOrigin only builds it, so the caller can run UpdateAsyncUI one step per frame.
 * CreateForConfirm fills a fixed-position copy without tap handlers. Taps store the index in
 * GameValue.selectHelper before loading the unit detail or the dungeon confirmation.
 */
using UnityEngine;
using System.Collections;

public class HelperButtonAction : CommonObjectAction {

				/// <summary>
				/// Stays -1 until Setting runs; every gameUnit read indexes the helper list with
				/// it, so Setting must come before any UI update.
				/// </summary>
				int index = -1;

				public static GameObject Generate (GameObject parent, int index)
				{
								GameObject thisObject = GameView.CreateParts ("World/ButtonHelper", parent);
								thisObject.AddComponent<HelperButtonAction> ();
								thisObject.GetComponent<HelperButtonAction> ().Setting (index);
								thisObject.GetComponent<HelperButtonAction> ().UpdateUI ();
								return thisObject;
				}

				/// <summary>
				/// Leaves the row unfilled and unpositioned; HelperListAction.UpdateListAsync fills
				/// it by running UpdateAsyncUI as a coroutine.
				/// </summary>
				public static GameObject GenerateForOrigin (GameObject parent, int index)
				{
								GameObject thisObject = GameView.CreateParts ("World/ButtonHelper", parent);
								thisObject.AddComponent<HelperButtonAction> ();
								thisObject.GetComponent<HelperButtonAction> ().Setting (index);
								return thisObject;
				}

				/// <summary>
				/// 決定ボタン押した時のダイアログ
				/// </summary>
				public static GameObject CreateForConfirm (GameObject parent, int index)
				{
								// A negative index, such as the -1 that HelperListAction.Action
								// stores as the selected helper, produces no dialog row and
								// returns null, so callers must handle null.
								if (index < 0) {
												return null;
								}
								GameObject thisObject = GameView.CreateParts ("World/ButtonHelper", parent);
								thisObject.AddComponent<HelperButtonAction> ();
								thisObject.GetComponent<HelperButtonAction> ().Setting (index);
								thisObject.GetComponent<HelperButtonAction> ().UpdateConfirmUI ();
								return thisObject;
				}

				/// <summary>
				/// Fetches the helper list again on every read and hides the inherited member with
				/// new; index must lie within that list.
				/// </summary>
				new GameUnitModel gameUnit { get { return GameUnitModel.GetHelpers () [index]; } }
				/// <summary>
				/// Places this row's end marker 140 lower than the base value; the list panels copy
				/// it into EndPos.
				/// </summary>
				public override int endPos { get { return base.endPos - 140; } }

				public void Setting (int index)
				{
								this.index = index;
				}

				/// <summary>
				/// 決定ボタン押した時のダイアログ
				/// </summary>
				public void UpdateConfirmUI ()
				{
								// Unlike UpdateUI, the confirm variant swaps the background sprite
								// and pins the row at Y -120 instead of its list slot. It also
								// skips the Star and AddTotal badges and binds no tap handlers.
								GameObject dollObject = HelperDollAction.Create (gameObject, index, -210, 15);
								GameView.UpdateAllSprite (gameObject, "bg_a80_3px");

								CustomGameObject.FindChild (gameObject, "Friend").SetActive (false);
								CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = gameUnit.name;
								CustomGameObject.FindChild (gameObject, "PlayerName").GetComponent<UILabel> ().text = gameUnit.playerName;
								CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite> ().spriteName = gameUnit.rankSpriteName ();
								CustomGameObject.FindChild (gameObject, "St1").GetComponent<UILabel> ().text = "Lv." + gameUnit.lv;
								CustomGameObject.FindChild (gameObject, "St2").GetComponent<UILabel> ().text = "HP:" + gameUnit.fixedHp;
								CustomGameObject.FindChild (gameObject, "St3").GetComponent<UILabel> ().text = "MP:" + gameUnit.fixedMp;
		
								CustomGameObject.SetPositionY (this.gameObject, -120);
				}

				public void UpdateUI ()
				{
								// The doll is created first because its object receives the
								// ActionFrame handler at the end.
								GameObject dollObject = HelperDollAction.Create (gameObject, index, -210, 15);

								CustomGameObject.FindChild (gameObject, "Friend").SetActive (false);
								CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = gameUnit.name;
								CustomGameObject.FindChild (gameObject, "PlayerName").GetComponent<UILabel> ().text = gameUnit.playerName;
								CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite> ().spriteName = gameUnit.rankSpriteName ();
								CustomGameObject.FindChild (gameObject, "St1").GetComponent<UILabel> ().text = "Lv." + gameUnit.lv;
								CustomGameObject.FindChild (gameObject, "St2").GetComponent<UILabel> ().text = "HP:" + gameUnit.fixedHp;
								CustomGameObject.FindChild (gameObject, "St3").GetComponent<UILabel> ().text = "MP:" + gameUnit.fixedMp;
								// Badges are only activated when the count is positive; otherwise
								// they stay as the prefab left them.
								if (gameUnit.powerUpCount > 0) {
												CustomGameObject.FindChild (gameObject, "Star").SetActive (true);
												CustomGameObject.FindChild (gameObject, "Star/UpCount").GetComponent<UILabel> ().text = gameUnit.powerUpCount.ToString ();
								}
								if (gameUnit.totalAdd > 0) {
												CustomGameObject.FindChild (gameObject, "AddTotal").SetActive (true);
												CustomGameObject.FindChild (gameObject, "AddTotal").GetComponent<UILabel> ().text = "+" + gameUnit.totalAdd.ToString ();
								}
		
								// Same row layout as the other list buttons: index 3 with height
								// 100 lands 330 below startPos.
								CustomGameObject.SetPositionY (this.gameObject, this.startPos - this.index * (this.height + 10));

								// Two tap targets: tapping the doll opens the unit details, and
								// tapping elsewhere on the row selects the helper.
								GameView.UpdateButtonAction (dollObject, ActionFrame, gameUnit);
								GameView.UpdateButtonAction (this.gameObject, Action, gameUnit);
				}

				/// <summary>
				/// Performs the same steps as UpdateUI but yields a frame between groups, spreading
				/// the cost of building many rows over several frames.
				/// </summary>
				public IEnumerator UpdateAsyncUI ()
				{
								GameObject dollObject = HelperDollAction.Create (gameObject, index, -210, 15);

								yield return null;

								CustomGameObject.FindChild (gameObject, "Friend").SetActive (false);
								CustomGameObject.FindChild (gameObject, "Name").GetComponent<UILabel> ().text = gameUnit.name;

								yield return null;

								CustomGameObject.FindChild (gameObject, "PlayerName").GetComponent<UILabel> ().text = gameUnit.playerName;

								yield return null;

								CustomGameObject.FindChild (gameObject, "Rank").GetComponent<UISprite> ().spriteName = gameUnit.rankSpriteName ();
								CustomGameObject.FindChild (gameObject, "St1").GetComponent<UILabel> ().text = "Lv." + gameUnit.lv;

								yield return null;

								CustomGameObject.FindChild (gameObject, "St2").GetComponent<UILabel> ().text = "HP:" + gameUnit.fixedHp;

								yield return null;

								CustomGameObject.FindChild (gameObject, "St3").GetComponent<UILabel> ().text = "MP:" + gameUnit.fixedMp;
								yield return null;
								if (gameUnit.powerUpCount > 0) {
												CustomGameObject.FindChild (gameObject, "Star").SetActive (true);
												CustomGameObject.FindChild (gameObject, "Star/UpCount").GetComponent<UILabel> ().text = gameUnit.powerUpCount.ToString ();
								}
								if (gameUnit.totalAdd > 0) {
												CustomGameObject.FindChild (gameObject, "AddTotal").SetActive (true);
												CustomGameObject.FindChild (gameObject, "AddTotal").GetComponent<UILabel> ().text = "+" + gameUnit.totalAdd.ToString ();
								}
				
								yield return null;

								CustomGameObject.SetPositionY (this.gameObject, this.startPos - this.index * (this.height + 10));

								GameView.UpdateButtonAction (dollObject, ActionFrame, gameUnit);
								GameView.UpdateButtonAction (this.gameObject, Action, gameUnit);
				}

				public void ActionFrame (object param)
				{
								// Any active tutorial step blocks the detail view.
								if (tutorialPoint != 0) {
												return;
								}
								GameValue.selectHelper = index;
								GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().Detail (gameUnit));
				}

				public void Action (object param)
				{
								// Stored before the branch so that both the tutorial step and the
								// confirmation screen read the chosen helper.
								GameValue.selectHelper = index;

								// Tutorial point 5 advances the tutorial; any other value,
								// including other tutorial points, opens the dungeon confirmation.
								if (tutorialPoint == 5) {
												GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().Next ());
								} else {
												GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().DungeonConfirm ());
								}
				}
}
