/*
 * Shows the unit book as a paged grid of up to 100 entries per page, built from the master unit
 * book list. Create replaces the previous static instance, and UpdateUI clamps the static page
 * index, sets up the header, footer and page arrows, and shows the page count. UpdateListAsync
 * then fills the page's slots one per frame through UpdateData, either reusing or creating each
 * entry, and places the scroll end marker under the last visible entry. Page arrows change the
 * static page index and ask BookController to rebuild the list, so the page is kept when the panel
 * is created again. Tapping an entry opens its detail only when the unit's bookFlg is above zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BookListAction : UnitCommonAction
{
    public static BookListAction instance = null;
    /// <summary>
    /// Static, so the current page is kept when Create destroys and replaces the instance.
    /// </summary>
    static int nowPage;
    int onePageCount = 100;

    public BookListAction()
    {
    }

    public static GameObject Create(GameObject parent, int depth)
    {
        // Removes the previous instance's component before the new panel gets its own, so only one
        // instance stays referenced.
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<BookListAction>();

        instance.UpdateUI();

        return obj;
    }

    /// <summary>
    /// Number of pages for the cached sort list at onePageCount entries per page; the page logic
    /// keeps the current page within 0 to maxPage - 1.
    /// </summary>
    int maxPage
    {
        get { return GameValue.CalMaxPageCount(sortUnits.Count, onePageCount); }
    }

    public void UpdateUI()
    {
        // Clamps a page index left out of range by the page arrows: a negative index becomes 0,
        // and an index at or past maxPage becomes the last page.
        if (nowPage == 0)
        {
        }
        else if (nowPage < 0)
        {
            nowPage = 0;
        }
        else if (nowPage >= maxPage)
        {
            nowPage = maxPage - 1;
        }

        Party.SetActive(false);
        Sort.SetActive(false);

        SettingTitle("ユニット図鑑");
        UpdateBackButton("Unit", "Top");
        UpdateFooter();
        UpdateCount();

        PageWindow.SetActive(true);
        InitDepth();

        UpdatePage();
        UpdatePageCount();
    }

    protected override void UpdatePage()
    {
        // Left is shown only after the first page and Right only before the last, so the arrows
        // cannot step past either end.
        FindChild(PageWindow, "Left").SetActive(nowPage > 0);
        FindChild(PageWindow, "Right").SetActive(nowPage < maxPage - 1);

        GameView.UpdateButtonAction(FindChild(PageWindow, "Right"), ActionNextPage);
        GameView.UpdateButtonAction(FindChild(PageWindow, "Left"), ActionPrevPage);
    }

    protected override void UpdatePageCount()
    {
        // The page index is 0-based, so page 0 of 3 is shown as "1 / 3".
        FindChild(PageWindow, "Count").GetComponent<UILabel>().text = "" + (nowPage + 1) + " / " + maxPage + "";
    }

    protected override void ActionPrevPage()
    {
        // Only the static index is changed here; UpdateUI clamps it on the rebuild that ReList
        // starts.
        nowPage--;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().ReList());
    }

    protected override void ActionNextPage()
    {
        nowPage++;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().ReList());
    }

    protected List<MasterUnitModel> books
    {
        get { return MasterUnitModel.GetBookList(); }
    }

    protected override int panelCount
    {
        get { return 100; }
    }

    /// <summary>
    /// Built once from the book list, with one GameSortModel per master unit holding only its id,
    /// then cached in sortUnits_; later calls return the same list.
    /// </summary>
    protected override List<GameSortModel> sortUnits
    {
        get
        {
            if (sortUnits_ != null)
            {
                return sortUnits_;
            }

            List<GameSortModel> sortunits = new List<GameSortModel>();

            foreach (MasterUnitModel master in books)
            {
                GameSortModel sort = new GameSortModel();
                sort.id = master.id;
                sortunits.Add(sort);
            }

            sortUnits_ = sortunits;

            return sortunits;
        }
    }

    /// <summary>
    /// The shown count is always the total, since nothing here is filtered out.
    /// </summary>
    protected override int nowCount
    {
        get { return maxCount; }
    }

    protected override int maxCount
    {
        get { return sortUnits.Count; }
    }

    protected override void UpdateSort()
    {
        GameView.UpdateButtonAction(Sort, ActionSort);
    }

    protected override void UpdateCount()
    {
        FindChild(Header, "Count").GetComponent<UILabel>().text = "全 " + maxCount + " 体";
    }

    /// <summary>
    /// Slot i maps to list index i + onePageCount * nowPage, so slot 3 on page 2 reads entry 203.
    /// Past the end of the list gameSort is null, and UpdateData hides that slot. One slot is
    /// filled per frame.
    /// </summary>
    public virtual IEnumerator UpdateListAsync()
    {
        GameObject lastObject = null;

        for (int i = 0; i < onePageCount; i++)
        {
            int index = i + onePageCount * nowPage;
            GameSortModel gameSort = sortUnits.Count > index ? sortUnits[index] : null;

            GameObject obj = UpdateData(gameSort, i);

            if (obj != null && obj.activeSelf)
            {
                lastObject = obj;
            }

            yield return null;
        }

        //
        // 最後の要素から位置を計算する
        //
        yield return null;
        if (lastObject != null)
        {
            UpdateEndPos(lastObject);
        }

        yield return null;
        SettingScroll();
    }

    /// <summary>
    /// Reuses the slot's existing object when there is one and creates it otherwise. A missing sort
    /// entry or master unit hides the slot, and the returned object is null when nothing existed
    /// for it.
    /// </summary>
    public override GameObject UpdateData(GameSortModel gameSort, int index)
    {
        MasterUnitModel masterUnit = gameSort != null ? gameSort.masterUnit : null;

        GameObject obj = GetUnitObject(index);

        if (masterUnit != null)
        {
            if (obj == null)
            {
                obj = CreateData(masterUnit.id, index);
                obj.name = "Unit" + index;

                obj.AddComponent<UIDragScrollView>();
                obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
                // Binds the tap handler to this slot's current unit, on both the new and the
                // reused path.
                ActionSelectUnitList(obj, masterUnit);
            }
            else
            {
                obj.SetActive(true);
                LoadData(obj, masterUnit);
                ActionSelectUnitList(obj, masterUnit);
            }
        }
        else
        {
            if (obj != null) obj.SetActive(false);
        }

        return obj;
    }

    /// <summary>
    /// Lays entries out in five columns 120 apart from x = -240, with rows 200 apart from startPos.
    /// For example, index 7 goes to x = -240 + 2 * 120 = 0 and y = startPos - 200.
    /// </summary>
    public override GameObject CreateData(int id, int index)
    {
        GameObject obj = BookUnitDollAction.Create(GetUnitPanel(index), MasterUnitModel.Find(x => x.id == id), (-240 + (index % 5) * 120), (startPos + (-200 * (index / 5))));
        obj.name = "Unit" + index;

        return obj;
    }

    public void LoadData(GameObject obj, MasterUnitModel masterUnit)
    {
        obj.GetComponent<BookUnitDollAction>().Load(masterUnit);
    }

    public override void UpdateEndPos(GameObject lastObject)
    {
        FindChild(ScrollPanel, "EndPos").SetPositionY(lastObject.GetComponent<BookUnitDollAction>().endPos);
    }

    public void ActionSelectUnitList(GameObject obj, MasterUnitModel masterUnit)
    {
        GameView.UpdateButtonAction(obj, ActionUnitSelect, masterUnit);
    }

    public override void ActionUnitSelect(object param)
    {
        // Units with bookFlg of 0 or less ignore the tap.
        MasterUnitModel masterUnit = param as MasterUnitModel;
        if (masterUnit.bookFlg > 0)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Detail(masterUnit));
        }
    }
}
