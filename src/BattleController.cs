/*
 * Drives a battle as a chain of coroutines run on GameCore.instance. Execute asks the server to
 * start the quest, BattleStart builds the battle scene, and StandbyPhase then routes each round to
 * StartPhase, CommandPhase or Result. BattlePhase replays the GameBattle.battleEvents list
 * produced by GameBattle.ExecuteBattleAction and returns to StandbyPhase, so the loop repeats
 * until a clear or a wipe-out. Revival goes through ReserveRevive or Revive, each ending back in
 * StandbyPhase. Server calls share one pattern: wait on GameApi.isDone, then check status and
 * maintenance before applying user data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleController : CommonController
{
	/// <summary>
	/// Requests battle/execute for the chosen quest and party. It starts a fresh BattleStart
	/// coroutine on GameCore only when the reply has status true and no maintenance flag.
	/// </summary>
	public IEnumerator Execute(MasterQuestModel masterQuest)
	{
		GameCore.instance.ActiveClick(false);

		var api = new GameApi();
		api.AddParam("scene", "battle/execute");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("master_quest_id", masterQuest.id);
		api.AddParam("select_number", GameValue.selectParty);

		// The request runs as its own coroutine, and this one polls isDone each frame, so the
		// loading overlay stays up exactly as long as the request.
		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		// Stored before the status check, so it is already set when a failure calls RertyError
		// with RetryStatus.BattleExecute.
		GameRetry.masterQuest = (MasterQuestModel)masterQuest;

		// A transport error yields an empty JsonObject instead of parsing api.result, and the
		// status check below then decides the branch.
		JsonObject result = !api.isError ? new JsonObject(api.result) : new JsonObject();
		if (!result.GetBool("status"))
		{
			RertyError (GameRetry.RetryStatus.BattleExecute);
			yield break;
		}
		if (result.GetBool("maintenance"))
		{
			MaintenaceError ();
			yield break;
		}
		yield return null;

		GameValue.SetDataForUser(result);

		// BattleStart runs on the controller returned by LoadC, started through GameCore rather
		// than this component.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
	}

	/// <summary>
	/// Fades out, rebuilds the screen around a new BattleAction, and lays out the background, the
	/// enemies, the five unit slots and the UI. It then fades back in and either revives fallen
	/// players or enters StandbyPhase.
	/// </summary>
	public IEnumerator BattleStart()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		// Refresh is called only after the fade-out coroutine has finished.
		GameCore.instance.Refresh();
		yield return null;

		GameObject battleActionObject = BattleAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.StopBGM();

		// GameBattle is initialised before any of the BattleAction setup calls below run.
		GameBattle.InitDungeonNormal();

		battleActionObject.GetComponent<BattleAction>().SettingDepth();
		battleActionObject.GetComponent<BattleAction>().UpdateBg();
		battleActionObject.GetComponent<BattleAction>().GenerateUnitsForEnemies();
		// Slots 1 through 5 are refreshed one by one; the same five calls recur in StandbyPhase
		// and PlayerCommandPhase.
		battleActionObject.GetComponent<BattleAction>().UpdateUnit(1);
		battleActionObject.GetComponent<BattleAction>().UpdateUnit(2);
		battleActionObject.GetComponent<BattleAction>().UpdateUnit(3);
		battleActionObject.GetComponent<BattleAction>().UpdateUnit(4);
		battleActionObject.GetComponent<BattleAction>().UpdateUnit(5);
		battleActionObject.GetComponent<BattleAction>().UpdateGetUI();
		battleActionObject.GetComponent<BattleAction>().UpdateTurnUI();

		BattleAction.Instance.UpdateStartPhaseAge();

		// When enemies are already present, their panel is set to full alpha and battle music
		// starts now. Otherwise StandbyPhase later reaches StartPhase, which spawns a group and
		// fades the panel in itself.
		if (GameBattle.CheckAppearEnemy())
		{
			BattleAction.Instance.UpdateAlphaByEnemyPanel(1);

			GameBattle.PlayBgm();
			yield return null;
			battleActionObject.GetComponent<BattleAction>().UpdateGetUI();
		}
		yield return null;

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// When dungeonReserveContinueStatus is 1, each unit from GetUnitByDeadPlayers gets nowHp
		// and nowMp reset to hp and mp, and the battle is saved before Revive runs. Any other
		// value goes straight to StandbyPhase.
		if (UserModel.myUser.dungeonReserveContinueStatus == 1)
		{
			foreach (GameBattle.Unit unit in GameBattle.GetUnitByDeadPlayers())
			{
				unit.nowHp = unit.hp;
				unit.nowMp = unit.mp;
			}
			GameBattle.Save();

			GameCore.instance.StartCoroutine(Revive());
		}
		else
		{
			GameCore.instance.StartCoroutine(StandbyPhase());
		}
	}

	/// <summary>
	/// Decides what follows each round, in this order: a clear goes to Result(1), no enemies on the
	/// field or CheckPlayerWin starts StartPhase, a player loss goes to Result(3), and otherwise
	/// CommandPhase runs. CheckClear is tested first, so a cleared quest never reaches the win or
	/// lose checks.
	/// </summary>
	public IEnumerator StandbyPhase()
	{
		BattleAction.Instance.UpdateUnit(1);
		BattleAction.Instance.UpdateUnit(2);
		BattleAction.Instance.UpdateUnit(3);
		BattleAction.Instance.UpdateUnit(4);
		BattleAction.Instance.UpdateUnit(5);

		if (GameBattle.CheckClear())
		{
			GameCore.instance.StartCoroutine(Result(1));
		}
		else
		{
			if (!GameBattle.CheckAppearEnemy())
			{
				GameCore.instance.StartCoroutine(StartPhase());
			}
			else
			{
				if (GameBattle.CheckPlayerWin())
				{
					GameCore.instance.StartCoroutine(StartPhase());
				}
				else
				{
					if (GameBattle.CheckPlayerLose())
					{
						GameCore.instance.StartCoroutine(Result(3));
					}
					else
					{
						// Both branches start CommandPhase, so AutoMode does not change the route
						// here.
						if (BattleAction.Instance.AutoMode)
						{
							GameCore.instance.StartCoroutine(CommandPhase());
						}
						else
						{
							GameCore.instance.StartCoroutine(CommandPhase());
						}
					}
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Spawns the next enemy group and plays either a boss warning or a phase banner. It then fades
	/// the enemy panel in, shows any boss message lines one click at a time, and hands off to
	/// CommandPhase.
	/// </summary>
	public IEnumerator StartPhase()
	{
		// Enemy units are generated in GameBattle first, and BattleAction then builds its display
		// of them.
		GameBattle.GenerateNormalEnemyUnits();
		BattleAction.Instance.GetComponent<BattleAction>().GenerateUnitsForEnemies();

		yield return null;
		BattleAction.Instance.UpdateGetUI();

		// The target selection is reset to -1 before the new group is shown.
		BattleAction.Instance.selectTargetEnemy = -1;

		BattleAction.Instance.UpdateAlphaByEnemyPanel(0);

		// Boss phases stop the music and fade a warning panel in over 10 frames, with alpha going
		// 0.1 to 1.0. They play sound 80 three times across 0.5 + 0.5 + 1.0 = 2 seconds, fade the
		// panel out, and only then restart the music.
		if (GameBattle.isBossPhase)
		{
			// warning
			SoundManager.Instance.StopBGM();

			BattleAction.Instance.UpdateAlphaByWarningPanel(0);
			BattleAction.Instance.ActiveWarning(true);
			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByWarningPanel(i / 10.0f);
				yield return null;
			}

			GameCore.instance.PlaySE(80);
			yield return new WaitForSeconds(0.5f);
			GameCore.instance.PlaySE(80);
			yield return new WaitForSeconds(0.5f);
			GameCore.instance.PlaySE(80);
			yield return new WaitForSeconds(1.0f);
			
			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByWarningPanel(1 - i / 10.0f);
				yield return null;
			}
			BattleAction.Instance.ActiveWarning(false);

			GameBattle.PlayBgm();
		}
		else
		{
			// Non-boss phases start music at once and show the phase banner for 10 frames in, 2
			// seconds held and 10 frames out.
			GameBattle.PlayBgm();
			// phase
			BattleAction.Instance.UpdatePhase();
			BattleAction.Instance.UpdateAlphaByPhasePanel(0);
			BattleAction.Instance.ActivePhase(true);
			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByPhasePanel(i / 10.0f);
				yield return null;
			}
			yield return new WaitForSeconds(2.0f);
			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByPhasePanel(1 - i / 10.0f);
				yield return null;
			}
			BattleAction.Instance.ActivePhase(false);
		}

		// fade
		int frameMaxCount = 10;
		// i runs 1 to 10, so the enemy panel alpha steps 0.1, 0.2 up to 1.0. The float casts keep
		// the integer division from truncating to 0.
		for (int i = 1; i <= frameMaxCount; i++)
		{
			BattleAction.Instance.UpdateAlphaByEnemyPanel((float)i / (float)frameMaxCount);
			yield return null;
		}

		yield return null;

		BattleAction.Instance.UpdatePhaseStart();
		yield return null;

		// message
		List<string> texts = GameBattle.bossMessage;

		if (texts.Count > 0)
		{
			BattleAction.Instance.UpdateAlphaByMessagePanel(0);
			BattleAction.Instance.UpdateMessagePanel(string.Empty);
			BattleAction.Instance.ActiveMessage(true);
			BattleAction.Instance.ActiveMessagePointer(false);

			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByMessagePanel(i / 10.0f);
				yield return null;
			}

			// Each line stays up at least 0.5 seconds before the pointer appears. The next line
			// waits until clickManager.isPress is true.
			foreach (string text in texts)
			{
				BattleAction.Instance.UpdateMessagePanel(text);
				yield return new WaitForSeconds(0.5f);
				BattleAction.Instance.ActiveMessagePointer(true);

				while (!GameCore.clickManager.isPress)
				{
					yield return null;
				}
				BattleAction.Instance.ActiveMessagePointer(false);
			}

			for (int i = 1; i <= 10; i++)
			{
				BattleAction.Instance.UpdateAlphaByMessagePanel(1 - i / 10.0f);
				yield return null;
			}
		}
		yield return null;

		if (BattleAction.Instance.AutoMode)
		{
			GameCore.instance.StartCoroutine(CommandPhase());
		}
		else
		{
			GameCore.instance.StartCoroutine(CommandPhase());
		}
	}

	/// <summary>
	/// Opens command selection on BattleAction and restarts battle music; no later phase is started
	/// from here.
	/// </summary>
	public IEnumerator CommandPhase()
	{
		BattleAction.Instance.CommandSelectStart();

		GameBattle.PlayBgm();
		yield return null;
	}

	/// <summary>
	/// Refreshes all five unit slots and the command display, and opens a tutorial guide in either
	/// tutorial battle. Clicks are re-enabled only at the end, after these updates are done.
	/// </summary>
	public IEnumerator PlayerCommandPhase()
	{
		BattleAction.Instance.UpdateUnit(1);
		BattleAction.Instance.UpdateUnit(2);
		BattleAction.Instance.UpdateUnit(3);
		BattleAction.Instance.UpdateUnit(4);
		BattleAction.Instance.UpdateUnit(5);

		BattleAction.Instance.UpdateCommandByUnit();
		yield return null;

		GameBattle.PlayBgm();

		if (GameBattle.isTutorial2)
		{
			TutorialGuideAction.Create(GameCore.instance.Main, 350);
		}
		else if (GameBattle.isTutorial3)
		{
			TutorialGuideAction.Create(GameCore.instance.Main, 350);
		}
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Resolves one round. ExecuteBattleAction fills GameBattle.battleEvents, which are played back
	/// in order under a raised Time.timeScale; drops are then animated and StandbyPhase decides the
	/// next step. unit defaults to null and is passed straight through.
	/// </summary>
	public IEnumerator BattlePhase(GameBattle.Unit unit = null)
	{
		GameCore.instance.ActiveClick(false);
		yield return null;

		BattleAction.Instance.UpdateCommandByBattle();
		yield return null;

		GameBattle.ExecuteBattleAction(unit);
		yield return null;

		// Clicks are enabled before playback so that WaitForClick events below can be answered.
		GameCore.instance.ActiveClick(true);

		// A positive optionSpdOption plays events at 2.5x, otherwise 1.5x. Time.timeScale is
		// global, so every scaled-time animation runs faster until it is reset to 1.0 after the
		// loop.
		if (UserModel.myUser.optionSpdOption > 0)
		{
			Time.timeScale = 2.5f;
		}
		else
		{
			Time.timeScale = 1.5f;
		}
		// Each event's action string picks its handler, and an action not listed in the switch is
		// skipped.
		foreach (GameBattle.BattleEvent be in GameBattle.battleEvents)
		{
			switch (be.action)
			{
				case "DisplayText":
					be.DisplayText();
					break;
				// Playback blocks here until clickManager.isRelease is true, with one frame
				// yielded before and after the wait.
				case "WaitForClick":
					yield return null;
					while (!GameCore.clickManager.isRelease)
					{
						yield return null;
					}
					yield return null;
					break;
				case "WaitSecond":
					yield return be.WaitSecond();
					break;
				case "PlayEffect":
					// Effects play only while optionEffectOff is below 1.
					if (UserModel.myUser.optionEffectOff < 1)
					{
						EffectAction effectAction = be.PlayEffect();
						while (effectAction != null)
						{
							yield return null;   
						}
					}
					break;
				case "UpdateRightNowUnit":
					be.UpdateRightNowUnit();
					break;
				case "PlaySE":
					be.PlaySE();
					break;
				case "UpdateRightNowUnitDead":
					be.UpdateRightNowUnitDead();
					break;
				case "UpdateUnitDamageBlink":
					be.UpdateUnitDamageBlink();
					break;
				case "UpdateUnitDamageShake":
					be.UpdateUnitDamageShake();
					break;
				case "UpdateUnitAttack":
					be.UpdateUnitAttack();
					break;
				case "PlayDamageEffect":
					be.PlayDamageEffect();
					break;
				case "PlayStEffect":
					be.PlayStEffect();
					break;
				case "ResetDamageEffect":
					// ResetDamageEffect has no per-event method; it resets the shared static
					// DamageAction.depthPri to 0.
					DamageAction.depthPri = 0;
					break;
				case "UpdateAsyncMp":
					be.UpdateAsyncMp();
					break;
			}
		}

		yield return null;
		Time.timeScale = 1.0f;
		yield return null;

		// When drops exist, each child of DropPanel plays its late animation. After 0.7 seconds
		// the get UI is updated, then another 0.2 seconds pass, all at the restored time scale.
		if (BattleAction.Instance.DropPanel.transform.childCount > 0)
		{
			for (int i = 0; i < BattleAction.Instance.DropPanel.transform.childCount; i++)
			{
				BattleAction.Instance.DropPanel.transform.GetChild(i).GetComponent<BattleDropAction>().PlayLate();
			}
			yield return new WaitForSeconds(0.7f);
			BattleAction.Instance.UpdateGetUI();
			yield return new WaitForSeconds(0.2f);
		}
		yield return null;
		yield return null;
		yield return null;
		// Clicks go off again before StandbyPhase runs the next round.
		GameCore.instance.ActiveClick(false);

		GameCore.instance.StartCoroutine(StandbyPhase());
	}

    /// <summary>
    /// Creates a ReviveCheckConfirmAction with argument 250 and re-enables clicks a frame later;
    /// this coroutine starts no further phase.
    /// </summary>
    public IEnumerator ConfirmRevive()
    {
		GameCore.instance.ActiveClick(false);

		ReviveCheckConfirmAction.Create(250);
		yield return null;

		GameCore.instance.ActiveClick(true);
		yield return null;
    }

	/// <summary>
	/// Same pattern as ConfirmRevive, using a ReviveConfirmAction created with 350.
	/// </summary>
	public IEnumerator ConfirmReserveRevive()
	{
		GameCore.instance.ActiveClick(false);

		ReviveConfirmAction.Create(350);
		yield return null;

		GameCore.instance.ActiveClick(true);
		yield return null;
	}

	/// <summary>
	/// Sends battle/reserve_revive. On success it applies user data, restores dead players, saves,
	/// and then runs Revive, so a success leads to two server calls in a row.
	/// </summary>
	public IEnumerator ReserveRevive()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;

		var api = new GameApi();
		api.AddParam("scene", "battle/reserve_revive");
		api.AddParam("game_key", GameValue.gameKey);

		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		JsonObject result = !api.isError ? new JsonObject(api.result) : new JsonObject();
		if (!result.GetBool("status"))
		{
			RertyError (GameRetry.RetryStatus.BattleReserveRevive);
			yield break;
		}
		if (result.GetBool("maintenance"))
		{
			MaintenaceError ();
			yield break;
		}
		yield return null;

		GameValue.SetDataForUser(result);

		// This is the same restore that BattleStart performs for dungeonReserveContinueStatus 1,
		// applied here only after the server accepted the request.
		foreach (GameBattle.Unit unit in GameBattle.GetUnitByDeadPlayers())
		{
			unit.nowHp = unit.hp;
			unit.nowMp = unit.mp;
		}
		GameBattle.Save();

		yield return null;
		GameCore.instance.ActiveClick(false);

		GameCore.instance.StartCoroutine(Revive());
	}

	/// <summary>
	/// Sends battle/revive. On success it applies the returned user data, calls
	/// GameBattle.DecisionReset, saves, and returns to StandbyPhase to re-evaluate the field.
	/// </summary>
	public IEnumerator Revive()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;

		var api = new GameApi();
		api.AddParam("scene", "battle/revive");
		api.AddParam("game_key", GameValue.gameKey);

		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		JsonObject result = !api.isError ? new JsonObject(api.result) : new JsonObject();
		if (!result.GetBool("status"))
		{
			RertyError (GameRetry.RetryStatus.BattleRevive);
			yield break;
		}
		if (result.GetBool("maintenance"))
		{
			MaintenaceError ();
			yield break;
		}
		yield return null;

		GameValue.SetDataForUser(result);
		GameBattle.DecisionReset();
		GameBattle.Save();

		yield return null;
		GameCore.instance.ActiveClick(false);

		GameCore.instance.StartCoroutine(StandbyPhase());
	}

	/// <summary>
	/// Ends a battle by type, as routed from StandbyPhase: 1 on a clear and 3 on a player loss,
	/// with 3 re-entering as 2 when no continue is offered. Types other than 3 post battle/result
	/// with the battle save, then pick the closing screen by tutorial state, rank battle and type.
	/// </summary>
	public IEnumerator Result(int type)
	{
		GameCore.instance.ActiveClick(false);

		// tutorialPoint 7 or 9 passes control to TutorialController.Next and skips everything
		// else, so no result request is sent.
		if (UserModel.myUser.tutorialPoint == 7)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
			yield break;
		}
		else if (UserModel.myUser.tutorialPoint == 9)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
			yield break;
		}

		// Type 3 never reaches the server. It switches auto mode off, shows the wipe-out text for
		// 3 seconds outside rank battles, and then either offers a revive or re-enters as
		// Result(2).
		if (type == 3)
		{
			BattleAction.Instance.CommandByAutoOff();
            // Rank and rank-up battles skip the music stop, the sound and the 3-second message.
            if (GameBattle.isRankBattle || GameBattle.isRankUpBattle)
			{

			}
			else
			{
				SoundManager.Instance.StopBGM();
				SoundManager.Instance.PlaySE(7);
				BattleAction.Instance.UpdateFootText("全滅した…", false);
				yield return new WaitForSeconds(3);
				yield return null;
			}

			// Only a normal battle with isContinue set offers a revive. ConfirmRevive is started
			// on this component, while the other hand-offs here start on GameCore.
			if (GameBattle.isNormalBattle && GameBattle.isContinue)
			{
	            StartCoroutine(ConfirmRevive());
			}
			else
			{
				GameCore.instance.StartCoroutine(Result(2));
			}
			yield break;
		}
		else
		{
			// Positive types update the quest-end display when a BattleAction exists. Type 0 or
			// below reloads the battle with GameBattle.Load instead.
			if (type > 0)
			{
				if (BattleAction.Instance != null)
				{
					BattleAction.Instance.UpdateQuestEnd();
				}
			}
			else
			{
				GameBattle.Load();
			}
		}
		yield return null;

		var api = new GameApi();
		api.AddParam("scene", "battle/result");
		api.AddParam("game_key", GameValue.gameKey);
		// dummy1 to dummy7 are sent as given, and only dummy3 carries data built here, namely the
		// output of GameBattle.GenerateSave.
		api.AddParam("dummy1", "wfopwfjkwkfkqwpdfq");
		api.AddParam("dummy2", "oegowjfjwogegjosgr");
		api.AddParam("dummy3", GameBattle.GenerateSave());
		api.AddParam("dummy4", "hehdqpo@dplw@lgfwe");
		api.AddParam("dummy5", "item:gpkepgfwfslwf");
		api.AddParam("dummy6", "unit:4ge6gwdf1q1dw");
		api.AddParam("dummy7", "flag:fjwpdeqgvpwep");

		StartCoroutine(api.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while (!api.isDone)
		{
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");

		// GameRetry.type is recorded before the status check, so it is set when RertyError is
		// called with BattleResult.
		GameRetry.type = type;

		JsonObject result = !api.isError ? new JsonObject(api.result) : new JsonObject();
		if (!result.GetBool("status"))
		{
			RertyError (GameRetry.RetryStatus.BattleResult);
			yield break;
		}
		if (result.GetBool("maintenance"))
		{
			MaintenaceError ();
			yield break;
		}
		yield return null;
		
		// tutorialPoint 8 with no BattleAction on screen takes a short path: apply the user data,
		// run JunctionForUser, and go to the dungeon lobby.
		if (UserModel.myUser.tutorialPoint == 8 && BattleAction.Instance == null)
        {
            GameValue.SetDataForUser(result);
			yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
            yield return null;
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
        }
		else
		{
            // Rank and rank-up battles clear GameValue.Rivals and apply the results first. They
            // then show a winner panel for type 1 or a loser panel for type 2, each faded in over
            // 10 frames and held for 3 seconds.
            if (GameBattle.isRankBattle || GameBattle.isRankUpBattle)
            {
                GameValue.Rivals = null;
                GameValue.SetDataForUser(result);
				yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

                SoundManager.Instance.StopBGM();
                if (type == 1)
                {
                    SoundManager.Instance.PlaySE(8);
                    BattleAction.Instance.UpdateAlphaByWinnerPanel(0);
                    BattleAction.Instance.ActiveWinner(true);
                    for (int i = 1; i <= 10; i++)
                    {
						BattleAction.Instance.UpdateAlphaByWinnerPanel(i / 10.0f);
						yield return null;
                    }
                    yield return new WaitForSeconds(3.0f);
                }
                else if (type == 2)
                {
                    SoundManager.Instance.PlaySE(7);
                    BattleAction.Instance.UpdateAlphaByLoserPanel(0);
                    BattleAction.Instance.ActiveLoser(true);
                    for (int i = 1; i <= 10; i++)
                    {
                        BattleAction.Instance.UpdateAlphaByLoserPanel(i / 10.0f);
                        yield return null;
                    }
                    yield return new WaitForSeconds(3.0f);
                }

                // Rank-up wins go to RankUpResult and rank-up losses to the arena top. Ordinary
                // rank battles go to ArenaController.Result with the same type.
                if (GameBattle.isRankUpBattle)
                {
                    if (type == 1)
                    {
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpResult(type));
                    }
                    else
                    {
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
                    }
                }
                else
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Result(type));
                }
            }
            else
            {
                // A normal clear does not call SetDataForUser here; the raw api.result goes to
                // QuestResultAction instead. Type 2 applies the data and opens the info tips
                // window.
                if (type == 1)
                {
                    SoundManager.Instance.StopBGM();
                    SoundManager.Instance.PlaySE(8);

                    GameBattle.InitDungeonNormalForEnd();
                    // info_tips is stored in the static InfoTipsWindowAction.temp instead of
                    // opening the window, as type 2 does.
                    InfoTipsWindowAction.temp = result.GetObject("info_tips");

                    BattleAction.Instance.UpdateFootText("クエストをクリアした！", false);
        			yield return new WaitForSeconds(3);

                    GameCore.instance.ActiveClick(false);
                    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
			        GameCore.instance.Refresh();
			        yield return null;

			        QuestResultAction.Create(GameCore.instance.Main, 1, api.result);
			        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
			        GameCore.instance.ActiveClick(true);

					// Play starts only after the fade-in has finished and clicks are back on.
					QuestResultAction.instance.Play();
                }
                else if (type == 2)
                {
					GameValue.SetDataForUser(result);
					yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
					yield return null;
					InfoTipsWindowAction.Create(GameCore.instance.Main, 500, result.GetObject("info_tips"));
					yield return null;
                    GameCore.instance.ActiveClick(true);
                }
                else
                {
                    // Any other type returns to the home screen.
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
                } 
            }  
		}
	}

	/// <summary>
	/// Disables clicks and hands off to EndBattleForNormal(1); LoseResult does the same with 2.
	/// </summary>
	public IEnumerator WinResult()
	{
		GameCore.instance.ActiveClick(false);

        GameCore.instance.StartCoroutine(EndBattleForNormal(1));
		yield break;
	}

	public IEnumerator LoseResult()
	{
		GameCore.instance.ActiveClick(false);

		GameCore.instance.StartCoroutine(EndBattleForNormal(2));
		yield break;
	}

	/// <summary>
	/// Type 1 goes to DungeonController.End once nowSection exceeds sectionCount, and otherwise
	/// back to the lobby. For example, section 4 of 3 ends, while 3 of 3 returns to the lobby.
	/// Every other type returns home.
	/// </summary>
	public IEnumerator EndBattleForNormal(int type)
	{
		GameCore.instance.ActiveClick(false);

		if (type == 1)
		{
			if (GameBattle.nowSection > GameBattle.sectionCount)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
			}
		}
		else if (type == 2)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}
		yield break;
	}
}
