/*
 * Shows a single tutorial image with a close button. Create skips Init, calls UpdateUI(sprite) and
 * then PlayWindow. UpdateUI points the window and button sprites at the "tutorial_1" atlas before
 * setting their sprite names, and it wires the button to Action, which destroys the panel.
 */
using UnityEngine;

public class TutorialFirstAccessAction : CommonWindowAction {

	public static GameObject Create(int depth, string sprite) {
		GameObject panel = GameView.CreatePanel("Tutorial/FirstAccess", GameCore.instance.Main, depth);
		panel.AddComponent<TutorialFirstAccessAction>();
		panel.GetComponent<TutorialFirstAccessAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<TutorialFirstAccessAction>().UpdateUI(sprite);
		panel.GetComponent<TutorialFirstAccessAction>().PlayWindow();

		return panel;
	}

	public void UpdateUI(string sprite) {
		// The atlases are assigned before UpdateAllSprite sets the sprite names below.
		Window.GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("tutorial_1", false).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(Window, "Button").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("tutorial_1", false).GetComponent<UIAtlas>();

		GameView.UpdateAllSprite(Window, sprite);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button"), "de_unit_close_btn");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), Action, 1);
	}

	public void Action() {
		// Removes the whole panel, not just the window child.
		Destroy(gameObject);
	}

}
