/*
 * Drives the post-battle result panel as a sequence of pages. A factory builds the panel, stores
 * the battle response and the reward strings, registers an ordered list of page callbacks, and
 * calls ActionOK once to show the first page. Each later ActionOK, wired to the confirm button,
 * runs the next callback; after the last one it opens a hint window and closes the panel. The
 * plain variant pages through level changes, stat changes, then obtained units and items. The
 * Type1 variant animates unit and then job experience frame by frame on coroutines, each followed
 * by an end page that stops the animation and shows final values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ========================================
// 説明：
// バトル結果 のファイルです。
// ========================================

public class BattleResultAction : CommonWindowAction
{
	/// <summary>
	/// Pages in display order. ActionOK runs the entry at index page and then advances page, so the
	/// order of Add calls in the factories is the order the player sees.
	/// </summary>
	public List<GameCore.Callback> callbacks = new List<GameCore.Callback>();
	/// <summary>
	/// Index of the next callback for ActionOK to run; it starts at 0 and only grows.
	/// </summary>
	private int page;
	/// <summary>
	/// Obtained item ids separated by '_' or ','; parsed in UpdateGetInfoUI.
	/// </summary>
	private string items = string.Empty;
	/// <summary>
	/// Obtained unit ids in the same '_' or ',' separated form as items.
	/// </summary>
	private string units = string.Empty;
	/// <summary>
	/// Battle result data, read by key for add_user_exp, add_unit_exp, add_job_exp and add_money.
	/// </summary>
	private JsonObject jsonObject;
	private int mission_1;
	private int mission_2;
	private int mission_3;
	/// <summary>
	/// Set by UpdateUnitsForType1End; the unit animation checks it before advancing on its own, so
	/// a page the player has already reached is not advanced a second time.
	/// </summary>
	private bool loadUpdateUnitsForType1End;
	/// <summary>
	/// Job counterpart of the flag above, set by UpdateUnitsForType1EndJob and checked at the end
	/// of the job animation.
	/// </summary>
	private bool loadUpdateUnitsForType1EndJob;
	/// <summary>
	/// Set by the unit experience animation whenever any unit gains a level.
	/// </summary>
	private bool checkUnitLevelUp;

	public BattleResultAction()
	{
	}

	/// <summary>
	/// Builds the plain result panel. Setting must come before UpdateUI, which reads jsonObject.
	/// The three pages are level changes, stat changes, then obtained units and items; the closing
	/// ActionOK shows the first of them at once and leaves page at 1.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, JsonObject jsonObject, string units, string items, int mission_1, int mission_2, int mission_3)
	{
		GameObject gameObject = GameView.CreatePanel("Battle/Result", parent, depth);
		gameObject.AddComponent<BattleResultAction>();
		gameObject.GetComponent<BattleResultAction>().Setting(jsonObject, units, items, mission_1, mission_2, mission_3);
		gameObject.GetComponent<BattleResultAction>().SettingDepth();
		gameObject.GetComponent<BattleResultAction>().UpdateUI();

		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().UpdateUnitInfo1UI));
		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().UpdateUnitInfo2UI));
		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().UpdateGetInfoUI));
		gameObject.GetComponent<BattleResultAction>().ActionOK();
		return gameObject;
	}

	/// <summary>
	/// Builds the animated variant. The panel first shows pre-battle levels, then pages alternate
	/// between an animation and its final state, first for unit experience and then for job
	/// experience. The closing ActionOK starts the unit animation at once. An animation that
	/// finishes on its own calls ActionOK to reach its end page, while a confirm press during it
	/// jumps to that page directly.
	/// </summary>
	public static GameObject CreateType1(GameObject parent, int depth, JsonObject jsonObject, string units, string items, int mission_1, int mission_2, int mission_3)
	{
		GameObject gameObject = GameView.CreatePanel("Battle/ResultType1", parent, depth);
		gameObject.AddComponent<BattleResultAction>();
		gameObject.GetComponent<BattleResultAction>().Setting(jsonObject, units, items, mission_1, mission_2, mission_3);
		gameObject.GetComponent<BattleResultAction>().SettingDepth();
		gameObject.GetComponent<BattleResultAction>().UpdateType1UI();
		gameObject.GetComponent<BattleResultAction>().UpdateUnitsForType1();

		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().PlayType1ForUnit));
		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().UpdateUnitsForType1End));
		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().PlayType1ForJob));
		gameObject.GetComponent<BattleResultAction>().callbacks.Add(new GameCore.Callback(gameObject.GetComponent<BattleResultAction>().UpdateUnitsForType1EndJob));

		gameObject.GetComponent<BattleResultAction>().ActionOK();
		return gameObject;
	}

	public void Setting(JsonObject jsonObject, string units, string items, int mission_1, int mission_2, int mission_3)
	{
		this.jsonObject = jsonObject;
		this.items = items;
		this.units = units;
		this.mission_1 = mission_1;
		this.mission_2 = mission_2;
		this.mission_3 = mission_3;
	}

	/// <summary>
	/// Points the confirm button at ActionOK and writes the full unit and job experience gains,
	/// which the animations later count down.
	/// </summary>
	public void UpdateType1UI()
	{
		callbackOK = new GameCore.Callback(ActionOK);
		UpdateConfirmButton();
		CustomGameObject.FindChild(Window, "Result1/Gets/UnitExp/Value").GetComponent<UILabel>().text = "[b]" + jsonObject.GetString("add_unit_exp") + "[/b]";
		CustomGameObject.FindChild(Window, "Result1/Gets/JobExp/Value").GetComponent<UILabel>().text = "[b]" + jsonObject.GetString("add_job_exp") + "[/b]";
	}

	/// <summary>
	/// Shows each slot's pre-battle level and experience bar. Slot i shows units[i], and slots past
	/// the unit count are hidden. The bar is the fraction of the next level's needExp, looked up by
	/// level+1 and the unit's rarity; for example, 30 of 120 gives 0.25. With no next-level row or
	/// with zero experience, the bar is made invisible.
	/// </summary>
	private void UpdateUnitsForType1()
	{
		CustomGameObject.FindChild(Window, "Result1/TextField").GetComponent<UILabel>().text = string.Empty;
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				Info.SetActive(false);
			}
			else
			{
				Info.SetActive(true);
				GameBattle.Unit unit = units[i];
				UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
				MasterLevelUnitModel masterLevel = MasterLevelUnitModel.Find((x) => x.level == unit.unitBeforeLv + 1 && x.rare == userUnit.rare);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
				CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "Lv." + unit.unitBeforeLv;
				CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
				if (masterLevel != null)
					CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().value = (float)unit.unitBeforeExp / (float)masterLevel.needExp;

				CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().alpha = (masterLevel == null || unit.unitBeforeExp == 0) ? 0f : 1f;
			}
		}
	}

	/// <summary>
	/// Ends the unit animation and shows final stored values. StopAllCoroutines must run before the
	/// labels are written, or a running animation step would overwrite them on its next frame. The
	/// gains label is zeroed to match a finished count-down.
	/// </summary>
	private void UpdateUnitsForType1End()
	{
		CustomGameObject.FindChild(Window, "Result1/TextField").GetComponent<UILabel>().text = string.Empty;
		loadUpdateUnitsForType1End = true;
		StopAllCoroutines();
		CustomGameObject.FindChild(Window, "Result1/Gets/UnitExp/Value").GetComponent<UILabel>().text = "[b]0[/b]";
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				Info.SetActive(false);
			}
			else
			{
				Info.SetActive(true);
				GameBattle.Unit unit = units[i];
				UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
				MasterLevelUnitModel masterLevel = MasterLevelUnitModel.Find((x) => x.level == userUnit.lv + 1 && x.rare == userUnit.rare);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
				// The level is shown in bold only when it rose above the pre-battle level.
				CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "Lv." + ((userUnit.lv > unit.unitBeforeLv) ? "[b]" + userUnit.lv + "[/b]" : string.Empty + userUnit.lv + string.Empty);
				CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
				if (masterLevel != null)
					CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().value = (float)userUnit.exp / (float)masterLevel.needExp;

				CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().alpha = (masterLevel == null || userUnit.exp == 0) ? 0f : 1f;
				CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
				CustomGameObject.FindChild(Info, "Exp").SetActive(true);
				if (userUnit.lv > unit.unitBeforeLv)
				{
					// Scale 1 shows the level up badge at full size without playing its tween.
					CustomGameObject.SetScale(CustomGameObject.FindChild(Info, "LevelUp"), 1f);
				}
			}
		}
	}

	/// <summary>
	/// Writes each unit's stored stats over the level labels, in yellow where the stored value
	/// exceeds the unit's in-battle value and in white otherwise; for example, fixedAtk 52 against
	/// atk 48 gives [FFFF00]52[-]. Slots past the unit count are left as they are rather than
	/// hidden. It also hides the level up badge and the experience bar.
	/// </summary>
	public void UpdateUnitsForType1ForParams()
	{
		CustomGameObject.FindChild(Window, "Result1/TextField").GetComponent<UILabel>().text = string.Empty;
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				continue;
			}
			GameBattle.Unit unit = units[i];
			UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
			string strUnitLv = string.Empty;
			strUnitLv += "HP:" + ((userUnit.fixedHp > unit.hp) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedHp + "[-]";
			strUnitLv += " MP:" + ((userUnit.fixedMp > unit.mp) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMp + "[-]";
			strUnitLv += " 攻撃:" + ((userUnit.fixedAtk > unit.atk) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedAtk + "[-]";
			strUnitLv += " 防御:" + ((userUnit.fixedDef > unit.def) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedDef + "[-]";
			CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = strUnitLv;

			string strJobLv = string.Empty;
			strJobLv += "魔攻:" + ((userUnit.fixedMat > unit.mat) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMat + "[-]";
			strJobLv += " 魔防:" + ((userUnit.fixedMdf > unit.mdf) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMdf + "[-]";
			strJobLv += " 素早さ:" + ((userUnit.fixedSpd > unit.spd) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedSpd + "[-]";
			CustomGameObject.FindChild(Info, "JobLv").GetComponent<UILabel>().text = strJobLv;
			CustomGameObject.FindChild(Info, "JobLv").SetActive(true);
			CustomGameObject.FindChild(Info, "LevelUp").SetActive(false);
			CustomGameObject.FindChild(Info, "Exp").SetActive(false);
		}
	}

	/// <summary>
	/// Job version of the unit end page. Level and experience come from nowUserJob, the next-level
	/// row is matched by the main job's rarity, the label shows the job level in bold when it rose,
	/// and the job gain label is zeroed.
	/// </summary>
	private void UpdateUnitsForType1EndJob()
	{
		CustomGameObject.FindChild(Window, "Result1/TextField").GetComponent<UILabel>().text = string.Empty;
		loadUpdateUnitsForType1EndJob = true;
		StopAllCoroutines();
		CustomGameObject.FindChild(Window, "Result1/Gets/JobExp/Value").GetComponent<UILabel>().text = "[b]0[/b]";
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				Info.SetActive(false);
			}
			else
			{
				Info.SetActive(true);
				GameBattle.Unit unit = units[i];
				UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
				MasterLevelJobModel masterLevel = MasterLevelJobModel.Find((x) => x.level == userUnit.nowUserJob.level + 1 && x.rare == userUnit.mainJob.rare);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
				CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "熟練度." + ((userUnit.nowUserJob.level > unit.jobBeforeLv) ? "[b]" + userUnit.nowUserJob.level + "[/b]" : string.Empty + userUnit.nowUserJob.level + string.Empty);
				CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
				if (masterLevel != null)
					CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().value = (float)userUnit.nowUserJob.exp / (float)masterLevel.needExp;

				CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().alpha = (masterLevel == null || userUnit.nowUserJob.exp == 0) ? 0f : 1f;
				CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
				CustomGameObject.FindChild(Info, "Exp").SetActive(true);
				if (userUnit.nowUserJob.level > unit.jobBeforeLv)
				{
					CustomGameObject.SetScale(CustomGameObject.FindChild(Info, "LevelUp"), 1f);
				}
			}
		}
	}

	/// <summary>
	/// Started by name; the end page halts it through StopAllCoroutines.
	/// </summary>
	private void PlayType1ForUnit()
	{
		StartCoroutine("PlayEffectForType1ForUnit");
	}

	/// <summary>
	/// Counts unit experience into each slot in steps of distance per frame, after a one second
	/// pause. For example, with add_unit_exp 100 the steps add 33, 33, 33 and 1, and the gains
	/// label shows 67, 34, 1 and then 0, since the display is recomputed from the step count and
	/// clamped at zero. unitPlayLv and unitPlayExp on each battle unit carry the running state
	/// between steps.
	/// </summary>
	private IEnumerator PlayEffectForType1ForUnit()
	{
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		int count = 0;
		int distance = 33;
		yield return new WaitForSeconds(1f);
		int exp = jsonObject.GetInt("add_unit_exp");
		while (exp > 0)
		{
			int addExp = (exp > distance) ? distance : exp;
			int displayExp = jsonObject.GetInt("add_unit_exp") - (count + 1) * distance;
			if (displayExp < 0)
			{
				displayExp = 0;
			}
			CustomGameObject.FindChild(Window, "Result1/Gets/UnitExp/Value").GetComponent<UILabel>().text = "[b]" + displayExp + "[/b]";
			for (int i = 0; i < 4; i++)
			{
				GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
				if (units.Count <= i)
				{
					Info.SetActive(false);
				}
				else
				{
					Info.SetActive(true);
					GameBattle.Unit unit = units[i];
					UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
					MasterLevelUnitModel masterLevel = MasterLevelUnitModel.Find((x) => x.level == (unit.unitPlayLv + 1) && x.rare == userUnit.rare);
					// Experience is added only while a next-level row exists and the unit is below
					// its maxLv.
					if (masterLevel != null && userUnit.maxLv > unit.unitPlayLv)
					{
						unit.unitPlayExp = addExp + unit.unitPlayExp;
					}
					// At most one level is gained per step; leftover experience carries over and
					// is checked against the next row on the following step. For example, with
					// need 100 and exp 90, adding 33 gives 123, so the level rises and 23 remains.
					if (masterLevel != null && unit.unitPlayExp >= masterLevel.needExp)
					{
						unit.unitPlayLv = unit.unitPlayLv + 1;
						unit.unitPlayExp = unit.unitPlayExp - masterLevel.needExp;
						StartCoroutine("PlayEffectLevelUp", CustomGameObject.FindChild(Info, "LevelUp").GetComponent<TweenScale>());
						// Fetched again so that the bar below is measured against the new next
						// level.
						masterLevel = MasterLevelUnitModel.Find((x) => x.level == (unit.unitPlayLv + 1) && x.rare == userUnit.rare);
						checkUnitLevelUp = true;
					}
					CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
					CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
					CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "Lv." + ((unit.unitPlayLv > unit.unitBeforeLv) ? "[b]" + unit.unitPlayLv + "[/b]" : string.Empty + unit.unitPlayLv + string.Empty);
					CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
					CustomGameObject.FindChild(Info, "Exp").SetActive(true);
					if (masterLevel != null)
						CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().value = (float)unit.unitPlayExp / (float)masterLevel.needExp;

					CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().alpha = (masterLevel == null || unit.unitPlayExp == 0) ? 0f : 1f;
				}
			}
			count++;
			// One step per frame; the loop ends once exp has dropped to zero or below.
			yield return null;
			exp -= distance;
		}
		yield return null;

		// Advances to the end page only if the player has not already reached it.
		if (!loadUpdateUnitsForType1End)
			ActionOK();
	}

	/// <summary>
	/// Resets the level up badge tween and waits one frame before playing it with a sound effect,
	/// so level ups in consecutive steps restart it from the beginning.
	/// </summary>
	private IEnumerator PlayEffectLevelUp(TweenScale scale)
	{
		scale.StopAllCoroutines();
		scale.ResetToBeginning();
		yield return null;
		scale.Play();
		GameCore.instance.PlaySE(6);
	}

	private void PlayType1ForJob()
	{
		StartCoroutine("PlayEffectForType1ForJob");
	}

	/// <summary>
	/// Job counterpart of the unit animation. It has no initial pause, adds two points per frame,
	/// matches levels by the main job's rarity and caps them by the current job's maxLv. For
	/// example, with add_job_exp 5 the steps add 2, 2 and 1, and the label shows 3, 1 and then 0.
	/// Unlike the unit version, it activates the level up badge on every step.
	/// </summary>
	private IEnumerator PlayEffectForType1ForJob()
	{
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		int count = 0;
		int distance = 2;
		int exp = jsonObject.GetInt("add_job_exp");
		while (exp > 0)
		{
			int addExp = (exp > distance) ? distance : exp;
			int displayExp = jsonObject.GetInt("add_job_exp") - (count + 1) * distance;
			if (displayExp < 0)
			{
				displayExp = 0;
			}
			CustomGameObject.FindChild(Window, "Result1/Gets/JobExp/Value").GetComponent<UILabel>().text = "[b]" + displayExp + "[/b]";
			for (int i = 0; i < 4; i++)
			{
				GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
				if (units.Count <= i)
				{
					Info.SetActive(false);
				}
				else
				{
					Info.SetActive(true);
					GameBattle.Unit unit = units[i];
					UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
					MasterLevelJobModel masterLevel = MasterLevelJobModel.Find((x) => x.level == (unit.jobPlayLv + 1) && x.rare == userUnit.mainJob.rare);
					if (masterLevel != null && userUnit.nowUserJob.maxLv > unit.jobPlayLv)
					{
						unit.jobPlayExp = addExp + unit.jobPlayExp;
					}
					if (masterLevel != null && unit.jobPlayExp >= masterLevel.needExp)
					{
						unit.jobPlayLv = unit.jobPlayLv + 1;
						unit.jobPlayExp = unit.jobPlayExp - masterLevel.needExp;
						StartCoroutine("PlayEffectLevelUp", CustomGameObject.FindChild(Info, "LevelUp").GetComponent<TweenScale>());
						masterLevel = MasterLevelJobModel.Find((x) => x.level == (unit.jobPlayLv + 1) && x.rare == userUnit.mainJob.rare);
					}
					CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
					CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
					CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "熟練度." + ((unit.jobPlayLv > unit.jobBeforeLv) ? "[b]" + unit.jobPlayLv + "[/b]" : string.Empty + unit.jobPlayLv + string.Empty);
					CustomGameObject.FindChild(Info, "JobLv").SetActive(false);
					CustomGameObject.FindChild(Info, "LevelUp").SetActive(true);
					CustomGameObject.FindChild(Info, "Exp").SetActive(true);
					if (masterLevel != null)
						CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().value = (float)unit.jobPlayExp / (float)masterLevel.needExp;

					CustomGameObject.FindChild(Info, "Exp").GetComponent<UISlider>().alpha = (masterLevel == null || unit.jobPlayExp == 0) ? 0f : 1f;
				}
			}
			count++;
			yield return null;
			exp -= distance;
		}
		// When add_job_exp is zero or less, the loop never runs and this yield comes first, so
		// ActionOK is not reached until after page has been advanced.
		yield return null;

		if (!loadUpdateUnitsForType1EndJob)
			ActionOK();
	}

	/// <summary>
	/// Points the confirm button at ActionOK and fills the gains labels.
	/// </summary>
	public void UpdateUI()
	{
		callbackOK = new GameCore.Callback(ActionOK);
		UpdateConfirmButton();
		UpdateGetsUI();
	}

	/// <summary>
	/// Each gain is the raw string from the result data, shown in yellow with a leading plus.
	/// </summary>
	public void UpdateGetsUI()
	{
		CustomGameObject.FindChild(Window, "Result1/Gets/PlayerExp/Value").GetComponent<UILabel>().text = "[FFFF00]+" + jsonObject.GetString("add_user_exp") + "[-]";
		CustomGameObject.FindChild(Window, "Result1/Gets/UnitExp/Value").GetComponent<UILabel>().text = "[FFFF00]+" + jsonObject.GetString("add_unit_exp") + "[-]";
		CustomGameObject.FindChild(Window, "Result1/Gets/JobExp/Value").GetComponent<UILabel>().text = "[FFFF00]+" + jsonObject.GetString("add_job_exp") + "[-]";
		CustomGameObject.FindChild(Window, "Result2/Gets/Gold/Value").GetComponent<UILabel>().text = "[FFFF00]+" + jsonObject.GetString("add_money") + "[-]";
	}

	/// <summary>
	/// Level change page. Slots past the unit count get an empty frame and blank labels. A unit or
	/// job level that differs from its pre-battle value is shown as the old value, an arrow, and
	/// the new value in bold yellow, for example Lv.5 → 6; otherwise only the stored level is
	/// shown.
	/// </summary>
	public void UpdateUnitInfo1UI()
	{
		CustomGameObject.FindChild(Window, "Result1").SetActive(true);
		CustomGameObject.FindChild(Window, "Result2").SetActive(false);
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForEmpty();
				CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(Info, "JobLv").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				GameBattle.Unit unit = units[i];
				int partyMember = unit.partyMember;
				int unitLv = unit.unitLv;
				int jobNowLv = unit.jobNowLv;
				UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingId(unit.masterId);
				CustomGameObject.FindChild(Info, "Frame").GetComponent<UnitFrameAction>().SettingForUser();
				if (userUnit.lv == unitLv)
				{
					CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "Lv." + userUnit.lv;

				}
				else
				{
					CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = "Lv." + unitLv + " → [FFFF00][b]" + userUnit.lv + "[/b][-]";
				}

				if (userUnit.mainJobLv == jobNowLv)
				{
					CustomGameObject.FindChild(Info, "JobLv").GetComponent<UILabel>().text = "職業熟練度 " + userUnit.mainJobLv;
				}
				else
				{
					CustomGameObject.FindChild(Info, "JobLv").GetComponent<UILabel>().text = "職業熟練度 " + jobNowLv + " → [FFFF00][b]" + userUnit.mainJobLv + "[/b][-]";
				}
			}
		}
	}

	/// <summary>
	/// Stat comparison page, colored as in UpdateUnitsForType1ForParams; slots past the unit count
	/// keep what the previous page set.
	/// </summary>
	public void UpdateUnitInfo2UI()
	{
		CustomGameObject.FindChild(Window, "Result1").SetActive(true);
		CustomGameObject.FindChild(Window, "Result2").SetActive(false);
		List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();
		for (int i = 0; i < 4; i++)
		{
			GameObject Info = CustomGameObject.FindChild(Window, "Result1/Units/Info" + (i + 1));
			if (units.Count <= i)
			{
				continue;
			}
			GameBattle.Unit unit = units[i];
			UserUnitModel userUnit = UserUnitModel.Find((x) => x.id == unit.masterId);
			string strUnitLv = string.Empty;
			strUnitLv += "HP:" + ((userUnit.fixedHp > unit.hp) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedHp + "[-]";
			strUnitLv += " MP:" + ((userUnit.fixedMp > unit.mp) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMp + "[-]";
			strUnitLv += " 攻撃:" + ((userUnit.fixedAtk > unit.atk) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedAtk + "[-]";
			strUnitLv += " 防御:" + ((userUnit.fixedDef > unit.def) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedDef + "[-]";
			CustomGameObject.FindChild(Info, "UnitLv").GetComponent<UILabel>().text = strUnitLv;

			string strJobLv = string.Empty;
			strJobLv += "魔攻:" + ((userUnit.fixedMat > unit.mat) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMat + "[-]";
			strJobLv += " 魔防:" + ((userUnit.fixedMdf > unit.mdf) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedMdf + "[-]";
			strJobLv += " 素早さ:" + ((userUnit.fixedSpd > unit.spd) ? "[FFFF00]" : "[FFFFFF]") + userUnit.fixedSpd + "[-]";
			CustomGameObject.FindChild(Info, "JobLv").GetComponent<UILabel>().text = strJobLv;
		}
	}

	/// <summary>
	/// Reward page. Both id strings are split on '_' and ',', and entries that are "0" or empty are
	/// dropped, so "12_0,15" yields 12 and 15. Up to ten unit frames and twelve item labels are
	/// filled in order, and the remaining slots are hidden or blanked.
	/// </summary>
	public void UpdateGetInfoUI()
	{
		CustomGameObject.FindChild(Window, "Result1").SetActive(false);
		CustomGameObject.FindChild(Window, "Result2").SetActive(true);
		var unitsStrs = new List<string>(units.Split('_', ','));
		unitsStrs.RemoveAll(x => x == "0" || x == string.Empty);
		for (int i = 0; i < 10; i++)
		{
			GameObject Unit = CustomGameObject.FindChild(Window, "Result2/Units/" + (i + 1));
			if (unitsStrs.Count > i && unitsStrs[i] != "0" && unitsStrs[i] != string.Empty)
			{
				Unit.SetActive(true);
				// Each remaining entry must be an integer string, because int.Parse throws on
				// anything else.
				Unit.GetComponent<UnitFrameAction>().SettingId(int.Parse(unitsStrs[i]));
				Unit.GetComponent<UnitFrameAction>().SettingForMaster();
			}
			else
			{
				Unit.SetActive(false);
			}
		}
		var itemsStrs = new List<string>(items.Split('_', ','));
		itemsStrs.RemoveAll(x => x == "0" || x == string.Empty);
		for (int i = 0; i < 12; i++)
		{
			GameObject Item = CustomGameObject.FindChild(Window, "Result2/Items/" + (i + 1));
			if (itemsStrs.Count > i && itemsStrs[i] != "0")
			{
				// Item ids are compared as strings, so a value with leading zeros or spaces finds
				// no item and leaves the label blank.
				MasterItemModel itemModel = MasterItemModel.Find((x) => x.id.ToString() == itemsStrs[i]);
				Item.GetComponent<UILabel>().text = itemModel != null ? itemModel.name : string.Empty;
			}
			else
			{
				Item.GetComponent<UILabel>().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Runs the current page and then advances. page is incremented only after the callback
	/// returns, so a callback that called ActionOK synchronously would run itself again; the
	/// animation coroutines always yield before calling it. Past the last page, it opens a hint
	/// window at depth 500 on the main object and closes this panel.
	/// </summary>
	public void ActionOK()
	{
		if (callbacks.Count > page)
		{
			callbacks[page]();
			page++;
		}
		else
		{
			BattleHintAction.Create(GameCore.instance.Main, 500, "属性", "ユニットには火・水・木・光・闇の5属性があるぞ！");
			ActionClose();
		}
	}
}
