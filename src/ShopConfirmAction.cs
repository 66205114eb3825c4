/*
 * Opens a shop confirmation window for one goods entry. Create sets the depth, stores the goods
 * and then runs UpdateUI, which wires OK to ActionOK and NG to ActionClose before the confirm
 * buttons are updated. ActionOK ends by destroying the window's own game object.
 */
using UnityEngine;

public class ShopConfirmAction : CommonWindowAction
{
    public MasterTownGoodsModel goods;

    public static GameObject Create(GameObject parent, int depth, MasterTownGoodsModel goods)
    {
        GameObject window = GameView.CreatePanel("Town/ShopConfirm", parent, depth);
        window.AddComponent<ShopConfirmAction>();
        window.GetComponent<ShopConfirmAction>().SettingDepth();
        // goods is stored after SettingDepth and before UpdateUI on the same component.
        window.GetComponent<ShopConfirmAction>().goods = goods;
        window.GetComponent<ShopConfirmAction>().UpdateUI();
        return window;
    }

    GameObject Result
    {
        get
        {
            return CustomGameObject.FindChild(Window, "Result1");
        }
    }
    GameObject Units
    {
        get
        {
            return CustomGameObject.FindChild(Result, "Units");
        }
    }

    UserPartyModel userParty
    {
        get
        {
            // Looked up again on every access from GameValue.selectParty and not cached, so a
            // change of selected party is seen at once.
            return UserPartyModel.GetByNumber(GameValue.selectParty);
        }
    }



    public void UpdateUI()
    {
        callbackOK = ActionOK;
        callbackNG = ActionClose;
        UpdateConfirmButton();
    }

    void UpdateUnitInfo()
    {
    }

    public void ActionOK()
    {
        // Removes the whole window object this component sits on, not just the component.
        Destroy(gameObject);
    }

    public void ActionOKforUnit(object param)
    {
    }
}
