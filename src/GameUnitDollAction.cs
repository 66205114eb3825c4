/*
 * Renders a minimal card for a GameUnitModel that the caller passes in directly instead of an id.
 * Create instantiates the UnitDoll prefab, attaches this component, hands the model to Load and
 * positions the card; Load stores the model and redraws at once. UpdateUI clears or hides every
 * badge and label and shows only the element sprite and the full-body image.
 */
using UnityEngine;

public class GameUnitDollAction : UnitDollAction
{
    // ユニット
    protected GameUnitModel unit;

    /// <summary>
    /// フルの玩具生成
    /// </summary>
    public static GameObject Create(GameObject parent, GameUnitModel unit, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);

        // 対象ユニットをコンテナに突っ込み、スクリプトをマウントする
        r.AddComponent<GameUnitDollAction>();
        // Calls the Load overload that takes the model, not the id-based one.
        r.GetComponent<GameUnitDollAction>().Load(unit);

        // 座標をセットする
        r.SetPosition(x, y, 0);
        return r;
    }

    /// <summary>
    /// フルの玩具生成
    /// </summary>
    public void Load(GameUnitModel unit)
    {
        this.unit = unit;
        // Drawing happens inside Load, right after the model is assigned, so UpdateUI always sees
        // the model just passed in.
        UpdateUI();
    }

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
        // Sizing and the 0.8 scale apply only when the base job's atlas for the unit's element is
        // found.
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
