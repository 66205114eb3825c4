/*
 * Draws a material unit's doll on the compose info screen from a user unit id. CreateForMatetial
 * creates the prefab, loads the id and positions the tile. UpdateUI draws the unit's details when
 * the id resolves to a user unit. If the id does not resolve, it falls back to UpdateBlank. The
 * margin is 140 more than the base margin.
 */
using UnityEngine;

public class ComposeInfoMaterialDollAction : UnitDollAction {

	public static GameObject CreateForMatetial(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<ComposeInfoMaterialDollAction>();
		obj.GetComponent<ComposeInfoMaterialDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y);
		return obj;
	}

	public override int margin {
		get {
			return base.margin + 140;
		}
	}

	/// <summary>
	/// The lookup runs again on every access, so one draw performs many searches by id.
	/// </summary>
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find((UserUnitModel x) => { return x.id == id; });
		}
	}

	protected override void UpdateUI() {
		// An id with no matching user unit shows the blank tile instead of the unit content.
		if (unit != null) {
			UpdateUnitUI();
		} else {
			UpdateBlank();
		}
	}

	protected void UpdateUnitUI() {
		// The plus bonus is shown only when totalAdd is above zero. For example, 3 gives a bold,
		// italic green "＋3".
		CustomGameObject.FindChild(gameObject,"Plus").GetComponent<UILabel>().text = unit.totalAdd > 0? "[i][b][00FF00]＋"+unit.totalAdd +"[-][/b][/i]": string.Empty;
		CustomGameObject.FindChild(gameObject,"LevelLabel").GetComponent<UILabel>().text = "[b]Lv."+unit.lv+"[/b]";
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(gameObject,"Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
		// The power-up badge is hidden at zero, and its label is still updated.
		CustomGameObject.FindChild(gameObject,"PowerupCount").SetActive(unit.powerUpCount > 0);
		CustomGameObject.FindChild(gameObject,"PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
		GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
		CustomGameObject.FindChild(gameObject,"Favorite").SetActive(unit.favorite > 0);
		CustomGameObject.FindChild(gameObject,"ImageBlank").SetActive(true);
		UISprite atlasSprite = CustomGameObject.FindChild(gameObject,"ImageBlank").GetComponent<UISprite>();
		atlasSprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
		// If the job has no full-body atlas for this element, the sprite setup and 0.8 scale are
		// skipped.
		if (atlasSprite.atlas != null) {
			atlasSprite.spriteName = "full_"+unit.baseMasterJob.GetImageJob(unit.element);
			atlasSprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject,"ImageBlank"), 0.8f);
		}
		CustomGameObject.FindChild(gameObject,"Rank").SetActive(true);
	}
}
