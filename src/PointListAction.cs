/*
 * Builds a menu list panel of two or three buttons, depending on a master setting, and hooks each
 * button into the panel's scroll view. Create destroys the previous static instance before adding
 * a new one, so instance points only at the newest panel. Depth is initialised before UpdateUI
 * builds the buttons, and SettingScroll runs last, once the buttons exist.
 */
using UnityEngine;

public class PointListAction : CommonAction
{
    public static PointListAction instance = null;

    public static GameObject Create(GameObject parent, int depth)
    {
        // Any earlier panel's component is removed at once, before the new one is attached, so two
        // panels never share the static instance.
        DestroyImmediate(instance);
        GameObject panel = GameView.CreatePanel("Menu/List", parent, depth);
        instance = panel.AddComponent<PointListAction>();
        instance.InitDepth();
        instance.UpdateUI();
        instance.SettingScroll();
        return panel;
    }
    
    protected override GameObject Header
    {
        get
        {
            return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header");
        }
    }
    public void UpdateUI()
    {
        UpdateBackButton();
        UpdateFooter();
        UpdateListUI();
        SettingTitle("魔金貨");
    }
    void UpdateListUI()
    {
        GenerateButton("魔金貨購入", "coin", string.Empty, 0);
        GenerateButton("魔金貨確認", "coin_info", string.Empty, 1);
        // The third button is generated only when MCOIN_SHOP_MODE reads above zero; at 0 or below
        // the list holds indices 0 and 1 only.
        if (MasterDefineModel.GetValueToInt("MCOIN_SHOP_MODE") > 0)
        {
            GenerateButton("魔金貨ショップ", "coin_shop", string.Empty, 2);
        }
    }

    public void GenerateButton(string name, string action, string param, int i)
    {
        GameObject obj = MenuButtonAction.Generate(Objects, name, action, param, i);
        // Buttons are named List0, List1 and List2 from their index.
        obj.name = "List" + i;

        obj.AddComponent<UIDragScrollView>();
        obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
        // EndPos is moved to each new button's end position in turn, so after the last call it
        // marks the bottom of the final button.
        CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), obj.GetComponent<MenuButtonAction>().endPos);
    }
}
