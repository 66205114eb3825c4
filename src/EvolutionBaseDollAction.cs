/*
 * Renders a candidate card on the evolution base-selection list. Create instantiates the UnitDoll
 * prefab, attaches this component, loads the user unit and positions the card. activeUnit and
 * activeColor decide whether the card is selectable and how it is tinted. UpdateNewUI draws the
 * unit with a message explaining why a selected unit cannot evolve yet, and UpdateKeepUI only
 * refreshes the active state.
 */
using System;
using UnityEngine;

public class EvolutionBaseDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);

        // 対象ユニットをコンテナに突っ込み、スクリプトをマウントする
        r.AddComponent<EvolutionBaseDollAction>();
        r.GetComponent<EvolutionBaseDollAction>().Load(id);

        // 座標をセットする
        r.SetPosition(x, y, 0);
        return r;
    }

    public override int margin { get { return base.margin + 140; } }

    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }
    /// <summary>
    /// Selectable only when the unit's isEvolution flag is set.
    /// </summary>
    public override Boolean activeUnit { get { return unit.isEvolution; } }
    public override Color activeColor
    {
        get
        {
            // A unit that is isEvolutionSelect but not isEvolution is still drawn white although
            // activeUnit is false; every other unit is gray.
            if (unit.isEvolution) return Color.white;
            if (unit.isEvolutionSelect) return Color.white;
            return Color.gray;
        }
    }

    /// <summary>
    /// The center message is set only for isEvolutionSelect units. Below max normal level it reads
    /// Lv 不足; at max level with checkEvol false for the unit's master id it reads 素材不足; otherwise
    /// it is empty.
    /// </summary>
    public override void UpdateNewUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = unit.isEvolutionSelect ? (unit.isMaxNormalLv ? (MasterUnitEvolutionModel.checkEvol(unit.masterUnitId) ? string.Empty : "[ff0000]素材不足[-]") : "[ff0000]Lv 不足[-]") : string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(unit.powerUpCount > 0);
        gameObject.FindChild("PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
        // Element
        GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(unit.favorite > 0);
        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // Sizing and the 0.8 scale apply only when the atlas for the unit's element is found.
        sprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
            gameObject.FindChild("ImageBlank").SetScale(0.8f);
        }
        // Rank
        gameObject.FindChild("Rank").SetActive(true);

        UpdateKeepUI();
    }
    public override void UpdateKeepUI()
    {
        ActiveUnit();
    }

}
