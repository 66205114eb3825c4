/*
 * Drives the unit detail panel. A static factory builds the panel, stores its component in a
 * static slot, assigns the unit and then fills every section from it. The unit is held as a plain
 * object that is either a UserUnitModel or a GameUnitModel, and each update casts it to
 * InterfaceModel to read its data. In the GameUnitModel case the job-progress text is blanked, the
 * item list is empty and the action buttons are disabled. The selectButton field records which
 * view is showing and steers UpdateListInfo, maxPage and ActionButtonWindow, while nowPage is the
 * page shared by all three lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A panel behaviour whose sections (parameters, job, list) share one MainPanel. Their visibility
/// is switched by the tab and action callbacks below.
/// </summary>
public class UnitDetailAction : CommonUnitAction
{
	/// <summary>
	/// Holds either a UserUnitModel or a GameUnitModel. It is typed as object so one field serves
	/// both InitUI overloads, and every reader casts it to InterfaceModel or, for owner-only
	/// actions, to UserUnitModel.
	/// </summary>
	public object unit;

	/// <summary>
	/// Points at the most recently created detail component. Both factories destroy the previous
	/// one before creating a new panel.
	/// </summary>
	public static UnitDetailAction instance
		= null;

	/// <summary>
	/// Builds the detail panel for a player-owned unit. The steps run in a fixed order: clear the
	/// old instance, create the panel, raise the sub-panel depths, bind the unit in InitUI, then
	/// draw everything in UpdateUI, which needs the unit and the tab state that InitUI sets.
	/// </summary>
	public static GameObject Create(GameObject parent,int depth,UserUnitModel userUnit)
	{
        // DestroyImmediate is given the previous component, not its GameObject, so the old
        // component is removed at once, before the new panel registers itself.
        GameObject.DestroyImmediate(instance);

		GameObject panelRoot = GameView.CreatePanel("Unit/Detail",parent,depth);
		
		instance = panelRoot.GetComponent<UnitDetailAction>();

		// Both sub-panels are placed above the root depth, with the title one step higher still.
		// For depth 10, MainPanel gets 11 and TitlePanel gets 12, so the title bar draws over the
		// main content.
		panelRoot.GetComponent<UnitDetailAction>().MainPanel.GetComponent<UIPanel>().depth = depth +1;
		panelRoot.GetComponent<UnitDetailAction>().TitlePanel.GetComponent<UIPanel>().depth = depth +2;

		// Resolves to the UserUnitModel overload, which leaves the action buttons wired. InitUI
		// also selects tab 1, so the UpdateUI call that follows leaves the list section empty.
		panelRoot.GetComponent<UnitDetailAction>().InitUI(userUnit);

		panelRoot.GetComponent<UnitDetailAction>().UpdateUI();

		return(panelRoot);
	}

	/// <summary>
	/// Same sequence as Create, but it takes a GameUnitModel. The matching InitUI overload is
	/// chosen at compile time, and the later type checks on the unit disable the player-only
	/// controls.
	/// </summary>
	public static GameObject CreateHelper(GameObject parent,int depth,GameUnitModel userUnit)
	{

        GameObject.DestroyImmediate(instance);

		GameObject panelRoot = GameView.CreatePanel("Unit/Detail",parent,depth);
		
		instance = panelRoot.GetComponent<UnitDetailAction>();
		
		panelRoot.GetComponent<UnitDetailAction>().MainPanel.GetComponent<UIPanel>().depth = depth +1;
		panelRoot.GetComponent<UnitDetailAction>().TitlePanel.GetComponent<UIPanel>().depth = depth +2;
		
		panelRoot.GetComponent<UnitDetailAction>().InitUI(userUnit);
		
		panelRoot.GetComponent<UnitDetailAction>().UpdateUI();
		
		return(panelRoot);
	}

	/// <summary>
	/// Each of these properties searches MainPanel by child name on every access. Nothing is
	/// cached, so the result follows whatever MainPanel holds at that moment.
	/// </summary>
	GameObject ParamsInfo{get{return(CustomGameObject.FindChild(MainPanel,"ParamsInfo"));}}
	GameObject UnitInfo{get{return(CustomGameObject.FindChild(MainPanel,"UnitInfo"));}}
	GameObject JobInfo{get{return(CustomGameObject.FindChild(MainPanel,"JobInfo"));}}
	GameObject ListInfo{get{return(CustomGameObject.FindChild(MainPanel,"ListInfo"));}}

	GameObject Tabs{get{return(CustomGameObject.FindChild(MainPanel,"Tabs"));}}

	/// <summary>
	/// Current view. 1 and 2 are the parameter and job tabs, 3 is the skill list, 4 is the item
	/// list and 5 is the crystal list opened by main button 4. It starts at -1 until InitUI sets it
	/// to 1.
	/// </summary>
	int selectButton = -1;
	/// <summary>
	/// One-based page of the active list. It is reset to 1 whenever a list view is opened and is
	/// kept within 1..maxPage by PagingForDetail.
	/// </summary>
	int nowPage = 1;
	/// <summary>
	/// Only replaces the stored unit. Nothing on screen changes until UpdateUI or a list update is
	/// called.
	/// </summary>
	public void SetUnit(UserUnitModel userUnit)
	{
		this.unit = userUnit;
	}

	/// <summary>
	/// Stores the unit and binds the tabs and the back button. ActionTabButton1 then sets the view
	/// state, and the main buttons are configured last because UpdateButtons reads the unit's type.
	/// </summary>
	public void InitUI(UserUnitModel userUnit)
	{
		this.unit = userUnit;

		UpdateTabButton();
		UpdateBack();

		// Opens the parameter tab, so selectButton is 1 before the first UpdateUI.
		ActionTabButton1();

		UpdateButtons ();
	}

	/// <summary>
	/// The GameUnitModel overload runs the same steps. UpdateButtons later detects this runtime
	/// type and disables the buttons.
	/// </summary>
	public void InitUI(GameUnitModel userUnit)
	{
		this.unit = userUnit;
		
		UpdateTabButton();
		UpdateBack();
		
		ActionTabButton1();
		
		UpdateButtons ();
	}

	/// <summary>
	/// Redraws every section from the current unit. UpdateListInfo draws nothing unless a list view
	/// (3, 4 or 5) is selected.
	/// </summary>
	public void UpdateUI()
	{
		UpdateUnit();
		UpdateParamsInfo();
		UpdateUnitInfo();
		UpdateListInfo();
		UpdateJobInfo();
	}

	/// <summary>
	/// Binds the four tab buttons to the view switchers. Tab 4 opens the item list (view 4), while
	/// the crystal list (view 5) is reached only through main button 4.
	/// </summary>
	public void UpdateTabButton()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Tabs,"Button1"),
		                                             new GameCore.Callback(ActionTabButton1));

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Tabs,"Button2"),
		                                             new GameCore.Callback(ActionTabButton2));

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Tabs,"Button3"),
		                                             new GameCore.Callback(ActionTabButton3));

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Tabs,"Button4"),
		                                             new GameCore.Callback(ActionTabButton4));
	}
	
	/// <summary>
	/// Fills the job section: the job name and level, progress text, the growth ranks of the base
	/// job, and up to seven learnable skills of the current job.
	/// </summary>
	public void UpdateJobInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;

		CustomGameObject.FindChild(JobInfo,"Name").GetComponent<UILabel>().text = unit.nowMasterJob.name;
        CustomGameObject.FindChild(JobInfo, "Lv").GetComponent<UILabel>().text = "熟練度." + unit.mainJobLv.ToString();
       
        // The exact type check means only a GameUnitModel skips the nowUserJob progress lookup and
        // shows empty progress text.
        if (typeof(GameUnitModel) == unit.GetType())
        {
            CustomGameObject.FindChild(JobInfo, "Next").GetComponent<UILabel>().text = "";
        }
        else
        {
            if (unit.nowUserJob.isMaxLv)
            {
                CustomGameObject.FindChild(JobInfo, "Next").GetComponent<UILabel>().text = "最大熟練度に到達しています";
            }
            else
            {
                CustomGameObject.FindChild(JobInfo, "Next").GetComponent<UILabel>().text = "次の熟練度アップまで　" + unit.nowUserJob.nextExp.ToString() + "";
            }
        }


		CustomGameObject.FindChild(JobInfo,"Detail").GetComponent<UILabel>().text = unit.baseMasterJob.detail;

		GameObject paramObj = CustomGameObject.FindChild(JobInfo,"GrowParam");
		
		// The seven growth values are read with both arguments set to 0, and each is passed to
		// UpdateStatusRank together with its Value child.
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"HpParam/Value"),unit.GetLvHp(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"MpParam/Value"),unit.GetLvMp(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"AtkParam/Value"),unit.GetLvAtk(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"DefParam/Value"),unit.GetLvDef(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"SpdParam/Value"),unit.GetLvSpd(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"MatParam/Value"),unit.GetLvMat(0,0));
		this.UpdateStatusRank(CustomGameObject.FindChild(paramObj,"MdfParam/Value"),unit.GetLvMdf(0,0));
		
		GameObject skillObj = CustomGameObject.FindChild(JobInfo,"LearnSkills");
		
		// Skills come from the current job at its maximum level, filtered by the unit's element.
		// The layout has exactly seven name slots, so any skills beyond the seventh are not shown.
		List<MasterJobSkillModel> skills 
			= MasterJobSkillModel.GetValidJobSkills(unit.nowMasterJob.id,unit.nowMasterJob.maxLevel,unit.element);
		
		for(int i = 0;i < 7;i++)
		{
			int idx = i + 1;
			
			GameObject skillNameObj = CustomGameObject.FindChild(skillObj,"Name" + idx);

			if(skills.Count > i)
			{  
				// A skill whose required level is above mainJobLv is wrapped in NGUI colour markup
				// ([666666]…[-]) so it shows grey. For example, at job level 3 a level-5 skill is
				// grey and a level-2 skill is normal.
				skillNameObj.GetComponent<UILabel>().text = (unit.mainJobLv >= skills[i].lv)?skills[i].masterSkill.name:"[666666]" +skills[i].masterSkill.name + "[-]";
			}
			else
			{
				skillNameObj.GetComponent<UILabel>().text = "";
			}
		}
	}

	/// <summary>
	/// Draws the list that matches selectButton. For views 1 and 2 this does nothing.
	/// </summary>
	public void UpdateListInfo()
	{
		if(selectButton == 3)UpdateSkillInfo();
		else if(selectButton == 4)UpdateItemInfo();
		else if(selectButton == 5)UpdateCrystalInfo();
	}
	
	/// <summary>
	/// Number of rows per page. It must match the Button1..Button8 children under ListInfo.
	/// </summary>
	int listCount = 8;
	public void UpdateSkillInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;	
	
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Left"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),-1);
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Right"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),1);
		
		// The page label is written before the data is read, using maxPage for the current view.
		CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Count").GetComponent<UILabel>().text = nowPage + "/" + maxPage;

		//全件取得→IDソート→ページに入る件数を取得
		List<MasterSkillModel> skills = unit.validSkills;
		// Sorts the list returned by validSkills in place by ascending id, so the paging slices
		// are stable between calls.
		skills.Sort(delegate(MasterSkillModel x,MasterSkillModel y){return(x.id - y.id);});

		for(int i = 0;i < listCount;i++)
		{
			int idx = i + 1;

			// Maps a row to a position in the whole list. On page 2, row 0 gets index (2-1)*8+0 =
			// 8, the ninth skill. Rows past the end are hidden.
			int idx2 = ((nowPage -1) * listCount) + i;

			GameObject buttonObj = CustomGameObject.FindChild(ListInfo,"Buttons/Button" + idx);


			if(skills.Count > idx2)
			{
				buttonObj.SetActive(true);

				MasterSkillModel skill = skills[idx2];

				GameSkillModel vSkill = new GameSkillModel(unit,skill.id);
				
				GameView.UpdateAllSprite(buttonObj,"bg_a100_btn");

				CustomGameObject.FindChild(buttonObj,"Name").GetComponent<UILabel>().text = vSkill.displayName;

                // Modes 0 and 3 show no MP cost or element icon. Every other mode shows its
                // consume value and an element sprite.
                if (skill.mode == 3 || skill.mode == 0)
                {
                    CustomGameObject.FindChild(buttonObj, "Label").GetComponent<UILabel>().text = "";
                    CustomGameObject.FindChild(buttonObj, "Value").GetComponent<UILabel>().text = "";
                    CustomGameObject.FindChild(buttonObj, "Element").SetActive(false);
                }
                else
                {
                    CustomGameObject.FindChild(buttonObj, "Label").GetComponent<UILabel>().text = "MP";
                    CustomGameObject.FindChild(buttonObj, "Value").GetComponent<UILabel>().text = vSkill.consume.ToString() + "";
                    CustomGameObject.FindChild(buttonObj, "Element").SetActive(true);
                    // The element number is zero-padded to two digits, so element 3 selects
                    // "unit_zokusei_03".
                    CustomGameObject.FindChild(buttonObj, "Element").GetComponent<UISprite>().spriteName = "unit_zokusei_" + skill.element.ToString("D2");
                }
				CustomGameObject.FindChild(buttonObj,"Type").SetActive(false);

				CustomGameObject.FindChild(buttonObj,"Target").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
					
				CustomGameObject.FindChild(buttonObj,"Target").GetComponent<UILabel>().text 

				= GameWord.GetEffectTargetName((skill.battleEffect != null)?skill.battleEffect.target:0);

				// Passes the master skill as the click parameter. ActionButtonWindow treats view 3
				// separately.
				GameView.UpdateButtonAction(buttonObj,new GameCore.CallbackAndParam(ActionButtonWindow),skill);

			}
			else
			{
				buttonObj.SetActive(false);
			}
		
		}
	}

	/// <summary>
	/// Lists usable items with their owned count. The rows bind each UserItemModel as the click
	/// parameter, which ActionButtonWindow uses to start item use.
	/// </summary>
	public void UpdateItemInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;	
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Left"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),-1);		
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Right"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),1);

		CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Count").GetComponent<UILabel>().text = nowPage + "/" + maxPage;

		// A GameUnitModel gets an empty list, so all eight rows are hidden.
		List<UserItemModel> items = (typeof(GameUnitModel) == unit.GetType())?new List<UserItemModel>():UserItemModel.GetUseUnit();

        if (typeof(GameUnitModel) == unit.GetType())
        {
            // Overwrites the page count label set just above, so a GameUnitModel shows a fixed
            // text instead of page numbers.
            CustomGameObject.FindChild(ListInfo, "Buttons/Paging/Count").GetComponent<UILabel>().text = "選択不可";
        }

		for(int i = 0;i < listCount;i++)
		{
			int idx = i + 1;
			
			int idx2 = ((nowPage -1) * listCount) + i;
			
			GameObject buttonObj = CustomGameObject.FindChild(ListInfo,"Buttons/Button" + idx);
			
			if(items.Count > idx2)
			{
				buttonObj.SetActive(true);
				
				MasterItemModel item = items[idx2].masterItem;
				
				GameView.UpdateAllSprite(buttonObj,"bg_a100_btn");
				
				CustomGameObject.FindChild(buttonObj,"Name").GetComponent<UILabel>().text = item.name;
				
				CustomGameObject.FindChild(buttonObj,"Label").GetComponent<UILabel>().text = "所持数";
				
                CustomGameObject.FindChild(buttonObj, "Value").GetComponent<UILabel>().text = items[idx2].count.ToString();
				
                CustomGameObject.FindChild(buttonObj, "Element").SetActive(false);
                CustomGameObject.FindChild(buttonObj, "Type").SetActive(false);
				
				CustomGameObject.FindChild(buttonObj,"Target").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
				
				CustomGameObject.FindChild(buttonObj,"Target").GetComponent<UILabel>().text = "";

                GameView.UpdateButtonAction(buttonObj, new GameCore.CallbackAndParam(ActionButtonWindow), items[idx2]);
			}
			else
			{
				buttonObj.SetActive(false);
			}			
		}
	}

	/// <summary>
	/// Lists unit books whose crystal can be set for the unit's element. The unit's current crystal
	/// is highlighted, and each book row shows how many crystals are still free.
	/// </summary>
	public void UpdateCrystalInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;	
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Left"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),-1);		
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Right"),
		                                             new GameCore.CallbackAndParam(PagingForDetail),1);
		
		CustomGameObject.FindChild(ListInfo,"Buttons/Paging/Count").GetComponent<UILabel>().text = nowPage + "/" + maxPage;
		
		// The list is queried again on every redraw. maxPage runs the same query to size the
		// pages.
		List<UserUnitBookModel> books = UserUnitBookModel.GetPossibleSetCrystal(unit.element);

		for(int i = 0;i < listCount;i++)
		{
			int idx = i + 1;
			
			int idx2 = ((nowPage -1) * listCount) + i;
			
			GameObject buttonObj = CustomGameObject.FindChild(ListInfo,"Buttons/Button" + idx);
			
			if(books.Count > idx2)
			{
				buttonObj.SetActive(true);
				
				UserUnitBookModel book = books[idx2];

				CustomGameObject.FindChild(buttonObj,"Name").GetComponent<UILabel>().text = book.masterUnit.name + "";

                CustomGameObject.FindChild(buttonObj, "Label").GetComponent<UILabel>().text = "設定可能数";

                // Free count is the book's transCount minus the crystals of that master unit
                // already equipped. For example, 3 minus 1 equipped shows 2.
                CustomGameObject.FindChild(buttonObj, "Value").GetComponent<UILabel>().text = (book.transCount - UserUnitModel.GetEquipCrystalCount(book.masterUnitId)).ToString();
				
                CustomGameObject.FindChild(buttonObj, "Element").SetActive(false);
				CustomGameObject.FindChild(buttonObj,"Type").SetActive(false);

                CustomGameObject.FindChild(buttonObj, "Target").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
				
                // The row equal to the unit's current crystal offers removal and gets the selected
                // background. Every other row offers equipping.
                CustomGameObject.FindChild(buttonObj, "Target").GetComponent<UILabel>().text = (book.masterUnitId != unit.crystal)?"装備する":"外す";

                if (book.masterUnitId == unit.crystal)
                {
                    GameView.UpdateAllSprite(buttonObj, "bg_a100_btn_select");
                }
                else
                {
                    GameView.UpdateAllSprite(buttonObj, "bg_a100_btn");
                }

                GameView.UpdateButtonAction(buttonObj, new GameCore.CallbackAndParam(ActionButtonWindow), book);

			}
			else
			{
				buttonObj.SetActive(false);
			}			
		}
	}

	/// <summary>
	/// Click handler shared by all list rows. What param holds depends on selectButton: a
	/// MasterSkillModel in view 3, a UserItemModel in view 4, a UserUnitBookModel in view 5.
	/// </summary>
	public void ActionButtonWindow(object param)
	{
		if(selectButton == 3)
		{

		}
		else if(selectButton == 4)
		{
			// Starts item use as a coroutine on GameCore. The stored unit is cast to UserUnitModel
			// here.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().UseItem((UserUnitModel)this.unit,param as UserItemModel));
		}
		else if(selectButton == 5)
		{
			InterfaceModel unit = (InterfaceModel)this.unit;
			
			UserUnitBookModel book = param as UserUnitBookModel;

            // The condition is true when the book is already the unit's crystal or still has a
            // free crystal (transCount minus equipped count above zero).
            if (book.masterUnitId == unit.crystal || ((book.transCount - UserUnitModel.GetEquipCrystalCount(book.masterUnitId)) > 0))
			{
			}

		}
	}

	/// <summary>
	/// Fills the unit summary: name, power-up badge, level and experience, rarity sprite,
	/// personality, element and unit type.
	/// </summary>
	public void UpdateUnitInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		
		CustomGameObject.FindChild(UnitInfo,"Name").GetComponent<UILabel>().text = unit.name;

		// The power badge is hidden when powerUpCount is 0 or less, although its label is still
		// written.
		CustomGameObject.FindChild(UnitInfo,"Power").SetActive((unit.powerUpCount > 0));

		CustomGameObject.FindChild(UnitInfo,"Power/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();

		CustomGameObject.FindChild(UnitInfo,"LvValue").GetComponent<UILabel>().text = unit.lv + "";
		CustomGameObject.FindChild(UnitInfo,"LvTail").GetComponent<UILabel>().text = "/MAX" + unit.maxLv + "";

		// Both branches set the experience slider from exp and nextExp. Only the text differs, and
		// Exp2 is hidden at maximum level.
		if(unit.isMaxLv)
		{
			CustomGameObject.FindChild(UnitInfo,"Exp1").GetComponent<UILabel>().text = "最大レベルです";

			CustomGameObject.FindChild(UnitInfo,"Exp2").SetActive(false);

			GameView.UpdateSlider(CustomGameObject.FindChild(UnitInfo,"ExpBase"),unit.exp,unit.nextExp);
		}
		else
		{
			CustomGameObject.FindChild(UnitInfo,"Exp1").GetComponent<UILabel>().text = "次Lvまで";

			CustomGameObject.FindChild(UnitInfo,"Exp2").SetActive(true);

			CustomGameObject.FindChild(UnitInfo,"Exp2").GetComponent<UILabel>().text = "" + unit.nextExp + "";

			GameView.UpdateSlider(CustomGameObject.FindChild(UnitInfo,"ExpBase"),unit.exp,unit.nextExp);
		}

		// Rarities 1 to 6 map to rank sprites d, c, b, a, s and ss. Any other value leaves the
		// sprite as it was.
		if(unit.rare == 1)
		{
			CustomGameObject.FindChild(UnitInfo,"RankLabel/Sprite").GetComponent<UISprite>().spriteName
			= "rank_d";
		}
		else if(unit.rare == 2)
		{
			CustomGameObject.FindChild(UnitInfo,"RankLabel/Sprite").GetComponent<UISprite>().spriteName
			= "rank_c";
		}
		else if(unit.rare == 3)
		{
			CustomGameObject.FindChild(UnitInfo,"RankLabel/Sprite").GetComponent<UISprite>().spriteName
			= "rank_b";
		}
		else if(unit.rare == 4)
		{
			CustomGameObject.FindChild(UnitInfo,"RankLabel/Sprite").GetComponent<UISprite>().spriteName
			= "rank_a";
		}
		else if(unit.rare == 5)
		{
			CustomGameObject.FindChild(UnitInfo,"RankLabel/Sprite").GetComponent<UISprite>().spriteName
			= "rank_s";
		}
		else if(unit.rare == 6)
		{
            CustomGameObject.FindChild(UnitInfo, "RankLabel/Sprite").GetComponent<UISprite>().spriteName
            = "rank_ss";

            // Only the ss sprite is moved, to a fixed X of 151.96. Other rarities do not reset
            // that position.
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(UnitInfo, "RankLabel/Sprite"), 151.96f);
		}

		CustomGameObject.FindChild(UnitInfo,"PerLabel/Value").GetComponent<UILabel>().text = unit.masterPersonality.name;
		
		CustomGameObject.FindChild(UnitInfo,"ElementLabel/Value").GetComponent<UILabel>().text
		= GameWord.GetElementName(unit.element);
		
		CustomGameObject.FindChild(UnitInfo,"TypeLabel/Value").GetComponent<UILabel>().text
		= GameWord.GetUnitTypeName(unit.masterUnit.type);
	}

	/// <summary>
	/// Shows the unit's full-body sprite from its own atlas, resized by a global scale.
	/// </summary>
	public void UpdateUnit()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		
		CustomGameObject.FindChild(MainPanel,"Unit").GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		
		CustomGameObject.FindChild(MainPanel,"Unit").GetComponent<UISprite>().spriteName
		= unit.fullSptiteName;
		
		// MakePixelPerfect first resets the widget to the sprite's native size, so the scaling
		// below is applied once instead of stacking on each call.
		CustomGameObject.FindChild(MainPanel,"Unit").GetComponent<UISprite>().MakePixelPerfect();

        // The width and height are multiplied by GameValue.enemyUnitScale and truncated to int.
        // For example, a native width of 200 at scale 0.8 becomes 160.
        CustomGameObject.FindChild(MainPanel, "Unit").GetComponent<UISprite>().width = (int)(CustomGameObject.FindChild(MainPanel, "Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
        CustomGameObject.FindChild(MainPanel, "Unit").GetComponent<UISprite>().height = (int)(CustomGameObject.FindChild(MainPanel, "Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
	}

	/// <summary>
	/// Configures the four main action buttons. They work only for a UserUnitModel, because their
	/// handlers cast the unit to that type.
	/// </summary>
	public void UpdateButtons()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		
		// Logs whether the unit is a GameUnitModel.
		Debug.Log (typeof(GameUnitModel) == unit.GetType ());

		// For a GameUnitModel the buttons are dimmed, their labels greyed and their colliders
		// disabled. No click callbacks are bound in this branch.
		if(typeof(GameUnitModel) == unit.GetType ())
		{
			CustomGameObject.FindChild(MainPanel,"Buttons/Button1").GetComponent<UISprite>().alpha = 0.5f;
			CustomGameObject.FindChild(MainPanel,"Buttons/Button2").GetComponent<UISprite>().alpha = 0.5f;
			CustomGameObject.FindChild(MainPanel,"Buttons/Button3").GetComponent<UISprite>().alpha =  0.5f;
            CustomGameObject.FindChild(MainPanel, "Buttons/Button4").GetComponent<UISprite>().alpha = 0.5f;
			
			CustomGameObject.FindChild(MainPanel,"Buttons/Button1/Label").GetComponent<UILabel>().color = Color.gray;
            CustomGameObject.FindChild(MainPanel, "Buttons/Button2/Label").GetComponent<UILabel>().color = Color.gray;
            CustomGameObject.FindChild(MainPanel, "Buttons/Button3/Label").GetComponent<UILabel>().color = Color.gray;
            CustomGameObject.FindChild(MainPanel, "Buttons/Button4/Label").GetComponent<UILabel>().color = Color.gray;
			
			CustomGameObject.FindChild(MainPanel,"Buttons/Button1/Sprite").GetComponent<UISprite>().color = Color.gray;
            CustomGameObject.FindChild(MainPanel, "Buttons/Button2/Sprite").GetComponent<UISprite>().color = Color.gray;
		    CustomGameObject.FindChild(MainPanel, "Buttons/Button1").GetComponent<BoxCollider>().enabled = false;
                CustomGameObject.FindChild(MainPanel, "Buttons/Button2").GetComponent<BoxCollider>().enabled = false;
		            CustomGameObject.FindChild(MainPanel, "Buttons/Button3").GetComponent<BoxCollider>().enabled = false;
                    CustomGameObject.FindChild(MainPanel, "Buttons/Button4").GetComponent<BoxCollider>().enabled = false;

            CustomGameObject.FindChild(MainPanel, "Buttons/Button4/Crystal").SetActive(false);
		}
		else
		{
			GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel,"Buttons/Button1"),new GameCore.Callback(this.ActionButton1));
			
			GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel,"Buttons/Button2"),new GameCore.Callback(this.ActionButton2));
			
			GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel,"Buttons/Button3"),new GameCore.Callback(this.ActionButton3));
			
			GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel,"Buttons/Button4"),new GameCore.Callback(this.ActionButton4));

			// A favorite value of 2 selects the lock sprite and the matching label text. Any other
			// value selects the unlocked state.
			CustomGameObject.FindChild(MainPanel,"Buttons/Button2/Sprite").GetComponent<UISprite>().spriteName
			= (unit.favorite == 2)?"unit_rock":"unit_rock_off";

            CustomGameObject.FindChild(MainPanel, "Buttons/Button2/Label").GetComponent<UILabel>().text = (unit.favorite == 2) ? "保護しない" : "保護する";

            // The crystal marker on button 4 shows only when the unit has a crystal id above 0.
            CustomGameObject.FindChild(MainPanel, "Buttons/Button4/Crystal").SetActive(unit.crystal > 0);
		}
	}

	/// <summary>
	/// Fills the stat table. Each of the seven stat rows shows fixed, base, equipment, skill and
	/// added values in Val1 to Val5, and clears Val6. It then fills the equipment icons and the
	/// five equip slot names.
	/// </summary>
	private void UpdateParamsInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;

		// The row prefix selects the child path. For example, "StHp" + "/Val1" locates the HP
		// fixed-value label.
		string tmpStr = "StHp";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedHp.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.hp.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipHp.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillHp.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addHp.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StMp";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedMp.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.mp.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipMp.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillMp.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addMp.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StAtk";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedAtk.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.atk.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipAtk.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillAtk.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addAtk.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StDef";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedDef.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.def.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipDef.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillDef.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addDef.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StMat";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedMat.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.mat.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipMat.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillMat.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addMat.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StMdf";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedMdf.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.mdf.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipMdf.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillMdf.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addMdf.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		tmpStr = "StSpd";
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val1").GetComponent<UILabel>().text = unit.fixedSpd.ToString();
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val2").GetComponent<UILabel>().text = unit.spd.ToString();				
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val3").GetComponent<UILabel>().text = unit.equipSpd.ToString();		
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val4").GetComponent<UILabel>().text = unit.skillSpd.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val5").GetComponent<UILabel>().text = unit.addSpd.ToString();			
		CustomGameObject.FindChild(ParamsInfo,tmpStr + "/Val6").GetComponent<UILabel>().text = "";

		// Up to 16 icon slots named "1" to "16" are filled from GetValidEquipItem, which is called
		// again for each slot.
		for(int i = 0;i < 16;i++)
		{
			int idx = i + 1;

			GameObject slotSprite = CustomGameObject.FindChild(ParamsInfo,"EquipList/" + idx);

			// Slots that are not present in the layout are skipped.
			if(slotSprite != null)
			{
				if(unit.GetValidEquipItem().Count > i)
				{
					slotSprite.SetActive(true);
					
					int itemId = unit.GetValidEquipItem()[i];	
						
					// The item id is zero-padded to two digits, so id 7 selects "item_icon_07".
					slotSprite.GetComponent<UISprite>().spriteName = "item_icon_" + itemId.ToString("D2");
				}
				else
				{
					slotSprite.SetActive(false);
				}			
			}
		}

		// An empty slot shows a grey placeholder label made with NGUI colour markup. A filled slot
		// shows the equipment's name.
		CustomGameObject.FindChild (ParamsInfo, "Equip1/Val1").GetComponent<UILabel>().text = unit.equip_1 == null ? "[666666]装備なし[-]" : unit.equip_1.name;
		CustomGameObject.FindChild (ParamsInfo, "Equip2/Val1").GetComponent<UILabel>().text = unit.equip_2 == null ? "[666666]装備なし[-]" : unit.equip_2.name;
		CustomGameObject.FindChild (ParamsInfo, "Equip3/Val1").GetComponent<UILabel>().text = unit.equip_3 == null ? "[666666]装備なし[-]" : unit.equip_3.name;
		CustomGameObject.FindChild (ParamsInfo, "Equip4/Val1").GetComponent<UILabel>().text = unit.equip_4 == null ? "[666666]装備なし[-]" : unit.equip_4.name;
        CustomGameObject.FindChild(ParamsInfo, "Equip5/Val1").GetComponent<UILabel>().text = unit.equip_5 == null ? "[666666]装備なし[-]" : unit.equip_5.name;
	}

	/// <summary>
	/// The back button is bound by name strings instead of a callback delegate.
	/// </summary>
	public void UpdateBack()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TitlePanel,"Back"),
		                                             "Unit","DetailClose");

	}

	/// <summary>
	/// Number of pages in the active list, with a minimum of 1 for the non-list views.
	/// </summary>
	private int maxPage
	{
		get 
		{
			if(selectButton == 3)
			{
				InterfaceModel unit = (InterfaceModel)this.unit;
				
				int valMaxPage = unit.validSkills.Count - 1;

				// The skill count uses integer division. 17 skills give 16/8+1 = 3 pages, 16 give
				// 15/8+1 = 2, and 0 give -1/8+1 = 1, because C# integer division truncates toward
				// zero.
				return(Mathf.FloorToInt(valMaxPage / listCount) + 1);
			}
			else if(selectButton == 4)
			{
				// The item and crystal views use GameValue.CalMaxPageCount with the same queries
				// their list updates use.
				return GameValue.CalMaxPageCount(UserItemModel.GetUseUnit().Count,listCount);
			}
			else if(selectButton == 5)
			{
				InterfaceModel unit = (InterfaceModel)this.unit;
				return GameValue.CalMaxPageCount(UserUnitBookModel.GetPossibleSetCrystal(unit.element).Count,listCount);
			}
			
			return(1);
		}			
	}
	
	/// <summary>
	/// Paging callback for the Left (-1) and Right (+1) arrows. It wraps around at both ends and
	/// then redraws only the list.
	/// </summary>
	public void PagingForDetail(object param)
	{
		int paging = (int)param;
		
		int page = nowPage;
		
		// With 3 pages, going left from page 1 gives 0, which wraps to 3, and going right from
		// page 3 gives 4, which wraps to 1. Otherwise the step is applied directly.
		if(page + paging < 1)		nowPage = maxPage;
		else if(page + paging > maxPage)	nowPage = 1;
		else nowPage = page + paging;
		
		
		this.UpdateListInfo();
	}

	/// <summary>
	/// Opens equipment editing for this unit as a coroutine. It is reachable only for a
	/// UserUnitModel, because UpdateButtons binds it only in that case.
	/// </summary>
	public void ActionButton1()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Unit((UserUnitModel)this.unit));

	}

	public void ActionButton2()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Favorite((UserUnitModel)this.unit));

	}

	public void ActionButton3()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().RenameWindow((UserUnitModel)unit));
	}

	/// <summary>
	/// Opens the crystal list as view 5 on page 1, hiding the parameter and job sections, and draws
	/// it at once.
	/// </summary>
	public void ActionButton4()
	{
		selectButton = 5;
		nowPage = 1;
		ParamsInfo.SetActive(false);
		JobInfo.SetActive(false);
		ListInfo.SetActive(true);

        UpdateListInfo();
	}

	/// <summary>
	/// The non-list tabs neither reset nowPage nor redraw the list, because ListInfo is hidden
	/// while they are shown.
	/// </summary>
	public void ActionTabButton1()
	{
		selectButton = 1;
		ParamsInfo.SetActive(true);
		JobInfo.SetActive(false);
		ListInfo.SetActive(false);
	}
	public void ActionTabButton2()
	{
		selectButton = 2;
		ParamsInfo.SetActive(false);
		JobInfo.SetActive(true);
		ListInfo.SetActive(false);
	}
	/// <summary>
	/// Resets to page 1 before drawing, so the row index and page label are computed for the newly
	/// chosen list.
	/// </summary>
	public void ActionTabButton3()
	{
		selectButton = 3;
		nowPage = 1;
		ParamsInfo.SetActive(false);
		JobInfo.SetActive(false);
		ListInfo.SetActive(true);
		
		UpdateListInfo();
	}
	public void ActionTabButton4()
	{
		selectButton = 4;
		nowPage = 1;
		ParamsInfo.SetActive(false);
		JobInfo.SetActive(false);
		ListInfo.SetActive(true);
		
		UpdateListInfo();
	}
}
