/*
 * Draws a unit tile for party editing on the shared UnitDoll prefab. The first Load of an id runs
 * the full UpdateNewUI. A repeat Load of the same id runs only UpdateKeepUI, which resets the
 * party tag and the white or gray tint. The tint comes from isPartyEdit through the base
 * activeColor.
 */
using UnityEngine;

public class PartyEditDollAction : UnitDollAction
{
	static public GameObject Create(GameObject parent, int id, int x, int y)
	{
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<PartyEditDollAction>();
		obj.GetComponent<PartyEditDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y, 0f);

		return obj;
	}

	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find (delegate(UserUnitModel x) {
				return x.id == id;
			});
		}
	}

	/// <summary>
	/// The base ActiveUnit reads this through activeColor, so a unit with isPartyEdit false is
	/// drawn gray.
	/// </summary>
	public override bool activeUnit {
		get { return unit.isPartyEdit; }
	}

	public override void UpdateNewUI ()
	{
		CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : "";
		CustomGameObject.FindChild(gameObject, "LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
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
		// The full rebuild ends with the keep step, so the party tag and tint are also set on
		// first load.
		UpdateKeepUI();
	}

	public override void UpdateKeepUI ()
	{
		// Units already in the party get the orange "パーティ" (party) tag in the tile's center, and
		// other units get empty text. ActiveUnit then tints this label white, which leaves its
		// color to the [FF7800] markup.
		CustomGameObject.FindChild(gameObject, "UnitCenterText").GetComponent<UILabel>().text = unit.isParty? "[FF7800]パーティ[-]" : "";
		ActiveUnit();
	}
}
