/*
 * Renders a preview of what a user unit becomes after evolution. The evol property finds the
 * evolution record whose masterUnitId matches the unit's, and rank, element sprite and image are
 * taken from its evolutionUnit. Bonus and favorite still come from the current unit. The level is
 * always shown as a red Lv.1.
 */
using UnityEngine;

public class EvolutionInfoDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);

        // 対象ユニットをコンテナに突っ込み、スクリプトをマウントする
        r.AddComponent<EvolutionInfoDollAction>();
        r.GetComponent<EvolutionInfoDollAction>().Load(id);

        // 座標をセットする
        r.SetPosition(x, y, 0);
        return r;
    }

    protected UserUnitModel unit { get { return UserUnitModel.Find(x => x.id == id); } }
    /// <summary>
    /// Both lookups run on every read and evol depends on unit, so each use of evol repeats two
    /// searches.
    /// </summary>
    private MasterUnitEvolutionModel evol { get { return MasterUnitEvolutionModel.Find(x => x.masterUnitId == unit.masterUnitId); } }

    protected void AddUpdateUI()
    {
        // MessageLabel
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
    }

    protected override void UpdateUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[i][b][00FF00]＋" + unit.totalAdd + "[-][/b][/i]" : string.Empty;
        // Level
        gameObject.FindChild("LevelLabel").GetComponent<UILabel>().text = "[b]Lv.[FF0000]1[-][/b]";
        // Message
        gameObject.FindChild("UnitCenterText").GetComponent<UILabel>().text = string.Empty;
        // Rank
        gameObject.FindChild("Rank").GetComponent<UISprite>().spriteName = evol.evolutionUnit.rankSpriteName();
        // PowerupCount
        gameObject.FindChild("PowerupCount").SetActive(unit.powerUpCount / 2 > 0);
        // The shown power-up count is half the current one, rounded down by integer division: 5
        // shows 2, and 1 gives 0, so the badge above is hidden.
        gameObject.FindChild("PowerupCount/Label").GetComponent<UILabel>().text = "[FF0000]" + (unit.powerUpCount / 2).ToString() + "[-]";
        // Element
        GameView.UpdateAllSprite(gameObject, evol.evolutionUnit.elementDollSpriteName());
        // Favorite
        gameObject.FindChild("Favorite").SetActive(unit.favorite > 0);

        // Image
        gameObject.FindChild("ImageBlank").SetActive(true);
        UISprite sprite = gameObject.FindChild("ImageBlank").GetComponent<UISprite>();
        // The image uses the evolved unit's job but the current unit's element; when that atlas is
        // found, the sprite is sized, tinted black and scaled to 0.8.
        sprite.atlas = evol.evolutionUnit.masterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "full_" + evol.evolutionUnit.masterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
            sprite.color = Color.black;
            gameObject.FindChild("ImageBlank").SetScale(0.8f);
        }
        // Rank
        gameObject.FindChild("Rank").SetActive(true);
    }

}
