/*
 * Renders a plain user-unit card. Create instantiates the UnitDoll prefab, attaches this
 * component, loads the unit id and positions the card. CreateNonPartyLabel does the same but
 * blanks the center text after Load. UpdateUI fills level, bonus, rank, power-up count, element,
 * favorite and the full-body image, and marks party members with an orange パーティ label.
 */
using UnityEngine;

public class DefaultDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<DefaultDollAction>();
        r.GetComponent<DefaultDollAction>().Load(id);
        r.SetPosition(x, y, 0);
        return r;
    }
    public static GameObject CreateNonPartyLabel(GameObject parent, int id, int x, int y)
    {

        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<DefaultDollAction>();

        r.GetComponent<DefaultDollAction>().Load(id);
        // Runs after Load, so its blank replaces whatever center text is present at that point;
        // any later UpdateUI call writes the party label back.
        r.GetComponent<DefaultDollAction>().AddUpdateUI();

        // Position
        r.SetPosition(x, y, 0);

        return r;
    }

    /// <summary>
    /// Every read repeats the Find by id, so each field below triggers its own search.
    /// </summary>
    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }

    protected void AddUpdateUI()
    {
        // MessageLabel
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Unlike the selection cards, this refresh has no UpdateKeepUI step, so it reads no shared
    /// selection state.
    /// </summary>
    protected override void UpdateUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv." + unit.lv + "[/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = unit.isParty ? "[FF7800]パーティ[-]" : string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(unit.powerUpCount > 0);
        // With powerUpCount 0 the badge is hidden, but its label is still set to 0.
        gameObject.FindChild("PowerupCount/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
        // Element
        GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(unit.favorite > 0);

        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // If the atlas for the element is null, the image keeps its previous sprite name and
        // scale.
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
