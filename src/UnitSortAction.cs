/*
 * Lets the user choose a unit sort order. Init(callback) calls the base Init, stores the callback
 * and wires twelve buttons to ActionSort, each with its own sort code. UpdateUI highlights the
 * button whose code equals UserModel.myUser.sortForUnit. ActionSort saves the code and, only when
 * a callback exists, runs ExecuteSort. ExecuteSort blocks clicks, shows a loading message, waits
 * for the callback, then refreshes the highlight. Closing destroys the panel without calling the
 * callback.
 */
using UnityEngine;
using System.Collections;

public class UnitSortAction : CommonWindowAction {
	/// <summary>
	/// Coroutine factory run after a sort is chosen; it may be null.
	/// </summary>
	private GameCore.CallbackAsync callback;

	public static GameObject Create(GameObject parent, int depth, GameCore.CallbackAsync callback) {
		GameObject panel = GameView.CreatePanel("Window/SortWindow", parent, depth);
		panel.AddComponent<UnitSortAction>();
		panel.GetComponent<UnitSortAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<UnitSortAction>().Init(callback);
		panel.GetComponent<UnitSortAction>().UpdateUI();
		panel.GetComponent<UnitSortAction>().PlayWindow();

		return panel;
	}

	protected override string title {
	get {
		return "並び替え";
	}
	}

	protected override string detail {
	get {
			return string.Empty;
		}
	}

	protected override string buttonTextNG {
		get {
		return "閉じる";
		}
	}

	public void Init(GameCore.CallbackAsync callback) {
		Init();
		this.callback = callback;

		// The codes do not follow button order: Button1 to Button7 map to 2 to 8, Button8 to 1,
		// Button9 to 10, Button10 to 11, Button11 to 9 and Button12 to 0. UpdateUI must use the
		// same pairs.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button1"), ActionSort, 2, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button2"), ActionSort, 3, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button3"), ActionSort, 4, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button4"), ActionSort, 5, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button5"), ActionSort, 6, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button6"), ActionSort, 7, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button7"), ActionSort, 8, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button8"), ActionSort, 1, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button9"), ActionSort, 10, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button10"), ActionSort, 11, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button11"), ActionSort, 9, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Sorts/Button12"), ActionSort, 0, 1);
	}

	public void UpdateUI () {
		string selected = "btn_black_new_current";
		string not = "btn_black_new_gold";

		// Each comparison must match the code wired in Init for that button, or the highlight
		// lands on the wrong button.
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button1"), UserModel.myUser.sortForUnit == 2 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button2"), UserModel.myUser.sortForUnit == 3 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button3"), UserModel.myUser.sortForUnit == 4 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button4"), UserModel.myUser.sortForUnit == 5 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button5"), UserModel.myUser.sortForUnit == 6 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button6"), UserModel.myUser.sortForUnit == 7 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button7"), UserModel.myUser.sortForUnit == 8 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button8"), UserModel.myUser.sortForUnit == 1 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button9"), UserModel.myUser.sortForUnit == 10 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button10"), UserModel.myUser.sortForUnit == 11 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button11"), UserModel.myUser.sortForUnit == 9 ? selected : not);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Sorts/Button12"), UserModel.myUser.sortForUnit == 0 ? selected : not);
	}

	public void ActionSort(object param) {
		// The parameter is parsed through its string form, so a code of 10 stores 10. With a null
		// callback the value is still saved, but the highlight is not refreshed, because UpdateUI
		// only runs in ExecuteSort.
		UserModel.myUser.sortForUnit = int.Parse(param.ToString());
		if (callback != null) {
			StartCoroutine(ExecuteSort());
		}
	}

	private IEnumerator ExecuteSort() {
		// Clicks are disabled before the loading message appears, one frame apart.
		GameCore.instance.ActiveClick(false);
		yield return null;
		GameCore.instance.ActiveNowLoad(true, "並替中です...");
		// Four more frames pass before the callback starts.
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		// Waits for the callback coroutine to finish before clearing the loading state.
		yield return StartCoroutine(callback());

		// Hides the loading display, resets its text to "通信中...", and redraws the highlight for
		// the new sortForUnit. One frame passes before clicks are re-enabled.
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		UpdateUI();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public override void ActionNG() {
		Destroy(gameObject);
	}
}
