/*
 * Renders a card for an enemy from the master enemy table. Create instantiates the UnitDoll
 * prefab, attaches this component, passes the enemy id to Load and positions the card. UpdateUI
 * picks one of two paths. When the lookup finds an enemy, UpdateUnitUI draws it; when the lookup
 * yields null, the base UpdateBlank is used instead.
 */
using UnityEngine;

public class EnemyDollAction : UnitDollAction
{
    public static GameObject Create(GameObject parent, int id, int x, int y)
    {
        var r = GameView.CreateParts("Unit/UnitDoll", parent);
        r.AddComponent<EnemyDollAction>();
        r.GetComponent<EnemyDollAction>().Load(id);
        r.SetPosition(x, y, 0);
        return r;
    }

    /// <summary>
    /// Searches the enemy table by id on every read, so each field in UpdateUnitUI repeats the
    /// lookup.
    /// </summary>
    protected MasterEnemyModel unit { get { return MasterEnemyModel.Find(x => x.id == id); } }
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
    /// <summary>
    /// Bonus and center text are always cleared; the other fields follow the user-unit cards but
    /// read from the enemy record.
    /// </summary>
    protected void UpdateUnitUI()
    {
        // Plus
        gameObject.FindChild("Plus").GetComponent<UILabel>().text = string.Empty;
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
        // The atlas is picked for the enemy's element; sizing and the 0.8 scale happen only when
        // it is found.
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
