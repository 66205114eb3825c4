/*
 * Shows the unit list as the second step of enhancement composition, where the player toggles
 * material units for the base held in the shared selection. Create leaves GameValue.selectList as
 * it is, so materials picked earlier stay selected when coming back from the Info screen. A
 * summary window shows the count against 10, the exp to be gained and the level change, computed
 * by properties that match those in ComposeInfoAction but are not cached. Each tap edits
 * selectList, refreshes only the summary and reloads the tapped cell, and the window's button
 * returns to Info.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 素材選択画面
/// </summary>
public class ComposeMaterialListAction : UnitCommonAction {

    public static ComposeMaterialListAction instance = null;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject Create(GameObject parent, int depth) {
        // Only the latest screen is kept in instance; the previous one is destroyed first.
        DestroyImmediate(instance);

        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<ComposeMaterialListAction>();

        instance.InitDepth();
        
        // 更新
        instance.UpdateUI();
        return obj;
    }

    ///**
    // * 更新
    // */
    public void UpdateUI() {

        // PTUI非表示
        Party.SetActive(false);

        // タイトル
        SettingTitle("強化合成　素材選択");

        // 素材ウィンドウ
        ComposeMaterialWindow.SetActive(true);
        // The summary window's button returns to Info, which previews the current selection.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(ComposeMaterialWindow, "Button"), new GameCore.Callback(actionDicision), 1);

        // 深度
        InitDepth();

        // ソートUI操作
        UpdateSort();

        // 戻るボタン
        UpdateBackButton("Compose", "Info");

        // フッターUI操作
        UpdateFooter();

        // リスト更新
        Reload();

        // カウント更新
        UpdateCount();

        // 詳細,ボタンウィンドウ
        UpdateDetailWindow();

        // スクロール設定
        SettingScroll();
    }

    public void actionDicision() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
    }

    /**
     * リロード
     */
    private void Reload() {
        // Fills the summary and then rebuilds the whole list; Reload2 fills only the summary, for
        // use after a single toggle.
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text1/value").GetComponent<UILabel>().text = GameValue.selectList.Count + "/" + 10;
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text2/value").GetComponent<UILabel>().text = getExp + "";
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text3/value").GetComponent<UILabel>().text = selectUserUnit.lv + " → " + afterLvLimit;

        UpdateList();
    }
    private void Reload2() {
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text1/value").GetComponent<UILabel>().text = GameValue.selectList.Count + "/" + 10;
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text2/value").GetComponent<UILabel>().text = getExp + "";
        CustomGameObject.FindChild(ComposeMaterialWindow, "Text3/value").GetComponent<UILabel>().text = selectUserUnit.lv + " → " + afterLvLimit;
    }

    // 選択中ユニット
    private UserUnitModel selectUserUnit {
        get {
            return UserUnitModel.GetSelect();
        }
    }

    // 総パワーアップ
    private int afterPowerUpCount {
        get {
            // Base count, plus 1 per same-master material and every found material's powerUpCount,
            // capped at GameValue.maxPowerUp.
            int resultPowerUp = selectUserUnit.powerUpCount;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null && userUnit.masterUnitId == selectUserUnit.masterUnitId) {
                    resultPowerUp += 1;
                }

                if (userUnit != null) {
                    resultPowerUp += userUnit.powerUpCount;
                }
            }

            if (resultPowerUp > GameValue.maxPowerUp) {
                resultPowerUp = GameValue.maxPowerUp;
            }

            return resultPowerUp;
        }
    }

    // 1 プラス＋4 = 5(2)
    // 最大LV
    private int afterMaxLv {
        get {
            // Each power-up adds 4 levels to the normal cap: normalLvMax 40 with a count of 2
            // gives 48.
            return selectUserUnit.normalLvMax + (afterPowerUpCount * 4);
        }
    }
    
    // 上限Lv取り扱い
    private int afterLvLimit {
        get {
            if (afterLv > afterMaxLv) {
                return afterMaxLv;
            } else {
                return afterLv;
            }
        }
    }

    // 合成後Lv
    private int afterLv {
        get {
            // Recomputed on every read, so the summary follows each change to selectList; a base
            // already at max level keeps its level.
            return selectUserUnit.isMaxLv ? selectUserUnit.lv : MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getExp, selectUserUnit.rare);
        }
    }

    // 獲得した経験値
    private int getExp {
        get {
            int resultExp = 0;

            foreach (int mId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == mId);

                if (userUnit != null) {
                    // Exp per material depends on the base's element; ids with no matching unit
                    // add nothing.
                    resultExp += userUnit.GetFusionExp(selectUserUnit.element);
                }
            }

            return resultExp;
        }
    }

    /**
     * ユニットオブジェクト生成
     */
    public override GameObject CreateData(int id, int index) {
        // Same five-column layout as the base list, with ComposeMaterialDollAction cells.
        GameObject obj = ComposeMaterialDollAction.Create(GetUnitPanel(index), id, (index % 5 * 120) + -240, startPos + (index / 5 * -200));
        obj.name = "Unit" + index;
        return obj;
    }

    /**
     * ユニットオブジェクトロード
     */
    public override void LoadData(GameObject obj, int id) {
        obj.GetComponent<ComposeMaterialDollAction>().Load(id);
    }

    /**
     * 終わり位置
     */
    public override void UpdateEndPos(GameObject lastObject) {
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<ComposeMaterialDollAction>().endPos);
    }

    /**
     * 対象ユニット選択
     */
    public override void ActionUnitSelect(object param) {
        // A second tap on a selected unit removes it; an unselected unit is added only if
        // isFusionMaterial, and otherwise the tap returns without any refresh.
        UserUnitModel userUnit = param as UserUnitModel;

        // 選択済み
        if (GameValue.selectList.Contains(userUnit.id)) {
            GameValue.selectList.Remove(userUnit.id);
        } else {
            // 素材として融合可能
            if (userUnit.isFusionMaterial) {
                GameValue.selectList.Add(userUnit.id);
            } else {
                return;
            }
        }

        Reload2();

        // Finds the tapped unit's place in the sorted list and reloads just that cell, so its
        // selected state redraws without rebuilding the list.
        int index = sortUnits.FindIndex(x => x.id == userUnit.id);
        LoadData(GetUnitObject(index), userUnit.id);
    }
}
