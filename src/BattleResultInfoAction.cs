/*
 * Runs the battle result screen as a queue of stages: the player's rank exp, each party unit's
 * exp, each unit's job exp, dropped units, and dropped items with a treasure. Init or InitForDebug
 * reads the gains from a result JSON and copies starting levels and exp into beforeRank, beforeExp
 * and the GameBattle.Unit counter fields, draws that starting state, and queues ten callbacks.
 * Each ActionOK call, whether from the OK button or from a coroutine that has finished, runs the
 * next callback. Each animated stage is followed by an After callback that stops its coroutine and
 * redraws final values, so pressing OK during an animation skips to its end. The isAction flag
 * allows only one step per frame, and once the queue is used up, ActionOK opens a hint popup.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the panel built from the "Battle/BattleResult" prefab; every named child is found again
/// with CustomGameObject.FindChild each time it is used, so child names in the prefab must match
/// these strings.
/// </summary>
public class BattleResultInfoAction : CommonAction {

    /// <summary>
    /// Stage queue filled by SettingAction; ActionOK runs the entry at index page and then moves
    /// page on by one.
    /// </summary>
    List<GameCore.Callback> callbacks = new List<GameCore.Callback>();

    /// <summary>
    /// Index of the next stage callback. It only ever grows, so each stage runs at most once per
    /// panel.
    /// </summary>
    int page;
    int mission_1;
    int mission_2;
    int mission_3;

    /// <summary>
    /// Running rank and exp for the player count-up. They start at the user's stored level and exp,
    /// and _ActionPlayerExp changes them in place, carrying leftover exp into each new rank.
    /// </summary>
    int beforeRank;
    int beforeExp;

    /// <summary>
    /// Parsed battle result. The exp getters and the treasure display read from it, so Init or
    /// InitForDebug must set it before any stage runs.
    /// </summary>
    JsonObject result;

    /// <summary>
    /// Drop strings taken from the user model; dropItems and dropUnits split them into ids.
    /// </summary>
    string items = string.Empty;
    string units = string.Empty;

    /// <summary>
    /// Set when ActionOK advances and cleared one frame later by _ActionOK. This stops a button
    /// press and a finishing coroutine from moving page twice in the same frame.
    /// </summary>
    bool isAction = false;

    /// <summary>
    /// Builds the result panel under parent at the given depth and returns its new component; Init
    /// must still be called with the result before the stages can run.
    /// </summary>
    public static BattleResultInfoAction Create(GameObject parent, int depth){

        GameObject battleResultButtonPanel = GameView.CreatePanel("Battle/BattleResult", parent, depth);
        battleResultButtonPanel.AddComponent<BattleResultInfoAction>();

        // MainPanel is placed one depth above the outer panel so NGUI draws it on top.
        battleResultButtonPanel.GetComponent<BattleResultInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

        return battleResultButtonPanel.GetComponent<BattleResultInfoAction>();
    }

    public static BattleResultInfoAction CreateForDebug(GameObject parent, int depth){

        GameObject battleResultButtonPanel = GameView.CreatePanel("Battle/BattleResult", parent, depth);
        battleResultButtonPanel.AddComponent<BattleResultInfoAction>();

        battleResultButtonPanel.GetComponent<BattleResultInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

        battleResultButtonPanel.GetComponent<BattleResultInfoAction>().InitForDebug();

        return battleResultButtonPanel.GetComponent<BattleResultInfoAction>();
    }

    /// <summary>
    /// Debug path. It fills result from an inline sample payload and uses the first three user
    /// units as the party, then draws the screen and queues the stages like Init does. It skips
    /// UpdateBg and writes nothing to GameValue. It needs at least three entries in GetAllUnits, or
    /// the indexing throws.
    /// </summary>
    public void InitForDebug(){

        result = new JsonObject(@"{""add_user_exp"": 100,""add_unit_exp"": 48,""add_user_unit_id"": [],""add_job_exp"": 6,""add_money"": 0,""add_rank_point"": 0,""add_medal"": 0,""info_tips"": {""id"": 1,""title"": ""ヘルプを見てみよう"",""detail"": ""わからないことがあったらメニューのヘルプを見てみよう！"",""type"": 1,""status"": 1,""update"": ""2016-02-14 12:46:27"",""create"": ""0000-00-00 00:00:00""},""user_arena_battle_rank"": {""id"": 2,""user_id"": 58,""rank"": 2,""now_point"": 100,""max_point"": 100,""now_medal"": 7,""now_bp"": 4,""battle_type"": 0,""battle_id"": 0,""battle_lastdate"": ""2016-02-26 21:15:45"",""first_stone_flg"": 1,""status"": 1,""create"": ""2016-02-18 12:29:51"",""update"": ""2016-03-03 10:55:49""},""user_dungeon_action"": {""id"": 4,""user_id"": 58,""master_dungeon_id"": 1011,""user_unit_temp_id"": 0,""party_number"": 1,""continue_count"": 0,""quest_clear_count"": 1,""enemy_count"": 3,""turn"": 4,""use_items"": """",""user_exp_rate"": 0,""unit_exp_rate"": 0,""job_exp_rate"": 0,""money_rate"": 0,""event_rate"": 0,""status"": 1,""create"": ""2016-02-18 12:19:01"",""update"": ""2016-02-18 12:19:01""},""user_arena_action"": {""id"": 18,""user_id"": 58,""type"": 0,""mode"": 0,""token"": ""0"",""party_number"": 0,""troops"": """",""items"": """",""units"": """",""moneys"": """",""status"": 1,""create"": ""2016-02-24 22:00:37"",""update"": ""2016-02-26 21:19:43""},""user_status"": {""id"": 58,""user_id"": 58,""name"": ""		サンプルユーザー"",""game_money"": 1596,""game_point"": 0,""now_ap"": 0,""level"": 18,""exp"": 561,""free_stone"": 1844,""pay_stone"": 0,""is_limit_break"": 1,""last_ap_heal"": ""2000-01-01 00:00:00"",""tutorial"": 1,""status"": 1,""create"": ""2016-02-18 12:18:38"",""update"": ""2016-03-03 10:55:49""},""user_quest_action"": {""id"": 3,""user_id"": 58,""master_quest_id"": 0,""token"": ""0"",""party_number"": 0,""troops"": """",""items"": """",""units"": """",""moneys"": """",""status"": 1,""create"": ""2016-02-18 12:24:55"",""update"": ""2016-02-18 12:24:55""},""status"": true,""maintenance"": false,""now_date"": ""2016/03/03 10:55:49"",""r_code"": ""BxbM"",""login_num"": -1}");
        items = string.Empty;
        units = UserModel.myUser.questUnits;

        List<GameBattle.Unit> partyUnits = new List<GameBattle.Unit>();
        partyUnits.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[0], 1, false));
        partyUnits.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[1], 2, false));
        partyUnits.Add(new GameBattle.Unit(UserUnitModel.GetAllUnits()[2], 3, false));

        // Handles at most four slots and skips indexes past the end of the list. Each unit's
        // before and play fields start from its stored level and exp.
        for(int i=0;i<4;i++){
            if(partyUnits.Count <= i){
                continue;
            }
            GameBattle.Unit unit = partyUnits[i];
            UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

            unit.unitBeforeLv = userUnit.lv;
            unit.unitBeforeExp = userUnit.exp;
            unit.unitPlayLv = unit.unitBeforeLv;
            unit.unitPlayExp = unit.unitBeforeExp;

            unit.jobBeforeExp = userUnit.nowUserJob.exp;
            unit.jobBeforeLv = userUnit.nowUserJob.level;
            unit.jobPlayLv = unit.jobBeforeLv;
            unit.jobPlayExp = unit.jobBeforeExp;
        }

        beforeRank = UserModel.myUser.level;
        beforeExp = UserModel.myUser.exp;

        // Draws the starting state: the player bar with the whole gain still to add, and every
        // unit and job slot before any exp is applied.
        UpdatePlayerResult(playerExp, UserModel.myUser.exp, UserModel.myUser.needExp);
        UpdateUnitResult(unitExp);
        UpdateJobResult(jobExp);

        UpdateButton();
        SettingAction();
    }

    /// <summary>
    /// Exp gained this battle, read from result on every access; the player, unit and job count-ups
    /// each start from one of these three values.
    /// </summary>
    int playerExp{
        get{ return result.GetInt("add_user_exp");}
    }

    int unitExp{
        get{ return result.GetInt("add_unit_exp");}
    }

    int jobExp{
        get{ return result.GetInt("add_job_exp");}
    }

    /// <summary>
    /// Main entry after a battle. It parses the result JSON, records in GameValue the quest just
    /// played and whether this was a first clear, captures the starting values, draws them and
    /// queues the stages.
    /// </summary>
    public void Init(string _result){

        result = new JsonObject(_result);

        // Drop strings come from the user model, not from the result JSON.
        items = UserModel.myUser.questItems;
        units = UserModel.myUser.questUnits;

        GameValue.lastPlayQuest = GameBattle.masterQuest.id;

        GameValue.isQuestFirstClear = result.GetBool("first_clear");

        List<GameBattle.Unit> partyUnits = GameBattle.GetUnitByPlayers();

        // Writes stored level and exp into each party unit's GameBattle.Unit fields.
        // UpdateUnitInfo, UpdateJobInfo and the count-up coroutines read these fields back through
        // later GetUnitByPlayers calls, matching units by partyMember.
        for(int i=0;i<4;i++){
            if(partyUnits.Count <= i){
                continue;
            }
            GameBattle.Unit unit = partyUnits[i];
            UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

            unit.unitBeforeLv = userUnit.lv;
            unit.unitBeforeExp = userUnit.exp;
            unit.unitPlayLv = unit.unitBeforeLv;
            unit.unitPlayExp = unit.unitBeforeExp;

            unit.jobBeforeExp = userUnit.nowUserJob.exp;
            unit.jobBeforeLv = userUnit.nowUserJob.level;
            unit.jobPlayLv = unit.jobBeforeLv;
            unit.jobPlayExp = unit.jobBeforeExp;
        }

        // Starting rank and exp are read here, before GameValue.SetDataForUser receives the result
        // below. ActionPlayerExpAfter later reads the user model again to get the final values.
        beforeRank = UserModel.myUser.level;
        beforeExp = UserModel.myUser.exp;

        UpdatePlayerResult(playerExp, UserModel.myUser.exp, UserModel.myUser.needExp);
        UpdateUnitResult(unitExp);
        UpdateJobResult(jobExp);

		GameValue.SetDataForUser(result);

        UpdateButton();
        SettingAction();
        UpdateBg();
    }

    /// <summary>
    /// Shows sprite "main" from the battle's background atlas behind the results, set to its native
    /// size with MakePixelPerfect.
    /// </summary>
    public void UpdateBg(){

        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = GameBattle.bgAtlas;
        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";

        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().MakePixelPerfect();
    }

    /// <summary>
    /// The OK button calls ActionOK, the same method each finishing coroutine calls. A press during
    /// an animation therefore runs that stage's After callback early.
    /// </summary>
    void UpdateButton(){

        GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel, "Button"), ActionOK, 1);
    }

    GameObject PlayerResult{
        get{return CustomGameObject.FindChild(MainPanel, "PlayerResult");}
    }

    GameObject UnitResult{
        get{return CustomGameObject.FindChild(MainPanel, "UnitResult");}
    }

    GameObject JobResult{
        get{return CustomGameObject.FindChild(MainPanel, "JobResult");}
    }

    GameObject UnitGetResult{
        get{return CustomGameObject.FindChild(MainPanel, "UnitGetResult");}
    }

    GameObject ItemGetResult{
        get{return CustomGameObject.FindChild(MainPanel, "ItemGetResult");}
    }

    /// <summary>
    /// exp is the gain still to count and is shown as is. playerExp is the exp inside the current
    /// rank and playerNeedExp is that rank's requirement. The parameter playerExp hides the
    /// property of the same name, so here it is the bar value, not the gain. Example: 561 of 700
    /// shows 139 remaining and fills the slider 561/700.
    /// </summary>
    void UpdatePlayerResult(int exp, int playerExp, int playerNeedExp){

        CustomGameObject.FindChild(PlayerResult, "pExpValue").GetComponent<UILabel>().text = string.Empty + exp;
        CustomGameObject.FindChild(PlayerResult, "nExp").GetComponent<UILabel>().text = "あと" + (playerNeedExp - playerExp) + "必要";

        GameView.UpdateSlider(CustomGameObject.FindChild(PlayerResult, "ExpBase"), playerExp, playerNeedExp);
    }

    /// <summary>
    /// Redraws slots 1 to 4; a slot with no party member is hidden.
    /// </summary>
    void UpdateUnitResult(int exp){

        UpdateUnitInfo(1, exp);
        UpdateUnitInfo(2, exp);
        UpdateUnitInfo(3, exp);
        UpdateUnitInfo(4, exp);
    }

    /// <summary>
    /// The slot index is matched against partyMember, not list position. It reads unitBeforeLv and
    /// unitBeforeExp, which are running counters during _ActionUnitExp, so the same method draws
    /// both the start and each step. Example: Lv 10 with 30 exp and a Lv 11 row needing 100 shows
    /// 70 remaining and a 30/100 bar.
    /// </summary>
    void UpdateUnitInfo(int index, int exp){

        GameObject Unit = CustomGameObject.FindChild(UnitResult, "Unit" + index);
        GameBattle.Unit unit = GameBattle.GetUnitByPlayers().Find(x => x.partyMember == index);

        if(unit == null){
			Unit.SetActive(false);
			return;
		}

		UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().atlas = unit.uiAtlasFull;
        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().spriteName = "full_" + unit.unitImageId;

        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().MakePixelPerfect();

        CustomGameObject.FindChild(Unit, "Lv").GetComponent<UILabel>().text = "Lv." + unit.unitBeforeLv;

        // Next-level row for the same rare. If there is no row, or the unit is already at maxLv,
        // the else branch shows max-level text and an empty 0-of-1 bar.
        MasterLevelUnitModel levelUnit = MasterLevelUnitModel.Find(x => x.level == unit.unitBeforeLv+1 && x.rare == userUnit.rare);

        if(levelUnit != null && userUnit.maxLv > unit.unitBeforeLv){

            CustomGameObject.FindChild(Unit, "nExp").GetComponent<UILabel>().text = "あと" + (levelUnit.needExp - unit.unitBeforeExp) + "必要";
            CustomGameObject.FindChild(Unit, "gExp").GetComponent<UILabel>().text = "獲得経験値：" + exp;

            GameView.UpdateSlider(CustomGameObject.FindChild(Unit, "ExpBase"), unit.unitBeforeExp, levelUnit.needExp);

        }else{

            CustomGameObject.FindChild(Unit, "nExp").GetComponent<UILabel>().text = "最大Lvです";
            CustomGameObject.FindChild(Unit, "gExp").GetComponent<UILabel>().text = "獲得経験値：" + exp;

            GameView.UpdateSlider(CustomGameObject.FindChild(Unit, "ExpBase"), 0, 1);
        }
    }

    void UpdateJobResult(int exp){

        UpdateJobInfo(1, exp);
        UpdateJobInfo(2, exp);
        UpdateJobInfo(3, exp);
        UpdateJobInfo(4, exp);
    }

    /// <summary>
    /// Works like UpdateUnitInfo but with the job counters. Rows come from MasterLevelJobModel
    /// matched on the main job's rare, and the max-level check compares jobBeforeLv with the unit's
    /// maxLv.
    /// </summary>
    void UpdateJobInfo(int index, int exp){

        GameObject Unit = CustomGameObject.FindChild(JobResult, "Unit" + index);
        GameBattle.Unit unit = GameBattle.GetUnitByPlayers().Find(x => x.partyMember == index);

        if(unit == null){
            Unit.SetActive(false);
            return;
        }

		UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().atlas = unit.uiAtlasFull;
        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().spriteName = "full_" + unit.unitImageId;

        CustomGameObject.FindChild(Unit, "Unit").GetComponent<UISprite>().MakePixelPerfect();

        CustomGameObject.FindChild(Unit, "Lv").GetComponent<UILabel>().text = "熟練度." + unit.jobBeforeLv;

        MasterLevelJobModel levelJob = MasterLevelJobModel.Find(x => x.level == unit.jobBeforeLv+1 && x.rare == userUnit.mainJob.rare);

        if(levelJob != null && userUnit.maxLv > unit.jobBeforeLv){

            CustomGameObject.FindChild(Unit, "nExp").GetComponent<UILabel>().text = "あと" + (levelJob.needExp - unit.jobBeforeExp) + "必要";
            CustomGameObject.FindChild(Unit, "gExp").GetComponent<UILabel>().text = "獲得：" + exp;

            GameView.UpdateSlider(CustomGameObject.FindChild(Unit, "ExpBase"), unit.jobBeforeExp, levelJob.needExp);

        }else{

            CustomGameObject.FindChild(Unit, "nExp").GetComponent<UILabel>().text = "最大Lvです";
            CustomGameObject.FindChild(Unit, "gExp").GetComponent<UILabel>().text = "獲得：" + exp;

            GameView.UpdateSlider(CustomGameObject.FindChild(Unit, "ExpBase"), 0, 1);
        }
    }
    /// <summary>
    /// Five pairs, each a count-up or reveal followed by its After callback. ActionOK runs them by
    /// index, so this list order is the order of the screens.
    /// </summary>
    void SettingAction(){

        callbacks.Add(ActionPlayerExp);
        callbacks.Add(ActionPlayerExpAfter);
        callbacks.Add(ActionUnitExp);
        callbacks.Add(ActionUnitAfter);
        callbacks.Add(ActionJobExp);
        callbacks.Add(ActionJobAfter);
        callbacks.Add(ActionGetUnits);
        callbacks.Add(ActionGetUnitAfter);
        callbacks.Add(ActionGetItems);
        callbacks.Add(ActionGetItemAfter);
    }

    /// <summary>
    /// Started by name so the After callbacks can stop it with StopCoroutine using the same name.
    /// </summary>
    public void ActionPlayerExp(){

        StartCoroutine("_ActionPlayerExp");
    }

    /// <summary>
    /// Runs when the count-up finishes, through ActionOK, or when OK is pressed early. Either way
    /// it stops the coroutine, redraws from the user's stored exp and needExp with no gain left,
    /// and hides any rank-up effect still playing.
    /// </summary>
    void ActionPlayerExpAfter(){

        StopCoroutine("_ActionPlayerExp");

        UpdatePlayerResult(0, UserModel.myUser.exp, UserModel.myUser.needExp);

        GameObject RankUpEffect = CustomGameObject.FindChild(PlayerResult, "RankUpEffect");

        RankUpEffect.SetActive(false);
    }

    IEnumerator _ActionPlayerExp(){

        // Adds one thirtieth of the gain per pass, at least 1. Example: 100 exp gives a step of 3
        // and 34 passes, the last clamping startExp from -2 to 0. 10 exp gives 10/30 = 0, so a
        // step of 1 and 10 passes. 0 exp skips the loop and goes straight to ActionOK.
        int distance = playerExp/30 < 1 ? 1 : playerExp/30;
        int count = 1;
        int startExp = playerExp;

        PlayerResult.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        while(startExp > 0){

            bool isRankUp = false;

            startExp -= distance;
            if(startExp < 0){
                startExp = 0;
            }

            // Row for the next rank. A null row means there is no further rank, so no rank-up
            // happens and the bar falls back to the user's needExp.
            MasterLevelModel level = MasterLevelModel.GetNowLevelStatus(beforeRank + 1);
            beforeExp = beforeExp + distance;

            // At most one rank-up per pass, with leftover exp carried over. Example: 95 exp
            // against 100 needed, with a step of 10, reaches 105, so the rank goes up and 5 exp
            // remains.
            if(level != null && beforeExp >= level.need_exp){

                isRankUp = true;
                beforeExp = beforeExp - level.need_exp;
                beforeRank++;
                level = MasterLevelModel.GetNowLevelStatus(beforeRank + 1);
            }

            UpdatePlayerResult(startExp, beforeExp, level != null ? level.need_exp : UserModel.myUser.needExp);

            // During the rank-up effect the count-up pauses for about 3.5 seconds plus a few
            // frames, because these yields run inside the loop.
            if(isRankUp){

                yield return null;

                GameObject RankUpEffect = CustomGameObject.FindChild(PlayerResult, "RankUpEffect");

                MasterLevelModel nowLevel = MasterLevelModel.GetNowLevelStatus(beforeRank);
                MasterLevelModel prevLevel = MasterLevelModel.GetNowLevelStatus(beforeRank - 1);

                GameCore.instance.PlaySE(6);
                RankUpEffect.SetActive(true);

                CustomGameObject.FindChild(RankUpEffect, "RankUp").GetComponent<TweenScale>().ResetToBeginning();

                CustomGameObject.FindChild(RankUpEffect, "Ap").SetActive(false);
                CustomGameObject.FindChild(RankUpEffect, "Unit").SetActive(false);
                CustomGameObject.FindChild(RankUpEffect, "Item").SetActive(false);
                CustomGameObject.FindChild(RankUpEffect, "Friend").SetActive(false);

                CustomGameObject.FindChild(RankUpEffect, "ApValue").GetComponent<UILabel>().text = string.Empty;
                CustomGameObject.FindChild(RankUpEffect, "UnitValue").GetComponent<UILabel>().text = string.Empty;
                CustomGameObject.FindChild(RankUpEffect, "ItemValue").GetComponent<UILabel>().text = string.Empty;
                CustomGameObject.FindChild(RankUpEffect, "FriendValue").GetComponent<UILabel>().text = string.Empty;

                yield return null;

                CustomGameObject.FindChild(RankUpEffect, "RankUp").GetComponent<TweenScale>().Play();
                yield return new WaitForSeconds(0.5f);

                CustomGameObject.FindChild(RankUpEffect, "Ap").SetActive(true);
                CustomGameObject.FindChild(RankUpEffect, "Unit").SetActive(true);
                CustomGameObject.FindChild(RankUpEffect, "Item").SetActive(true);
                CustomGameObject.FindChild(RankUpEffect, "Friend").SetActive(true);

                // Each row shows the new value alone when it is unchanged, or old→new with the new
                // value in NGUI colour markup [FFFF00]…[-]. The friend, item and unit rows add the
                // user's extend counts to both sides only in the changed case.
                CustomGameObject.FindChild(RankUpEffect, "ApValue").GetComponent<UILabel>().text = nowLevel.ap == prevLevel.ap ? string.Empty + nowLevel.ap : string.Empty + prevLevel.ap + "→[FFFF00]" + nowLevel.ap + "[-]";
                CustomGameObject.FindChild(RankUpEffect, "FriendValue").GetComponent<UILabel>().text = nowLevel.friend_count == prevLevel.friend_count ? string.Empty + nowLevel.friend_count : string.Empty + (prevLevel.friend_count + UserModel.myUser.extendFriendCount) + "→[FFFF00]" + (nowLevel.friend_count + UserModel.myUser.extendFriendCount) + "[-]";
                CustomGameObject.FindChild(RankUpEffect, "ItemValue").GetComponent<UILabel>().text = nowLevel.item_count == prevLevel.item_count ? string.Empty + nowLevel.item_count : string.Empty + (prevLevel.item_count + UserModel.myUser.extendItemCount) + "→[FFFF00]" + (nowLevel.item_count + UserModel.myUser.extendItemCount) + "[-]";
                CustomGameObject.FindChild(RankUpEffect, "UnitValue").GetComponent<UILabel>().text = nowLevel.unit_count == prevLevel.unit_count ? string.Empty + nowLevel.unit_count : string.Empty + (prevLevel.unit_count + UserModel.myUser.extendUnitCount) + "→[FFFF00]" + (nowLevel.unit_count + UserModel.myUser.extendUnitCount) + "[-]";
                yield return new WaitForSeconds(3.0f);
                RankUpEffect.SetActive(false);
            }

            // Tick sound on passes 1, 5, 9 and so on, so every fourth pass.
            if((count-1) % 4 == 0){
                GameCore.instance.PlaySE(81);
            }

            count++;

            // One frame per pass, so the count-up lasts about as many frames as there are passes,
            // plus any rank-up pauses.
            yield return null;
        }

        yield return null;

        //経験値獲得が終わったら次の演出に移行するように
        ActionOK();
    }

    /// <summary>
    /// Also stops the player coroutine by name before starting the unit count-up.
    /// </summary>
    public void ActionUnitExp(){

        StopCoroutine("_ActionPlayerExp");
        StartCoroutine("_ActionUnitExp");
    }

    IEnumerator _ActionUnitExp(){

        // Adds one twentieth of the unit gain per pass, at least 1, and every party unit gets the
        // same step. Example: 48 exp gives a step of 2 and 24 passes.
        int distance = unitExp/20 < 1 ? 1 : unitExp/20;
        int count = 1;
        int startExp = unitExp;

        PlayerResult.SetActive(false);
        UnitResult.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        while(startExp > 0){

            startExp -= distance;
            if(startExp < 0){
                startExp = 0;
            }

            for(int i=0;i<4;i++){

				int index = i + 1;
				GameObject Unit = CustomGameObject.FindChild(UnitResult, "Unit" + index);
				GameBattle.Unit unit = GameBattle.GetUnitByPlayers().Find(x => x.partyMember == index);

				if(unit == null){
					continue;
				}

				UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

				// unitBeforeExp is the running counter here, so it no longer holds the start
				// value; ActionUnitAfter restores the final values from the models.
				unit.unitBeforeExp = unit.unitBeforeExp + distance;

				MasterLevelUnitModel level = MasterLevelUnitModel.Find(x => x.level == unit.unitBeforeLv+1 && x.rare == userUnit.rare);

				bool isLvUp = false;
				if(level != null && unit.unitBeforeExp >= level.needExp){

					isLvUp = true;
					unit.unitBeforeExp = unit.unitBeforeExp - level.needExp;
					unit.unitBeforeLv++;
					level = MasterLevelUnitModel.Find(x => x.level == unit.unitBeforeLv+1 && x.rare == userUnit.rare);
				}

				// Passes startExp so the gained-exp label counts down along with the bar.
				UpdateUnitInfo(index, startExp);

				if(isLvUp){

					GameObject LvUpEffect = CustomGameObject.FindChild(Unit, "LvUpEffect");

					GameCore.instance.PlaySE(83);
					// The level-up pop runs in its own coroutine so the count-up loop does not
					// wait for it.
					StartCoroutine(_ActionTweenScale(CustomGameObject.FindChild(LvUpEffect, "LvUp")));
				}
			}

            // Each pass yields twice, here and at the end of the loop, so one pass takes two
            // frames.
            yield return null;

            if((count-1) % 4 == 0){
                GameCore.instance.PlaySE(81);
            }

            count++;

            yield return null;
        }

        yield return null;
        //経験値獲得が終わったら次の演出に移行するように
        ActionOK();
    }

    /// <summary>
    /// Rewinds the object's TweenScale, waits one frame, then plays it; used for level-up pops and
    /// reveal animations.
    /// </summary>
    IEnumerator _ActionTweenScale(GameObject obj){

        obj.GetComponent<TweenScale>().ResetToBeginning();
        yield return null;
        obj.GetComponent<TweenScale>().Play();
    }

    /// <summary>
    /// Snaps the unit slots to the stored values, either after the count-up or on an early press.
    /// </summary>
    void ActionUnitAfter(){

        StopCoroutine("_ActionUnitExp");

        List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();

        // Walks list positions but redraws slot i+1, which UpdateUnitInfo finds by partyMember.
        for(int i=0;i<4;i++){
            if(units.Count <= i){
                continue;
            }
            GameBattle.Unit unit = units[i];
            UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

            unit.unitBeforeLv = userUnit.lv;
            unit.unitBeforeExp = userUnit.exp;
            unit.unitPlayLv = unit.unitBeforeLv;
            unit.unitPlayExp = unit.unitBeforeExp;
            UpdateUnitInfo(i+1, 0);
        }
    }

    public void ActionJobExp(){

        StopCoroutine("_ActionUnitExp");
        StartCoroutine("_ActionJobExp");
    }

    IEnumerator _ActionJobExp(){

        // Same step rule as units. Example: 6 exp gives 6/20 = 0, so a step of 1 and 6 passes.
        int distance = jobExp/20 < 1 ? 1 : jobExp/20;
        int count = 1;
        int startExp = jobExp;

        PlayerResult.SetActive(false);
        UnitResult.SetActive(false);
        JobResult.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        while(startExp > 0){

            startExp -= distance;
            if(startExp < 0){
                startExp = 0;
            }

            for(int i=0;i<4;i++){

				int index = i + 1;
				GameObject Unit = CustomGameObject.FindChild(JobResult, "Unit" + index);
				GameBattle.Unit unit = GameBattle.GetUnitByPlayers().Find(x => x.partyMember == index);

				if(unit == null){
					continue;
				}

				UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

				unit.jobBeforeExp = unit.jobBeforeExp + distance;

				MasterLevelJobModel level = MasterLevelJobModel.Find(x => x.level == unit.jobBeforeLv+1 && x.rare == userUnit.mainJob.rare);

				bool isLvUp = false;
				if(level != null && unit.jobBeforeExp >= level.needExp){

					isLvUp = true;
					unit.jobBeforeExp = unit.jobBeforeExp - level.needExp;
					unit.jobBeforeLv++;
					level = MasterLevelJobModel.Find(x => x.level == unit.jobBeforeLv+1 && x.rare == userUnit.mainJob.rare);
				}

				UpdateJobInfo(index, startExp);

				if(isLvUp){

					GameObject LvUpEffect = CustomGameObject.FindChild(Unit, "LvUpEffect");

					GameCore.instance.PlaySE(83);
					StartCoroutine(_ActionTweenScale(CustomGameObject.FindChild(LvUpEffect, "LvUp")));
				}
			}

            yield return null;

            if((count-1) % 4 == 0){
                GameCore.instance.PlaySE(81);
            }

            count++;

            yield return null;
        }

        yield return null;
        //経験値獲得が終わったら次の演出に移行するように
        ActionOK();
    }

    /// <summary>
    /// Resets each unit's job counters from its current job's stored level and exp, then redraws.
    /// </summary>
    void ActionJobAfter(){

        StopCoroutine("_ActionJobExp");

        List<GameBattle.Unit> units = GameBattle.GetUnitByPlayers();

        for(int i=0;i<4;i++){
            if(units.Count <= i){
                continue;
            }
            GameBattle.Unit unit = units[i];
            UserUnitModel userUnit = UserUnitModel.Find(x => x.id == unit.masterId);

            unit.jobBeforeExp = userUnit.nowUserJob.exp;
            unit.jobBeforeLv = userUnit.nowUserJob.level;
            unit.jobPlayLv = unit.jobBeforeLv;
            unit.jobPlayExp = unit.jobBeforeExp;
            UpdateJobInfo(i+1, 0);
        }
    }

    public void ActionGetUnits(){

        StartCoroutine("_ActionGetUnits");
    }

    /// <summary>
    /// After a 2 second delay, reveals dropped units one per second, up to ten, then calls
    /// ActionOK.
    /// </summary>
    IEnumerator _ActionGetUnits(){

        int count = 0;

        PlayerResult.SetActive(false);
        UnitResult.SetActive(false);
        JobResult.SetActive(false);
        UnitGetResult.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        if(dropUnits.Count == 0){
            CustomGameObject.FindChild(UnitGetResult, "None").SetActive(true);
        }

        for(int i=0;i<10;i++){

            int index = i+1;
            GameObject Unit = CustomGameObject.FindChild(UnitGetResult, "Units/" + index + "");

            // Slots beyond the number of drops are left as the prefab has them; drops beyond ten
            // are not shown.
            if(dropUnits.Count > i){

                Unit.SetActive(true);

                // The frame is set up at full scale, then shrunk to 0.001 so the tween grows it
                // into view. Button and collider are switched off so the revealed frames cannot be
                // pressed.
                CustomGameObject.SetScale(Unit, 1.0f);

                Unit.GetComponent<UnitFrameAction>().SettingId(dropUnits[i].id);
                Unit.GetComponent<UnitFrameAction>().SettingForMaster();

                CustomGameObject.SetScale(Unit, 0.001f);
                Unit.GetComponent<UIButton>().enabled = false;
                Unit.GetComponent<BoxCollider>().enabled = false;


                yield return null;

                StartCoroutine(_ActionTweenScale(Unit));
                GameCore.instance.PlaySE(82);

                yield return new WaitForSeconds(1.0f);
            }


        }

        yield return null;

        ActionOK();
    }

    /// <summary>
    /// Shows every drop at once at full scale, with its tween rewound and disabled so it stays
    /// still.
    /// </summary>
    void ActionGetUnitAfter(){

        StopCoroutine("_ActionGetUnits");

        if(dropUnits.Count == 0){
            CustomGameObject.FindChild(UnitGetResult, "None").SetActive(true);
        }

        for(int i=0;i<10;i++){

            int index = i+1;
            GameObject Unit = CustomGameObject.FindChild(UnitGetResult, "Units/" + index + "");

            if(dropUnits.Count > i){

                Unit.SetActive(true);
                Unit.GetComponent<TweenScale>().ResetToBeginning();
                Unit.GetComponent<TweenScale>().enabled = false;
                CustomGameObject.SetScale(Unit, 1.0f);

                Unit.GetComponent<UnitFrameAction>().SettingId(dropUnits[i].id);
                Unit.GetComponent<UnitFrameAction>().SettingForMaster();
            }
        }

    }
    /// <summary>
    /// Rebuilt on every access by splitting units on '_' and ','. Each token that equals a master
    /// unit id, compared as text, becomes an entry; duplicates are kept and unmatched tokens are
    /// dropped. Example: "12_7" gives the tokens "12" and "7", and each is looked up.
    /// </summary>
    System.Collections.Generic.List<MasterUnitModel> dropUnits{
        get{
			string[] idList = units.Split(new char[]{'_', ','});
			System.Collections.Generic.List<MasterUnitModel> list = new System.Collections.Generic.List<MasterUnitModel>();
			foreach(string id in idList){
				MasterUnitModel unit = MasterUnitModel.Find(x => x.id.ToString() == id);
				if(unit != null){
					list.Add(unit);
				}
			}
			return list;
        }
    }
    /// <summary>
    /// Parsed the same way as dropUnits. An item that appears in several tokens appears that many
    /// times, which the × count depends on.
    /// </summary>
    System.Collections.Generic.List<MasterItemModel> dropItems{
        get{
			string[] idList = items.Split(new char[]{'_', ','});
			System.Collections.Generic.List<MasterItemModel> list = new System.Collections.Generic.List<MasterItemModel>();
			foreach(string id in idList){
				MasterItemModel item = MasterItemModel.Find(x => x.id.ToString() == id);
				if(item != null){
					list.Add(item);
				}
			}
			return list;
        }
    }

    /// <summary>
    /// Keeps first-seen order and skips entries already in the list. Example: [A, B, A] becomes [A,
    /// B].
    /// </summary>
    System.Collections.Generic.List<MasterItemModel> dropDistinctItems{
        get{
			System.Collections.Generic.List<MasterItemModel> list = new System.Collections.Generic.List<MasterItemModel>();

			foreach(MasterItemModel item in dropItems){
				if(list.Contains(item)){
					continue;
				}
				list.Add(item);
			}
			return list;
        }
    }

    public void ActionGetItems(){

        StartCoroutine("_ActionGetItems");
    }

    /// <summary>
    /// After 2 seconds, reveals up to six distinct items one per second, then the treasure, then
    /// calls ActionOK.
    /// </summary>
    IEnumerator _ActionGetItems(){

        int count = 0;

        PlayerResult.SetActive(false);
        UnitResult.SetActive(false);
        JobResult.SetActive(false);
        UnitGetResult.SetActive(false);
        ItemGetResult.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        if(dropDistinctItems.Count == 0){
            CustomGameObject.FindChild(ItemGetResult, "None").SetActive(true);
        }

        for(int i=0;i<6;i++){

            int index = i+1;
            GameObject Item = CustomGameObject.FindChild(ItemGetResult, "Items/" + index + "");

            if(dropDistinctItems.Count > i){

                MasterItemModel masterItem = dropDistinctItems[i];

                CustomGameObject.FindChild(Item, "Icon").GetComponent<UISprite>().spriteName = masterItem.spriteName;
                // The count is how many dropItems entries equal this item. With drops [A, B, A],
                // the first slot shows A×2 and the second B×1.
                CustomGameObject.FindChild(Item, "Name").GetComponent<UILabel>().text = masterItem.name + "×" + dropItems.FindAll(x => x == masterItem).Count;

                yield return null;

                StartCoroutine(_ActionTweenScale(Item));
                GameCore.instance.PlaySE(82);

                yield return new WaitForSeconds(1.0f);
            }
        }

        yield return new WaitForSeconds(1.0f);

        // Shows only the first entry of "master_treasure_reward", so result must contain a
        // non-empty list under that key.
        JsonObject treasure = new JsonObject(result.GetList("master_treasure_reward")[0]);

        GameObject Treasure = CustomGameObject.FindChild(ItemGetResult, "Treasure");

        // Type 1 looks the id up as a master item. Any other type, or an id with no match, leaves
        // treasureItem null, which blanks the icon and shows value followed by G.
        MasterItemModel treasureItem = treasure.GetInt("type") == 1 ? MasterItemModel.Find(x => x.id == treasure.GetInt("id")) : null;
        CustomGameObject.FindChild(Treasure, "Icon").GetComponent<UISprite>().spriteName = treasureItem == null ? string.Empty : treasureItem.spriteName;
        CustomGameObject.FindChild(Treasure, "Name").GetComponent<UILabel>().text = treasureItem == null ? treasure.GetInt("value") + "G" : treasureItem.name;

        yield return null;
        
        StartCoroutine(_ActionTweenScale(Treasure));

        yield return new WaitForSeconds(1.0f);
        yield return null;

        ActionOK();
    }

    /// <summary>
    /// Fills all item slots and the treasure at final scale without animation, with their tweens
    /// rewound and disabled.
    /// </summary>
    void ActionGetItemAfter(){

        StopCoroutine("_ActionGetItems");

        if(dropDistinctItems.Count == 0){
            CustomGameObject.FindChild(ItemGetResult, "None").SetActive(true);
        }

        for(int i=0;i<6;i++){

            int index = i+1;
            GameObject Item = CustomGameObject.FindChild(ItemGetResult, "Items/" + index + "");

            if(dropDistinctItems.Count > i){

                MasterItemModel masterItem = dropDistinctItems[i];
                CustomGameObject.FindChild(Item, "Icon").GetComponent<UISprite>().spriteName = masterItem.spriteName;
                CustomGameObject.FindChild(Item, "Name").GetComponent<UILabel>().text = masterItem.name + "×" + dropItems.FindAll(x => x == masterItem).Count;

                Item.GetComponent<TweenScale>().ResetToBeginning();
                Item.GetComponent<TweenScale>().enabled = false;
                CustomGameObject.SetScale(Item, 1.0f);
            }
        }

        JsonObject treasure = new JsonObject(result.GetList("master_treasure_reward")[0]);

        GameObject Treasure = CustomGameObject.FindChild(ItemGetResult, "Treasure");

        MasterItemModel treasureItem = treasure.GetInt("type") == 1 ? MasterItemModel.Find(x => x.id == treasure.GetInt("id")) : null;
        CustomGameObject.FindChild(Treasure, "Icon").GetComponent<UISprite>().spriteName = treasureItem == null ? string.Empty : treasureItem.spriteName;
        CustomGameObject.FindChild(Treasure, "Name").GetComponent<UILabel>().text = treasureItem == null ? treasure.GetInt("value") + "G" : treasureItem.name;

        Treasure.GetComponent<TweenScale>().ResetToBeginning();
        Treasure.GetComponent<TweenScale>().enabled = false;
        CustomGameObject.SetScale(Treasure, 1.0f);
    }

    /// <summary>
    /// Shared step for the OK button and the end of every coroutine. Each call runs one queued
    /// stage and then locks further steps until the next frame.
    /// </summary>
    public void ActionOK(){

        if(isAction){
            return;
        }

        isAction = true;

        // Once all ten callbacks have run, every further call opens a BattleHintAction at depth
        // 500 under GameCore's Main object.
        if (callbacks.Count > page)
        {
            callbacks[page]();
            // page moves on only after the callback returns; isAction is already set, so an
            // ActionOK called from inside the callback returns at once.
            page++;

            StartCoroutine(_ActionOK());
        }
        else
        {

            BattleHintAction.Create(GameCore.instance.Main, 500, "属性", "ユニットには火・水・木・光・闇の5属性があるぞ！");

        }
    }
    
    /// <summary>
    /// Clears isAction one frame after a step, which lets the next ActionOK call through.
    /// </summary>
    IEnumerator _ActionOK(){

        yield return null;

        isAction = false;
    }
}
