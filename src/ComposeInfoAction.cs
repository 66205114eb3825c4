/*
 * Confirms an enhancement by showing the chosen base unit's current level and stats next to the
 * values predicted after consuming the materials in GameValue.selectList. Most figures are
 * computed properties that read the base through UserUnitModel.GetSelect and loop over the
 * selected ids, skipping ids that no longer match a unit. afterLv and afterNeedExp are cached in
 * fields with -1 meaning not yet computed, so they hold for the life of this component, which
 * Create builds anew each time. UpdateUI wires the OK and NG buttons, fills the info and status
 * panels and lays out ten material slots; OK goes on to Confirm only when materials are selected,
 * while NG or any slot returns to material selection.
 */
using UnityEngine;

/// <summary>
/// 強化内容確認画面
/// </summary>
public class ComposeInfoAction : UnitCommonAction {

    /// <summary>
    /// -1 means not computed; filled on the first read of afterLv.
    /// </summary>
    private int _afterLv = -1;

    /// <summary>
    /// -1 means not computed; once afterNeedExp stores a value of zero or more it is returned
    /// unchanged.
    /// </summary>
    private int _afterNeedExp = -1;

    // 選択中ユニット
    private UserUnitModel selectUserUnit {
        get {
            return UserUnitModel.GetSelect();
        }
    }

    // ボタン
    private GameObject Buttons {
        get {
            return CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Buttons");
        }
    }

    // status
    private GameObject Status {
        get {
            return CustomGameObject.FindChild(TopAnchor, "Info/Status");
        }
    }

    // info
    private GameObject Info {
        get {
            return CustomGameObject.FindChild(TopAnchor, "Info/Info");
        }
    }

    // units
    private GameObject Units {
        get {
            // Alias for the inherited Objects container that UpdateUnits fills.
            return Objects;
        }
    }

    // 素材が選択されているか？
    private bool isSelectForMaterial {
        get {
            return (GameValue.selectList.Count > 0);
        }
    }
    
    // 1 プラス＋4 = 5(2)
    // 最大LV
    private int afterMaxLv {
        // Each power-up adds 4 levels to the normal cap: normalLvMax 40 with afterPowerUpCount 2
        // gives 48.
        get {
            return selectUserUnit.normalLvMax + (afterPowerUpCount * 4);
        }
    }

    // 上限Lv取り扱い
    private int afterLvLimit {
        get {
            // Predicted level clipped to the new cap; used for the LV row and as the level passed
            // to the stat formulas.
            if (afterLv > afterMaxLv) {
                return afterMaxLv;
            } else {
                return afterLv;
            }
        }
    }

    // 獲得した経験値
    private int getExp {
        get {
            int resultExp = 0;

            // Each material's exp depends on the base unit's element; ids with no matching unit
            // add nothing, and an empty selection gives 0.
            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    resultExp += userUnit.GetFusionExp(selectUserUnit.element);
                }
            }

