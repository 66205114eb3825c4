/*
 * Purchase row for one coin pack. Generate creates the row, stores the pack and its line index,
 * fills the name, bonus breakdown and price labels, places the row by line, and binds Action,
 * which starts the CoinController purchase coroutine.
 */
using UnityEngine;

public class CoinButtonAction : CommonObjectAction
{
    MasterStoneModel masterStone;

    public CoinButtonAction()
    {
    }

    public static GameObject Generate(GameObject parent, MasterStoneModel masterStone, int line)
    {
        GameObject obj = GameView.CreateParts("Coin/Button", parent);
        obj.AddComponent<CoinButtonAction>();

        obj.GetComponent<CoinButtonAction>().Setting(masterStone, line);
        obj.GetComponent<CoinButtonAction>().UpdateUI();

        return obj;
    }

    public void Setting(MasterStoneModel masterStone, int line)
    {
        // The line index is stored in uu, and UpdateUI uses it for the vertical position.
        uu = line;
        this.masterStone = masterStone;
    }

    public void UpdateUI()
    {
        FindChild(gameObject, "Name").GetComponent<UILabel>().text = "魔金貨 " + masterStone.num + "枚";
        // The paid and bonus breakdown uses NGUI colour tags and is left empty when the pack has
        // no free coins.
        FindChild(gameObject, "Sub").GetComponent<UILabel>().text = masterStone.freeNum > 0 ? "有料 [FFFF00]" + masterStone.payNum + "[-]枚\u3000ボーナス [00FF00]" + masterStone.freeNum + "[-]枚" : "";
        FindChild(gameObject, "Detail").GetComponent<UILabel>().text = "" + masterStone.sell + "円";

        gameObject.SetPositionY(startPos - (uu * (height + 10)));

        GameView.UpdateButtonAction(gameObject, Action);
    }

    public void Action()
    {
        // Development builds take the debug purchase path for the same pack id.
        if(GameDefine.is_develop) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecuteForDebug(masterStone.id));
        } else {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Execute(masterStone.id));
        }
    }
}
