/*
 * Drives the battle screen: it finds the named child panels of the battle prefab, sets their draw
 * depths, fades and toggles the phase, message, warning, win and lose overlays, and keeps the
 * turn, loot and party-status widgets up to date. NextPlayer asks GameBattle for the next unit to
 * act, rolls sleep release and moves the chosen enemy target off dead enemies. It then either runs
 * AI or starts the player command phase. For a player turn, UpdateCommandByUnit enters select mode
 * and fills a pooled, scrolling list with the unit's skills or usable items. Taps flow through
 * ActionSelectList and UpdateTargetWindowForEffect to either the target window or an immediate
 * SetCommand followed by PlayBattle. The fields selectPlayer, selectButton, selectCommanId and
 * selectTarget are shared across these calls, so a command kind must be chosen before a target is
 * committed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAction : CommonAction
{
	private List<string> showFootStrings = new List<string>();

	/// <summary>
	/// Pool of list buttons reused by both the skill list and the item list. It grows when a list
	/// needs more cells than it holds and never shrinks; surplus buttons are hidden and unbound
	/// instead.
	/// </summary>
	private List<GameObject> listObjects = new List<GameObject>();

	/// <summary>
	/// Party member number of the unit whose command is being chosen. UpdateCommandByUnit
	/// highlights status slots 1 to 5 by it, and selectUnit looks the unit up by it. It starts at
	/// -1 and ResetSelect sets it to 0, which matches no unit.
	/// </summary>
	private int selectPlayer = -1;
	/// <summary>
	/// Id of the chosen skill or user item, or -1 for attack, guard and charge. ActionTarget passes
	/// selectButton only when this is above 0 and otherwise falls back to command kind 1.
	/// </summary>
	private int selectCommanId = -1;
	/// <summary>
	/// Command kind handed to SetCommand: 1 attack, 2 skill, 3 item, 4 guard, 10 charge. It is
	/// reset to -1 when the battle step takes over.
	/// </summary>
	private int selectButton = -1;

	private bool autoMode = false;
	/// <summary>
	/// True only while a player is choosing a command. UpdateCommandByUnit sets it, and the battle
	/// step and both auto toggles clear it. The menu, tactics, auto-on and enemy tapping all check
	/// it first.
	/// </summary>
	private bool selectMode = false;

	/// <summary>
	/// Page state for the tactics list and the scroll buttons. Paging wraps it between 1 and
	/// maxPage.
	/// </summary>
	int nowPage = -1;
	int maxPage = -1;
	/// <summary>
	/// Redraw routine that Paging calls after it changes nowPage. Only UpdateListWindowForTactics
	/// assigns it, so it has to run before any paging button is pressed.
	/// </summary>
	private GameCore.Callback callbackPage;

	/// <summary>
	/// partyMember of the enemy picked by tapping it, or -1 when none is picked. Single-target
	/// effects (target code 1) read it through selectTargetEnemy.
	/// </summary>
	private int selectTarget = -1;
	public int selectTargetEnemy
	{
		get { return this.selectTarget; }
		set { this.selectTarget = value; }
	}

	/// <summary>
	/// Points to the most recent panel's component; Create replaces it.
	/// </summary>
	public static BattleAction Instance = null;

	private int page = 0;
	private int max_page = 0;

	/// <summary>
	/// Unity calls this when the app is paused or resumed. A time scale of 0 freezes time-based
	/// animation while paused, and resuming always sets it back to 1.
	/// </summary>
	void OnApplicationPause( bool value )
	{
		Time.timeScale = value ? 0F : 1F;
	}

	/// <summary>
	/// Destroys the previous BattleAction component (not its GameObject) before building a new
	/// panel from the "Battle/Battle" prefab at the given depth. It returns the panel object, while
	/// the component itself is reachable through Instance.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth)
	{
		DestroyImmediate(BattleAction.Instance);
		GameObject gameObject = GameView.CreatePanel("Battle/Battle", parent, depth);
		BattleAction.Instance = gameObject.AddComponent<BattleAction>();
		return gameObject;
	}

	void Update()
	{
		if ( this.selectMode )
		{
			if ( GameCore.clickManager.isPress )
			{
			}
			else if ( GameCore.clickManager.isFlickForLeft )
			{
				if ( this.selectButton == 2 )
				{
				}
				else if ( this.selectButton == 3 )
				{
				}
			}
			else if ( GameCore.clickManager.isFlickForRight )
			{
				if ( this.selectButton == 2 )
				{
				}
				else if ( this.selectButton == 3 )
				{
				}
			}
			else if ( GameCore.clickManager.isRelease )
			{
			}
		}
	}

	/// <summary>
	/// Not cached: each read searches GameBattle.units for a type 1 or 2 unit whose partyMember
	/// equals selectPlayer. List.Find returns null when nothing matches, for example after
	/// ResetSelect sets selectPlayer to 0.
	/// </summary>
	private GameBattle.Unit selectUnit
	{
		get
		{
			return GameBattle.units.Find(x => (x.unitType == 1 || x.unitType == 2) && x.partyMember == this.selectPlayer);
		}
	}

	public bool AutoMode
	{
		get
		{
			return this.autoMode;
		}
	}

	/// <summary>
	/// This accessor and the ones below it look up children by path on every read and keep no
	/// cache. The chains depend on the prefab layout: FootPanel, then Command, then Window, then
	/// SelectScroll, so renaming one child breaks every accessor below it.
	/// </summary>
	public GameObject EnemyPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "EnemyPanel");
		}
	}

	private GameObject FootPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "BottomAnchor/FootPanel");
		}
	}

	private GameObject Command
	{
		get
		{
			return CustomGameObject.FindChild(this.FootPanel, "Command");
		}
	}
	private GameObject Text
	{
		get
		{
			return CustomGameObject.FindChild(this.FootPanel, "Text");
		}
	}
	private GameObject CommandAuto
	{
		get
		{
			return CustomGameObject.FindChild(this.Command, "WindowAuto");
		}
	}
	public GameObject CommandWindow
	{
		get
		{
			return CustomGameObject.FindChild(this.Command, "Window");
		}
	}
	public GameObject SelectScroll
	{
		get
		{
			return CustomGameObject.FindChild(this.CommandWindow, "SelectScroll");
		}
	}
	public GameObject ScrollButtons
	{
		get
		{
			return CustomGameObject.FindChild(this.CommandWindow, "ScrollButtons");
		}
	}
	public GameObject StatusPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "BottomAnchor/StatusPanel");
		}
	}
	private GameObject Unit1
	{
		get
		{
			return CustomGameObject.FindChild(this.StatusPanel, "Unit1");
		}
	}
	private GameObject Unit2
	{
		get
		{
			return CustomGameObject.FindChild(this.StatusPanel, "Unit2");
		}
	}
	private GameObject Unit3
	{
		get
		{
			return CustomGameObject.FindChild(this.StatusPanel, "Unit3");
		}
	}
	private GameObject Unit4
	{
		get
		{
			return CustomGameObject.FindChild(this.StatusPanel, "Unit4");
		}
	}
	private GameObject Unit5
	{
		get
		{
			return CustomGameObject.FindChild(this.StatusPanel, "Unit5");
		}
	}
	private GameObject ListMainPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.ListPanel, "MainPanel");
		}
	}
	private GameObject ListPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "BottomAnchor/ListPanel");
		}
	}
	private GameObject TargetPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "BottomAnchor/TargetPanel");
		}
	}
	private GameObject TargetMainPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.TargetPanel, "MainPanel");
		}
	}
	private GameObject DetailPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "TopAnchor/DetailPanel");
		}
	}
	public GameObject Gets
	{
		get
		{
			return CustomGameObject.FindChild(this.DetailPanel, "Gets");
		}
	}
	public GameObject DropPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "DropPanel");
		}
	}
	private GameObject Menu
	{
		get
		{
			return CustomGameObject.FindChild(this.gameObject, "TopAnchor/Menu");
		}
	}
	protected GameObject MenuFrontPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.Menu, "FrontPanel");
		}
	}
	protected GameObject MenuScrollPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.Menu, "ScrollPanel");
		}
	}
	protected GameObject MenuConfirmPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.Menu, "ConfirmPanel");
		}
	}
	protected GameObject MenuBackPanel
	{
		get
		{
			return CustomGameObject.FindChild(this.Menu, "BackPanel");
		}
	}

	/// <summary>
	/// Stacks the NGUI panels above the root depth: enemies +1, status +11, select scroll +17, foot
	/// +18, scroll buttons +20, detail +25, drop +26, list +30/31, target +40/41, and overlays
	/// +100/101. Each inner MainPanel sits one above its backdrop so it draws on top. With a root
	/// depth of 10, for example, the target window ends up at 50 and its contents at 51.
	/// </summary>
	public void SettingDepth()
	{
		int depth = this.gameObject.GetComponent<UIPanel>().depth;
		this.EnemyPanel.GetComponent<UIPanel>().depth = depth + 1;
		this.FootPanel.GetComponent<UIPanel>().depth = depth + 18;
		this.StatusPanel.GetComponent<UIPanel>().depth = depth + 11;
		this.SelectScroll.GetComponent<UIPanel>().depth = depth + 17;
		this.ScrollButtons.GetComponent<UIPanel>().depth = depth + 20;
		this.DetailPanel.GetComponent<UIPanel>().depth = depth + 25;
		this.DropPanel.GetComponent<UIPanel>().depth = depth + 26;
		this.ListPanel.GetComponent<UIPanel>().depth = depth + 30;
		this.ListMainPanel.GetComponent<UIPanel>().depth = depth + 31;
		this.TargetPanel.GetComponent<UIPanel>().depth = depth + 40;
		this.TargetMainPanel.GetComponent<UIPanel>().depth = depth + 41;
		// The debug panel is shown only when the user id equals this one value and is hidden for
		// every other user.
		if ( UserModel.myUser.userId == 219 )
		{
			CustomGameObject.FindChild(this.gameObject, "DebugPanel").SetActive(true);
		}
		else
		{
			CustomGameObject.FindChild(this.gameObject, "DebugPanel").SetActive(false);
		}
		CustomGameObject.FindChild(this.gameObject, "WarningPanel").GetComponent<UIPanel>().depth = depth + 100;
		CustomGameObject.FindChild(this.gameObject, "WarningPanel/MainPanel").GetComponent<UIPanel>().depth = depth + 101;
		CustomGameObject.FindChild(this.gameObject, "PhasePanel").GetComponent<UIPanel>().depth = depth + 100;
		CustomGameObject.FindChild(this.gameObject, "PhasePanel/MainPanel").GetComponent<UIPanel>().depth = depth + 101;
		CustomGameObject.FindChild(this.gameObject, "WinnerPanel").GetComponent<UIPanel>().depth = depth + 100;
		CustomGameObject.FindChild(this.gameObject, "LoserPanel").GetComponent<UIPanel>().depth = depth + 100;
		CustomGameObject.FindChild(this.gameObject, "MessagePanel").GetComponent<UIPanel>().depth = depth + 100;
		CustomGameObject.FindChild(this.gameObject, "MessagePanel/MainPanel").GetComponent<UIPanel>().depth = depth + 101;
		// Enemies start fully transparent; UpdateAlphaByEnemyPanel fades them in later.
		this.EnemyPanel.GetComponent<UIPanel>().alpha = 0F;
	}

	/// <summary>
	/// Toggles the in-battle menu. It does nothing while tutorialPoint is nonzero or outside select
	/// mode, and opening goes through a coroutine instead of activating directly.
	/// </summary>
	public void ActionMenu()
	{
		if ( UserModel.myUser.tutorialPoint != 0 )
		{
			return;
		}
		if ( !this.selectMode )
		{
			return;
		}
		if ( this.Menu.activeSelf )
		{
			this.Menu.SetActive(false);
		}
		else
		{
			StartCoroutine(this.ActiveMenu());
		}
	}

	/// <summary>
	/// Blocks clicks, then waits a frame before and after UpdateMenu so its label and button
	/// changes are in place before the menu appears. It always opens with the scroll panel visible
	/// and the confirm panel hidden, then re-enables clicks one frame later.
	/// </summary>
	private IEnumerator ActiveMenu()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		this.UpdateMenu();
		yield return null;
		this.Menu.SetActive(true);
		this.MenuScrollPanel.SetActive(true);
		this.MenuConfirmPanel.SetActive(false);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Rebinds the close and main buttons every time the menu opens. In rank and rank-up battles
	/// the main button gets a different fixed label and the description label is cleared.
	/// </summary>
	public void UpdateMenu()
	{
		CustomGameObject.FindChild(this.MenuFrontPanel, "Options").GetComponent<OptionSettingAction>().UpdateUI();
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.MenuFrontPanel, "Header/Close"), new GameCore.Callback(this.ActionMenuClose), 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.MenuFrontPanel, "Button"), new GameCore.Callback(this.ActionMouKaeruKonnatokokara), 1);
		if ( UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle )
		{
			CustomGameObject.FindChild(this.MenuFrontPanel, "Button/Label").GetComponent<UILabel>().text = "降参する";
			CustomGameObject.FindChild(this.MenuFrontPanel, "Label").GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Runs DungeonController.EndConfirm on GameCore.instance's coroutine host rather than on this
	/// component.
	/// </summary>
	public void ActionMouKaeruKonnatokokara()
	{
		DungeonController dungeonController = GameCore.instance.LoadC<DungeonController>();
		GameCore.instance.StartCoroutine(dungeonController.EndConfirm());
	}

	public void ActionMenuClose()
	{
		this.Menu.SetActive(false);
	}

	// ターン
	public void ActivePhase( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "PhasePanel").SetActive(active);
	}

	/// <summary>
	/// Clamps the shown phase into the range 1 to phaseMax. With phaseMax 3, phase 0 shows "1 / 3",
	/// phase 2 shows "2 / 3" and phase 5 shows "3 / 3".
	/// </summary>
	public void UpdatePhase()
	{
		if ( GameBattle.phase < 1 )
		{
			CustomGameObject.FindChild(this.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = 1 + " / " + GameBattle.phaseMax;
		}
		else if ( GameBattle.phase > GameBattle.phaseMax )
		{
			CustomGameObject.FindChild(this.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = GameBattle.phaseMax + " / " + GameBattle.phaseMax;
		}
		else
		{
			CustomGameObject.FindChild(this.gameObject, "PhasePanel/MainPanel/PhaseValue").GetComponent<UILabel>().text = GameBattle.phase + " / " + GameBattle.phaseMax;
		}
	}

	/// <summary>
	/// The outer panel and its MainPanel are separate UIPanels, so both get the same alpha to make
	/// the window and its contents fade together.
	/// </summary>
	public void UpdateAlphaByPhasePanel( float alpha )
	{
		CustomGameObject.FindChild(this.gameObject, "PhasePanel").GetComponent<UIPanel>().alpha = alpha;
		CustomGameObject.FindChild(this.gameObject, "PhasePanel/MainPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	// フェーズスタート
	public void UpdateStartPhaseAge()
	{
		// 作戦
		this.UpdateCommandTactics();
		// Grays the auto, tactics and menu buttons for the phase start. UpdateCommandByUnit or
		// UpdateAutoButton restores their colors.
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), Color.gray);
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), Color.gray);
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "Menu"), Color.gray);
	}

	// メッセージ
	public void ActiveMessage( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "MessagePanel").SetActive(active);
	}

	public void ActiveMessagePointer( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "MessagePanel/MainPanel/Sprite").SetActive(active);
	}

	public void UpdateAlphaByMessagePanel( float alpha )
	{
		CustomGameObject.FindChild(this.gameObject, "MessagePanel").GetComponent<UIPanel>().alpha = alpha;
		CustomGameObject.FindChild(this.gameObject, "MessagePanel/MainPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	public void UpdateMessagePanel( string text )
	{
		CustomGameObject.FindChild(this.gameObject, "MessagePanel/MainPanel/Message/Label").GetComponent<UILabel>().text = text;
	}

	// ワーニング
	public void ActiveWarning( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "WarningPanel").SetActive(active);
	}

	public void UpdateAlphaByWarningPanel( float alpha )
	{
		CustomGameObject.FindChild(this.gameObject, "WarningPanel").GetComponent<UIPanel>().alpha = alpha;
		CustomGameObject.FindChild(this.gameObject, "WarningPanel/MainPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	// WIN
	public void ActiveWinner( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "WinnerPanel").SetActive(active);
	}

	public void UpdateAlphaByWinnerPanel( float alpha )
	{
		CustomGameObject.FindChild(this.gameObject, "WinnerPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	// LOSE
	public void ActiveLoser( bool active )
	{
		CustomGameObject.FindChild(this.gameObject, "LoserPanel").SetActive(active);
	}

	public void UpdateAlphaByLoserPanel( float alpha )
	{
		CustomGameObject.FindChild(this.gameObject, "LoserPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	// EnemyPanelだけ
	public void UpdateAlphaByEnemyPanel( float alpha )
	{
		this.EnemyPanel.GetComponent<UIPanel>().alpha = alpha;
	}

	public void UpdateBg()
	{
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = GameBattle.bgAtlas;
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}

	public void UpdateUnit( int member )
	{
		// Searches both players and the helper by partyMember and binds the result to status slot
		// "Unit" + member, so member must be 1 to 5 to match a slot.
		GameBattle.Unit unit = GameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
		GameObject gameObject = CustomGameObject.FindChild(this.StatusPanel, "Unit" + member);
		gameObject.GetComponent<BattleUnitAction>().SettingUnit(unit);
		gameObject.GetComponent<BattleUnitAction>().UpdateNormalUnit();
	}

	public void UpdateUnitForFriend()
	{
		// Takes the first helper unit, if there is one, and picks its status slot from that unit's
		// own partyMember. With no helper it returns without touching any slot.
		GameBattle.Unit unit = GameBattle.GetUnitByHelper().Find(x => true);
		if ( unit == null )
		{
			return;
		}
		GameObject gameObject = CustomGameObject.FindChild(this.StatusPanel, "Unit" + unit.partyMember);
		gameObject.GetComponent<BattleUnitAction>().SettingUnit(unit);
		gameObject.GetComponent<BattleUnitAction>().UpdateNormalUnit();
	}

	/// <summary>
	/// Creates a view on EnemyPanel for every enemy first. A second pass over a freshly fetched
	/// enemy list then calls SetPositionEnemy through each unit's reference.
	/// </summary>
	public void GenerateUnitsForEnemies()
	{
		//get
		{
			List<GameBattle.Unit> list = GameBattle.GetUnitByEnemies();
			for ( int i = 0; i < list.Count; i++ )
			{
				BattleUnitAction.Create(this.EnemyPanel, list[i]);
			}
		}
		//init
		{
			List<GameBattle.Unit> list = GameBattle.GetUnitByEnemies();
			for ( int i = 0; i < list.Count; i++ )
			{
				list[i].reference.SetPositionEnemy();
			}
		}
	}

	/// <summary>
	/// The parameter is cast with as, so anything other than a GameSkillModel reaches
	/// SkillDetailConfirm as null.
	/// </summary>
	public void ActionButtonSkill( object param )
	{
		UnitController unitController = GameCore.instance.LoadC<UnitController>();
		GameCore.instance.StartCoroutine(unitController.SkillDetailConfirm(param as GameSkillModel));
	}

	/// <summary>
	/// Builds the command list for the selected unit. Cell 0 is a null entry that stands for plain
	/// attack, followed by battleDisplaySkills in order. The loop runs over the larger of the cell
	/// count and the pool size, so stale pooled buttons get hidden.
	/// </summary>
	void UpdateListForAttackAndSkill()
	{
		List<MasterSkillModel> list = new List<MasterSkillModel>();
		list.Add(null);
		list.AddRange(this.selectUnit.battleDisplaySkills);
		GameBattle.Unit unit = this.selectUnit;
		int butten_count = this.listObjects.Count;
		int cell_count = list.Count;
		this.max_page = (cell_count - 3);
		UICenterOnChildCustom UICenterOnChildCustom = CustomGameObject.FindChild(this.SelectScroll, "Objects").GetComponent<UICenterOnChildCustom>();
		UICenterOnChildCustom.Reset();
		for ( int i = 0 ; i < ( cell_count > butten_count ? cell_count : butten_count ) ; i++ )
		{
			GameObject gameObject = null;
			if ( butten_count > i )
			{
				gameObject = this.listObjects[ i ];
			}
			else
			{
				gameObject = BattleSkillSelectAction.Create();
				gameObject.name = "Button" + i;
				this.listObjects.Add(gameObject);
			}
			// The first two and last two cells are handed to the centering helper, checked in
			// else-if order. With 5 cells (attack plus 4 skills), cell 0 is breakStart, cell 1 is
			// backStartBack, cell 4 is breakEnd, cell 3 is backEndBack and cell 2 gets no role.
			// With 3 cells, cell 1 takes backStartBack, so no cell becomes backEndBack.
			if ( cell_count > i )
			{
				if ( i == 0 )
				{
					UICenterOnChildCustom.breakStartObject = gameObject;
				}
				else if ( i == 1 )
				{
					UICenterOnChildCustom.backStartBackObject = gameObject;
				}
				else if ( i == ( cell_count - 1 ) )
				{
					UICenterOnChildCustom.breakEndObject = gameObject;
				}
				else if ( i == ( cell_count - 2 ) )
				{
					UICenterOnChildCustom.backEndBackObject = gameObject;
				}
				gameObject.SetActive(true);
				MasterSkillModel masterSkill = list[i];
				if ( masterSkill != null )
				{
					// A GameSkillModel is built per skill for this unit, and its consume value is
					// compared against the unit's current MP.
					GameSkillModel gameSkill = new GameSkillModel(masterSkill.id, unit);

					gameObject.GetComponent<BattleSkillSelectAction>().UpdateForSkill(unit, gameSkill);
					// Slot positions are 1-based: cell i is placed at i + 1.
					gameObject.GetComponent<BattleSkillSelectAction>().SetPositionX(i + 1);
					if ( unit.nowMp >= gameSkill.consume )
					{
						GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), masterSkill);
						GameView.UpdateLongButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectLongList), gameSkill);
					}
					else
					{
						// When MP falls short the button still shows but both its tap and long
						// press carry null, which the handlers below turn into no action outside
						// the tutorial checks.
						GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), null);
						GameView.UpdateLongButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectLongList), null);
					}
				}
				else
				{
					gameObject.GetComponent<BattleSkillSelectAction>().UpdateForSkill(unit);
					gameObject.GetComponent<BattleSkillSelectAction>().SetPositionX(i + 1);
					// The attack cell passes the boxed int 1, which ActionSelectList treats as a
					// basic attack.
					GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), 1);
					GameView.UpdateLongButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectLongList), 1);
				}
			}
			else
			{
				gameObject.SetActive(false);
				// Hidden pooled buttons are bound to null so a stale tap on them carries no
				// command.
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), null);
			}
		}
		// The scroll is reset after the contents change, and centering is used only when more than
		// 3 cells exist, i.e. when the list can scroll past the visible cells.
		this.SelectScroll.GetComponent<UIScrollView>().ResetPosition();
		UICenterOnChildCustom.enabled = ( cell_count > 3 );
		if ( UICenterOnChildCustom.enabled )
		{
			UICenterOnChildCustom.Recenter();
		}
	}

	/// <summary>
	/// Same pooled layout as the skill list, but the cells come from GameBattle.GetBattleItems and
	/// there is no attack cell. Each cell's tap and long press carry its GameItemModel.
	/// </summary>
	void UpdateListForItem()
	{
		List<UserItemModel> list = UserItemModel.FindAll(x => GameBattle.GetUseItemCount(x.id) > 0 && x.masterItem.isBattle);
		GameBattle.Unit unit = this.selectUnit;
		List<GameItemModel> list2 = GameBattle.GetBattleItems();
		int butten_count = this.listObjects.Count;
		int cell_count = list2.Count;
		this.max_page = ( cell_count - 3 );
		UICenterOnChildCustom UICenterOnChildCustom = CustomGameObject.FindChild(this.SelectScroll, "Objects").GetComponent<UICenterOnChildCustom>();
		UICenterOnChildCustom.Reset();
		for ( int i = 0 ; i < ( cell_count > butten_count ? cell_count : butten_count ) ; i++ )
		{
			GameObject gameObject = null;
			if ( butten_count > i )
			{
				gameObject = this.listObjects[ i ];
			}
			else
			{
				gameObject = BattleSkillSelectAction.Create();
				gameObject.name = "Button" + i;
				this.listObjects.Add(gameObject);
			}
			if ( cell_count > i )
			{
				if ( i == 0 )
				{
					UICenterOnChildCustom.breakStartObject = gameObject;
				}
				else if ( i == 1 )
				{
					UICenterOnChildCustom.backStartBackObject = gameObject;
				}
				else if ( i == ( cell_count - 1 ) )
				{
					UICenterOnChildCustom.breakEndObject = gameObject;
				}
				else if ( i == ( cell_count - 2 ) )
				{
					UICenterOnChildCustom.backEndBackObject = gameObject;
				}
				gameObject.SetActive(true);
				GameItemModel gameItem = list2[i];
				gameObject.GetComponent<BattleSkillSelectAction>().UpdateForItem(gameItem);
				gameObject.GetComponent<BattleSkillSelectAction>().SetPositionX(i + 1);
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), gameItem);
				GameView.UpdateLongButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectLongList), gameItem);
			}
			else
			{
				gameObject.SetActive(false);
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectList), null);
				GameView.UpdateLongButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectLongList), null);
			}
		}
		this.SelectScroll.GetComponent<UIScrollView>().ResetPosition();
		UICenterOnChildCustom.enabled = (cell_count > 3);
		if ( UICenterOnChildCustom.enabled )
		{
			UICenterOnChildCustom.Recenter();
		}
	}

	/// <summary>
	/// A long press acts only on a GameSkillModel, which opens the skill detail confirmation. Every
	/// other parameter type, including null, is ignored.
	/// </summary>
	public void ActionSelectLongList(object param)
	{
		if ( param != null )
		{
			if ( param.GetType() == typeof(int) )
			{
			}
			else if ( param.GetType() == typeof(GameSkillModel) )
			{
				UnitController unitController = GameCore.instance.LoadC<UnitController>();
				GameCore.instance.StartCoroutine(unitController.SkillDetailConfirm(param as GameSkillModel));
			}
			else if ( param.GetType() == typeof(UserItemModel) )
			{
			}
			else if ( param.GetType() == typeof(GameItemModel) )
			{
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Turns a list tap into a command kind and id, then hands target selection to
	/// UpdateTargetWindowForEffect. The type checks use exact runtime types, so a subclass of a
	/// model would match none of them.
	/// </summary>
	public void ActionSelectList(object param)
	{
		// In tutorial 2, a tap counts only with enemy 1 targeted and only for one skill id.
		// Tutorial 3 allows one other skill id without the target check. Either case opens
		// targeting itself, and after that any tutorial tap stops here unless tutorialPoint is 9,
		// in which case the normal dispatch below also runs.
		if ( GameBattle.isTutorial )
		{
			if ( GameBattle.isTutorial2 )
			{
				if ( this.selectTargetEnemy != 1 )
				{
					return;
				}
				if ( param.GetType() == typeof(int) )
				{
					return;
				}
				else if ( param.GetType() == typeof(UserItemModel) )
				{
					return;
				}
				else if ( param.GetType() == typeof(GameItemModel) )
				{
					return;
				}
				selectButton = 2;
				MasterSkillModel masterSkill2 = param as MasterSkillModel;
				selectCommanId = masterSkill2.id;
				if ( masterSkill2.id != 1621 )
				{
					return;
				}
				this.UpdateTargetWindowForEffect(!masterSkill2.isRevive, masterSkill2.battleEffect.target);
			}
			if ( GameBattle.isTutorial3 )
			{
				if ( param.GetType() == typeof(int) )
				{
					return;
				}
				else if ( param.GetType() == typeof(UserItemModel) )
				{
					return;
				}
				else if ( param.GetType() == typeof(GameItemModel) )
				{
					return;
				}
				selectButton = 2;
				MasterSkillModel masterSkill2 = param as MasterSkillModel;
				selectCommanId = masterSkill2.id;
				if ( masterSkill2.id != 1301 )
				{
					return;
				}
				this.UpdateTargetWindowForEffect(!masterSkill2.isRevive, masterSkill2.battleEffect.target);
			}
			if ( tutorialPoint != 9 )
			{
				return;
			}
		}
		// Normal dispatch. An int becomes attack (kind 1, id -1) aimed at the tapped enemy. A
		// skill or item becomes kind 2 or 3 with its id. isAlive is the inverse of isRevive, so
		// revive effects list dead allies instead of living ones.
		if ( param != null )
		{
			if ( param.GetType() == typeof(int) )
			{
				selectButton = 1;
				selectCommanId = -1;
				this.UpdateTargetWindowForEffect(true, 1);
			}
			else if ( param.GetType() == typeof(MasterSkillModel) )
			{
				selectButton = 2;
				MasterSkillModel masterSkill = param as MasterSkillModel;
				selectCommanId = masterSkill.id;
				this.UpdateTargetWindowForEffect(!masterSkill.isRevive, masterSkill.battleEffect.target);
			}
			else if ( param.GetType() == typeof(UserItemModel) )
			{
				selectButton = 3;
				UserItemModel userItem = param as UserItemModel;
				selectCommanId = userItem.id;
				MasterItemModel masterItem = userItem.masterItem;
				this.UpdateTargetWindowForEffect(!masterItem.isRevive, masterItem.battleEffect.target);
			}
			else if ( param.GetType() == typeof(GameItemModel) )
			{
				selectButton = 3;
				GameItemModel gameItem = param as GameItemModel;
				// For a GameItemModel the stored id comes from GetSaveUserItemId, not from the
				// item model's own id.
				selectCommanId = gameItem.GetSaveUserItemId();
				MasterItemModel masterItem = gameItem.masterItem;
				this.UpdateTargetWindowForEffect(!masterItem.isRevive, masterItem.battleEffect.target);
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Shows the tactics list as six fixed slots. Slot i holds tactic number 6 * (nowPage - 1) + i
	/// + 1, so page 1 covers tactics 1 to 6, and any number whose name comes back empty has its
	/// slot hidden. The active tactic is marked in the ValueMP label, and the window registers
	/// itself as callbackPage so Paging redraws it.
	/// </summary>
	void UpdateListWindowForTactics()
	{
		this.ListPanel.SetActive(true);

		GameObject ListWindow = CustomGameObject.FindChild(this.ListMainPanel, "Window");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListWindow, "Close"), new GameCore.Callback(this.CloseListWindow));
		CustomGameObject.FindChild(ListWindow, "Button").SetActive(false);
		CustomGameObject.FindChild(ListWindow, "Title").GetComponent<UILabel>().text = "作戦";

		this.callbackPage = new GameCore.Callback(this.UpdateListWindowForTactics);
		// The left arrow passes -1 and the right arrow +1 to Paging.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListWindow, "Paging/Left"), new GameCore.CallbackAndParam(this.Paging), -1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListWindow, "Paging/Right"), new GameCore.CallbackAndParam(this.Paging), 1);

		GameBattle.Unit unit = this.selectUnit;
		int cell_count = 6;
		this.maxPage = GameValue.CalMaxPageCount(1, cell_count);
		for ( int i = 0 ; i < cell_count ; i++ )
		{
			int index = cell_count * (nowPage - 1) + i;

			GameObject gameObject = CustomGameObject.FindChild(CustomGameObject.FindChild(ListWindow, "Buttons"), "Button" + (i + 1));
			string skillName = GameWord.GetBattleTacticsName(index + 1);
			if ( skillName != string.Empty )
			{
				gameObject.SetActive(true);
				CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = skillName;
				CustomGameObject.FindChild(gameObject, "Icon").SetActive(false);
				CustomGameObject.FindChild(gameObject, "MP").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(gameObject, "ValueMP").GetComponent<UILabel>().text = (index + 1 == GameValue.battleTactics ? "選択中" : string.Empty);
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectTactics), (index + 1));
			}
			else
			{
				gameObject.SetActive(false);
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionSelectTactics), null);
			}
		}
		CustomGameObject.FindChild(ListWindow, "Paging/Count").GetComponent<UILabel>().text = nowPage + "/" + maxPage;
	}

	/// <summary>
	/// Unboxes the tactic number bound by the list, so the parameter must be an int. It stores the
	/// choice, refreshes the tactic label and closes the list.
	/// </summary>
	public void ActionSelectTactics(object param)
	{
		GameValue.battleTactics = (int)param;
		this.UpdateCommandTactics();
		this.CloseListWindow();
	}

	/// <summary>
	/// Wraps at both ends: stepping below 1 lands on maxPage and stepping above maxPage lands on 1.
	/// For example, with maxPage 1 either arrow keeps page 1, and with maxPage 3 the right arrow on
	/// page 3 goes to page 1. It always redraws through callbackPage afterwards.
	/// </summary>
	private void Paging(object param)
	{
		int add = (int)param;
		int nowPage = this.nowPage;
		if ( nowPage + add < 1 )
		{
			this.nowPage = this.maxPage;
		}
		else if ( nowPage + add > this.maxPage )
		{
			this.nowPage = 1;
		}
		else
		{
			this.nowPage = nowPage + add;
		}
		this.callbackPage();
	}

	void CloseListWindow()
	{
		this.ListPanel.SetActive(false);
	}

	/// <summary>
	/// Chooses how the effect's target code is resolved. Code 1 commits at once on the enemy picked
	/// by tapping; with none picked, the target id becomes -1. Code 2 opens the target window on
	/// living or dead players depending on isAlive. Code 5 targets the acting unit itself. Codes 3,
	/// 4, 6, 7 and 8 commit with no target id and close both windows.
	/// </summary>
	void UpdateTargetWindowForEffect( bool isAlive, int target )
	{
		List<GameBattle.Unit> units = null;
		if ( target == 1 )
		{
			GameBattle.Unit unit = GameBattle.GetUnitByEnemies().Find(x => x.partyMember == this.selectTargetEnemy);
			this.ActionTargetNonNull(unit);
			return;
		}
		else if ( target == 2 )
		{
			units = ( isAlive ? GameBattle.GetUnitByAlivePlayers() : GameBattle.GetUnitByDeadPlayers() );
		}
		else if ( target == 3 || target == 4 )
		{
			this.ActionTarget();
			this.CloseListWindow();
			this.CloseTargetWindow();
			return;
		}
		else if ( target == 5 )
		{
			// With an argument, this calls the public object overload, so the acting unit's own id
			// becomes the target.
			this.ActionTarget(selectUnit);
			this.CloseListWindow();
			this.CloseTargetWindow();
			return;
		}
		else if ( target == 6 )
		{
			this.ActionTarget();
			this.CloseListWindow();
			this.CloseTargetWindow();
			return;
		}
		else if ( target == 7 )
		{
			this.ActionTarget();
			this.CloseListWindow();
			this.CloseTargetWindow();
			return;
		}
		else if ( target == 8 )
		{
			this.ActionTarget();
			this.CloseListWindow();
			this.CloseTargetWindow();
			return;
		}
		this.UpdateTargetWindow(units);
	}

	/// <summary>
	/// The default target list is all living enemies.
	/// </summary>
	void UpdateTargetWindow()
	{
		List<GameBattle.Unit> units = GameBattle.GetUnitByAliveEnemies();
		this.UpdateTargetWindow(units);
	}

	/// <summary>
	/// Fills up to five slots named "1" to "5". Missing slots are created at x = -(220 - i * 110),
	/// i.e. -220, -110, 0, 110 and 220, at y -43; existing ones are reloaded with the new unit.
	/// Slots beyond the unit count are hidden, and each shown slot passes its unit to ActionTarget.
	/// </summary>
	void UpdateTargetWindow( List<GameBattle.Unit> units )
	{
		this.TargetPanel.SetActive(true);

		GameObject TargetWindow = CustomGameObject.FindChild(this.TargetMainPanel, "Window");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TargetWindow, "Close"), new GameCore.Callback(this.CloseTargetWindow));
		for ( int i = 0 ; i < 5 ; i++ )
		{
			GameObject gameObject = CustomGameObject.FindChild(TargetWindow, (i + 1).ToString());
			if ( units.Count > i )
			{
				if ( gameObject == null )
				{
					gameObject = BattleUnitDollAction.Create(TargetWindow, units[i], -(220 - i * 110), -43);
					gameObject.name = (i + 1).ToString();
				}
				else
				{
					gameObject.SetActive(true);
					gameObject.GetComponent<BattleUnitDollAction>().Load(units[i]);
				}
				GameView.UpdateButtonAction(gameObject, new GameCore.CallbackAndParam(this.ActionTarget), units[i]);
			}
			else if ( gameObject != null )
			{
				gameObject.SetActive(false);
			}
		}
	}

	void CloseTargetWindow()
	{
		this.TargetPanel.SetActive(false);
	}

	/// <summary>
	/// Ignores a null parameter. The command kind falls back to 1 (attack) unless a skill or item
	/// id above 0 is set. After a basic attack, for example, selectCommanId is -1, so kind 1 is
	/// sent even though selectButton is also 1. A parameter that is not a Unit gives target id -1.
	/// </summary>
	public void ActionTarget( object param )
	{
		if ( param == null )
		{
			return;
		}
		GameBattle.Unit targetUnit = param as GameBattle.Unit;
		GameBattle.Unit unit = this.selectUnit;
		unit.SetCommand(( this.selectCommanId > 0 ? this.selectButton : 1 ), ( targetUnit == null ? -1 : targetUnit.id ), this.selectCommanId);
		this.PlayBattle();
	}

	/// <summary>
	/// Same as ActionTarget(object) but with no null guard, so a missing target still commits the
	/// command with target id -1.
	/// </summary>
	public void ActionTargetNonNull( object param )
	{
		GameBattle.Unit targetUnit = param as GameBattle.Unit;
		GameBattle.Unit unit = this.selectUnit;
		unit.SetCommand(( this.selectCommanId > 0 ? this.selectButton : 1 ), ( targetUnit == null ? -1 : targetUnit.id ), this.selectCommanId);
		this.PlayBattle();
	}

	/// <summary>
	/// Commits with no target, passing selectButton and selectCommanId unchanged.
	/// </summary>
	private void ActionTarget()
	{
		GameBattle.Unit unit = this.selectUnit;
		unit.SetCommand(this.selectButton, -1, this.selectCommanId);
		this.PlayBattle();
	}

	/// <summary>
	/// Tapping an enemy picks it as the target, and tapping the same enemy again clears the choice
	/// to -1. It is ignored when selectPlayer is 6 or outside select mode.
	/// </summary>
	public void ActionTargetForEnemy( GameBattle.Unit targetUnit )
	{
		if ( this.selectPlayer == 6 )
		{
			return;
		}
		if ( !this.selectMode )
		{
			return;
		}
		if ( targetUnit.partyMember != this.selectTarget )
		{
			this.selectTarget = targetUnit.partyMember;
		}
		else
		{
			this.selectTarget = -1;
		}
	}

	/// <summary>
	/// Only normal battles show the loot counter. Items and units are shown as counts of the drop
	/// lists, while gold is the sum of every entry in nowDropMoneys; for example, drops of 30 and
	/// 12 show 42.
	/// </summary>
	public void UpdateGetUI()
	{
		if ( GameBattle.isNormalBattle )
		{
			this.Gets.SetActive(true);
			CustomGameObject.FindChild(this.Gets, "ItemValue").GetComponent<UILabel>().text = GameBattle.nowDropItems.Count.ToString();
			CustomGameObject.FindChild(this.Gets, "UnitValue").GetComponent<UILabel>().text = GameBattle.nowDropUnits.Count.ToString();
			int num = 0;
			using ( List<int>.Enumerator enumerator = GameBattle.nowDropMoneys.GetEnumerator() )
			{
				while ( enumerator.MoveNext() )
				{
					int current = enumerator.Current;
					num += current;
				}
			}
			CustomGameObject.FindChild(this.Gets, "GoldValue").GetComponent<UILabel>().text = num + (string.Empty);

		}
		else
		{
			this.Gets.SetActive(false);
		}
	}

	/// <summary>
	/// Adds the increments to the numbers currently shown by parsing each label. For example,
	/// ItemValue "2" with itemCount 1 becomes "3". Any parse failure, such as an empty label, is
	/// caught and logged, and labels already updated before the failure keep their new values.
	/// </summary>
	public void UpdateGetInsUI( int unitCount, int itemCount, int goldCount )
	{
		try
		{
			CustomGameObject.FindChild(this.Gets, "ItemValue").GetComponent<UILabel>().text = string.Empty + (itemCount + int.Parse(CustomGameObject.FindChild(this.Gets, "ItemValue").GetComponent<UILabel>().text));
			CustomGameObject.FindChild(this.Gets, "UnitValue").GetComponent<UILabel>().text = string.Empty + (unitCount + int.Parse(CustomGameObject.FindChild(this.Gets, "UnitValue").GetComponent<UILabel>().text));
			CustomGameObject.FindChild(this.Gets, "GoldValue").GetComponent<UILabel>().text = string.Empty + (goldCount + int.Parse(CustomGameObject.FindChild(this.Gets, "GoldValue").GetComponent<UILabel>().text));
		}
		catch
		{
			Debug.Log("Break!");
		}
	}

	/// <summary>
	/// Only normal battles get the phase caption; the turn and phase values come preformatted from
	/// GameBattle.
	/// </summary>
	public void UpdateTurnUI()
	{
		if ( GameBattle.isNormalBattle )
		{
			CustomGameObject.FindChild(this.DetailPanel, "Info/Phase").GetComponent<UILabel>().text = "フェーズ";
		}
		else
		{
			CustomGameObject.FindChild(this.DetailPanel, "Info/Phase").GetComponent<UILabel>().text = string.Empty;
		}
		CustomGameObject.FindChild(this.DetailPanel, "Info/TurnValue").GetComponent<UILabel>().text = GameBattle.displayTurn;
		CustomGameObject.FindChild(this.DetailPanel, "Info/PhaseValue").GetComponent<UILabel>().text = GameBattle.displayPhase;
	}

	/// <summary>
	/// Puts the footer into command mode for selectPlayer, highlights its status slot and binds
	/// every command button. It finishes by opening the skill list. selectPlayer must already point
	/// at a unit, since CommandBySkill reads selectUnit's skills.
	/// </summary>
	public void UpdateCommandByUnit()
	{
		this.selectMode = true;
		this.Text.SetActive(false);
		this.Command.SetActive(true);
		this.CommandWindow.SetActive(true);
		this.CommandAuto.SetActive(true);
		this.Text.SetActive(false);
		this.ListPanel.SetActive(false);
		this.TargetPanel.SetActive(false);

		this.UpdateTurnUI();
		this.UpdateAutoButton();

		Unit1.GetComponent<BattleUnitAction>().UpdateCurrent(this.selectPlayer == 1);
		Unit2.GetComponent<BattleUnitAction>().UpdateCurrent(this.selectPlayer == 2);
		Unit3.GetComponent<BattleUnitAction>().UpdateCurrent(this.selectPlayer == 3);
		Unit4.GetComponent<BattleUnitAction>().UpdateCurrent(this.selectPlayer == 4);
		Unit5.GetComponent<BattleUnitAction>().UpdateCurrent(this.selectPlayer == 5);

		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandWindow, "Button1"), new GameCore.Callback(this.CommandBySkill));
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandWindow, "Button2"), new GameCore.Callback(this.CommandByItem));
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandWindow, "Button3"), new GameCore.Callback(this.CommandByCharge));
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandWindow, "Button4"), new GameCore.Callback(this.CommandByGuard));

		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), new GameCore.Callback(this.CommonByAuto));
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), new GameCore.Callback(this.CommandByTactics));

		// -230 is the border position for the skill tab and -76 the one for the item tab (see
		// CommandByItem).
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(this.CommandWindow, "BorderSelect"), -230F);
		// While tutorialPoint is above 0, charge, guard, auto, tactics and menu are grayed, and
		// the menu button keeps whatever binding it had from earlier.
		if ( tutorialPoint > 0 )
		{
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandWindow, "Button3"), Color.gray);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandWindow, "Button4"), Color.gray);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), Color.gray);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), Color.gray);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "Menu"), Color.gray);
		}
		else
		{
			GameView.UpdateButtonAction(CustomGameObject.FindChild(this.CommandAuto, "Menu"), new GameCore.Callback(this.ActionMenu));
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), Color.white);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), Color.white);
			GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "Menu"), Color.white);
		}
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.ScrollButtons, "ButtonL"), new GameCore.Callback(this.CommandBySelectLeft));
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.ScrollButtons, "ButtonR"), new GameCore.Callback(this.CommandBySelectRight));

		this.UpdateCommandTactics();
		this.CommandBySkill();
	}

	private void UpdateCommandTactics()
	{
		CustomGameObject.FindChild(this.CommandAuto, "AutoText/Label").GetComponent<UILabel>().text = GameWord.GetBattleTacticsName(GameValue.battleTactics);
	}

	/// <summary>
	/// The arrow buttons only change nowPage and then show the scroll buttons and move the scroll
	/// view back to its start with SetDragAmount(0, 0); the list itself is not rebuilt.
	/// </summary>
	public void CommandBySelectRight()
	{
		this.nowPage++;
		this.SelectCommandExecute();
	}
	public void CommandBySelectLeft()
	{
		this.nowPage--;
		this.SelectCommandExecute();
	}
	private void SelectCommandExecute()
	{
		this.ScrollButtons.SetActive(true);
		this.SelectScroll.GetComponent<UIScrollView>().SetDragAmount(0F, 0F, false);
	}

	/// <summary>
	/// Basic attack through the target window, offering living enemies only.
	/// </summary>
	public void CommandByAttack()
	{
		this.selectButton = 1;
		this.UpdateTargetWindow();
	}

	/// <summary>
	/// Switches to the skill tab. maxPage counts the skills plus one for the attack cell, so a unit
	/// with 4 skills gives 5.
	/// </summary>
	public void CommandBySkill()
	{
		this.selectButton = 2;
		this.page = 0;
		this.nowPage = 1;
		this.maxPage = this.selectUnit.battleDisplaySkills.Count + 1;
		this.UpdateListForAttackAndSkill();
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(this.CommandWindow, "BorderSelect"), -230F);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandWindow, "Button1"), "battle_attack_btn_on");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandWindow, "Button2"), "battle_item_btn");
	}

	/// <summary>
	/// Switches to the item tab; it is blocked in tutorial battles. maxPage is the number of battle
	/// items the user still has uses of.
	/// </summary>
	public void CommandByItem()
	{
		if ( GameBattle.isTutorial )
		{
			return;
		}
		this.selectButton = 3;
		this.page = 0;
		this.nowPage = 1;
		this.maxPage = UserItemModel.FindAll(x => GameBattle.GetUseItemCount(x.id) > 0 && x.masterItem.isBattle).Count;
		this.UpdateListForItem();
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(this.CommandWindow, "BorderSelect"), -76F);
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandWindow, "Button1"), "battle_attack_btn");
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandWindow, "Button2"), "battle_item_btn_on");
	}

	/// <summary>
	/// Guard needs no target: it commits kind 4 straight away and starts the battle step.
	/// </summary>
	public void CommandByGuard()
	{
		if ( GameBattle.isTutorial )
		{
			return;
		}
		GameBattle.Unit unit = this.selectUnit;
		this.selectButton = 4;
		this.selectCommanId = -1;
		unit.SetCommand(this.selectButton, -1, this.selectCommanId);
		this.PlayBattle();
	}

	/// <summary>
	/// Charge works like guard but sends kind 10.
	/// </summary>
	public void CommandByCharge()
	{
		if ( GameBattle.isTutorial )
		{
			return;
		}
		GameBattle.Unit unit = this.selectUnit;
		this.selectButton = 10;
		this.selectCommanId = -1;
		unit.SetCommand(this.selectButton, -1, this.selectCommanId);
		this.PlayBattle();
	}

	/// <summary>
	/// Opens tactics at page 1, only outside auto mode and while a player is choosing a command.
	/// </summary>
	public void CommandByTactics()
	{
		if ( GameBattle.isTutorial )
		{
			return;
		}
		if ( this.autoMode || !this.selectMode )
		{
			return;
		}
		this.nowPage = 1;
		UpdateListWindowForTactics();
	}

	/// <summary>
	/// Auto toggles off from any state, which also ends select mode and grays the controls. It can
	/// be switched on only while a player is choosing a command.
	/// </summary>
	public void CommonByAuto()
	{
		if ( GameBattle.isTutorial )
		{
			return;
		}
		if ( this.autoMode )
		{
			this.CommandByAutoOff();
			this.UpdateAutoButtonCancel();
		}
		else if ( this.selectMode )
		{
			this.CommandByAutoOn();
			this.UpdateAutoButton();
		}
	}

	/// <summary>
	/// Hands the current unit to its AI and starts its battle step. With autoMode set, NextPlayer
	/// then routes every later player unit through the AI as well.
	/// </summary>
	public void CommandByAutoOn()
	{
		this.autoMode = true;
		this.selectMode = false;
		this.selectUnit.ExecuteAI();
		BattleController battleController = GameCore.instance.LoadC<BattleController>();
		GameCore.instance.StartCoroutine(battleController.BattlePhase(this.selectUnit));
	}

	public void CommandByAutoOff()
	{
		this.autoMode = false;
		this.selectMode = false;
	}

	/// <summary>
	/// The auto button swaps its sprite to show the opposite of the current state. Tactics and menu
	/// are grayed while auto is on.
	/// </summary>
	public void UpdateAutoButton()
	{
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), ( this.autoMode ? "battle_auto_off_btn" : "battle_auto_on_btn" ));
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), Color.white);
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), ( this.autoMode ? Color.gray : Color.white ));
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "Menu"), ( this.autoMode ? Color.gray : Color.white ));
	}

	public void UpdateAutoButtonCancel()
	{
		GameView.UpdateAllSprite(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), "battle_auto_on_btn");
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton1"), Color.gray);
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "AutoButton2"), Color.gray);
		GameView.UpdateAllColor(CustomGameObject.FindChild(this.CommandAuto, "Menu"), Color.gray);
	}

	public void UpdateAllCurrent()
	{
		Unit1.GetComponent<BattleUnitAction>().UpdateCurrent(false);
		Unit2.GetComponent<BattleUnitAction>().UpdateCurrent(false);
		Unit3.GetComponent<BattleUnitAction>().UpdateCurrent(false);
		Unit4.GetComponent<BattleUnitAction>().UpdateCurrent(false);
		Unit5.GetComponent<BattleUnitAction>().UpdateCurrent(false);
	}

	/// <summary>
	/// Replaces the command window with the text window and refreshes the loot counter. It also
	/// clears the footer text and all status highlights.
	/// </summary>
	public void UpdatePhaseStart()
	{
		this.Text.SetActive(true);
		this.Command.SetActive(true);
		this.CommandWindow.SetActive(false);
		this.Text.SetActive(true);
		this.ListPanel.SetActive(false);
		this.TargetPanel.SetActive(false);
		this.CommandAuto.SetActive(true);
		this.UpdateGetUI();
		this.UpdateFootText(string.Empty, true);
		this.UpdateAllCurrent();
	}

	/// <summary>
	/// Ends select mode and clears selectButton to -1, which turns off the menu, tactics, auto-on
	/// and enemy tapping until the next UpdateCommandByUnit.
	/// </summary>
	public void UpdateCommandByBattle()
	{
		this.Text.SetActive(true);
		this.Command.SetActive(true);
		this.CommandWindow.SetActive(false);
		this.CommandAuto.SetActive(true);
		this.Text.SetActive(true);
		this.ListPanel.SetActive(false);
		this.TargetPanel.SetActive(false);
		this.UpdateTurnUI();
		this.selectButton = -1;
		this.selectMode = false;
		this.UpdateAllCurrent();
		this.UpdateFootText(string.Empty, true);
	}

	public void UpdateCommandByEndBattle()
	{
		this.Text.SetActive(true);
		this.Command.SetActive(true);
		this.CommandWindow.SetActive(false);
		this.CommandAuto.SetActive(true);
		this.Text.SetActive(true);
		this.ListPanel.SetActive(false);
		this.TargetPanel.SetActive(false);
		this.UpdateAllCurrent();
		this.UpdateTurnUI();
		this.UpdateFootText(string.Empty, true);
	}

	/// <summary>
	/// Like the other footer resets, but this one also hides the auto controls for the quest's end.
	/// </summary>
	public void UpdateQuestEnd()
	{
		this.Text.SetActive(true);
		this.Command.SetActive(true);
		this.CommandWindow.SetActive(false);
		this.CommandAuto.SetActive(false);
		this.Text.SetActive(true);
		this.ListPanel.SetActive(false);
		this.TargetPanel.SetActive(false);
		this.UpdateGetUI();
		this.UpdateFootText(string.Empty, true);
		this.UpdateAllCurrent();
	}

	public void UpdateFootText( string text, bool isClean = false )
	{
		CustomGameObject.FindChild(this.Text, "WindowCenter/Text").GetComponent<UILabel>().text = text;
	}

	public void ActiveNextButton( bool active )
	{
		CustomGameObject.FindChild(this.Text, "WindowCenter/NextButton").SetActive(active);
	}
	/// <summary>
	/// 0 matches no party member, so selectUnit returns null until NextPlayer picks a unit.
	/// </summary>
	public void ResetSelect()
	{
		this.selectPlayer = 0;
	}

	public void CommandSelectStart()
	{
		this.NextPlayer();
	}

	private void PrevPlayer()
	{
		if ( this.selectPlayer == 1 )
		{
			return;
		}
		this.selectPlayer--;
		GameBattle.Unit unit = this.selectUnit;
		if ( unit != null )
		{
			unit.ResetCommand();
		}
		if ( this.selectPlayer == 0 )
		{
		}
		else
		{
			if ( unit == null )
			{
				this.PrevPlayer();
			}
			else if ( !unit.isAction )
			{
				this.PrevPlayer();
			}
			else
			{
				this.UpdateCommandByUnit();
			}
		}
	}

	/// <summary>
	/// Gets the next unit from GameBattle.ExecuteDecisionUnit and calls itself again while that
	/// returns null. Each effect entry is read by key: 1 is the status id, 2 the type and 4 the
	/// probability.
	/// </summary>
	private void NextPlayer()
	{
		GameBattle.Unit unit = GameBattle.ExecuteDecisionUnit();
		if ( unit == null )
		{
			this.NextPlayer();
			return;
		}
		// Iterates a copy of the effect list so RemoveEffect can change the unit's own list during
		// the loop.
		List<Dictionary<int, int>> list = new List<Dictionary<int, int>>(unit.GetEffects());
		if ( list != null && !unit.isDead )
		{
			foreach ( Dictionary<int, int> current2 in list )
			{
				Dictionary<int, int> effect = current2;
				int type = effect[2];
				int probability = effect[4];
				MasterEffectStatusModel masterEffectStatus = MasterEffectStatusModel.Find(x => x.id == effect[1]);
				if ( type == GameValue.effectPoison )
				{
				}
				else if ( type == GameValue.effectSleep && GameBattleCal.RandHit(probability) )
				{
					unit.isReleaseSleep = true;
					unit.RemoveEffect(effect);
				}
			}
		}
		// If the picked enemy has died, the target moves to the first living enemy in list order.
		// If every enemy is dead, the old choice stays.
		if ( this.selectTargetEnemy > 0 )
		{
			GameBattle.Unit unit2 = GameBattle.GetUnitByEnemies().Find(x => x.partyMember == this.selectTargetEnemy);
			if ( unit2 != null && unit2.isDead )
			{
				for ( int i = 0 ; i < GameBattle.GetUnitByEnemies().Count ; i++ )
				{
					if ( !GameBattle.GetUnitByEnemies()[i].isDead )
					{
						this.selectTargetEnemy = GameBattle.GetUnitByEnemies()[i].partyMember;
						break;
					}
				}
			}
		}
		// Enemies and auto mode get an AI command before their battle step. A player unit that
		// cannot act goes straight to the battle step with its command cleared. Any other unit
		// becomes the selected player and starts the command phase.
		if ( unit.isEnemy || BattleAction.Instance.AutoMode )
		{
			unit.ResetCommand();
			unit.ExecuteAI();
			BattleController battleController = GameCore.instance.LoadC<BattleController>();
			GameCore.instance.StartCoroutine(battleController.BattlePhase(unit));
		}
		else if ( !unit.isAction )
		{
			unit.ResetCommand();
			BattleController battleController2 = GameCore.instance.LoadC<BattleController>();
			GameCore.instance.StartCoroutine(battleController2.BattlePhase(unit));
		}
		else
		{
			this.selectPlayer = unit.partyMember;
			unit.ResetCommand();
			BattleController battleController3 = GameCore.instance.LoadC<BattleController>();
			GameCore.instance.StartCoroutine(battleController3.PlayerCommandPhase());
		}
	}

	/// <summary>
	/// Starts the battle step for the currently selected unit on GameCore.instance's coroutine
	/// host.
	/// </summary>
	private void PlayBattle()
	{
		BattleController battleController = GameCore.instance.LoadC<BattleController>();
		GameCore.instance.StartCoroutine(battleController.BattlePhase(this.selectUnit));
	}
}
