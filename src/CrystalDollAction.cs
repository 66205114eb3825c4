/*
 * Renders a unit card for choosing crystal candidates. Create instantiates the UnitDoll prefab,
 * attaches this component, loads the user unit by id and positions the card. UpdateNewUI draws the
 * unit's stats and tints the center text white for crystal units and red otherwise. It then calls
 * UpdateKeepUI, which writes that center message and refreshes the active state.
 */
using System;
using UnityEngine;

public class CrystalDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<CrystalDollAction>();
        r.GetComponent<CrystalDollAction>().Load(id);
        r.SetPosition(x, y, 0);
        return r;
    }

    public override int margin { get { return base.margin + 140; } }

    /// <summary>
    /// Looked up again by id on every read; a null result is handled only in activeUnit.
    /// </summary>
    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }
    public override Boolean activeUnit
    {
        get
        {
            // A missing unit is inactive; otherwise the unit must be a crystal and not in a party.
            if (unit == null) return false;
            return unit.isCrystal && !unit.isParty;
        }
    }

    public override void UpdateNewUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().color = unit.isCrystal ? Color.white : Color.red;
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
        // Only when the atlas for the unit's element is found does the sprite get its full_ name,
        // native size and then the 0.8 scale.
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
        // Checks run in order: below max final level shows Lv 不足, max level with the job not maxed
        // shows 熟練度不足, and with both maxed a party unit shows パーティ while any other shows nothing.
        // The label color set in UpdateNewUI still applies to this text.
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = unit.isMaxFinalLv ? (unit.baseUserJob.isMaxLv ? (unit.isParty ? "パーティ" : string.Empty) : "[ff0000]熟練度不足[-]") : "[ff0000]Lv 不足[-]";

        ActiveUnit();
    }

}
