/*
 * Renders a card for a master unit definition passed in as a MasterUnitModel. Create instantiates
 * the UnitDoll prefab, attaches this component, hands the model to Load and positions the card;
 * Load stores the model and redraws at once. UpdateUI shows the element and full-body image and
 * sets the rank sprite but leaves it hidden. HideRank and ShowRank toggle that sprite afterwards.
 */
using UnityEngine;

public class MasterUnitDollAction : UnitDollAction
{
    // ユニット
    protected MasterUnitModel unit;

    /// <summary>
    /// フルの玩具生成
    /// </summary>
    public static GameObject Create(GameObject parent, MasterUnitModel unit, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);

        // 対象ユニットをコンテナに突っ込み、スクリプトをマウントする
        r.AddComponent<MasterUnitDollAction>();
        r.GetComponent<MasterUnitDollAction>().Load(unit);

        // 座標をセットする
        r.SetPosition(x, y, 0);
        return r;
    }

    /// <summary>
    /// フルの玩具生成
    /// </summary>
    public void Load(MasterUnitModel unit)
    {
        // Stored before UpdateUI so the redraw reads the new model.
        this.unit = unit;
        UpdateUI();
    }

    protected void AddUpdateUI()
    {
        // MessageLabel
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Labels, power-up and favorite are cleared or hidden; the rank sprite name is still filled in
    /// so ShowRank can reveal a correct rank later.
    /// </summary>
    protected override void UpdateUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = string.Empty;
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(false);
        // Element
        GameView.UpdateAllSprite(gameObject, unit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(false);
        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // The image uses the master job directly, not a base job, for the unit's element.
        sprite.atlas = unit.masterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "full_" + unit.masterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
            gameObject.FindChild("ImageBlank").SetScale(0.8f);
        }
        // Rank
        gameObject.FindChild("Rank").SetActive(false);
    }

    public void HideRank()
    {
        // Rank
        gameObject.FindChild("Rank").SetActive(false);
    }
    /// <summary>
    /// Any later UpdateUI call hides the rank again, so this has to be called again after each
    /// redraw.
    /// </summary>
    public void ShowRank()
    {
        // Rank
        gameObject.FindChild("Rank").SetActive(true);
    }

}
