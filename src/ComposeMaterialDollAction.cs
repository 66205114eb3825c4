/*
 * Renders a unit card for picking fusion material. Create builds the shared UnitDoll prefab under
 * a parent, attaches this component, passes the user unit id to Load and positions the card.
 * UpdateNewUI fills the labels, sprites and full-body image from the unit record and ends by
 * calling UpdateKeepUI. UpdateKeepUI refreshes the active state and the selection number, both of
 * which depend on the shared GameValue.selectList.
 */
using System;
using UnityEngine;

public class ComposeMaterialDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<ComposeMaterialDollAction>();
        r.GetComponent<ComposeMaterialDollAction>().Load(id);
        r.SetPosition(x, y, 0);
        return r;
    }

    /// <summary>
    /// Adds 140 to whatever margin the base class reports.
    /// </summary>
    public override int margin { get { return base.margin + 140; } }

    /// <summary>
    /// Each read runs a fresh Find over the user units by id, so no unit is kept on the component
    /// and every use below repeats the search.
    /// </summary>
    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }
    public override Boolean activeUnit
    {
        get
        {
            // A unit that is already a fusion material counts as active regardless of how many ids
            // are selected.
            if (unit.isFusionMaterial) return true;
            // もし10体以上だったら素材にできない、次の処理へ進ませない
            if (GameValue.selectList.Count >= 10) return true;

            return false;
        }
    }

    public override void UpdateNewUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = unit.isPowerUpMaterial ? "[ffff00]上限解放[-]" : string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(unit.powerUpCount > 0);
        // The count label is written even when a zero count has hidden its parent badge.
        gameObject.FindChild("PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
        // Element
        GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(unit.favorite > 0);
        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // The atlas comes from the unit's base job for its element; if it resolves to null, the
        // sprite name, native size and 0.8 scale are all skipped.
        sprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
            gameObject.FindChild("ImageBlank").SetScale(0.8f);
        }
        // Rank
        gameObject.FindChild("Rank").SetActive(true);

        // Runs last so the active state and selection badge are applied on top of the freshly
        // drawn fields.
        UpdateKeepUI();
    }
    public override void UpdateKeepUI()
    {
        ActiveUnit();

        if (GameValue.selectList.Contains(unit.id))
        {
            gameObject.FindChild("Batch").SetActive(true);
            // The badge shows the 1-based position of this unit in the shared selection: with
            // selectList [7, 12, 3] and unit id 12, FindIndex gives 1 and the label reads 2.
            gameObject.FindChild("Batch/Label").GetComponent<UILabel>().text = ((GameValue.selectList.FindIndex(x => x == unit.id)) + 1) + string.Empty;

            gameObject.FindChild("Batch").GetComponent<UISprite>().width = 30;
            gameObject.FindChild("Batch").GetComponent<UISprite>().height = 30;
        }
        else
        {
            if (gameObject.FindChild("Batch").activeSelf) gameObject.FindChild("Batch").SetActive(false);
        }

    }

}
