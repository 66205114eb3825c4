/*
 * Drives one unit frame tile. It swaps in the UnitFrameVer3 layout once, then fills the portrait,
 * element border, rank badge, level text, favourite mark and plus bonus from one of several
 * sources. The id field keys the lookups into user units, master units, helper game units and
 * battle units, so SettingId must run before any Setting method that reads those properties. Every
 * Setting method calls Cast first, because Cast moves in the named children that the later updates
 * search for. SettingContent and CheckContent read the shared GameValue.selectUnitContents mode to
 * choose the centre label and selected outline, and to decide whether the unit fits the current
 * screen.
 */
using UnityEngine;

public class UnitFrameAction : CommonAction
{
    /// <summary>
    /// -1 marks an empty frame, as SettingForEmpty sets it.
    /// </summary>
    int id = -1;
    /// <summary>
    /// Makes Cast a one-time step per component; later calls return at once.
    /// </summary>
    bool isCast = false;
    public GameValue.UnitContents unitContents
    {
        get
        {
            return GameValue.selectUnitContents;
        }
    }
    UserUnitModel userUnit
    {
        get
        {
            // Searches again on every access with nothing cached, so changing id changes what
            // every later read returns.
            return UserUnitModel.Find(x => x.id == id);
        }
    }

    MasterUnitModel masterUnit
    {
        get
        {
            return MasterUnitModel.Find(x => x.id == id);
        }
    }

    GameUnitModel gameUnit
    {
        get
        {
            // Indexes the helper collection by id instead of matching an id field.
            return GameUnitModel.GetHelpers()[id];
        }
    }

