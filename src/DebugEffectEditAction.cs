/*
 * Debug panel that steps through every animation master record, shows a 1-based position counter,
 * and plays the selected effect against three sample enemy units. The index now is the only state:
 * Prev, Next and the two search boxes move it, and each move calls UpdateUI to redraw the counter
 * and rebind the buttons. Play builds the units, places their sprites in the Enemy1 to Enemy3
 * slots, and runs the effect coroutine to its end. It then shows damage numbers on each slot, with
 * clicks turned off for the whole run.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using GameEnum;

public class DebugEffectEditAction : CommonAction {
	public static DebugEffectEditAction instance = null;

	/// <summary>
	/// Builds the panel under the parent at the given depth and stores the new component as the
	/// static instance. It then draws the starting state, with now at 1.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth)
	{
		UnityEngine.Object.DestroyImmediate(DebugUnitEditAction.instance);
		var obj = GameView.CreatePanel ("Debug/EffectEdit",parent, depth);
		instance = obj.AddComponent<DebugEffectEditAction> ();
		instance.InitDepth ();
		instance.UpdateUI ();
		return obj;
	}

	int maxCount
	{
		get
		{
			return anims.Count;
		}
	}

	/// <summary>
	/// Re-queried from the master table on every access rather than cached, so the counter, the
	/// searches and Play each see the list as it stands at that moment.
	/// </summary>
	List<MasterAnimationModel> anims
	{
		get
		{
			return MasterAnimationModel.FindAll (x => true);
		}
	}

	/// <summary>
	/// 1-based position in anims: the counter shows it directly, and Play reads anims[now - 1].
	/// </summary>
	int now = 1;
	public void UpdateUI()
	{
		UpdateBackButton ("Home", "MainFromNonTitle");
		UpdateCount ();
		UpdateButtons ();
	}

	public void UpdateCount()
	{
		TopAnchor.FindChild("ButtonCenter/Label").GetComponent<UILabel>().text = now + "/" + maxCount;
	}

	public void UpdateButtons()
	{
		GameView.UpdateButtonAction (TopAnchor.FindChild ("ButtonRight"), ActionNext);
		GameView.UpdateButtonAction (TopAnchor.FindChild ("ButtonLeft"), ActionPrev);
		GameView.UpdateButtonAction (TopAnchor.FindChild ("ButtonPlay"), ActionPlay);
		GameView.UpdateButtonAction (TopAnchor.FindChild ("Input1/Button"), ActionSearchForId);
		GameView.UpdateButtonAction (TopAnchor.FindChild ("Input2/Button"), ActionSearchForSkillId);
		GameView.UpdateButtonAction (TopAnchor.FindChild ("ButtonLoad"), ActionLoad);
	}

	public void ActionSearchForId()
	{
		var id = TopAnchor.FindChild ("Input1").GetComponent<UIInput> ().value;
		// Matches the typed text exactly against the id's decimal text, so input with spaces or
		// leading zeros finds nothing. A hit at index 3 sets now to 4.
		var index = anims.FindIndex (x => x.id.ToString () == id);
		if (index >= 0) {
			now = index + 1;
			UpdateUI ();
		}
	}

	public void ActionSearchForSkillId()
	{
		var skillId = TopAnchor.FindChild ("Input2").GetComponent<UIInput> ().value;
		var skill = MasterSkillModel.Find (x => x.id.ToString () == skillId);
		// Only battle skills are looked up; their battleEffect.animationId is searched in the
		// list. A miss, or a skill that is not a battle skill, leaves the selection unchanged.
		if (skill != null && skill.isBattle) {
			var index = anims.FindIndex (x => x.id == skill.battleEffect.animationId);
			if (index >= 0) {
				now = index + 1;
				UpdateUI ();
			}
		}
	}

	public void ActionPlay()
	{
		// Input stays disabled until the last step of the Play coroutine turns it back on.
		GameCore.instance.ActiveClick (false);
		StartCoroutine (Play ());
	}

	private IEnumerator Play()
	{
		var effect = EffectAction.Create (anims [now - 1].id);
		var ea = effect.GetComponent<EffectAction> ();
		
		// A slot gets a BattleUnitAction only if it has none, so playing again reuses the existing
		// component. The unit is bound to that component and registered with the effect before the
		// effect runs.
		var enemy1 = new GameBattle.Unit(MasterEnemyModel.Find(x => x.id == 3), 1, 1, false);
		if (MainPanel.FindChild ("Enemy1").GetComponent<BattleUnitAction> () == null) {
			MainPanel.FindChild ("Enemy1").AddComponent<BattleUnitAction> ();
		}
		enemy1.reference = MainPanel.FindChild ("Enemy1").GetComponent<BattleUnitAction> ();
		enemy1.reference.SettingUnit (enemy1);
		ea.AddUnit (enemy1);
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().atlas = enemy1.uiAtlasFull;
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().spriteName = "full_"+enemy1.unitImageId;
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UIButton> ().normalSprite = "full_"+enemy1.unitImageId;
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		// The sprite is first set to its native size, then each side is scaled and floored: a
		// 301-pixel width at a scale of 0.5 becomes 150.
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(MainPanel.FindChild ("Enemy1/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);

		var enemy2 = new GameBattle.Unit(MasterEnemyModel.Find(x => x.id == 2), 2, 1, false);
		if (MainPanel.FindChild ("Enemy2").GetComponent<BattleUnitAction> () == null) {
			MainPanel.FindChild ("Enemy2").AddComponent<BattleUnitAction> ();
		}
		enemy2.reference = MainPanel.FindChild ("Enemy2").GetComponent<BattleUnitAction> ();
		enemy2.reference.SettingUnit (enemy2);
		ea.AddUnit (enemy2);
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().atlas = enemy2.uiAtlasFull;
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().spriteName = "full_"+enemy2.unitImageId;
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UIButton> ().normalSprite = "full_"+enemy2.unitImageId;
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(MainPanel.FindChild ("Enemy2/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);

		var enemy3 = new GameBattle.Unit(MasterEnemyModel.Find(x => x.id == 4), 3, 1, false);
		if (MainPanel.FindChild ("Enemy3").GetComponent<BattleUnitAction> () == null) {
			MainPanel.FindChild ("Enemy3").AddComponent<BattleUnitAction> ();
		}
		enemy3.reference = MainPanel.FindChild ("Enemy3").GetComponent<BattleUnitAction> ();
		enemy3.reference.SettingUnit (enemy3);
		ea.AddUnit (enemy3);
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().atlas = enemy3.uiAtlasFull;
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().spriteName = "full_"+enemy3.unitImageId;
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UIButton> ().normalSprite = "full_"+enemy3.unitImageId;
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt(MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt(MainPanel.FindChild ("Enemy3/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);


		// Waits one frame, then runs the effect coroutine to completion before any damage is
		// shown.
		yield return null;
		yield return StartCoroutine(ea.Execute ());
		yield return null;
		// Each slot gets its own damage display with the same fixed settings, started in turn for
		// all three enemies.
		var da = DamageAction.Create(MainPanel.FindChild ("Enemy1"));
		da.Setting (999, false, false, false, false);
		da.SettingElement (1);
		da.Play ();
		da = DamageAction.Create(MainPanel.FindChild ("Enemy2"));
		da.Setting (999, false, false, false, false);
		da.SettingElement (1);
		da.Play ();
		da = DamageAction.Create(MainPanel.FindChild ("Enemy3"));
		da.Setting (999, false, false, false, false);
		da.SettingElement (1);
		da.Play ();
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Steps back with wrap-around: with ten records, moving back from 1 lands on 10.
	/// </summary>
	public void ActionPrev()
	{
		now--;
		if (now < 1) {
			now = maxCount;
		}
		UpdateUI ();
	}

	/// <summary>
	/// Steps forward with wrap-around: moving past maxCount returns to 1.
	/// </summary>
	public void ActionNext()
	{
		now++;
		if (now > maxCount) {
			now = 1;
		}
		UpdateUI ();
	}

	/// <summary>
	/// The load coroutine runs on GameCore, so it keeps running even if this panel's object is
	/// destroyed.
	/// </summary>
	public void ActionLoad()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DebugController>().LoadMasterAnimation ());
		UpdateUI ();
	}
}
