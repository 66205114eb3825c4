/*
 * Shows a read-only book card for a master unit: its doll with rank, job stat modifiers as arrow
 * icons, learnable skill names and growth ranks. Create passes the unit to Init, which stores it
 * before UpdateUI runs, and the title and detail properties read it too, so that order matters.
 * The window is in single mode and NG simply destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookUnitWindowAction : CommonWindowAction
{
    /// <summary>
    /// Set once by Init; title, detail and UpdateUI all dereference it, so it must not be null when
    /// they run.
    /// </summary>
    private MasterUnitModel unit;

	public static GameObject Create(GameObject parent, int depth, MasterUnitModel unit)
	{
		var g = GameView.CreatePanel("Book/UnitConfirm", parent, depth);
		g.AddComponent<BookUnitWindowAction>();
		g.GetComponent<BookUnitWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<BookUnitWindowAction>().Init(unit);
		g.GetComponent<BookUnitWindowAction>().UpdateUI();
		g.GetComponent<BookUnitWindowAction>().PlayWindow();

        // After PlayWindow both panels switch to explicit render-queue starts, the inner MainPanel
        // at 3100 and the outer panel at 3095, so the inner content keeps the later queue.
        g.GetComponent<BookUnitWindowAction>().GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        g.GetComponent<BookUnitWindowAction>().GetComponent<UIPanel>().startingRenderQueue = 3095;
        g.GetComponent<BookUnitWindowAction>().MainPanel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        g.GetComponent<BookUnitWindowAction>().MainPanel.GetComponent<UIPanel>().startingRenderQueue = 3100;
		return g;
	}

    protected override string title {
        get {
	    	// Produces text like "ID.12 [FFFF00]Name", where the NGUI color tag tints the name
	    	// yellow.
	    	return "ID." + unit.bookId + " [FFFF00]" + unit.name + string.Empty;
        }
    }

    protected override string detail {
        get {
	        return unit.masterJob.detail;
        }
    }

    public void Init(MasterUnitModel unit)
    {
        this.unit = unit;
        Init();
        // ソロプレイのみ
        SingleMode();
    }

	protected override string buttonTextNG {
		get {
			return "閉じる";
		}
	}
	
    public void UpdateUI()
    {
        var d = MasterUnitDollAction.Create(Window, unit, -160, 135);
        d.GetComponent<MasterUnitDollAction>().ShowRank();

        // スキル
        List<string> skillNames = new List<string>();
        // Names are collected in learnSkill order and joined one per line; an empty list leaves
        // the label blank.
        foreach(MasterSkillModel skill in unit.masterJob.learnSkill) {
	        skillNames.Add(skill.name);
        }
        UpdateSt(unit.masterJob.masterJobChara.hp, "StHp");
        UpdateSt(unit.masterJob.masterJobChara.mp, "StMp");
        UpdateSt(unit.masterJob.masterJobChara.atk, "StAtk");
        UpdateSt(unit.masterJob.masterJobChara.def, "StDef");
        UpdateSt(unit.masterJob.masterJobChara.mat, "StMat");
        UpdateSt(unit.masterJob.masterJobChara.mdf, "StMdf");
        UpdateSt(unit.masterJob.masterJobChara.spd, "StSpd");
        // 解説
        CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", skillNames.ToArray());

        GameObject p = CustomGameObject.FindChild(Window, "GrowParam");
        // Only the HP row passes true to UpdateStatusRank; the other six pass false.
        UpdateStatusRank(CustomGameObject.FindChild(p, "HpParam/Value"), unit.hp, true);
        UpdateStatusRank(CustomGameObject.FindChild(p, "MpParam/Value"), unit.mp, false);
        UpdateStatusRank(CustomGameObject.FindChild(p, "AtkParam/Value"), unit.atk, false);
        UpdateStatusRank(CustomGameObject.FindChild(p, "DefParam/Value"), unit.def, false);
        UpdateStatusRank(CustomGameObject.FindChild(p, "SpdParam/Value"), unit.spd, false);
        UpdateStatusRank(CustomGameObject.FindChild(p, "MatParam/Value"), unit.mat, false);
        UpdateStatusRank(CustomGameObject.FindChild(p, "MdfParam/Value"), unit.mdf, false);
    }

    /// <summary>
    /// Draws one stat modifier as up to three icons under St/&lt;path&gt;: the sign picks the up or
    /// down sprite and the magnitude picks how many show. A value of 3 or more shows all three at x
    /// 20, 40 and 60; 2 shows two at 30 and 50; 1 shows only the middle icon at 40; 0 shows only
    /// the middle icon with the same sprite. For example -2 gives two down icons at 30 and 50.
    /// </summary>
    private void UpdateSt(int value, string path)
    {
        // All three icons are re-enabled first so icons hidden by a previous call do not stay
        // hidden.
        CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/2").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(true);
        if(value != 0) {
            int count = Mathf.Abs(value);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/1"), 20);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/2"), 40);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/3"), 60);
            CustomGameObject.FindChild(Window, "St/" + path + "/1").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            CustomGameObject.FindChild(Window, "St/" + path + "/3").GetComponent<UISprite>().spriteName = 
                (value > 0 ? "crystal_states_up" : "crystal_states_down");
            if(count == 2) {
                CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/1"), 30);
                CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/2"), 50);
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

    /// <summary>
    /// Closes by destroying the window directly instead of going through the base NG handler.
    /// </summary>
    public override void ActionNG()
    {
        Destroy(this.gameObject);
    }
}
