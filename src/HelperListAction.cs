/*
 * Lists the selectable helper units under the "助っ人選択" title, with a header Help button that skips
 * helper selection. Create destroys the previous instance's component, builds the panel and calls
 * UpdateUI2, which sets up the header, footer and hint text but builds no rows. Rows come from
 * UpdateListUI, through UpdateUI, or from the frame-spread UpdateListAsync.
 */
using UnityEngine;
using System.Collections;

public class HelperListAction : CommonAction {

				public static HelperListAction instance = null;
				public static GameObject Create (GameObject parent, int depth)
				{
								DestroyImmediate (instance);
								GameObject thisObject = GameView.CreatePanel ("World/List", parent, depth);
								instance = thisObject.AddComponent<HelperListAction> ();
								instance.InitDepth ();
								instance.UpdateUI2 ();
								return thisObject;
				}

				public void UpdateUI ()
				{
								SettingTitle ("助っ人選択");
								UpdateBackButton ("World", "Dungeon");
								UpdateFooter ();
								UpdateListUI ();
								CustomGameObject.FindChild (Header, "Help").SetActive (true);
								GameView.UpdateButtonAction (CustomGameObject.FindChild (Header, "Help"), Action);
								CustomGameObject.FindChild (BottomAnchor, "DetailWindow").SetActive (true);
								CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Label").GetComponent<UILabel> ().text = "ユニットをタップすると、\nユニットの情報を見ることができます。";
				}

				/// <summary>
				/// Identical to UpdateUI except that it builds no rows.
				/// </summary>
				public void UpdateUI2 ()
				{
								SettingTitle ("助っ人選択");
								UpdateBackButton ("World", "Dungeon");
								UpdateFooter ();
								CustomGameObject.FindChild (Header, "Help").SetActive (true);
								GameView.UpdateButtonAction (CustomGameObject.FindChild (Header, "Help"), Action);
								CustomGameObject.FindChild (BottomAnchor, "DetailWindow").SetActive (true);
								CustomGameObject.FindChild (BottomAnchor, "DetailWindow/Label").GetComponent<UILabel> ().text = "ユニットをタップすると、\nユニットの情報を見ることができます。";
				}
		
				public void Action ()
				{
								// Skipping helper selection is blocked during any tutorial step.
								if (tutorialPoint != 0) {
												return;
								}
								// -1 marks that no helper was chosen;
								// HelperButtonAction.CreateForConfirm returns null for it.
								GameValue.selectHelper = -1;
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm());
		
				}

				/// <summary>
				/// 動的生成（重い…）
				/// </summary>
				/// <returns>The list async.</returns>
				public IEnumerator UpdateListAsync ()
				{
								// Each row is created unfilled, then this coroutine waits for its
								// UpdateAsyncUI to finish before attaching drag scrolling, so rows
								// appear one after another.
								for (int i = 0; i < GameUnitModel.GetHelpers().Count; i++) {
												GameObject obj = HelperButtonAction.GenerateForOrigin (Objects, i);
												obj.name = "List" + i;
												yield return StartCoroutine (obj.GetComponent<HelperButtonAction> ().UpdateAsyncUI ());

												obj.AddComponent<UIDragScrollView> ();
												obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
												// Updated for each row, so EndPos follows the last
												// row built so far; with no helpers it is never
												// moved.
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), obj.GetComponent<HelperButtonAction> ().endPos);

												yield return null;
								}
				}

				void UpdateListUI ()
				{
								// The count is re-read from GetHelpers on every iteration, and the
								// same index later drives each row's gameUnit lookup.
								for (int i = 0; i < GameUnitModel.GetHelpers().Count; i++) {
												GameObject obj = HelperButtonAction.Generate (Objects, i);
												obj.name = "List" + i;
												obj.AddComponent<UIDragScrollView> ();
												obj.GetComponent<UIDragScrollView> ().scrollView = scrollView;
												CustomGameObject.SetPositionY (CustomGameObject.FindChild (ScrollPanel, "EndPos"), obj.GetComponent<HelperButtonAction> ().endPos);
								}
				}

				void UpdateBg ()
				{
								CustomGameObject.FindChild (gameObject, "Bg1").GetComponent<UIDragScrollView> ().scrollView = scrollView;
				}
}
