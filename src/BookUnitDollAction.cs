/*
 * Builds a doll tile for an entry in the unit book from a master unit record, using the same
 * "Unit/UnitDoll" prefab. Create, Load and UpdateUI run in that order, so the record is set before
 * anything is drawn. The level label shows the book ID instead of a level, and the rank sprite
 * comes from the record. The full-body image comes from the job's atlas for the unit's element.
 * The image is then tinted by bookFlg, and endPos gives a list end position with a fixed 120
 * offset.
 */
using UnityEngine;

public class BookUnitDollAction : UnitDollAction {

	protected MasterUnitModel unit;

	
	public static GameObject Create(GameObject parent, MasterUnitModel unit, int x, int y) {
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<BookUnitDollAction>();
		obj.GetComponent<BookUnitDollAction>().Load(unit);
		CustomGameObject.SetPosition(obj, x, y);
		return obj;
	}
	
	public void Load(MasterUnitModel unit) {
		this.unit = unit;
		UpdateUI();
	}

	/// <summary>
	/// The local y is truncated to int, then half the height, the margin, the gap between
	/// baseHeight and gameHeight, and 120 are subtracted. For example, y -300, height 100, margin
	/// 10 and no gap give -300-50-10-0-120 = -480.
	/// </summary>
	public override int endPos {
		get {
			return ((int)CustomGameObject.LocalPosition(gameObject).y) - height/2 - margin - (GameValue.baseHeight - GameValue.gameHeight) - 120;
		}
	}

	protected void AddUpdateUI() {
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
	}

	protected override void UpdateUI() {
		CustomGameObject.FindChild(gameObject,"Plus").GetComponent<UILabel>().text = string.Empty;
		// A bookId of 12 shows "ID.12" where other dolls show a level.
		CustomGameObject.FindChild(gameObject,"LevelLabel").GetComponent<UILabel>().text = "ID."+unit.bookId;
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(gameObject,"Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
		CustomGameObject.FindChild(gameObject,"PowerupCount").SetActive(false);
		GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
		CustomGameObject.FindChild(gameObject,"Favorite").SetActive(false);
		CustomGameObject.FindChild(gameObject,"ImageBlank").SetActive(true);
		UISprite atlasSprite = CustomGameObject.FindChild(gameObject,"ImageBlank").GetComponent<UISprite>();
		// The atlas is read from the component on the object that GetAtlasForFull returns for this
		// element.
		atlasSprite.atlas = unit.masterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
		if (atlasSprite.atlas != null) {
			atlasSprite.spriteName = "full_"+unit.masterJob.GetImageJob(unit.element);
			atlasSprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject,"ImageBlank"), 0.8f);
				// A bookFlg of 2 draws the image in full white tint, 1 draws it gray, and any
				// other value, including 0, draws it black.
				if (unit.bookFlg == 2) {
					GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject,"ImageBlank"), Color.white);
				} else if (unit.bookFlg == 1) {
					GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject,"ImageBlank"), Color.gray);
				} else {
					GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject,"ImageBlank"), Color.black);
				}
				// The center text is set to white only when an atlas was found.
				GameView.UpdateColor(CustomGameObject.FindChild(gameObject,"UnitCenterText"), Color.white);
		}
		// Unlike the battle doll, the rank icon stays visible here.
		CustomGameObject.FindChild(gameObject,"Rank").SetActive(true);
	}
}
