/*
 * One button in the arena rival list. Generate creates the "Arena/ButtonRival" part; Setting wraps
 * the rival's JSON and keeps its list index; UpdateUI shows the rival's name, average party level
 * and rank and a figure of the first unit, places the button by index, and binds a tap to choosing
 * this rival.
 */
using UnityEngine;
using System.Collections.Generic;

public class RivalButtonAction : CommonObjectAction {

    JsonObject rival;
    int index = -1;

    public static GameObject Generate(GameObject parent, object jsonData, int index) {
        GameObject obj = GameView.CreateParts("Arena/ButtonRival", parent);
        obj.AddComponent<RivalButtonAction>();
        obj.GetComponent<RivalButtonAction>().Setting(jsonData, index);
        obj.GetComponent<RivalButtonAction>().UpdateUI();
        return obj;
    }

    public override int startPos {
        get {
            return 250;
        }
    }

    public void Setting(object jsonData, int index) {
        rival = new JsonObject(jsonData);
        this.index = index;
    }

    public void UpdateUI() {
        List<GameUnitModel> parties = new List<GameUnitModel>();
        // The average is an integer sum divided by count, so it truncates: levels 10, 11, 12 give
        // 33/3=11, and 10, 11 give 21/2=10.
        int aveLv = 0;
        int count = 0;
        foreach (object jsonData in rival.GetList("user_arena_unit_list")) {
            GameUnitModel party = new GameUnitModel(jsonData);
            parties.Add(new GameUnitModel(jsonData));
            count++;
            aveLv += party.lv;
        }

        gameObject.FindChild("PlayerName").GetComponent<UILabel>().text = rival.GetString("user_name") + "団";
        gameObject.FindChild("AveLv").GetComponent<UILabel>().text = "パーティ平均Lv." + (aveLv / count);
        gameObject.FindChild("Rank").GetComponent<UILabel>().text = "プレイヤーランク" + rival.GetInt("lv");

        GameUnitDollAction.Create(gameObject, parties[0], -205, 20);
        // y = 250 - index*(height+10); for example, height 150 and index 2 give 250-320=-70.
        gameObject.SetPositionY(startPos - index * (height + 10));
        GameView.UpdateButtonAction(gameObject, Action, 1);
    }

    public void Action() {
        // The chosen rival is stored before the confirm coroutine starts.
        GameValue.selectRival = rival;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattleConfirm());
    }
}
