/*
 * Renders a minimal card for a helper unit chosen by its position in the helper list. Create
 * instantiates the UnitDoll prefab, attaches this component, passes the list index to Load and
 * positions the card. UpdateUI matches the GameUnitDollAction layout: labels are cleared, rank,
 * power-up and favorite are hidden, and only the element and full-body image are drawn.
 */
using UnityEngine;

public class HelperDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int index, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);

        // 対象ユニットをコンテナに突っ込み、スクリプトをマウントする
        r.AddComponent<HelperDollAction>();
        r.GetComponent<HelperDollAction>().Load(index);

        // 座標をセットする
        r.SetPosition(x, y, 0);
        return r;
    }

    /// <summary>
    /// Indexes the list from GetHelpers with id on every read, so the card shows whichever helper
    /// sits at that position when it is drawn.
    /// </summary>
    protected GameUnitModel unit { get { return GameUnitModel.GetHelpers()[id]; } }

    protected void AddUpdateUI()
    {
        // MessageLabel
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
    }

    protected override void UpdateUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = string.Empty;
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = string.Empty;
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(false);
        // Element
        GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(false);
        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // If no atlas is found for the helper's element, the image keeps its previous sprite and
        // scale.
        sprite.atlas = unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "full_" + unit.baseMasterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
            gameObject.FindChild("ImageBlank").SetScale(0.8f);
        }
        // Rank
        gameObject.FindChild("Rank").SetActive(false);
    }

}
