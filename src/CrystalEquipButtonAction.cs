/*
 * One row button in the crystal equip list, tied to one book entry and the unit being equipped.
 * Generate creates the row, stores the data with Setting, takes the scroll panel from the
 * grandparent and calls UpdateUI, which positions and paints the row. Update runs every frame to
 * hide rows outside the visible band, and Action asks CrystalController to change the unit's
 * crystal.
 */
using UnityEngine;
using System;

public class CrystalEquipButtonAction : CommonObjectAction {

    UserUnitBookModel book;
    UserUnitModel unit;
    int line = -1;
    public CrystalEquipButtonAction()
    {
    }
    public static GameObject Generate(GameObject parent, UserUnitBookModel book ,UserUnitModel unit, int line) {
        GameObject obj = GameView.CreateParts("Crystal/ButtonEquip", parent);
        obj.AddComponent<CrystalEquipButtonAction>();
        obj.GetComponent<CrystalEquipButtonAction>().Setting(book, unit, line);
        // uiPanel must be set here, because Update skips all visibility work while it is null.
        obj.GetComponent<CrystalEquipButtonAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
        obj.GetComponent<CrystalEquipButtonAction>().UpdateUI();
        return obj;
    }

    public void Setting(UserUnitBookModel book ,UserUnitModel unit, int line)
    {
        this.book = book;
        this.unit = unit;
        this.line = line;
    }

    public override int startPos {
        get
        {
            return 165;
        }
    }
    #region dragDrop
    public override int endPos {
        get
        {
            return base.endPos;
        }
    }
    public override int margin {
        get
        {
            return 40;
        }
    }
    public override int topHideY {
        get
        {
            return 768;
        }
    }
    #endregion
    public void UpdateUI() {
        CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));
        // The E marker appears when this book's unit is the crystal the unit already has.
        CustomGameObject.FindChild(gameObject, "E").SetActive(book.masterUnitId == unit.crystal);

        //タッチ処理の為の背景色更新
        GameView.UpdateAllSprite(gameObject, book.userUnitId == unit.id ? "btn_black_new_current2" : "btn_black_new");

        CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = book.masterUnit.name;
        // The element number is padded to two digits, so element 3 selects unit_zokusei_03.
        CustomGameObject.FindChild(gameObject, "Element").GetComponent<UISprite>().spriteName = "unit_zokusei_" + book.masterUnit.element.ToString("D2");
        CustomGameObject.FindChild(gameObject, "Count").GetComponent<UILabel>().text = "所持数 " + book.transCount + " / 設定数 " + book.settingCount;
        
        // Rarities 1 to 6 map to rank sprites d up to ss; any other value leaves the prefab's
        // sprite as it is, and the ss sprite is also moved on X.
        if(book.masterUnit.masterJob.rare == 1) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_d";
        } else if(book.masterUnit.masterJob.rare == 2) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_c";
        } else if(book.masterUnit.masterJob.rare == 3) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_b";
        } else if(book.masterUnit.masterJob.rare == 4) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_a";
        } else if(book.masterUnit.masterJob.rare == 5) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_s";
        } else if(book.masterUnit.masterJob.rare == 6) {
            CustomGameObject.FindChild(gameObject, "Rare").GetComponent<UISprite>().spriteName = "rank_ss";
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(gameObject, "Rare"), 151.96f);
        }
        

        GameView.UpdateButtonAction(gameObject, Action, 1);
    }
    #region dragDrop
    public override void Update()
    {

        if (uiPanel != null) {
            // The row's position inside the clip is its local Y minus the panel's clip offset Y;
            // beyond topHideY or below bottomHideY it is made fully transparent.
            if (uiPanel.clipOffset.y * -1 + CustomGameObject.LocalPosition(gameObject).y > topHideY ){
                GameView.UpdateAllColor(gameObject, Color.clear);
            }else if (uiPanel.clipOffset.y * -1 + CustomGameObject.LocalPosition(gameObject).y < bottomHideY){
                GameView.UpdateAllColor(gameObject, Color.clear);
            }else {
                GameView.UpdateAllColor(gameObject, activeColor);
                // The E marker is recolored after the whole row, because the row-wide call would
                // otherwise overwrite its cyan.
                GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject, "E"), Color.cyan);
            }
        }
    }
    #endregion

    public void Action() {
        // Tapping the equipped book passes 0 instead of a book id; any other book is equipped only
        // if at least one owned copy is not yet set, otherwise the tap does nothing.
        if(book.masterUnitId == unit.crystal) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Equip(unit, 0));
        } else if(book.transCount - book.settingCount >= 1 && book.masterUnitId != unit.crystal) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Equip(unit, book.masterUnitId));
        }
    }
}
