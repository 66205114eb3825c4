/*
 * Unit list screen for choosing a unit to crystallize. Create clears the shared selection state
 * and builds the list through the base class, which calls CreateData, LoadData and UpdateEndPos
 * for each entry. Tapping a unit opens the CrystalController confirmation only for eligible units.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalBaseAction : UnitCommonAction
{
    public CrystalBaseAction()
    {
    }

    public static CrystalBaseAction instance = null;

    public static GameObject Create(GameObject parent, int depth)
    {
        // Only one list exists at a time; the previous component is destroyed before a new panel
        // is built.
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<CrystalBaseAction>();
        instance.InitDepth();

        // Selection is reset before UpdateUI, so the list starts with nothing selected.
        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new List<int>();
        instance.UpdateUI();

        return obj;
    }

    protected override string detail {
        get
        {
			return "クリスタル化するユニットを選択してください。\nクリスタルは同属性のユニットに装備できます。\nクリスタルを装備するステータスが変化し、\nクリスタル化したユニットのスキルが使用できるようになります。\n条件：上限開放、Lv、熟練度が全て最大のユニット";
        }
    }
    
    public void UpdateUI()
    {
        Party.SetActive(false);
		SettingTitle ("クリスタル化");
        InitDepth();
        UpdateSort();
        UpdateBackButton("Unit", "Top");
        UpdateFooter();
        UpdateList();
        UpdateCount();
        UpdateDetailAndButtonWindow();
        SettingScroll();
    }

    public override void ActionDetailAndButtonWindow()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().TutorialFarst());
    }

    public override GameObject CreateData(int id, int index)
    {
        // Lays units out five per row, 120 apart from x -240, with rows 200 lower each. Example:
        // index 7 is column 2, row 1, so x 0 and y startPos - 200.
        GameObject obj = CrystalDollAction.Create(GetUnitPanel(index), id, -240 + index % 5  * 120, startPos + -200 * (index / 5));
        obj.name = "Unit" + index;
        return obj;
    }
    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<CrystalDollAction>().Load(id);
    }

    public override void UpdateEndPos(GameObject lastObject)
    {
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<CrystalDollAction>().endPos);
    }

    public override void ActionUnitSelect(object param)
    {
        UserUnitModel model = param as UserUnitModel;
        // Taps on units that are not crystal-ready, or that are in the party, do nothing.
        if(model.isCrystal && !model.isParty)
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Confirm(model));
    }
}
