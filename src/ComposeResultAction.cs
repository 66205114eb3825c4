/*
 * Shows the result of a unit merge by comparing the unit passed to Create, the before state, with
 * the currently selected unit, the after state. Every after value and difference is read from
 * UserUnitModel.GetSelect() each time it is used, so the selection must already hold the merged
 * unit when UpdateUI runs. UpdateInfo fills in the level, experience bars, stats, stat bonuses and
 * power-up count, and UpdateSt and UpdatePlus format each stat row. The OK and NG buttons hand
 * control back to ComposeController, to Base or to Material.
 */
using UnityEngine;

public class ComposeResultAction : UnitCommonAction {

    UserUnitModel beforeUserUnit;
    int _afterLv = -1;
    int _afterNeedExp = -1;


    public ComposeResultAction()
    {
    }

    /// <summary>
    /// Init must run before UpdateUI because selectUserUnit returns the stored before unit, and
    /// every before value in UpdateInfo comes from it.
    /// </summary>
    public static GameObject Create(GameObject parent, int depth,  UserUnitModel unit) {

        GameObject obj = GameView.CreatePanel("Compose/Result", parent, depth);
        obj.AddComponent<ComposeResultAction>();

        obj.GetComponent<ComposeResultAction>().Init(unit);
        obj.GetComponent<ComposeResultAction>().InitDepth();

        obj.GetComponent<ComposeResultAction>().UpdateUI();
        return obj;
    }
    UserUnitModel afterUserUnit {
        get
        {
            // Read fresh on every access, not cached, so it reflects whatever unit is selected at
            // that moment.
            return UserUnitModel.GetSelect();
        }
    }
    UserUnitModel selectUserUnit {
        get
        {
            return beforeUserUnit;
        }
    }
    GameObject Buttons { get { return CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Buttons"); } }
    GameObject Status { get { return CustomGameObject.FindChild(TopAnchor, "Info/Status"); } }
    GameObject Info { get { return CustomGameObject.FindChild(TopAnchor, "Info/Info"); } }
    GameObject Units { get { return Objects; } }
    bool isSelectForMaterial { get { return GameValue.selectList.Count > 0; } }

    public void Init(UserUnitModel unit) {
        beforeUserUnit = unit;
    }

    /// <summary>
    /// Each power-up adds 4 to the cap; for example normalLvMax 40 with 3 power-ups gives 52.
    /// </summary>
    int afterMaxLv { get { return selectUserUnit.normalLvMax + afterPowerUpCount * 4; } }
    /// <summary>
    /// Clamps the after level to the after cap; for example afterLv 55 against a cap of 52 yields
    /// 52, while 50 stays 50.
    /// </summary>
    int afterLvLimit { get { if(afterLv > afterMaxLv) return afterMaxLv; else return afterLv; } }
    int getExp { 
        get 
        { 
            int exp = 0;
            return exp; 
        } 
    }
    int afterLv { 
        get 
        { 
            return afterUserUnit.lv;
        } 
    }
    /// <summary>
    /// Cached in _afterNeedExp, where -1 means not computed yet.
    /// </summary>
    int afterNeedExp { get
        {
            if(_afterNeedExp > -1)
                return _afterNeedExp;

            MasterLevelUnitModel data = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);
            // Takes the needExp of the row for the next level and rarity (0 when no row exists)
            // and subtracts the experience already earned inside the current level, which is
            // totalExp minus the total needed to reach afterLv; getExp adds 0. Example: needExp
            // 500, totalExp 12300, level total 12000 gives 500 - 300 = 200.
            _afterNeedExp = (data == null ? 0 : data.needExp) - (afterUserUnit.totalExp + getExp - MasterLevelUnitModel.GetTotalExpCastLv(afterLv, selectUserUnit.rare));
            return _afterNeedExp;
        }
    }
    
    /// <summary>
    /// This and the following add properties return the after value minus the before value, so they
    /// are positive only when the merge raised that figure.
    /// </summary>
    int addPowerUp {
        get
        {
            int add = afterUserUnit.powerUpCount - beforeUserUnit.powerUpCount;
            return add;
        }
    }
    int addHp {
        get
        {
            int add = afterUserUnit.addHp - beforeUserUnit.addHp;
            return add;
        }
    }
    int addMp {
        get
        {
            int add = afterUserUnit.addMp - beforeUserUnit.addMp;
            return add;
        }
    }
    int addAtk {
        get
        {
            int add = afterUserUnit.addAtk - beforeUserUnit.addAtk;
            return add;
        }
    }
    int addDef {
        get
        {
            int add = afterUserUnit.addDef - beforeUserUnit.addDef;
            return add;
        }
    }
    int addSpd {
        get
        {
            int add = afterUserUnit.addSpd - beforeUserUnit.addSpd;
            return add;
        }
    }
    int addMat {
        get
        {
            int add = afterUserUnit.addMat - beforeUserUnit.addMat;
            return add;
        }
    }
    int addMdf {
        get
        {
            int add = afterUserUnit.addMdf - beforeUserUnit.addMdf;
            return add;
        }
    }
    int afterPowerUpCount {
        get
        {
            int count = afterUserUnit.powerUpCount;
            return count;
        }
    }
    
    /// <summary>
    /// Refreshes the buttons, the info panel, the unit list, the back button and the footer, in
    /// that order.
    /// </summary>
    public void UpdateUI() {
        UpdateConfirmButton();
        UpdateInfo();
        UpdateUnits();
        UpdateBackButton("Compose", "Base");
        UpdateFooter();
    }

    public void UpdateConfirmButton() {
        // OK goes on to ComposeController.Base and NG goes back to ComposeController.Material.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOK"), ActionOK, 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG, 1);
    }
    public void UpdateInfo() {
        DefaultDollAction.CreateNonPartyLabel(Info, selectUserUnit.id, -105, 115);

        CustomGameObject.FindChild(Info, "Name").GetComponent<UILabel>().text = selectUserUnit.name;
        CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor, "DetailWindow"), "GetExp").SetActive(false);

