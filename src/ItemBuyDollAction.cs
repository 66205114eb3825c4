/*
 * Renders a user-unit card on an item purchase screen and marks whether the unit can equip the
 * chosen item. Create instantiates the UnitDoll prefab, attaches this component, loads the unit id
 * and positions the card. The caller assigns masterItem, activeUnit compares it with the unit's
 * valid equipment types, and Reset reapplies that state. UpdateUI draws the unit, or falls back to
 * UpdateBlank when none is found.
 */
using System;
using UnityEngine;

public class ItemBuyDollAction : UnitDollAction
{
    /// <summary>
    /// Assigned from outside the class; while it is null, activeUnit is false.
    /// </summary>
    public MasterItemModel masterItem;
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<ItemBuyDollAction>();
        r.GetComponent<ItemBuyDollAction>().Load(id);
        r.SetPosition(x, y, 0);
        return r;
    }

    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }
    /// <summary>
    /// Example: if GetValidEquipItem yields types 2 and 5 and masterItem.type is 5, one match is
    /// found and the unit is active; with type 3 the count is 0 and the unit is inactive.
    /// </summary>
    public override Boolean activeUnit { get {  return unit == null || masterItem == null ? false : unit.GetValidEquipItem().FindAll(type => type == masterItem.type ).Count > 0; } }

    public void Reset()
    {
        // Call after changing masterItem so the active state follows the new item.
        ActiveUnit();
    }

    protected override void UpdateUI()
    {
        if (unit != null)
        {
            UpdateUnitUI();
        }
        else
        {
            UpdateBlank();
        }
    }
    protected void UpdateUnitUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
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
    }
}
