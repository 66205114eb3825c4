/*
 * Lists the player's units as a grid of dolls in a scrolling view and shows a four-slot party
 * strip above it; subclasses override the virtual hooks to pick the units, the text and what a tap
 * does. The sortUnits property builds and caches a list ordered by the user's sort key. UpdateList
 * or UpdateListAsync walks that list and reuses or creates a doll per index, spread over panels of
 * panelCount dolls. Dolls past the end are hidden, and the EndPos marker follows the last doll.
 * UpdateParty redraws the strip from the currently selected party.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitCommonAction : CommonAction {
	/// <summary>
	/// Cached result of sortUnits. It is rebuilt only when the sort key changes or Reset clears it,
	/// so a change in the unit list alone is not picked up until Reset is called.
	/// </summary>
	protected List<GameSortModel> sortUnits_ = null;
	/// <summary>
	/// Sort key the cache was built with; until the first build the null cache already forces a
	/// rebuild.
	/// </summary>
	int lastSort = -100;
	
	//Party
	protected virtual GameObject Party { get { return CustomGameObject.FindChild(TopAnchor, "Party"); } }
	//詳細
	protected virtual GameObject DetailWindow { get { return CustomGameObject.FindChild(BottomAnchor, "DetailWindow"); } }
	//合成
	protected virtual GameObject ComposeMaterialWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type1Window"); } }
	//売却
	protected virtual GameObject SellWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type2Window"); } }
	protected virtual GameObject PageWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type3Window"); } }
	//進化、スキル
	protected virtual GameObject DetailAndButtonWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type4Window"); } }
	//表示順
	protected virtual GameObject Sort { get { return CustomGameObject.FindChild(Header, "Sort"); } }
	
	//パネルごとのユニット数
	protected virtual int panelCount { get { return 100; } }
	//表示する内容
	protected virtual string detail { get { return string.Empty; } }
	//ユニット一覧（ベース）
	protected virtual List<UserUnitModel> units { get { return UserUnitModel.GetAllUnits(); } }
	//ユニット表示開始位置
	protected virtual int startPos { get { return Party.activeSelf ? 135 : 373; } }
	/// <summary>
	/// The list is built ascending by value and then reversed, so larger values come first.
	/// Example: levels 3, 10, 7 sort to 3, 7, 10 and end as 10, 7, 3. Ties may come out in any
	/// order, because List.Sort is not stable.
	/// </summary>
	protected virtual List<GameSortModel> sortUnits { get {
		if (sortUnits_ != null && lastSort == UserModel.myUser.sortForUnit) {
			return sortUnits_;
		}
		
		List<UserUnitModel> userUnits = units;
		List<GameSortModel> sortList = new List<GameSortModel>();
		foreach (UserUnitModel userUnit in userUnits) {
			GameSortModel gameSort = new GameSortModel();
			gameSort.id = userUnit.id;
			if (UserModel.myUser.sortForUnit == 1) {
				gameSort.value = userUnit.lv;
			} else if (UserModel.myUser.sortForUnit == 2) {
				gameSort.value = userUnit.fixedHp;
			} else if (UserModel.myUser.sortForUnit == 3) {
				gameSort.value = userUnit.fixedMp;
			} else if (UserModel.myUser.sortForUnit == 4) {
				gameSort.value = userUnit.fixedAtk;
			} else if (UserModel.myUser.sortForUnit == 5) {
				gameSort.value = userUnit.fixedDef;
			} else if (UserModel.myUser.sortForUnit == 6) {
				gameSort.value = userUnit.fixedMat;
			} else if (UserModel.myUser.sortForUnit == 7) {
				gameSort.value = userUnit.fixedMdf;
			} else if (UserModel.myUser.sortForUnit == 8) {
				gameSort.value = userUnit.fixedSpd;
			} else if (UserModel.myUser.sortForUnit == 9) {
				gameSort.value = userUnit.totalAdd;
			} else if (UserModel.myUser.sortForUnit == 10) {
				// Not negated because the list ends in descending order, so a higher rarity gives a
				// larger value and lands higher.
				gameSort.value = userUnit.rare;//レア度は大きい方が上位
			} else if (UserModel.myUser.sortForUnit == 11) {
				// Negated so a smaller element ends up first after the descending order: elements
				// 1 and 2 become -1 and -2, and -1 lands above -2.
				gameSort.value = userUnit.element * -1; //-1をかけて、属性小さい => 上位
			} else if (UserModel.myUser.sortForUnit == 12) {
				gameSort.value = userUnit.powerUpCount;
			} else if (UserModel.myUser.sortForUnit == 13) {
				gameSort.value = userUnit.favorite;
			} else {
				// Any key not listed above, including the first build's default, orders by id, so
				// newer ids come first when ids grow.
				gameSort.value = userUnit.id;
			}
			sortList.Add(gameSort);
		}
		sortList.Sort((x, y) => { return x.value - y.value; });
		sortList.Reverse();
		sortUnits_ = sortList;
		lastSort = UserModel.myUser.sortForUnit;
		return sortList;
	} }
	
	//現在のユニット数
	protected virtual int nowCount { get { return sortUnits.Count; } }
	//最大のユニット数
	protected virtual int maxCount { get { return UserModel.myUser.maxUnitCount; } }
	
	protected virtual void UpdateSort() {
		GameView.UpdateButtonAction(Sort, ActionSort);
	}
	
	public virtual void ActionSort() {
		// UnitController's Sort coroutine gets a function that yields a fresh redraw coroutine, so
		// it can rebuild the list after the key changes.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Sort(() => { return UpdateListAsync(); }));
	}
	
	protected virtual void UpdateCount() {
		CustomGameObject.FindChild(Header, "Count").GetComponent<UILabel>().text = nowCount + "/" + maxCount;
	}
	
	/// <summary>
	/// Synchronous redraw with no scroll setup; callers such as UnitListNewAction.UpdateUI call
	/// SettingScroll afterwards.
	/// </summary>
	public virtual void UpdateList()  {
		GameObject lastObject = null;
		for (int i = 0; i < nowCount; i++) {
			GameSortModel gameSort = sortUnits[i];
			GameObject obj = UpdateData(gameSort, i);
			if (obj != null) {
				lastObject = obj;
			}
		}

		// Hides leftover dolls from an earlier, longer list. GetObjectsCount counts existing
		// children across all panels.
		for (int i = nowCount; i < GetObjectsCount(); i++) {
			int index = i;
			GameObject obj = GetUnitObject(index);
			obj.SetActive(false);
		}

		if (lastObject != null) {
			UpdateEndPos(lastObject);
		}
	}

	/// <summary>
	/// Same steps as UpdateList, but it yields a frame after each doll so large lists don't stall
	/// one frame. It sets up the scroll only after EndPos has moved.
	/// </summary>
	public virtual IEnumerator UpdateListAsync() {
		GameObject lastObject = null;
		for (int i = 0; i < nowCount; i++) {
			GameSortModel gameSort = sortUnits[i];
			GameObject obj = UpdateData(gameSort, i);
			if (obj != null) {
				lastObject = obj;
			}
			yield return null;
		}
		
		for (int i = nowCount; i < GetObjectsCount(); i++) {
			int index = i;
			GameObject obj = GetUnitObject(index);
			obj.SetActive(false);
			yield return null;
		}
		
		yield return null;
		
		if (lastObject != null) {
			UpdateEndPos(lastObject);
		}
		
		yield return null;
		
		//スクロールバーの設定
		SettingScroll();
	}

	/// <summary>
	/// Drops the cached order so the next sortUnits read rebuilds it from units.
	/// </summary>
	public void Reset() {
		sortUnits_ = null;
	}
	
	/// <summary>
	/// The doll for a slot is found by its name "Unit"+index. It is created on first use and
	/// reloaded when reused, and a null unit hides it. The return value can be null, which callers
	/// skip when tracking the last doll.
	/// </summary>
	public virtual GameObject UpdateData(GameSortModel gameSort, int index) {
		UserUnitModel userUnit = gameSort.userUnit;
		
		GameObject obj = GetUnitObject(index);
		if (userUnit != null) {
			if (obj == null) {
				obj = CreateData(userUnit.id, index);
				obj.name = "Unit" + index;
				// Lets a drag that starts on a doll scroll the list.
				obj.AddComponent<UIDragScrollView>();
				obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
				ActionSelectUnitList(obj, userUnit);
			} else {
				obj.SetActive(true);
				LoadData(obj, userUnit.id);
				ActionSelectUnitList(obj, userUnit);
			}
		} else {
			if(obj == null) {
				return obj;
			}
			obj.SetActive(false);
		}

		return obj;
	}

	/// <summary>
	/// Sums the children of panels named Panel0, Panel1, … for as many indices as Objects has
	/// children; a missing name counts as 0.
	/// </summary>
	public virtual int GetObjectsCount() {
		int nowCount = 0;
		for (int i = 0; i < Objects.transform.childCount; i++) {
			nowCount += CustomGameObject.FindChild (Objects, "Panel" + i) != null ? CustomGameObject.FindChild (Objects, "Panel" + i).transform.childCount : 0;
		}
		return nowCount;
	}

	/// <summary>
	/// Index 250 with panelCount 100 maps to Panel2. A missing panel is created at the scroll
	/// panel's depth, so even a lookup can add a panel.
	/// </summary>
	public virtual GameObject GetUnitPanel(int index) {
		GameObject panel = CustomGameObject.FindChild(Objects, "Panel" + index / panelCount);
		if (panel == null) {
			panel = GameView.CreatePanel("Common/Panel", Objects, ScrollPanel.GetComponent<UIPanel>().depth);
			panel.name = "Panel" + index / panelCount;
		}
		return panel;
	}

	public virtual GameObject GetUnitObject(int index) {
		return CustomGameObject.FindChild(GetUnitPanel(index), "Unit" + index);
	}

	public virtual GameObject CreateData(int id, int index) {
		// Five per row: x is -240 + column*120, giving -240 to 240; y drops 200 per row from
		// startPos. Index 7 is column 2, row 1, so it sits at x 0 and y startPos-200.
		GameObject obj = DefaultDollAction.Create(GetUnitPanel(index), id, -240 + ((index % 5) * 120), startPos + (-200 * (index / 5)));
		obj.name = "Unit" + index;
		return obj;
	}

	public virtual void LoadData(GameObject obj, int id) {
		obj.GetComponent<DefaultDollAction>().Load(id);
	}
	
	public virtual void UpdateEndPos(GameObject lastObject) {
		// Moves the scroll panel's EndPos child to the Y value the last doll reports as endPos.
		CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<DefaultDollAction>().endPos);
	}

	public virtual void ActionSelectUnitList(GameObject obj, UserUnitModel userUnit) {
		GameView.UpdateButtonAction(obj, ActionUnitSelect , userUnit);
	}
	
	/// <summary>
	/// No-op hook; subclasses decide what tapping a doll does.
	/// </summary>
	public virtual void ActionUnitSelect(object param) {
	}

	/// <summary>
	/// Slots 1 to 4 read from the selected party, and id -1 marks an empty slot or no party. x is
	/// -135 + (slot-1)*121, so slot 4 sits at 228. The tap handler is bound with the slot number
	/// only when the doll is first created.
	/// </summary>
	public virtual void UpdateParty() {
		for (int i = 1; i <= 4; i++) {
			UserUnitModel userUnit = UserPartyModel.GetNowSelect() != null ? UserPartyModel.GetNowSelect().GetMemeber(i) : null;
			int id = userUnit != null ? userUnit.id : -1;
			
			GameObject obj = CustomGameObject.FindChild(Party, "Unit" + i);
			if (obj == null) {
				obj = PartyDollAction.Create(Party, id, -135 + ((i - 1) * 121), 9);
				obj.name = "Unit" + i;
				GameView.UpdateButtonAction(obj, ActionPartySelect , i);
			} else {
				obj.GetComponent<PartyDollAction>().Load(id);
			}
			
			// Highlights only the slot equal to GameValue.selectValue.
			obj.GetComponent<PartyDollAction>().ActiveSelect(GameValue.selectValue == i);
		}
		
		CustomGameObject.FindChild(Party, "Count/Select").GetComponent<UILabel>().text = GameValue.selectParty.ToString();
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Party, "ArrowR"), ActionParty, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Party, "ArrowL"), ActionParty, -1);
	}
	
	/// <summary>
	/// The step is +1 or -1 from the arrows or a flick; the strip is redrawn for the new party.
	/// </summary>
	public virtual void ActionParty(object param) {
		int add = (int)param;
		GameValue.selectParty += add;
		UpdateParty();
	}
	
	public virtual void ActionPartySelect(object param) {
	}
	
	/// <summary>
	/// The base detail is empty, so this window stays hidden unless a subclass supplies text.
	/// </summary>
	protected virtual void UpdateDetailWindow() {
		if (detail != string.Empty) {
			DetailWindow.SetActive(true);
			CustomGameObject.FindChild(DetailWindow, "Label").GetComponent<UILabel>().text = detail;
		} else {
			DetailWindow.SetActive(false);
		}
	}
	
	protected virtual void UpdateDetailAndButtonWindow() {
		if (detail != string.Empty) {
			DetailAndButtonWindow.SetActive(true);
			CustomGameObject.FindChild(DetailAndButtonWindow, "Label").GetComponent<UILabel>().text = detail;
			GameView.UpdateButtonAction(CustomGameObject.FindChild(DetailAndButtonWindow, "Button"), ActionDetailAndButtonWindow);
		} else {
			DetailAndButtonWindow.SetActive(false);
		}
	}
	
	public virtual void ActionDetailAndButtonWindow() {
	}

	protected virtual void UpdatePage() {
		GameView.UpdateButtonAction(CustomGameObject.FindChild(PageWindow, "Right"), ActionNextPage);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(PageWindow, "Left"), ActionPrevPage);
	}
	
	protected virtual void UpdatePageCount() {
		// The base page count is always blank; subclasses that page override it.
		CustomGameObject.FindChild(PageWindow, "Count").GetComponent<UILabel>().text = string.Empty;
	}
	
	protected virtual void ActionPrevPage() {
	}
	
	protected virtual void ActionNextPage() {
	}
}
