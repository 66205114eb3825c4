/*
 * Crystal panel for one unit. It shows the unit's job stat ratings as icons, the name and skill
 * names of the equipped crystal job, and a scrolling list of CrystalEquipButtonAction rows for
 * crystals of the same element. Create destroys any previous instance and then calls Init, which
 * stores the unit and sets the back button and depth, before UpdateUI. UpdateList reuses rows by
 * name between refreshes and hides the extra ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CrystalInfoAction : CommonAction
{
    public CrystalInfoAction()
    {
    }

    public static CrystalInfoAction instance = null;
    UserUnitModel userUnit;
    
    public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit) {
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Crystal/Info", parent, depth);
        instance = obj.AddComponent<CrystalInfoAction>();
        instance.Init(userUnit);
        instance.UpdateUI();
        return obj;
    }
    
    /// <summary>
    /// Queried again on every access, so each use inside UpdateList's loop runs a new lookup by the
    /// unit's element.
    /// </summary>
    List<UserUnitBookModel> books { get { return UserUnitBookModel.GetPossibleSetCrystal( userUnit.element ); } }
    
	public void Init (UserUnitModel userUnit)
	{
		GameObject st = CustomGameObject.FindChild (TopAnchor, "Info/St");
		// The unit must be stored before UpdateUI, since both the stat icons and the list read it.
		this.userUnit = userUnit;
		DefaultDollAction.CreateNonPartyLabel (TopAnchor, userUnit.id, -230, -210);
		UpdateBackButton ("Crystal", "Close");
		InitDepth ();
	}
    public void UpdateUI() {
        UpdateUnitInfo();
        UpdateList();
    }

    void UpdateUnitInfo()
    {
        UpdateSt(userUnit.masterJobChara.hp, "StHp");
        UpdateSt(userUnit.masterJobChara.mp, "StMp");
        UpdateSt(userUnit.masterJobChara.atk, "StAtk");
        UpdateSt(userUnit.masterJobChara.def, "StDef");
        UpdateSt(userUnit.masterJobChara.mat, "StMat");
        UpdateSt(userUnit.masterJobChara.mdf, "StMdf");
        UpdateSt(userUnit.masterJobChara.spd, "StSpd");
        // With no crystal job, the label shows the no-equipment text and the skill list is
        // cleared.
        if (userUnit.crystalJob != null)
        {
            CustomGameObject.FindChild(TopAnchor, "Info/Label").GetComponent<UILabel>().text = "[7cf7ff]" + userUnit.crystalJob.name + "[-]";
            List<string> descriptions = new List<string>();
            foreach (MasterSkillModel skillModel in userUnit.crystalJob.learnSkill)
            {
                descriptions.Add(skillModel.name);
            }

            // Skill names are joined one per line into a single label.
            CustomGameObject.FindChild(TopAnchor, "Info/SkillDetail").GetComponent<UILabel>().text = string.Join("\n", descriptions.ToArray());
        }
        else
        {
            CustomGameObject.FindChild(TopAnchor, "Info/Label").GetComponent<UILabel>().text = "装備なし";
            CustomGameObject.FindChild(TopAnchor, "Info/SkillDetail").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Shows a stat rating as up to three icons. All three are switched on first, then the sign
    /// selects the up or down sprite and the size hides icons. 3 or more keeps all three, 2 hides
    /// the third, and 1 keeps only the middle one. Zero shows the middle icon with the same sprite.
    /// Example: -2 gives down sprites on icons 1 and 2.
    /// </summary>
    void UpdateSt(int value, string path)
    {
        CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/1").SetActive(true);
        CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/2").SetActive(true);
        CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/3").SetActive(true);
        if (value != 0)
        {
            int abs = Mathf.Abs(value);

            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/1").GetComponent<UISprite>().spriteName = value > 0 ? "crystal_states_up":"crystal_states_down";
            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/2").GetComponent<UISprite>().spriteName = value > 0 ? "crystal_states_up":"crystal_states_down";
            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/3").GetComponent<UISprite>().spriteName = value > 0 ? "crystal_states_up":"crystal_states_down";

            if (abs == 2)
                CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/3").SetActive(false);
            else if (abs == 1)
            {
                CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/1").SetActive(false);
                CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/3").SetActive(false);
            }
                
        }
        else
        {
            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/2").GetComponent<UISprite>().spriteName = "crystal_states_same";
            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/1").SetActive(false);
            CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "St/" + path + "/3").SetActive(false);
        }
    }
    void UpdateList() {
        // The child count is taken before new rows are added, so it bounds the later loop that
        // hides rows left over from a longer earlier list.
        int k = Objects.transform.childCount;
        for (int i = 0; i < books.Count; i ++) {
            GameObject obj = CustomGameObject.FindChild(Objects, "Show" + i);
            // A new row is made only when no Show row exists for this index; existing ones are
            // reactivated and refreshed with the current book.
            if (obj == null){
                obj = CrystalEquipButtonAction.Generate(Objects, books[i], userUnit, i);
                obj.name = "Show" + i;
                // Lets dragging a row scroll the list instead of only the empty area.
                obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
            }else {
                obj.SetActive(true);
                obj.GetComponent<CrystalEquipButtonAction>().Setting(books[i], userUnit, i);
                obj.GetComponent<CrystalEquipButtonAction>().UpdateUI();
            }
            // The EndPos marker is moved for every row, so it ends at the last row's end position.
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<CrystalEquipButtonAction>().endPos);
        }
        // Example: 5 rows from an earlier refresh and now 3 books, so Show3 and Show4 are
        // deactivated, not destroyed.
        for (int i = books.Count; i < k ; i++){
            GameObject unit = CustomGameObject.FindChild(Objects, "Show" + i);
            if (unit != null){
                unit.SetActive(false);
            }
        }
        SettingScroll();
    }
}
