/*
 * Debug panel for adjusting the shadow under each job image whose job type is not 1. It shows the
 * selected entry with its neighbours on either side and sends edited values to DebugController.
 * The list is loaded once and cached, and selectIndex points into it. Action1 and Action2 move the
 * index, Organize wraps it, and UpdateUI redraws all three slots from it. The two update actions
 * read either the text inputs or the previous slot's shadow and pass those values under the
 * current entry's id.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using GameEnum;

public class DebugUnitEditAction : CommonAction {
	public static DebugUnitEditAction instance = null;

	public static GameObject Create(GameObject parent, int depth)
	{
		UnityEngine.Object.DestroyImmediate(instance);
		var obj = GameView.CreatePanel ("Debug/UnitEdit",parent, depth);
		instance = obj.AddComponent<DebugUnitEditAction> ();
		instance.UpdateUI ();
		return obj;
	}

	/// <summary>
	/// 0-based index into masterImageJob; the label shows it plus one.
	/// </summary>
	int selectIndex = 0;
	List<MasterJobImageModel> masterImageJob_ = null;
	List<MasterJobImageModel> masterImageJob
	{
		get
		{
			if (masterImageJob_ == null) {
				// Filled on first access and reused afterwards, so master changes are not seen
				// until Reset clears the cache.
				masterImageJob_ = MasterJobImageModel.FindAll(x => x.masterJob.type != 1);
			}
			return masterImageJob_;
		}
	}

	public void Reset()
	{
		masterImageJob_ = null;
	}

	public void UpdateUI()
	{
		var master = masterImageJob [selectIndex];
		// Both neighbours wrap around: with 5 entries, index 0 shows entry 4 as prev and entry 1
		// as next, and index 4 shows entry 0 as next. With a single entry, prev, master and next
		// are the same record.
		var prev = selectIndex - 1 < 0 ? masterImageJob [masterImageJob.Count - 1] : masterImageJob [selectIndex-1];
		var next = selectIndex + 1 > masterImageJob.Count - 1 ? masterImageJob [0] : masterImageJob [selectIndex+1];
		gameObject.FindChild ("Label").GetComponent<UILabel> ().text = (selectIndex + 1) + "/" + masterImageJob.Count;

		// Each slot draws the job's full image, sized the same way as battle enemies: native size,
		// then scaled and floored.
		gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().atlas = master.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().spriteName = "full_" + master.masterJob.GetImageJob(-1);
		gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(gameObject.FindChild ("Enemy/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);
		gameObject.FindChild ("Enemy/Shadow").GetComponent<UISprite> ().width = master.width;
		gameObject.FindChild ("Enemy/Shadow").GetComponent<UISprite> ().height = master.height;
		gameObject.FindChild ("Enemy/Shadow").transform.localPosition = new Vector3(master.x, master.y);
		// The shadow is drawn at 0.8 opacity only when the record's show flag is set, and is fully
		// transparent otherwise.
		gameObject.FindChild ("Enemy/Shadow").GetComponent<UISprite> ().alpha =  master.show ? 0.8f : 0f;

		gameObject.FindChild ("NowText").GetComponent<UILabel> ().text = "MasterJobId:"+master.id;
		// The inputs map as Input1 = x, Input2 = y, Input3 = width and Input4 = height;
		// ActionUpdate reads them back in that mapping.
		gameObject.FindChild ("Input1").GetComponent<UIInput> ().value = "" + master.x;
		gameObject.FindChild ("Input2").GetComponent<UIInput> ().value = "" + master.y;
		gameObject.FindChild ("Input3").GetComponent<UIInput> ().value = "" + master.width;
		gameObject.FindChild ("Input4").GetComponent<UIInput> ().value = "" + master.height;

		gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().atlas = prev.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().spriteName = "full_" + prev.masterJob.GetImageJob(-1);
		gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(gameObject.FindChild ("Prev/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);
		gameObject.FindChild ("Prev/Shadow").GetComponent<UISprite> ().width = prev.width;
		gameObject.FindChild ("Prev/Shadow").GetComponent<UISprite> ().height = prev.height;
		gameObject.FindChild ("Prev/Shadow").transform.localPosition = new Vector3(prev.x, prev.y);
		gameObject.FindChild ("Prev/Shadow").GetComponent<UISprite> ().alpha =  prev.show ? 0.8f : 0f;

		gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().atlas = next.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().spriteName = "full_" + next.masterJob.GetImageJob(-1);
		gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(gameObject.FindChild ("Next/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);
		gameObject.FindChild ("Next/Shadow").GetComponent<UISprite> ().width = next.width;
		gameObject.FindChild ("Next/Shadow").GetComponent<UISprite> ().height = next.height;
		gameObject.FindChild ("Next/Shadow").transform.localPosition = new Vector3(next.x, next.y);
		gameObject.FindChild ("Next/Shadow").GetComponent<UISprite> ().alpha =  next.show ? 0.8f : 0f;


		// The buttons are rebound on every redraw, not only at creation.
		GameView.UpdateButtonAction (gameObject.FindChild ("Button1"), Action1);
		GameView.UpdateButtonAction (gameObject.FindChild ("Button2"), Action2);
		GameView.UpdateButtonAction (gameObject.FindChild ("ButtonUpdate"), ActionUpdate);
		GameView.UpdateButtonAction (gameObject.FindChild ("ButtonUpdate2"), ActionUpdateP);
	}

	public void Action1()
	{
		selectIndex--;
		Organize ();
	}

	public void Action2()
	{
		selectIndex++;
		Organize ();
	}

	public void ActionUpdate()
	{
		var master = masterImageJob [selectIndex];
		// ExecuteUnitEdit receives width, height, x and y, in that order, after the id. A
		// non-numeric input makes int.Parse throw before the edit starts.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DebugController> ().ExecuteUnitEdit(
			master.id,
			int.Parse(gameObject.FindChild ("Input3").GetComponent<UIInput>().value),
			int.Parse(gameObject.FindChild ("Input4").GetComponent<UIInput>().value),
			int.Parse(gameObject.FindChild ("Input1").GetComponent<UIInput>().value),
			int.Parse(gameObject.FindChild ("Input2").GetComponent<UIInput>().value)
		));
	}

	public void ActionUpdateP()
	{
		var master = masterImageJob [selectIndex];
		var prev = selectIndex - 1 < 0 ? masterImageJob [masterImageJob.Count - 1] : masterImageJob [selectIndex-1];
		// Sends the shadow geometry currently shown in the Prev slot under the current entry's id.
		// The position casts truncate toward zero, so -3.7 becomes -3.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DebugController> ().ExecuteUnitEdit(
			master.id,
			gameObject.FindChild ("Prev/Shadow").GetComponent<UISprite>().width,
			gameObject.FindChild ("Prev/Shadow").GetComponent<UISprite>().height,
			(int)gameObject.FindChild ("Prev/Shadow").transform.localPosition.x,
			(int)gameObject.FindChild ("Prev/Shadow").transform.localPosition.y
		));
	}

	/// <summary>
	/// A single wrap check is enough because Action1 and Action2 move the index by only one. With 5
	/// entries, -1 becomes 4 and 5 becomes 0.
	/// </summary>
	public void Organize()
	{
		if (selectIndex < 0) {
			selectIndex = masterImageJob.Count-1;
		}
		if (selectIndex > masterImageJob.Count-1) {
			selectIndex = 0;
		}
		UpdateUI ();
	}
}
