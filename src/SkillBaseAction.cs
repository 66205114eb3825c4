/*
 * Shows the unit list screen used to choose the base unit for skill inheritance, with one doll per
 * unit in a five-column grid. Create clears any earlier choice by resetting the selected unit id
 * to -1 and replacing the selection list before UpdateUI runs. Picking a unit stores its id in
 * GameValue and starts the SkillController material step on GameCore.
 */
using UnityEngine;

public class SkillBaseAction : UnitCommonAction
{
    public static SkillBaseAction instance = null;
    public static GameObject Create(GameObject parent, int depth)
    {
        // Drops the component of any earlier instance before a new panel takes the static slot.
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<SkillBaseAction>();
        instance.InitDepth();
        // -1 marks no base unit chosen yet.
        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new System.Collections.Generic.List<int>();
        instance.UpdateUI();
        return obj;
    }

    protected override string detail
    {
        get
        {
            return "新たなスキルを習得させたいユニットを\n選択してください。";
        }
    }

    public void UpdateUI()
    {
        // The party strip is hidden on this screen.
        Party.SetActive(false);
        SettingTitle("スキル継承　ベース選択");
        InitDepth();
        UpdateBackButton("Unit", "Top");
        UpdateFooter();
        UpdateList();
        UpdateCount();
        UpdateDetailAndButtonWindow();
        SettingScroll();
    }

    public override void ActionDetailAndButtonWindow()
    {
        // The tutorial coroutine is started on GameCore's instance, not on this component, so its
        // lifetime is tied to GameCore.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().TutorialFarst());
    }

    public override GameObject CreateData(int id, int index)
    {
        // Five dolls per row: x = -240 + column * 120 and y = startPos - 200 * row. For index 7,
        // column 2 and row 1 give x = 0 and y = startPos - 200.
        var obj = SkillBaseDollAction.Create(GetUnitPanel(index), id, -240 + (index % 5 * 120), startPos + (-200 * (index / 5)));
        obj.name = "Unit" + index;
        return obj;
    }

    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<SkillBaseDollAction>().Load(id);
    }

    public override void UpdateEndPos(GameObject lastObject)
    {
        // EndPos takes the given doll's end position, which bounds the scroll area.
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<SkillBaseDollAction>().endPos);
    }

    public override void ActionUnitSelect(object param)
    {
        // The cast yields null for any other type, and reading id would then throw, so param must
        // be a UserUnitModel.
        UserUnitModel unit = param as UserUnitModel;
        GameValue.selectUserUnitId = unit.id;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().Material());
    }
}
