/*
 * Draws one unit tile on the shared UnitDoll prefab for a party view. Create builds the tile and
 * loads an id, and the overridden UpdateUI then draws either the user's unit or an empty slot.
 * This class skips the base id/tempId check, so every refresh rebuilds the whole tile.
 */
using UnityEngine;

public class PartyDollAction : UnitDollAction
{
	static public GameObject Create(GameObject parent, int id, int x, int y)
	{
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<PartyDollAction>();
		obj.GetComponent<PartyDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y, 0f);

		return obj;
	}

	/// <summary>
	/// Each read searches UserUnitModel again, so one refresh repeats the lookup many times. It is
	/// null when the id matches no unit.
	/// </summary>
	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find (delegate(UserUnitModel x) {
				return x.id == id;
			});
		}
	}

	protected override void UpdateUI ()
	{
		// A missing unit falls through to the base blank layout, which empties the labels and
		// hides the rank, favorite, power-up count and image.
		if(unit != null)
		{
			UpdateUnitUI();
			return ;
		}

		UpdateBlank();

	}
	protected void UpdateUnitUI()
	{
		// The bonus shows as a green, bold, italic "+N" in NGUI markup only when totalAdd is above
		// zero. With 3 it reads ＋3, and with 0 the label is emptied.
		CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : "";
		CustomGameObject.FindChild(gameObject, "LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
		CustomGameObject.FindChild(gameObject, "UnitCenterText").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
		CustomGameObject.FindChild(gameObject, "PowerupCount").SetActive(unit.powerUpCount > 0);
		CustomGameObject.FindChild(gameObject, "PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
		GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
		CustomGameObject.FindChild(gameObject, "Favorite").SetActive(unit.favorite > 0);
		CustomGameObject.FindChild(gameObject, "ImageBlank").SetActive(true);
		UISprite sprite = CustomGameObject.FindChild(gameObject, "ImageBlank").GetComponent<UISprite>();
		sprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
		// When the job has no atlas for this element, the sprite name and the 0.8 scale are left
		// as they were.
		if(sprite.atlas != null)
		{
			sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
			sprite.MakePixelPerfect();
			// MakePixelPerfect sizes the widget to the sprite's native pixels, so the 0.8 shrink
			// is applied after it to keep it from being undone.
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject, "ImageBlank"), 0.8f);
		}	
		//SetActiveの位置をSetAtlasの後に持ってきました。
		CustomGameObject.FindChild(gameObject, "Rank").SetActive(true);
	}
}
