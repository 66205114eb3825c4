/*
 * Draws a unit tile on the shared UnitDoll prefab and dims units by isSkillExtend. A new id gets
 * the full UpdateNewUI, and a repeat Load of the same id runs only UpdateKeepUI, which reapplies
 * the white or gray tint.
 */
using UnityEngine;

public class SkillMaterialDollAction : UnitDollAction
{

	static public GameObject Create(GameObject parent, int id, int x, int y)
	{
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<SkillMaterialDollAction>();
		obj.GetComponent<SkillMaterialDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y, 0f);

		return obj;
	}

	/// <summary>
	/// Adds 140 to the base margin of 140, giving 280.
	/// </summary>
	public override int margin { get { return base.margin + 140; } }

	/// <summary>
	/// The search runs again on each read, so a change in the user's units shows up at the tile's
	/// next refresh.
	/// </summary>
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find (delegate(UserUnitModel x) {
				return x.id == id;
			});
		}
	}

	/// <summary>
	/// isSkillExtend alone decides whether the tile is drawn white or gray.
	/// </summary>
	public override bool activeUnit {
		get { return unit.isSkillExtend; }
	}

	public override void UpdateNewUI ()
	{
		CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : "";
		CustomGameObject.FindChild(gameObject, "LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
		// The center text is cleared, so these tiles never carry a tag.
		CustomGameObject.FindChild(gameObject, "UnitCenterText").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
		CustomGameObject.FindChild(gameObject, "PowerupCount").SetActive(unit.powerUpCount > 0);
		CustomGameObject.FindChild(gameObject, "PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
		GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
		CustomGameObject.FindChild(gameObject, "Favorite").SetActive(unit.favorite > 0);
		CustomGameObject.FindChild(gameObject, "ImageBlank").SetActive(true);
		UISprite sprite = CustomGameObject.FindChild(gameObject, "ImageBlank").GetComponent<UISprite>();
		sprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
		if(sprite.atlas != null)
		{
			sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
			sprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject, "ImageBlank"), 0.8f);
		}	
		//SetActiveの位置をSetAtlasの後に持ってきました。
		CustomGameObject.FindChild(gameObject, "Rank").SetActive(true);
		// The full rebuild ends with the keep step, so the tint is set on first load as well.
		UpdateKeepUI();
	}

	public override void UpdateKeepUI ()
	{
		// Only the tint is refreshed, and everything else keeps the values from the last full
		// rebuild.
		ActiveUnit();
	}
}
