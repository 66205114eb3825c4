/*
 * Shows the equipment screen for one unit: the unit's fixed stats, its five equipped item names,
 * five category buttons and a scrolling list of items valid for the selected category. Create
 * replaces the cached instance, builds the panel, and runs Init then UpdateUI, which redraws every
 * section in turn. Item lists are fetched lazily per category and cached in temps until Reset
 * clears them. Choosing a category redraws only the buttons and the list, while the auto-equip and
 * remove buttons hand the unit to EquipController coroutines.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipInfoAction : CommonAction
{
    private UserUnitModel userUnit;
    /// <summary>
    /// Starts on the red category, so the first list shown is red.
    /// </summary>
    private int selectCategory = (int)GameEnum.Item.ELM_RED;
    /// <summary>
    /// Cache keyed by category id. Each category is fetched from the unit at most once until Reset.
    /// </summary>
    private Dictionary<int, List<UserItemModel>> temps = new Dictionary<int, List<UserItemModel>>();

    // インスタンスキャッシュ
    public static EquipInfoAction instance = null;

    public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
    {
        // The previous component is destroyed before the static reference is overwritten, so
        // instance always points to the newest screen.
        DestroyImmediate(instance);
        var go = GameView.CreatePanel("Equip/Info", parent, depth);
        instance = go.AddComponent<EquipInfoAction>();
        instance.Init(userUnit);
        instance.UpdateUI();
        return go;
    }

    List<UserItemModel> Items
    {
        get
        {
            // Fetches on first read for the current category and returns the cached list
            // afterwards. Any change to the unit's items needs Reset before the list reflects it.
            if (!temps.ContainsKey(this.selectCategory))
            {
                temps.Add(this.selectCategory, userUnit.GetValidEquipUserItem(this.selectCategory));
            }
            return temps[this.selectCategory];
        }
    }

    public void Init(UserUnitModel userUnit)
    {
        var InfoObject = CustomGameObject.FindChild(TopAnchor, "Info/St");
        this.userUnit = userUnit;
        DefaultDollAction.CreateNonPartyLabel(TopAnchor, userUnit.id, -230, -210);

        UpdateBackButton("Equip", "Close");

        InitDepth();
    }

    public void Reset()
    {
        // Swaps in an empty cache. The next Items read refetches, but nothing is redrawn here.
        temps = new Dictionary<int, List<UserItemModel>>();
    }

    public void UpdateUI()
    {
        UpdateUnitInfo();
        UpdateEquipSelects();
        UpdateEquipInfo();
        UpdateList();
        UpdateButtons();
    }

    private void UpdateUnitInfo()
    {
        var InfoObject = CustomGameObject.FindChild(TopAnchor, "Info/St");
        var status = this.userUnit;
        var base_string = "StHp";
        // Each stat label is found by the path "<group>/Val1" under Info/St, where the group
        // changes from StHp to StSpd.
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedHp.ToString();
        base_string = "StMp";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedMp.ToString();
        base_string = "StAtk";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedAtk.ToString();
        base_string = "StDef";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedDef.ToString();
        base_string = "StMat";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedMat.ToString();
        base_string = "StMdf";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedMdf.ToString();
        base_string = "StSpd";
        CustomGameObject.FindChild(InfoObject, base_string + "/Val1").GetComponent<UILabel>().text = status.fixedSpd.ToString();
    }

    private void UpdateEquipSelects()
    {
        var Window = CustomGameObject.FindChild(TopAnchor, "Window");
        // Each of the five buttons passes its category id as the parameter that ActionEquipSelect
        // parses.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button1"), ActionEquipSelect, (int)GameEnum.Item.ELM_RED);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button2"), ActionEquipSelect, (int)GameEnum.Item.ELM_BLUE);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button3"), ActionEquipSelect, (int)GameEnum.Item.ELM_YELLOW);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button4"), ActionEquipSelect, (int)GameEnum.Item.ELM_GREEN);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button5"), ActionEquipSelect, (int)GameEnum.Item.ELM_BLACK);

        // Only the button matching selectCategory gets the current sprite, and the other four get
        // the plain one.
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button1"), selectCategory == (int)GameEnum.Item.ELM_RED ? "btn_black_new_current" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button2"), selectCategory == (int)GameEnum.Item.ELM_BLUE ? "btn_black_new_current" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button3"), selectCategory == (int)GameEnum.Item.ELM_YELLOW ? "btn_black_new_current" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button4"), selectCategory == (int)GameEnum.Item.ELM_GREEN ? "btn_black_new_current" : "btn_black_new");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Button5"), selectCategory == (int)GameEnum.Item.ELM_BLACK ? "btn_black_new_current" : "btn_black_new");
    }

    private void UpdateEquipInfo()
    {
        var EquipObject = CustomGameObject.FindChild(TopAnchor, "Info/EquipInfo");
        // An empty slot shows a grey placeholder in NGUI color markup. Otherwise the slot shows
        // the item's name.
        CustomGameObject.FindChild(EquipObject, "E1/Val1").GetComponent<UILabel>().text = (userUnit.equip_1 == null ? "[666666]装備なし[-]" : userUnit.equip_1.name);
        CustomGameObject.FindChild(EquipObject, "E2/Val1").GetComponent<UILabel>().text = (userUnit.equip_2 == null ? "[666666]装備なし[-]" : userUnit.equip_2.name);
        CustomGameObject.FindChild(EquipObject, "E3/Val1").GetComponent<UILabel>().text = (userUnit.equip_3 == null ? "[666666]装備なし[-]" : userUnit.equip_3.name);
        CustomGameObject.FindChild(EquipObject, "E4/Val1").GetComponent<UILabel>().text = (userUnit.equip_4 == null ? "[666666]装備なし[-]" : userUnit.equip_4.name);
        CustomGameObject.FindChild(EquipObject, "E5/Val1").GetComponent<UILabel>().text = (userUnit.equip_5 == null ? "[666666]装備なし[-]" : userUnit.equip_5.name);
    }

    private void UpdateButtons()
    {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "Button1"), ActionAutoEquip, 1);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(CustomGameObject.FindChild(TopAnchor, "Info"), "Button2"), ActionRejectEquip, 1);
    }

    private void ActionAutoEquip()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Auto(userUnit));
    }

    private void ActionRejectEquip()
    {
        // Passes a new five-element array with every entry zero, one per equipment slot.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(userUnit, new int[5]));
    }

    public void ActionEquipSelect(object param)
    {
        // The parameter is converted back to text and parsed, so anything whose ToString is not an
        // integer throws.
        this.selectCategory = int.Parse(param.ToString());
        UpdateEquipSelects();
        UpdateList();
    }

    private void UpdateList()
    {
        // The child count is read before new rows are added, so only rows that already existed can
        // be hidden below.
        var childCount = Objects.transform.childCount;
        // 数合わせ
        for (int index = 0; index < Items.Count; index++)
        {
            // Rows are reused by the name "Show<index>". Missing rows are generated with a
            // drag-scroll hook, and existing rows are reactivated and reloaded.
            var go = CustomGameObject.FindChild(Objects, "Show" + index);
            if (go == null)
            {
                // Every row's end position is written to EndPos in turn, so the last row decides
                // where scrolling stops.
                go = ItemEquipAction.Generate(Objects, userUnit, Items[index], index);
                go.name = "Show" + index;
                go.AddComponent<UIDragScrollView>().scrollView = this.scrollView;
            }
            else
            {
                go.SetActive(true);
                go.GetComponent<ItemEquipAction>().Setting(userUnit, Items[index], index);
                go.GetComponent<ItemEquipAction>().UpdateUI();
            }
            // 終端を設定
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), go.GetComponent<ItemEquipAction>().endPos);
        }
        // Hides leftover rows from a longer earlier list. For example, 8 old rows and 5 items hide
        // Show5 to Show7.
        for (int index = this.Items.Count; index < childCount; index++)
        {
            var go = CustomGameObject.FindChild(Objects, "Show" + index);
            if (go != null)
            {
                go.SetActive(false);
            }
        }
        SettingScroll();
    }
}
