/*
 * Draws the doll for the base unit on the compose screen, identified by a user unit id. Create
 * loads the id, and each read of unit looks the model up again by that id, so the tile always
 * reflects current user data. UpdateNewUI fills in the plus bonus, level, rank, power-up count,
 * favorite mark, element background and full-body image. It then calls UpdateKeepUI, which goes
 * through ActiveUnit with activeUnit taken from the unit's isFusion flag. Update is overridden to
 * do nothing, and margin is widened by 140.
 */
using UnityEngine;

public class ComposeBaseDollAction : UnitDollAction {

	public static GameObject Create(GameObject parent, int id, int x, int y) {
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<ComposeBaseDollAction>();
		obj.GetComponent<ComposeBaseDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y);
		return obj;
	}

	public override int margin {
		get {
			// This adds 140 to the base margin. For example, a base margin of 10 becomes 150.
			return base.margin + 140;
		}
	}

	/// <summary>
	/// Every access runs a fresh Find over the user units, so UpdateNewUI repeats the search many
	/// times. The code also needs id to match an existing unit, because the result is dereferenced
	/// without a check.
	/// </summary>
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find((UserUnitModel x) => { return x.id == id; });
		}
	}

	public override bool activeUnit {
		get {
			return unit.isFusion;
		}
	}

	/// <summary>
	/// The empty override replaces the base per-frame Update, so this doll does nothing each frame.
	/// </summary>
	public override void Update() {}

	public override void UpdateNewUI() {
		// NGUI markup draws the bonus in bold, italic green, so totalAdd 5 shows "＋5". A bonus of
		// zero or less leaves the label empty.
		CustomGameObject.FindChild(gameObject,"Plus").GetComponent<UILabel>().text = unit.totalAdd > 0? "[i][b][00FF00]＋"+unit.totalAdd +"[-][/b][/i]": string.Empty;
		CustomGameObject.FindChild(gameObject,"LevelLabel").GetComponent<UILabel>().text = "[b]Lv."+unit.lv+"[/b]";
		CustomGameObject.FindChild(gameObject,"UnitCenterText").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(gameObject,"Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
		// The badge is shown only for counts above zero, but its label text is written in every
		// case.
		CustomGameObject.FindChild(gameObject,"PowerupCount").SetActive(unit.powerUpCount > 0);
		CustomGameObject.FindChild(gameObject,"PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
		GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
		CustomGameObject.FindChild(gameObject,"Favorite").SetActive(unit.favorite > 0);
		CustomGameObject.FindChild(gameObject,"ImageBlank").SetActive(true);
		UISprite atlasSprite = CustomGameObject.FindChild(gameObject,"ImageBlank").GetComponent<UISprite>();
		atlasSprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
		if (atlasSprite.atlas != null) {
			atlasSprite.spriteName = "full_"+unit.baseMasterJob.GetImageJob(unit.element);
			atlasSprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject,"ImageBlank"), 0.8f);
		}
		CustomGameObject.FindChild(gameObject,"Rank").SetActive(true);
		// The active state is refreshed last, after all the content has been drawn.
		UpdateKeepUI();
	}

	public override void UpdateKeepUI() {
		ActiveUnit();
	}
}
