/*
 * Confirms turning a player unit into a crystal, which the detail text warns cannot be undone. It
 * shows the unit's doll, element sprite, job stat modifiers and job skill names, and on OK starts
 * CrystalController.Execute and destroys the window. Init stores the unit before UpdateUI reads
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalConfirmAction : CommonWindowAction
{
    /// <summary>
    /// Set by Init and read by UpdateUI and ActionOK; it must be non-null before either runs.
    /// </summary>
    private UserUnitModel userUnit;

	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
	{
		var g = GameView.CreatePanel("Crystal/Confirm", parent, depth);
		g.AddComponent<CrystalConfirmAction>();
		g.GetComponent<CrystalConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<CrystalConfirmAction>().Init(userUnit);
		g.GetComponent<CrystalConfirmAction>().UpdateUI();
		g.GetComponent<CrystalConfirmAction>().PlayWindow();
		return g;
	}
	
    protected override string title {
        get {
	    	return "クリスタル化";
        }
    }

    protected override string detail {
        get {
	    	return "※クリスタル化したユニットは元に戻せません\nクリスタル化しますか？";
        }
    }

    public void Init(UserUnitModel userUnit)
    {
        this.userUnit = userUnit;
        Init();
    }
    
	public void UpdateUI()
	{
		DefaultDollAction.Create(Window, userUnit.id, -173, 135);
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Crystal"), userUnit.elementDollSpriteName());

        UpdateSt(userUnit.nowMasterJob.masterJobChara.hp, "StHp");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mp, "StMp");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.atk, "StAtk");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.def, "StDef");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mat, "StMat");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mdf, "StMdf");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.spd, "StSpd");
        // スキル
        List<string> skillNames = new List<string>();
	    // Skill names come from jobSkills in their order, one per line; none leaves the label
	    // empty.
	    foreach(MasterSkillModel item in userUnit.jobSkills) {
	    	skillNames.Add(item.name);
	    }
        CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", skillNames.ToArray());
	}

    /// <summary>
    /// Shows a stat modifier as up to three icons under St/&lt;path&gt; without moving them: the
    /// sign picks the up or down sprite, 2 hides the third icon, 1 leaves only the middle one, 3 or
    /// more shows all three, and 0 shows only the middle icon with the same sprite. For example 1
    /// gives a single up icon and -3 three down icons.
    /// </summary>
    private void UpdateSt(int value, string path)
    {
        // All icons are re-enabled first because earlier calls may have hidden some.
        CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/2").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(true);
        if(value != 0) {
            int count = Mathf.Abs(value);
            CustomGameObject.FindChild(Window, "St/" + path + "/1").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            CustomGameObject.FindChild(Window, "St/" + path + "/3").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            if(count == 2) {
                CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
            }else if(count == 1) {
                CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
                CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
            }
        } else {
            CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = "crystal_states_same";
            CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
            CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
        }
    }

	public override void ActionOK ()
	{
		// API呼び出し
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(userUnit));
		Destroy(this.gameObject);
	}
}