        // At or above the after cap, the panel shows the max-level text, an empty value, an empty
        // bar, and hides the after bar.
        if (afterMaxLv <= afterLv) {
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "最大Lvです";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = string.Empty;
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
            CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
        } else {
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "Lv." + (afterLv + 1) + "まで";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = "あと" + afterNeedExp + (string.Empty);
            
            // The ExpBase bar first shows the before unit's progress toward its own next level.
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), selectUserUnit.exp, selectUserUnit.nextLevel.needExp);

            // If the merge raised the level, the old bar is emptied and AfterBase shows progress
            // within the new level: the row's needExp minus the exp still needed, over needExp.
            if (selectUserUnit.lv < afterLv) {
                MasterLevelUnitModel data = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), data.needExp - afterNeedExp, data.needExp);
            } else {
                // Without a level-up, both bars measure against the before unit's next-level
                // requirement, so AfterBase shows how far the merge filled that same bar.
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), selectUserUnit.nextLevel.needExp - afterNeedExp, selectUserUnit.nextLevel.needExp);
            } 
        }
        
        // The level row uses the clamped after level, so it never shows more than the new cap.
        UpdateSt(CustomGameObject.FindChild(Info, "LvSt"), selectUserUnit.lv, afterLvLimit);
        
        // The before value uses the pre-merge level and bonuses. The after value uses the clamped
        // level plus the power-up difference, the pre-merge bonuses and the bonus differences.
        UpdateSt(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.GetLvHp(selectUserUnit.lv) + selectUserUnit.addHp, selectUserUnit.GetLvHp(afterLvLimit,addPowerUp) + selectUserUnit.addHp + addHp);
        UpdateSt(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.GetLvMp(selectUserUnit.lv) + selectUserUnit.addMp, selectUserUnit.GetLvMp(afterLvLimit,addPowerUp) + selectUserUnit.addMp + addMp);
        UpdateSt(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.GetLvAtk(selectUserUnit.lv) + selectUserUnit.addAtk, selectUserUnit.GetLvAtk(afterLvLimit,addPowerUp) + selectUserUnit.addAtk + addAtk);
        UpdateSt(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.GetLvDef(selectUserUnit.lv) + selectUserUnit.addDef, selectUserUnit.GetLvDef(afterLvLimit,addPowerUp) + selectUserUnit.addDef + addDef);
        UpdateSt(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.GetLvMat(selectUserUnit.lv) + selectUserUnit.addMat, selectUserUnit.GetLvMat(afterLvLimit,addPowerUp) + selectUserUnit.addMat + addMat);
        UpdateSt(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.GetLvMdf(selectUserUnit.lv) + selectUserUnit.addMdf, selectUserUnit.GetLvMdf(afterLvLimit,addPowerUp) + selectUserUnit.addMdf + addMdf);
        UpdateSt(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.GetLvSpd(selectUserUnit.lv) + selectUserUnit.addSpd, selectUserUnit.GetLvSpd(afterLvLimit,addPowerUp) + selectUserUnit.addSpd + addSpd);
        
        // Each bonus label gets the before bonus and the gain from the merge.
        UpdatePlus(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.addHp,addHp);
        UpdatePlus(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.addMp,addMp);
        UpdatePlus(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.addAtk,addAtk);
        UpdatePlus(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.addDef,addDef);
        UpdatePlus(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.addMat,addMat);
        UpdatePlus(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.addMdf,addMdf);
        UpdatePlus(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.addSpd,addSpd);

        // When power-ups rose, the count is highlighted yellow and the level-cap text shows the
        // old maxLv and the new cap, using the same formula as afterMaxLv.
        if (afterPowerUpCount > selectUserUnit.powerUpCount) {
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = "[FFFF00]" + afterPowerUpCount + "[-]/" + GameValue.maxPowerUp;
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + " → " + (selectUserUnit.normalLvMax + afterPowerUpCount * 4) + ")";
        } else {
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = afterPowerUpCount + "/" + GameValue.maxPowerUp;
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + ")";
        }
    }
    
    /// <summary>
    /// Before is always written. The After label and the st1 object are shown only when the value
    /// rose; an equal or lower after value clears After.
    /// </summary>
    void UpdateSt(GameObject obj , int before, int after) {
        CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = before + (string.Empty);
        if (before < after) {
            CustomGameObject.FindChild(obj, "st1").SetActive(true);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]" + after + "[-]";
        } else {
            CustomGameObject.FindChild(obj, "st1").SetActive(false);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = string.Empty;
        }
    }
    /// <summary>
    /// A gain shows the total bonus in yellow, capped at GameValue.maxPlusValue; with no gain an
    /// existing bonus shows plainly, and a zero bonus clears the label. Example: value 5, plus 4,
    /// cap 8 gives yellow +8.
    /// </summary>
    void UpdatePlus(GameObject obj , int value, int plus) {
        if(plus > 0) {
            int viewPlus = value + plus;
            if(viewPlus > GameValue.maxPlusValue)
                viewPlus = GameValue.maxPlusValue;
            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "[FFFF00]+" + viewPlus + "[-]";
        } else if(value > 0 && plus < 1) {
            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "+" + value  + (string.Empty);
        } else {
            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = string.Empty;
        }
    }
    public void UpdateUnits() {
        // The result screen shows no unit list, so the inherited scroll panel is hidden.
        ScrollPanel.SetActive(false);
    }
    public void ActionNG() { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Material()); }
    public void ActionOK() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Base());
    }
}
