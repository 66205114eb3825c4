/*
 * Builds the unit list used to pick the base unit for evolution, on top of the shared unit-list
 * behaviour. Create resets the global selection before the first UpdateUI, and UpdateUI hides the
 * party area and redraws the remaining sections. Rows are laid out as a five-column grid, and
 * choosing a unit opens the evolution info only when that unit allows evolution.
 */
using UnityEngine;
using System.Collections.Generic;
public class EvolutionBaseAction : UnitCommonAction
{
    // インスタンスキャッシュ
    public static EvolutionBaseAction instance = null;

    public static GameObject Create(GameObject parent, int depth)
    {
        DestroyImmediate(instance);
        var go = GameView.CreatePanel("Unit/List", parent, depth);
        instance = go.AddComponent<EvolutionBaseAction>();
        instance.InitDepth();
        // Clears any earlier selection so the list opens with no unit chosen.
        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new List<int>();
        instance.UpdateUI();
        return go;
    }

    protected override string detail { get { return "進化素材を使用し、ユニットを進化させます\n条件：最大Lvのユニット(上限開放されたLvは含みません)"; } }

    public void UpdateUI()
    {
        // パーティ部分無し
        Party.SetActive(false);
        SettingTitle("進化\u3000ベース選択");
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
        // ベース選択チュートリアル開始
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().TutorialFarst());
    }

    public override GameObject CreateData(int id, int index)
    {
        // Five columns, 120 apart, and rows 200 apart. For example, index 7 goes to x = -240 + 2 ×
        // 120 = 0 and y = startPos - 200.
        var item = EvolutionBaseDollAction.Create(GetUnitPanel(index), id, -240 + (index % 5) * 120, startPos + (-200) * (index / 5));
        item.name = "Unit" + index;
        return item;
    }

    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<EvolutionBaseDollAction>().Load(id);
    }

    public override void UpdateEndPos(GameObject lastObject)
    {
        // 終端を設定
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), lastObject.GetComponent<EvolutionBaseDollAction>().endPos);
    }

    public override void ActionUnitSelect(object param)
    {
        UserUnitModel userUnit = param as UserUnitModel;
        // 進化が可能な状態の場合
        if (userUnit.isEvolutionSelect)
        {
            GameValue.selectUserUnitId = userUnit.id;
            // かんたんステータスの表示
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Info());
        }
        else
        {
        }
    }
}
