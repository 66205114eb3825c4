/*
 * Shared base for unit-list screens: it fills a paged grid of the user's units and a four-slot
 * party strip from global GameValue state, and binds their buttons to callbacks that subclasses
 * assign. UpdateList reads the current page from GameValue.pageNowUserUnit and lays out
 * GameValue.pageUnitCount frames under Window/Objects, while UpdateParty shows the party numbered
 * GameValue.selectParty. The arrow handlers PagingForList and PagingForParty change that global
 * number and redraw, so they only fire after an Update method has bound them to the buttons.
 * sortUnits builds a descending ranking keyed by the user's sortForUnit setting and caches it per
 * setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonUnitAction : CommonAction
{
	protected GameCore.CallbackAndParam callbackParam; //ユニットにセットされるコールバック
	protected GameCore.CallbackAndParam callbackParamParty; //パーティにセットされるコールバック

	protected GameCore.Callback callbackFootLeft; //左下のハンドラ
	/// <summary>
	/// Party slot (1 to 4) highlighted by UpdateParty, which compares it with each slot number n; a
	/// value outside 1 to 4 highlights none.
	/// </summary>
	public int selectMember = 1;

	/// <summary>
	/// Cached result of sortUnits and the sortForUnit value it was built with; sortUnits_ is null
	/// until the first read, which forces a build.
	/// </summary>
	private List<GameSortModel> sortUnits_ = null;
	private int lastSort = -100;
	protected GameObject margeParty; //パーティモードではないときにパーティを参照できる

	public virtual GameObject Window
	{
		get{
			return CustomGameObject.FindChild(MainPanel,"Window");
		}
	}

	public virtual GameObject Party
	{
		get{
			// A caller can supply its own party panel through margeParty; otherwise the child
			// named Party under MainPanel is used.
			if(margeParty != null)
			{
				return margeParty;
			}
			return CustomGameObject.FindChild(MainPanel,"Party");
		}
	}

	public virtual GameObject Detail
	{
		get{
			return CustomGameObject.FindChild(MainPanel,"Detail");
		}
	}

	public virtual GameObject Objects
	{
		get{
			return CustomGameObject.FindChild(Window,"Objects");
		}
	}

	public List<GameSortModel> sortUnits
	{
		get
		{
			// The cache is reused while the sort key is unchanged; the unit list itself is not
			// rechecked here.
			if(sortUnits_ != null && lastSort == UserModel.myUser.sortForUnit)
			{
				return sortUnits_;
			}

			var l = nowPageUnits;
			var r = new List<GameSortModel>();
			foreach(var unit in l)
			{
				var g = new GameSortModel();
				g.id = unit.id;
				// Keys 1 to 13 pick a stat as the sort value; any other key, including 0, falls
				// back to the unit id.
				if(UserModel.myUser.sortForUnit == 1)
				{
					g.value = unit.lv;
				}
				else if(UserModel.myUser.sortForUnit == 2)
				{
					g.value = unit.fixedHp;
				}
				else if(UserModel.myUser.sortForUnit == 3)
				{
					g.value = unit.fixedMp;
				}
				else if(UserModel.myUser.sortForUnit == 4)
				{
					g.value = unit.fixedAtk;
				}
				else if(UserModel.myUser.sortForUnit == 5)
				{
					g.value = unit.fixedDef;
				}
				else if(UserModel.myUser.sortForUnit == 6)
				{
					g.value = unit.fixedMat;
				}
				else if(UserModel.myUser.sortForUnit == 7)
				{
					g.value = unit.fixedMdf;
				}
				else if(UserModel.myUser.sortForUnit == 8)
				{
					g.value = unit.fixedSpd;
				}
				else if(UserModel.myUser.sortForUnit == 9)
				{
					g.value = unit.totalAdd;
				}
				else if(UserModel.myUser.sortForUnit == 10)
				{
					g.value = unit.rare;
				}
				else if(UserModel.myUser.sortForUnit == 11)
				{
					g.value = unit.element;
				}
				else if(UserModel.myUser.sortForUnit == 12)
				{
					g.value = unit.powerUpCount;
				}
				else if(UserModel.myUser.sortForUnit == 13)
				{
					g.value = unit.favorite;
				}
				else
				{
					g.value = unit.id;
				}
				r.Add(g);
			}

			// An ascending sort followed by Reverse gives descending order, e.g. levels 5, 12, 8
			// become 12, 8, 5.
			r.Sort((GameSortModel x, GameSortModel y) => {
				return (int)(x.value - y.value);
			});
			r.Reverse();

			sortUnits_ = r;

			lastSort = UserModel.myUser.sortForUnit;

			return r;

		}
	}

	public List<UserUnitModel> nowPageUnits
	{
		get
		{

			// Returns every unit rather than one page; UpdateList does the page slicing by index.
			var l = UserUnitModel.GetAllUnits();
			return UserUnitModel.GetAllUnits();
		}
	}

	public void SettingText(string name)
	{
		CustomGameObject.FindChild(TitlePanel,"Center/Text").GetComponent<UILabel>().text = name;
	}

	public void SettingDetail(string detail)
	{
		CustomGameObject.FindChild(Detail,"Label").GetComponent<UILabel>().text = detail;
	}

	public void UpdateList()
	{
		var fs = CustomGameObject.FindChild(Window,"Select");
		if(fs != null)
		{
			// Page counter shown as now/max, e.g. 2/5.
			fs.GetComponent<UILabel>().text = GameValue.pageNowUserUnit + "/" + GameValue.pageMaxUserUnit;
		}

		var footL = CustomGameObject.FindChild(Window,"Left");
		if(footL != null)
		{
			GameView.UpdateButtonAction(footL,PagingForList,-1);
			// The left arrow hides on page 1 and the right arrow on the last page; PagingForList
			// does not clamp, so these hidden arrows are what keep the page in range.
			footL.SetActive(GameValue.pageNowUserUnit > 1);
		}

		var footR = CustomGameObject.FindChild(Window,"Right");
		if(footR != null)
		{
			GameView.UpdateButtonAction(footR,PagingForList,1);
			footR.SetActive(GameValue.pageNowUserUnit < GameValue.pageMaxUserUnit);
		}

		var footRightL = CustomGameObject.FindChild(Window,"FootRight");
		if(footRightL != null)
		{
			CustomGameObject.FindChild(footRightL,"Value").GetComponent<UILabel>().text = GameValue.displayUnitCount;
		}

		var footLeft = CustomGameObject.FindChild(Window,"FootLeft");
		if(footLeft != null)
		{
			// FootLeft is shown only when a subclass has set callbackFootLeft.
			if(callbackFootLeft != null)
			{
				footLeft.SetActive(true);
				GameView.UpdateButtonAction(footLeft,callbackFootLeft);
			}
			else
			{
				footLeft.SetActive(false);
			}
		}



		for(int i = 0;i < GameValue.pageUnitCount;i ++)
		{
			// Maps slot i to an index in the full unit list: with 10 per page on page 3, slot 0
			// reads index 20.
			var index = i + (GameValue.pageNowUserUnit - 1) * GameValue.pageUnitCount;
			var u = nowPageUnits.Count>index ? nowPageUnits[index] : null;
			// Frames are children named 1 to pageUnitCount; slots past the end of the list are
			// hidden and lose their handler.
			var f = CustomGameObject.FindChild(Objects,(i+1).ToString());
			if(u != null)
			{
				f.SetActive(true);
				f.GetComponent<UnitFrameAction>().SettingId(u.id);
				f.GetComponent<UnitFrameAction>().SettingForUser();
				f.GetComponent<UnitFrameAction>().SettingContent();
				// When CheckContent passes, the frame is greyed only if no unit callback exists;
				// otherwise units already in GameValue.selectList stay enabled, and the rest are
				// greyed and pass null to the callback instead of the unit.
				if(f.GetComponent<UnitFrameAction>().CheckContent())
				{
					f.GetComponent<UnitFrameAction>().SettingDisable(callbackParam == null);
					GameView.UpdateButtonAction(f,callbackParam,u);
				}
				else if(GameValue.selectList.Contains(u.id))
				{
					f.GetComponent<UnitFrameAction>().SettingDisable(false);
					GameView.UpdateButtonAction(f,callbackParam,u);
				}
				else
				{
					f.GetComponent<UnitFrameAction>().SettingDisable(true);
					GameView.UpdateButtonAction(f,callbackParam,null);
				}
			}
			else
			{
				f.SetActive(false);
				GameView.UpdateButtonAction(f,(GameCore.Callback)null);
			}
		}
	}

	public void UpdateParty(bool isUpdateUnit = true)
	{
		var covertDialog = CustomGameObject.FindChild(Party,"Count/Select");
		if(covertDialog != null)
		{
			covertDialog.GetComponent<UILabel>().text = GameValue.selectParty.ToString();
		}

		var ArrowL = CustomGameObject.FindChild(Party,"ArrorL");
		if(ArrowL != null)
		{
			GameView.UpdateButtonAction(ArrowL,PagingForParty,-1);
		}
		var ArrowR = CustomGameObject.FindChild(Party,"ArrorR");
		if(ArrowR != null)
		{
			GameView.UpdateButtonAction(ArrowR,PagingForParty,1);
		}
		// With isUpdateUnit false only the party number and arrows are refreshed; slot frames keep
		// what they showed.
		if(isUpdateUnit == false)
		{
			return;
		}

		// A missing party or an empty member slot both show an empty frame; each slot passes its
		// number n to callbackParamParty.
		var economy = UserPartyModel.GetByNumber(GameValue.selectParty);
		for(int i = 0; i < 4; i++)
		{
			var n = i + 1;
			var f = CustomGameObject.FindChild(Party, n.ToString());
			if(economy != null)
			{
				UserUnitModel u = economy.GetMemeber(n);
				if(u != null)
				{
					f.GetComponent<UnitFrameAction>().SettingId(u.id);
					f.GetComponent<UnitFrameAction>().SettingForUser();
				}
				else
				{
					f.GetComponent<UnitFrameAction>().SettingForEmpty();
				}
			}
			else
			{
				f.GetComponent<UnitFrameAction>().SettingForEmpty();
			}
			f.GetComponent<UnitFrameAction>().SettingSelected(n == selectMember);
			GameView.UpdateButtonAction(f, callbackParamParty, n);
		}
	}

	public void PagingForParty(object param)
	{
		// Steps the party number by the arrow's step and wraps within 1 to 4: from 1 a step of -1
		// goes to 4, and from 4 a step of +1 goes to 1.
		var i = (int)param;
		var now = GameValue.selectParty;
		if(now + i < 1)
		{
			GameValue.selectParty = 4;
		}
		else if(now + i > 4 )
		{
			GameValue.selectParty = 1;
		}
		else
		{
			GameValue.selectParty = now + i;
		}
		UpdateParty();
	}
	public void PagingForList(object param)
	{
		var i = (int)param;
		var now = GameValue.pageNowUserUnit;
		GameValue.pageNowUserUnit = now + i;
		UpdateList();
	}

}
