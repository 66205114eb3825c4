/*
 * Shows the unit list as the first step of enhancement composition, where the player picks the
 * base unit. Create builds the list panel, clears the shared GameValue selection and draws the UI,
 * with each cell a ComposeBaseDollAction on a five-column grid. Picking a unit that allows fusion
 * stores its id in GameValue.selectUserUnitId and moves ComposeController to its Info screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ベース選択画面
/// </summary>
public class ComposeBaseListAction : UnitCommonAction {

    public static ComposeBaseListAction instance = null;

    /// <summary>
    /// 説明文
    /// </summary>
    protected override string detail {
        get {
            return "強化したいユニットを選択してください。\n素材ユニットの一部経験値と\nステータスのプラス値を引き継げます。\n※素材として選択したユニットは強化後、失われます。";
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject Create(GameObject parent, int depth) {
        // Only the latest screen is kept in instance; the previous one is destroyed first.
        DestroyImmediate(instance);

        GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
        instance = obj.AddComponent<ComposeBaseListAction>();

        // The base id is reset to -1 and the material list replaced with an empty one below, so
        // each new base selection starts with no materials.
        instance.InitDepth();


        // 融合親リセット
        GameValue.selectUserUnitId = -1;

        // 選択リスト
        GameValue.selectList = new List<int>();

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
        SettingTitle("強化合成　ベース選択");

        // 深度
        InitDepth();

        // ソートUI操作
        UpdateSort();

        // 戻るボタン
        UpdateBackButton("Unit", "Top");

        // フッターUI操作
        UpdateFooter();

        // リスト更新
        UpdateList();

        // カウント更新
        UpdateCount();

        // 詳細,ボタンウィンドウ
        UpdateDetailAndButtonWindow();

        // スクロール設定
        SettingScroll();
    }

    public override void ActionDetailAndButtonWindow() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().TutorialFarst());
    }


    /**
     * ユニットオブジェクト生成
     */
    public override GameObject CreateData(int id, int index) {
        // Cells fill rows of five: x is -240, -120, 0, 120 or 240 by index % 5, and each row sits
        // 200 below the last, so index 7 lands at x 0, y startPos - 200.
        GameObject obj = ComposeBaseDollAction.Create(GetUnitPanel(index), id, (index % 5 * 120) + -240, startPos + (index / 5 * -200));
        obj.name = "Unit" + index;
        return obj;
    }

    /**
     * ユニットオブジェクトロード
     */
    public override void LoadData(GameObject obj, int id) {
        obj.GetComponent<ComposeBaseDollAction>().Load(id);
    }

    /**
     * 終わり位置
     */
    public override void UpdateEndPos(GameObject lastObject) {
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<ComposeBaseDollAction>().endPos);
    }

    /**
     * 対象ユニット選択
     */
    public override void ActionUnitSelect(object param) {
        UserUnitModel userUnit = param as UserUnitModel;

        // 融合可能
        if (userUnit.isFusion) {
            // Units without isFusion are ignored; the chosen id becomes the base that the later
            // screens read.
            GameValue.selectUserUnitId = userUnit.id;

            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
        }
    }
}