            return resultExp;
        }
    }

    // 合成後Lv
    private int afterLv {
        get {

            // A base already at max level keeps its level whatever exp is added; otherwise the
            // level is read back from the base's total exp plus getExp at its rarity.
            if (_afterLv == -1) {
                if (selectUserUnit.isMaxLv) {
                    _afterLv = selectUserUnit.lv;
                } else {
                    _afterLv = MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getExp, selectUserUnit.rare);
                }
            }

            return _afterLv;
        }
    }

    // 合成後必要経験値
    private int afterNeedExp {
        get {

            if (_afterNeedExp > -1) {
                return _afterNeedExp;
            }

            // Row for the level after afterLv at the base's rarity; when no such row exists the
            // needed exp counts as 0.
            MasterLevelUnitModel afterLevel = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);
            int afterMaxExp = afterLevel == null ? 0 : afterLevel.needExp;

            // Takes away the progress already past afterLv: with needExp 500, combined exp 1300
            // and 1000 returned for afterLv, the result is 500 - (1300 - 1000) = 200.
            _afterNeedExp = afterMaxExp - (selectUserUnit.totalExp + getExp - MasterLevelUnitModel.GetTotalExpCastLv(afterLv, selectUserUnit.rare));

            return _afterNeedExp;
        }
    }

    // 獲得したパワーアップ総数
    private int addPowerUp {
        get {
            int resultPowerUp = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                // Only materials of the same master unit count, each giving 1 plus its own
                // powerUpCount; the base's count is not included, unlike afterPowerUpCount. The
                // sum is the second argument of the GetLv stat methods.
                if (userUnit != null && userUnit.masterUnitId == selectUserUnit.masterUnitId) {
                    resultPowerUp += 1;
                    resultPowerUp += userUnit.powerUpCount;
                }
            }

            return resultPowerUp;
        }
    }

    // 獲得HP合計
    private int addHp {
        get {
            // This and the six sums after it follow one pattern: add each found material's plus
            // value for one stat, skip missing ids, and leave capping to UpdatePlus.
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addHp;
                }
            }

            return add;
        }
    }

    // 獲得MP合計
    private int addMp {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addMp;
                }
            }

            return add;
        }
    }

    // 獲得ATK合計
    private int addAtk {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addAtk;
                }
            }

            return add;
        }
    }

    // 獲得DEF合計
    private int addDef {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addDef;
                }
            }

            return add;
        }
    }

    // 獲得SPD合計
    private int addSpd {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addSpd;
                }
            }

            return add;
        }
    }

    // 獲得知力合計
    private int addMat {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addMat;
                }
            }

            return add;
        }
    }

    // 獲得精神合計
    private int addMdf {
        get {
            int add = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    add += userUnit.addMdf;
                }
            }

            return add;
        }
    }

    private int afterPowerUpCount {
        get {
            // Starts from the base's own count, adds 1 per same-master material and every found
            // material's powerUpCount, then caps at GameValue.maxPowerUp: base 1, one same-master
            // material with 0 and another unit with 2 gives 1 + 1 + 2 = 4.
            int resultPowerUp = selectUserUnit.powerUpCount;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null && userUnit.masterUnitId == selectUserUnit.masterUnitId) {
                    resultPowerUp += 1;
                }

                resultPowerUp += userUnit != null ? userUnit.powerUpCount : 0;
            }

            if (resultPowerUp > GameValue.maxPowerUp) {
                resultPowerUp = GameValue.maxPowerUp;
            }

            return resultPowerUp;
        }
    }

    /**
     * 生成
     */
    public static GameObject Create(GameObject parent, int depth) {
        GameObject obj = GameView.CreatePanel("Compose/Info", parent, depth);
        // No static instance is kept here; each call adds a fresh component, so the level and exp
        // caches start empty.
        obj.AddComponent<ComposeInfoAction>();
        obj.GetComponent<ComposeInfoAction>().InitDepth();

        obj.GetComponent<ComposeInfoAction>().UpdateUI();

        return obj;
    }

    /**
     * 更新
     */
    public void UpdateUI() {

        UpdateConfirmButton();

        UpdateInfo();

        UpdateUnits();

        // 戻るボタン
        UpdateBackButton("Compose", "Base");

        // フッターUI操作
        UpdateFooter();

    }

    public void UpdateConfirmButton() {
        // OK only proceeds with materials selected; NG returns to material selection.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOK"), new GameCore.Callback(ActionOK), 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), new GameCore.Callback(ActionNG), 1);
    }

    public void UpdateInfo() {
        DefaultDollAction.CreateNonPartyLabel(Info, selectUserUnit.id, -105, 115);

        CustomGameObject.FindChild(Info, "Name").GetComponent<UILabel>().text = selectUserUnit.name;

        // 獲得できる経験値
        CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor, "DetailWindow"), "GetExp/value").GetComponent<UILabel>().text = getExp.ToString();

        // When the predicted level reaches the new cap, the next-level text shows the max-level
        // message, the remaining exp is blank, ExpBase is shown empty and AfterBase is hidden.
        if (afterMaxLv <= afterLv) {
            // 次の必要経験値
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "最大Lvです";        
        
            // 必要な経験値
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = "";

            // 経験値ゲージ
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);

            CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
        } else {
            // 次の必要経験値
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "Lv." + (afterLv + 1) + "まで";
        
            // 必要な経験値
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = "あと" + afterNeedExp + "";

            // 経験値ゲージ
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), selectUserUnit.exp, selectUserUnit.nextLevel.needExp);

            // レベルアップする場合
            if (selectUserUnit.lv < afterLv) {
                // On a level-up ExpBase is emptied and AfterBase shows progress inside the level
                // after afterLv, the same row afterNeedExp reads: needExp 500 with afterNeedExp
                // 200 fills 300 of 500.
                MasterLevelUnitModel afterLevel = MasterLevelUnitModel.Find(x => x.level == (afterLv + 1) && x.rare == selectUserUnit.rare);

                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), afterLevel.needExp - afterNeedExp, afterLevel.needExp);

            } else {
                // With no level change AfterBase uses the current next level, filled to its
                // needExp minus the remaining exp, beside ExpBase holding the current exp.
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), selectUserUnit.nextLevel.needExp - afterNeedExp, selectUserUnit.nextLevel.needExp);
            }
        }


        // Each row compares the current value, the level stat plus the base's own plus value, with
        // the predicted value at afterLvLimit with addPowerUp, which also adds the materials' plus
        // values.
        UpdateSt(CustomGameObject.FindChild(Info, "LvSt"), selectUserUnit.lv, afterLvLimit);
        UpdateSt(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.GetLvHp(selectUserUnit.lv) + selectUserUnit.addHp, selectUserUnit.GetLvHp(afterLvLimit, addPowerUp) + selectUserUnit.addHp + addHp);
        UpdateSt(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.GetLvMp(selectUserUnit.lv) + selectUserUnit.addMp, selectUserUnit.GetLvMp(afterLvLimit, addPowerUp) + selectUserUnit.addMp + addMp);
        UpdateSt(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.GetLvAtk(selectUserUnit.lv) + selectUserUnit.addAtk, selectUserUnit.GetLvAtk(afterLvLimit, addPowerUp) + selectUserUnit.addAtk + addAtk);
        UpdateSt(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.GetLvDef(selectUserUnit.lv) + selectUserUnit.addDef, selectUserUnit.GetLvDef(afterLvLimit, addPowerUp) + selectUserUnit.addDef + addDef);
        UpdateSt(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.GetLvMat(selectUserUnit.lv) + selectUserUnit.addMat, selectUserUnit.GetLvMat(afterLvLimit, addPowerUp) + selectUserUnit.addMat + addMat);
        UpdateSt(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.GetLvMdf(selectUserUnit.lv) + selectUserUnit.addMdf, selectUserUnit.GetLvMdf(afterLvLimit, addPowerUp) + selectUserUnit.addMdf + addMdf);
        UpdateSt(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.GetLvSpd(selectUserUnit.lv) + selectUserUnit.addSpd, selectUserUnit.GetLvSpd(afterLvLimit, addPowerUp) + selectUserUnit.addSpd + addSpd);

        // Plus labels show the base's and materials' plus values combined, in the three cases
        // UpdatePlus handles.
        UpdatePlus(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.addHp, addHp);
        UpdatePlus(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.addMp, addMp);
        UpdatePlus(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.addAtk, addAtk);
        UpdatePlus(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.addDef, addDef);
        UpdatePlus(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.addMat, addMat);
        UpdatePlus(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.addMdf, addMdf);
        UpdatePlus(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.addSpd, addSpd);





        // パワーアップ回数が選ぶ素材によって増えることを表現する
        if (afterPowerUpCount > selectUserUnit.powerUpCount) {
            // When materials raise the power-up count, the count is coloured and the cap shows as
            // maxLv → normalLvMax + count × 4, the same formula as afterMaxLv.
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = "[FFFF00]" + afterPowerUpCount + "[-]/" + GameValue.maxPowerUp;
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + (selectUserUnit.maxLv) + " → " + (selectUserUnit.normalLvMax + afterPowerUpCount * 4) + ")";
        } else {
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = afterPowerUpCount + "/" + GameValue.maxPowerUp;
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + (selectUserUnit.maxLv) + ")";
        }
    }

    private void UpdateSt(GameObject obj, int before, int after) {
        CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = before + "";
        // The st1 marker and the coloured after value appear only when the value rises; an equal
        // or lower value leaves both hidden.
        if (before < after) {
            CustomGameObject.FindChild(obj, "st1").SetActive(true);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]" + after + "[-]";
        } else {
            CustomGameObject.FindChild(obj, "st1").SetActive(false);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "";
        }
    }

    private void UpdatePlus(GameObject obj, int value, int plus) {
        // Materials adding plus values show value + plus in colour, capped at
        // GameValue.maxPlusValue (3 + 4 shows 7 unless the cap is lower); only the base having
        // plus values shows them plain; otherwise the label is blank.
        if (plus > 0) {
            int resultValue = value + plus;
            if (resultValue > GameValue.maxPlusValue) {
                resultValue = GameValue.maxPlusValue;
            }

            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "[FFFF00]+" + resultValue + "[-]";
        } else if (value > 0 && plus < 1) {
            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "+" + value + "";
        } else {
            CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "";
        }
    }

    public void UpdateUnits() {
        // Always ten slots: indexes past the selection get id -1. Slots use the lists' five-column
        // grid, starting at y 60 and dropping 200 per row.
        for (int i = 0; i < 10; i++) {

            UserUnitModel userUnit = GameValue.selectList.Count > i ? UserUnitModel.Find(x => x.id == GameValue.selectList[i]) : null;

            GameObject obj = ComposeInfoMaterialDollAction.CreateForMatetial(Objects, userUnit != null ? userUnit.id : -1, (i % 5 * 120) + -240, 60 + (i / 5 * -200));

            obj.name = "Unit" + i;

            // ドラッグ可能にする
            obj.AddComponent<UIDragScrollView>();
            // Lets drags that start on a slot scroll the inherited scrollView.
            obj.GetComponent<UIDragScrollView>().scrollView = scrollView;

            // 素材選択へ
            GameView.UpdateButtonAction(obj, new GameCore.Callback(ActionNG), 1);

            // Set on every pass, so the last slot's endPos decides where scrolling ends.
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<ComposeInfoMaterialDollAction>().endPos);
        }
    }

    /**
     * NG
     */
    public void ActionNG() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Material());
    }

    /**
     * 確定
     */
    public void ActionOK() {

        // 素材が選択されている
        if (isSelectForMaterial) {

            // Without selected materials the OK tap does nothing.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Confirm());
        }
    }
}
