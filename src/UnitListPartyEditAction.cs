/*
 * Shows the unit list for party editing, with the party strip visible. Create sorts the list,
 * selects party slot 1 and then builds the UI. Picking a unit opens the party confirm step, but
 * only for units that pass isPartyEdit. Tapping the slot that is already selected asks to remove
 * that slot's member, and tapping any other slot just selects it. In both cases the party strip is
 * redrawn.
 */
using UnityEngine;

public class UnitListPartyEditAction : UnitCommonAction
{
    public static UnitListPartyEditAction instance = null;
    public static GameObject Create(GameObject parent, int depth)
    {
        // Drops the component of any earlier instance before the static slot is reused.
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<UnitListPartyEditAction>();
        instance.InitDepth();
        instance.UpdateSort();
        // selectValue holds the current party slot; it is set before UpdateUI so the first drawing
        // shows slot 1 as selected.
        GameValue.selectValue = 1;
        instance.UpdateUI();
        return obj;
    }

    public void UpdateUI()
    {
        UpdateBackButton("Unit", "Top");
        UpdateFooter();
        UpdateList();
        UpdateParty();
        UpdateCount();
    }
    public override GameObject CreateData(int id, int index)
    {
        // Same five-column grid, with columns 120 apart and rows 200 apart.
        var obj = PartyEditDollAction.Create(GetUnitPanel(index), id, -240 + (index % 5 * 120), startPos + (-200 * (index / 5)));
        obj.name = "Unit" + index;
        return obj;
    }

    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<PartyEditDollAction>().Load(id);
    }

    public override void UpdateEndPos(GameObject lastObject)
    {
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<PartyEditDollAction>().endPos);
    }

    public override void ActionUnitSelect(object param)
    {
        UserUnitModel unit = param as UserUnitModel;
        // Units that fail isPartyEdit are ignored, with no feedback.
        if (unit.isPartyEdit)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().Confirm(unit));
            
        }
    }
    
    public override void ActionPartySelect(object param)
    {
        // The slot number is parsed from param's string form; text that is not a number makes
        // int.Parse throw.
        int number = int.Parse(param.ToString());
        if (number == GameValue.selectValue)
        {
            // With no selected party, or an empty slot, there is nothing to remove and no prompt
            // opens.
            UserUnitModel unitModel = UserPartyModel.GetNowSelect() != null ? UserPartyModel.GetNowSelect().GetMemeber(number) : null;
            if (unitModel != null)
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().RemoveConfirm(unitModel));
            }
        }
        else
        {
            GameValue.selectValue = int.Parse(param.ToString());
        }
        // Runs on both branches, so the strip reflects either the new selection or the unchanged
        // one.
        UpdateParty();
    }
}
