/*
 * Base behaviour for unit tiles built on the shared UnitDoll prefab. It supplies the list layout
 * sizes and a blank-slot layout. It also sets the white or gray tint from activeUnit and a fixed
 * draw order for the child widgets. Load is the entry point on creation and on reuse. It passes
 * through UpdateUI, where the id/tempId check picks either the subclass's full UpdateNewUI or its
 * lighter UpdateKeepUI.
 */
using UnityEngine;

public class UnitDollAction : CommonObjectAction
{
	/// <summary>
	/// id is the unit the tile shows, and tempId is the id it last fully drew. Both start at -1.
	/// </summary>
	protected int id = -1;
	protected int tempId = -1;
	
	public override int height { get { return 190; } }

	public override int margin { get { return 140; } }

	/// <summary>
	/// The hide limits are widened by one tile height (190) on each side.
	/// </summary>
	public override int topHideY { get { return base.topHideY + height; } }
	public override int bottomHideY { get { return base.bottomHideY - height; } }

	public void Load(int id)
	{
		this.id = id;

		// id must be assigned before UpdateUI, because UpdateUI compares it with tempId.
		UpdateUI();
	}

	public virtual bool activeUnit {
		get{ return true; }
	}

	public override Color activeColor {
		get{ return activeUnit ? Color.white : Color.gray; }
	}

	public void ActiveSelect(bool value)
	{
		CustomGameObject.FindChild(gameObject, "Select").SetActive(value);
	}

	protected virtual void UpdateUI()
	{
		// Take a new tile. Load(5) finds tempId at -1, so tempId becomes 5 and UpdateNewUI runs. A
		// second Load(5) only runs UpdateKeepUI, and Load(8) rebuilds again. Loading -1 into a
		// fresh tile takes the keep path, because both fields are -1.
		if(id == tempId)
		{
			UpdateKeepUI();
			return;
		}
		tempId = id;
		UpdateNewUI();
	}
	
	protected virtual void UpdateBlank()
	{
		CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "LevelLabel").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "UnitCenterText").GetComponent<UILabel>().text = "";
		CustomGameObject.FindChild(gameObject, "PowerupCount/Label").GetComponent<UILabel>().text = "";
		// The labels are emptied first, then every sprite switches to the empty list background
		// and the overlays and image are hidden.
		GameView.UpdateAllSprite(gameObject, "unit_list_bg_00");
		CustomGameObject.FindChild(gameObject, "Rank").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Favorite").SetActive(false);
		CustomGameObject.FindChild(gameObject, "PowerupCount").SetActive(false);
		CustomGameObject.FindChild(gameObject, "ImageBlank").SetActive(false);
	}

	protected virtual void ActiveUnit()
	{
		// The root and ImageBlank take white or gray from activeUnit. UnitCenterText is then set
		// back to white so its text is not grayed.
		GameView.UpdateColor(gameObject, activeColor);
		GameView.UpdateColor(CustomGameObject.FindChild(gameObject, "ImageBlank"), activeColor);
		GameView.UpdateColor(CustomGameObject.FindChild(gameObject, "UnitCenterText"), Color.white);
	}

	public virtual void CastDepthForUnit(int depth)
	{
		CustomGameObject.FindChild(gameObject, "ImageBlank").GetComponent<UISprite>().depth = depth;
	}

	public virtual void CastDepth(int depth = 0)
	{
		// The background sits at 2, and ImageBlank is set separately by CastDepthForUnit. The
		// overlay sprites use 110–114 and the labels use 130–134, all shifted by depth. With depth
		// 1000, Plus ends at 1134, above Rank at 1110.
		gameObject.GetComponent<UISprite>().depth = 2 + depth;
		CustomGameObject.FindChild(gameObject, "Rank").GetComponent<UISprite>().depth = 110 + depth;
		CustomGameObject.FindChild(gameObject, "Select").GetComponent<UISprite>().depth = 111 + depth;
		CustomGameObject.FindChild(gameObject, "Favorite").GetComponent<UISprite>().depth = 112 + depth;
		CustomGameObject.FindChild(gameObject, "PowerupCount").GetComponent<UISprite>().depth = 113 + depth;
		CustomGameObject.FindChild(gameObject, "Batch").GetComponent<UISprite>().depth = 114 + depth;
		
		CustomGameObject.FindChild(gameObject, "LevelLabel").GetComponent<UILabel>().depth = 130 + depth;
		CustomGameObject.FindChild(gameObject, "PowerupCount/Label").GetComponent<UILabel>().depth = 131 + depth;
		CustomGameObject.FindChild(gameObject, "Batch/Label").GetComponent<UILabel>().depth = 132 + depth;
		CustomGameObject.FindChild(gameObject, "UnitCenterText").GetComponent<UILabel>().depth = 133 + depth;
		CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().depth = 134 + depth;
	}
	
	public virtual void Action()
	{
	}

	public override void Update() {}

	public virtual void UpdateNewUI()
	{
	}

	public virtual void UpdateKeepUI()
	{
	}
}
