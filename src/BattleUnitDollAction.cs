/*
 * Builds a unit doll tile for a battle unit from the shared "Unit/UnitDoll" prefab. Create
 * instantiates the prefab under a parent, attaches this component, loads the unit and then
 * positions the tile. Load stores the unit and redraws at once, so UpdateUI always reads the unit
 * passed in. UpdateUI blanks the level, plus, rank and center text, hides the power-up, favorite
 * and rank markers, tints the background by element and shows the unit's full-body sprite.
 */
using UnityEngine;

public class BattleUnitDollAction : UnitDollAction {

	protected GameBattle.Unit unit;

	public static GameObject Create(GameObject parent, GameBattle.Unit unit, int x, int y) {
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		// The component must be added before Load is called on it, because GetComponent on the
		// next line would otherwise find nothing.
		obj.AddComponent<BattleUnitDollAction>();
		obj.GetComponent<BattleUnitDollAction>().Load(unit);
		CustomGameObject.SetPosition(obj, x, y);
		return obj;
	}
	
	public void Load(GameBattle.Unit unit) {
		this.unit = unit;
		UpdateUI();
	}

	/// <summary>
	/// Clears only the center label and leaves the rest of the doll as UpdateUI drew it.
	/// </summary>
	protected void AddUpdateUI() {
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
	}

	protected override void UpdateUI() {
		CustomGameObject.FindChild(gameObject,"Plus").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(gameObject,"LevelLabel").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
		// The rank sprite name is cleared here, and the Rank object is also hidden at the end of
		// UpdateUI.
		CustomGameObject.FindChild(gameObject,"Rank").GetComponent<UISprite>().spriteName = string.Empty;
		CustomGameObject.FindChild(gameObject,"PowerupCount").SetActive(false);
		GameView.UpdateAllSprite(gameObject, elementDollSpriteName());
		CustomGameObject.FindChild(gameObject,"Favorite").SetActive(false);
		CustomGameObject.FindChild(gameObject,"ImageBlank").SetActive(true);
		UISprite atlasSprite = CustomGameObject.FindChild(gameObject,"ImageBlank").GetComponent<UISprite>();
		atlasSprite.atlas = unit.uiAtlasFull;
		// When the unit has no full-body atlas, the sprite name, native resize and 0.8 scale are
		// all skipped, and ImageBlank stays active with a null atlas.
		if (atlasSprite.atlas != null) {
			atlasSprite.spriteName = "full_" + unit.unitImageId;
			// The sprite is resized to its native size first, and the 0.8 scale is applied after
			// that.
			atlasSprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject,"ImageBlank"), 0.8f);
		}
		CustomGameObject.FindChild(gameObject,"Rank").SetActive(false);
	}
	/// <summary>
	/// "D2" pads the element to two digits, so element 3 gives "unit_zokusei_03".
	/// </summary>
	public string elementSpriteName() {
		return "unit_zokusei_"+unit.element.ToString("D2");
	}
	
	/// <summary>
	/// Element 3 gives "unit_list_bg_03", which UpdateUI applies to every sprite in the doll.
	/// </summary>
	public string elementDollSpriteName() {
		return "unit_list_bg_"+unit.element.ToString("D2");
	}
}