    protected virtual GameObject ImageBlank
    {
        get
        {
            // Each child getter searches by name on every access; after Cast they find the
            // children moved in from the template.
            return CustomGameObject.FindChild(gameObject, "ImageBlank");
        }
    }
    protected virtual GameObject UnitCenterText
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "UnitCenterText");
        }
    }
    protected virtual GameObject Element
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "Element");
        }
    }
    protected virtual GameObject LevelLabel
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "LevelLabel");
        }
    }
    protected virtual GameObject Favorite
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "Favorite");
        }
    }
    protected virtual GameObject Shadow
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "Shadow");
        }
    }

    protected virtual GameObject Select
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "Select");
        }
    }

    public void SettingId(int id)
    {
        this.id = id;
    }
    public void Cast()
    {
        if (isCast)
        {
            return;
        }
        isCast = true;

        // The template is created as a sibling at this frame's local position.
        GameObject back = GameView.CreateParts("Unit/UnitFrameVer3", CustomGameObject.Parent(gameObject));
        back.transform.localPosition = gameObject.transform.localPosition;

        // Old children are cleared immediately, so name lookups afterwards can only find the
        // moved-in children.
        CustomGameObject.AllClearChildImmediate(gameObject);
        // The frame takes the template's sprite depth so the moved children draw in the same order
        // relative to it.
        gameObject.GetComponent<UISprite>().depth = back.GetComponent<UISprite>().depth;
        // SetParent keeps world position by default, and the template sits at the same spot, so
        // each child keeps its layout relative to this frame.
        CustomGameObject.FindChild(back, "Plus").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "LevelLabel").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "UnitCenterText").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "Element").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "ImageBlank").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "Favorite").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "Select").transform.SetParent(gameObject.transform);
        CustomGameObject.FindChild(back, "Shadow").transform.SetParent(gameObject.transform);
        // Only the emptied template remains to be destroyed, because its needed children were
        // already reparented.
        Destroy(back);
    }

    public void SettingForEmpty()
    {
        // Cast runs before id is cleared. Rank -1 hides the badge, element -1 falls back to border
        // 01, and favourite 0 hides the mark.
        Cast();
        SettingId(-1);
        ImageBlank.SetActive(false);
        UpdateElement(-1);
        UpdateFavorite(0);
        UpdateLabelForEmpty();
        UpdateRare(-1);
        UpdatePlus("");
    }
    public void SettingForGameUnit()
    {
        // Fills from the helper unit at index id.
        SettingForGameUnit(gameUnit);
    }
    public void SettingForGameUnit(GameUnitModel unit)
    {
        Cast();
        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        // The atlas comes from the job's frame atlas for the unit's element; the sprite name is
        // set only when an atlas resolved.
        sprite.atlas = unit.baseMasterJob.GetAtlasForFrame(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "frame_" + unit.baseMasterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
        }
        UpdateElement(unit.element);
        UpdateFavorite(0);
        UpdateLabel("[b]Lv." + unit.lv + "[/b]");
        UpdateRare(unit.baseMasterJob.rare);
        // The plus label is shown only for a positive totalAdd; 3 gives a green, bold, italic
        // "+3", and 0 or less clears it.
        if (unit.totalAdd > 0)
        {
            UpdatePlus("[00FF00][i][b]+" + unit.totalAdd + "[-][/i][/b]");
        }
        else
        {
            UpdatePlus("");
        }
    }

    /// <summary>
    /// Performs the same steps as SettingForGameUnit, but always on the unit passed in.
    /// </summary>
    public void SettingForArenaBattle(GameUnitModel unit)
    {
        Cast();
        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        sprite.atlas = unit.baseMasterJob.GetAtlasForFrame(unit.element).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "frame_" + unit.baseMasterJob.GetImageJob(unit.element);
            sprite.MakePixelPerfect();
        }
        UpdateElement(unit.element);
        UpdateFavorite(0);
        UpdateLabel("[b]Lv." + unit.lv + "[/b]");
        UpdateRare(unit.baseMasterJob.rare);
        if (unit.totalAdd > 0)
        {
            UpdatePlus("[00FF00][i][b]+" + unit.totalAdd + "[-][/i][/b]");
        }
        else
        {
            UpdatePlus("");
        }
    }

    public void SettingForBattle()
    {
        Cast();

        // The battle unit is found by its id field in GameBattle.units. The level text is cleared
        // and the rank badge hidden.
        GameBattle.Unit unit = GameBattle.units.Find(x=>x.id == id);

        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        sprite.atlas = unit.uiAtlasFrame;
        if (sprite.atlas != null)
        {
            sprite.spriteName = "frame_" + unit.unitImageId;
            sprite.MakePixelPerfect();
        }
        UpdateElement(unit.element);
        UpdateFavorite(0);
        UpdateLabel("");
        UpdateRare(-1);
        UpdatePlus("");
    }
    public void SettingForUser()
    {
        Cast();

        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        // User units supply their own atlas and full sprite name instead of a built "frame_" name.
        sprite.atlas = userUnit.uiAtlasFrame;
        if (sprite.atlas != null)
        {
            sprite.spriteName = userUnit.frameSptiteName;
            sprite.MakePixelPerfect();
        }
        UpdateElement(userUnit.element);
        UpdateFavorite(userUnit.favorite);
        UpdateLabelForUser();
        UpdateRare(userUnit.rare);
        if (userUnit.totalAdd > 0)
        {
            UpdatePlus("[00FF00][i][b]+" + userUnit.totalAdd + "[-][/i][/b]");
        }
        else
        {
            UpdatePlus("");
        }
    }
    public void SettingForEvol(int lv, int plus)
    {
        Cast();

        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        // Master frames use the job image for element -1, but the border still follows the master
        // unit's element.
        sprite.atlas = masterUnit.masterJob.GetAtlasForFrame(-1).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "frame_" + masterUnit.masterJob.GetImageJob(-1);
            sprite.MakePixelPerfect();
        }
        UpdateElement(masterUnit.element);
        UpdateFavorite(0);
        // Shows the supplied level in red. The plus value comes from the caller, not from the
        // unit.
        UpdateLabel("[b]Lv.[FF0000]" + lv + "[-][/b]");
        UpdateRare(masterUnit.masterJob.rare);
        if (plus > 0)
        {
            UpdatePlus("[00FF00][i][b]+" + plus + "[-][/i][/b]");
        }
        else
        {
            UpdatePlus("");
        }
    }
    public void SettingForMaster()
    {
        Cast();

        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        sprite.atlas = masterUnit.masterJob.GetAtlasForFrame(-1).GetComponent<UIAtlas>();
        if (sprite.atlas != null)
        {
            sprite.spriteName = "frame_" + masterUnit.masterJob.GetImageJob(-1);
            sprite.MakePixelPerfect();
        }
        UpdateElement(masterUnit.element);
        UpdateFavorite(0);
        UpdateLabel("");
        UpdateRare(masterUnit.masterJob.rare);
        UpdatePlus("");
    }

    public void SettingForFusionInfo()
    {
        Cast();

        ImageBlank.SetActive(true);
        UISprite sprite = ImageBlank.GetComponent<UISprite>();
        sprite.atlas = userUnit.uiAtlasFrame;
        if (sprite.atlas != null)
        {
            sprite.spriteName = userUnit.frameSptiteName;
            sprite.MakePixelPerfect();
        }
        UpdateElement(userUnit.element);
        UpdateFavorite(userUnit.favorite);
        // The label shows fusion experience computed against the element of the unit whose id is
        // in GameValue.selectUserUnitId.
        UpdateLabel("[b]" + userUnit.GetFusionExp(UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId).element) + "[/b]");
        UpdateRare(userUnit.rare);
        if (userUnit.totalAdd > 0)
        {
            UpdatePlus("[00FF00][i][b]+" + userUnit.totalAdd + "[/i][/b][-]");
        }
        else
        {
            UpdatePlus("");
        }
    }

    public void SettingContent()
    {
        string label = string.Empty;
        bool isSelected = false;

        // The mode is read from GameValue on each call, so all frames follow the current screen.
        switch (unitContents)
        {
            case GameValue.UnitContents.PartyEdit:
                if (userUnit.isParty)
                {
                    label = "[b]パーティ[/b]";
                }
                break;
            case GameValue.UnitContents.List:
                break;
            case GameValue.UnitContents.Sell:
                // The position in selectList gives a 1-based order number, so the unit at index 0
                // shows 1 and gets the selected outline.
                int sellIndex = GameValue.selectList.FindIndex(x => x == userUnit.id);
                if (sellIndex > -1)
                {
                    label = "[b]" + (sellIndex + 1) + "[/b]";
                    isSelected = true;
                }
                else if (!userUnit.isSell)
                {
                    label = "[b][/b]";
                }
                break;
            case GameValue.UnitContents.FusionBase:
                label = userUnit.isFusion ? "[b][/b]" : "[b][/b]";
                break;
            case GameValue.UnitContents.FusionMaterial:
                int fusionMaterialIndex = GameValue.selectList.FindIndex(x => x == userUnit.id);
                // Material order works the same way as selling: index 2 shows 3.
                if (fusionMaterialIndex > -1)
                {
                    label = "[b]" + (fusionMaterialIndex + 1) + "[/b]";
                    isSelected = true;
                }
                else
                {
                    label = userUnit.isFusionMaterial ? "[b][/b]" : "[b][/b]";
                }
                break;
            case GameValue.UnitContents.SkillBaseList:
                break;
            case GameValue.UnitContents.SkillMaterialList:
                break;
            case GameValue.UnitContents.EvolutionBase:
                // isEvolution is checked first; isEvolutionSelect gives the second label only when
                // the first flag is false.
                if (userUnit.isEvolution)
                {
                    label = "[b]進化\n可能[/b]";
                }
                else if (userUnit.isEvolutionSelect)
                {
                    label = "[b]条件\n不足[/b]";
                }
                break;
            case GameValue.UnitContents.CristalList:
                break;
        }
        // The outline is shown only on the Sell and FusionMaterial paths for units in selectList;
        // every other path hides it.
        Select.SetActive(isSelected);
        UpdateCenterText(label);
    }
    public bool CheckContent()
    {
        // None, List and SkillBaseList accept any unit. The other listed modes ask one flag on the
        // user unit, and a mode not listed returns false.
        switch (unitContents)
        {
            case GameValue.UnitContents.None:
                return true;
            case GameValue.UnitContents.PartyEdit:
                return userUnit.isPartyEdit;
            case GameValue.UnitContents.List:
                return true;
            case GameValue.UnitContents.SkillBaseList:
                return true;
            case GameValue.UnitContents.SkillMaterialList:
                return userUnit.isSkillExtend;
            case GameValue.UnitContents.Sell:
                return userUnit.isSell;
            case GameValue.UnitContents.FusionBase:
                return userUnit.isFusion;
            case GameValue.UnitContents.FusionMaterial:
                return userUnit.isFusionMaterial;
            case GameValue.UnitContents.EvolutionBase:
                return userUnit.isEvolutionSelect;
            case GameValue.UnitContents.CristalList:
                return userUnit.isCrystal;
        }
        return false;
    }

    public void SettingDisable(bool disable)
    {
        // The Shadow child is shown when disable is true and hidden otherwise.
        Shadow.SetActive(disable);
    }
    public void SettingSelected(bool selected)
    {
        // The lookup runs on both branches but is used only when deselecting.
        UserUnitModel unit = UserUnitModel.Find(x => x.id == id);

        if (selected)
        {
            const string newSprite = "unit_frame_select";
            gameObject.GetComponent<UISprite>().spriteName = newSprite;
            if (gameObject.GetComponent<UIButton>() != null)
            {
                gameObject.GetComponent<UIButton>().hoverSprite = newSprite;
                gameObject.GetComponent<UIButton>().disabledSprite = newSprite;
                gameObject.GetComponent<UIButton>().normalSprite = newSprite;
                gameObject.GetComponent<UIButton>().pressedSprite = newSprite;
            }
            gameObject.GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            // Deselecting restores the element border; with no matching unit, element -1 gives
            // border 01.
            if (unit == null)
            {
                UpdateElement(-1);
            }
            else
            {
                UpdateElement(unit.element);
            }
        }
    }
    public void UpdateCenterText(string text)
    {
        UnitCenterText.GetComponent<UILabel>().text = text;
    }
    void UpdateElement(int element)
    {
        string newSprite = "unit_frame_";
        // Elements 2 to 6 get a two-digit suffix, so 4 gives unit_frame_04. Any other value,
        // including -1, 1 and 7, gives unit_frame_01.
        if (element >= 2 && element <= 6)
        {
            newSprite += element.ToString("D2");
        }
        else
        {
            newSprite += "01";
        }
        gameObject.GetComponent<UISprite>().spriteName = newSprite;
        // The button's state sprites are set to the new frame as well, so they match it.
        if (gameObject.GetComponent<UIButton>() != null)
        {
            gameObject.GetComponent<UIButton>().hoverSprite = newSprite;
            gameObject.GetComponent<UIButton>().disabledSprite = newSprite;
            gameObject.GetComponent<UIButton>().normalSprite = newSprite;
            gameObject.GetComponent<UIButton>().pressedSprite = newSprite;
        }
        gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }


    void UpdateRare(int rare)
    {
        // Rarity 1 to 6 maps from rank_d up to rank_ss; any other value, such as -1, hides the
        // badge.
        Element.SetActive(true);
        if (rare == 6)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_ss";
        }
        else if (rare == 5)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_s";
        }
        else if (rare == 4)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_a";
        }
        else if (rare == 3)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_b";
        }
        else if (rare == 2)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_c";
        }
        else if (rare == 1)
        {
            Element.GetComponent<UISprite>().spriteName = "rank_d";
        }
        else
        {
            Element.SetActive(false);
        }
    }
    void UpdateFavorite(int favorite)
    {
        // The favourite mark shows only for the value 2.
        Favorite.SetActive(favorite == 2);
    }
    void UpdateLabelForEmpty()
    {
        UpdateLabel(string.Empty);
    }
    void UpdateLabelForUser()
    {
        UpdateLabel("[b]Lv." + userUnit.lv + "[/b]");
    }
    void UpdateLabel(string text)
    {
        LevelLabel.GetComponent<UILabel>().text = text;
        // Long text shrinks to fit a fixed width of 94.
        LevelLabel.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
        LevelLabel.GetComponent<UILabel>().width = 94;
    }
    void UpdatePlus(string text)
    {
        CustomGameObject.FindChild(gameObject, "Plus").GetComponent<UILabel>().text = text;
    }
}
