/*
 * Draws a unit tile for the sell list. A new id gets a full rebuild through UpdateNewUI, and a
 * repeat Load of the same id runs only UpdateKeepUI. The keep step sets the tint and shows the
 * unit's place in the shared GameValue.selectList as a numbered badge. This is what lets the list
 * screen refresh a single tile after each tap by reloading its id.
 */
using UnityEngine;

public class SellDollAction : UnitDollAction
{

	static public GameObject Create(GameObject parent, int id, int x, int y)
	{
		GameObject obj = GameView.CreateParts("Unit/UnitDoll", parent);
		obj.AddComponent<SellDollAction>();
		obj.GetComponent<SellDollAction>().Load(id);
		CustomGameObject.SetPosition(obj, x, y, 0f);

		return obj;
	}

	/// <summary>
	/// Adds 140 to the base margin of 140, giving 280.
	/// </summary>
	public override int margin { get { return base.margin + 140; } }

	protected UserUnitModel unit {
		get {
			return UserUnitModel.Find (delegate(UserUnitModel x) {
				return x.id == id;
			});
		}
	}

	/// <summary>
	/// The tint is decided in this order. A missing unit is gray, and a unit with isSell is normal.
	/// Once GameValue.selectList holds ten or more ids, every remaining tile is normal too.
	/// Anything else is gray.
	/// </summary>
	public override bool activeUnit {
		get {
			if(unit == null) return false;
			if(unit.isSell) return true;
			if(GameValue.selectList.Count >= 10) return true;

			return false;
		}
	}

	public override void UpdateNewUI ()
	{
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
		if(sprite.atlas != null)
		{
			sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
			sprite.MakePixelPerfect();
			CustomGameObject.SetScale(CustomGameObject.FindChild(gameObject, "ImageBlank"), 0.8f);
		}	
		//SetActiveの位置をSetAtlasの後に持ってきました。
		CustomGameObject.FindChild(gameObject, "Rank").SetActive(true);
		// The full rebuild ends with the keep step, so the badge and tint are set on first load as
		// well.
		UpdateKeepUI();
	}

	public override void UpdateKeepUI ()
	{
		ActiveUnit();
		// The badge number is the unit's 1-based position in selection order. With selectList [12,
		// 7, 30], unit 7 shows "2". The badge size is pinned to 30×30 on every refresh.
		if(GameValue.selectList.Contains(unit.id))
		{
			CustomGameObject.FindChild(gameObject, "Batch").SetActive(true);
			CustomGameObject.FindChild(gameObject, "Batch/Label").GetComponent<UILabel>().text = (GameValue.selectList.FindIndex(x => x == unit.id) + 1) + "";
			CustomGameObject.FindChild(gameObject, "Batch").GetComponent<UISprite>().width = 30;
			CustomGameObject.FindChild(gameObject, "Batch").GetComponent<UISprite>().height = 30;
		}else
		{
			// An unselected unit hides the badge, so a removal clears it on the tile's next keep
			// refresh.
			CustomGameObject.FindChild(gameObject, "Batch").SetActive(false);
		}
	}
}
