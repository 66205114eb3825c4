/*
 * Builds one dungeon entry button in a world list and handles its taps. Generate creates the
 * prefab and attaches this component. It stores the dungeon model and row index through Setting,
 * then calls UpdateUI, which fills the labels and icon, positions the button by row and wires two
 * tap handlers. Tapping the body runs Action and tapping the icon runs ActionInfo. While
 * tutorialPoint is nonzero, ActionInfo does nothing, and Action only records the selection and, in
 * one case, advances the tutorial.
 */
using UnityEngine;

public class DungeonButtonAction : CommonObjectAction {
	private MasterDungeonModel masterDungeon;
	/// <summary>
	/// Row index used for vertical placement; it stays at -1 until Setting runs.
	/// </summary>
	private int line = -1;

	#region defines common to all
	public static GameObject Generate(GameObject parent, MasterDungeonModel open, int line) { 
		GameObject obj = GameView.CreateParts("World/ButtonDungeon", parent);
		obj.AddComponent<DungeonButtonAction>();
		// Setting must come before UpdateUI, which reads both masterDungeon and line.
		obj.GetComponent<DungeonButtonAction>().Setting(open, line);
		obj.GetComponent<DungeonButtonAction>().UpdateUI();
		return obj;
	}

	public override int endPos {
		get {
			// Reports an end position 140 less than the inherited one.
			return base.endPos - 140;
		}
	}

	public void Setting(MasterDungeonModel masterDungeon, int line) {
		this.masterDungeon = masterDungeon;
		this.line = line;
	}

	#endregion

	public void UpdateUI () {
		CustomGameObject.FindChild(gameObject, "Sprite").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("quest_1", false).GetComponent<UIAtlas>();
		// The mark is zero-padded to two digits, so mark 3 gives the sprite "map_icon_03".
		GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "Sprite"), "map_icon_" + masterDungeon.mark.ToString("D2"));
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = masterDungeon.name;
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = masterDungeon.detail;
		CustomGameObject.FindChild(gameObject, "Clear").SetActive(masterDungeon.isClear);
		CustomGameObject.FindChild(gameObject, "New").SetActive(masterDungeon.isNew);
		CustomGameObject.FindChild(gameObject, "Campaign").GetComponent<UILabel>().text = masterDungeon.masterWorld.campaignLabel;
		CustomGameObject.FindChild(gameObject, "ClearS").GetComponent<UILabel>().text = "初回Sクリア報酬：" + (masterDungeon.isClearS ? "[FFFF00]獲得済[-]" : "[FF6666]未獲得[-]");
		// When the world's conditionType is 8, the detail text is replaced with the dungeon's item
		// name and the number held. If the user holds none, the icon is greyed.
		if (masterDungeon.masterWorld.conditionType == 8) {
			int count = UserItemModel.GetItemsCount(masterDungeon.conditionId);
			CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "[FFFF00]" + masterDungeon.masterItem.name + "[-]  所持 " + count + string.Empty;
			if (count == 0) {
				GameView.UpdateColor(CustomGameObject.FindChild(gameObject, "Sprite"), Color.gray);
			}
		}
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));
		GameView.UpdateButtonAction(gameObject, Action, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Sprite"), ActionInfo, 1);
	}

	public void ActionInfo() {
		if (tutorialPoint != 0) return;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Info(masterDungeon.id));
	}
	public void Action() {
		GameValue.selectDungeon = masterDungeon.id;
		// selectDungeon is set before the tutorial check, so it is recorded even when the tap goes
		// no further.
		if (tutorialPoint != 0) {
			// Only tutorialPoint 4 on dungeon id 1011 advances the tutorial; any other tutorial
			// tap stops here.
			if (tutorialPoint == 4 && masterDungeon.id == 1011) GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
			return;
		}
		// This repeats the item check from UpdateUI: when no condition item is held, the tap does
		// nothing.
		if (masterDungeon.masterWorld.conditionType == 8) {
			int count = UserItemModel.GetItemsCount(masterDungeon.conditionId);
			if (count < 1) {
				return;
			}
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
	}
}
