/*
 * Runs the arena screens as Unity coroutines: the top screen, the first-visit tutorial, the info
 * web view, the medal trade list and trade, the rival list, rank and rank-up battles, and their
 * result screens. Each method first disables input with ActiveClick(false). It then either fades
 * and rebuilds the main layer, or sends a GameApi request, polls isDone every frame and parses the
 * reply into a JsonObject. A reply without status goes to RertyError or simply returns, a
 * maintenance flag goes to MaintenaceError, and good data is stored in GameValue. The next
 * coroutine is then started on GameCore.instance, so flows chain: LoadMedal or TradeExecute to
 * Trade, LoadRivals to Rivals, and RankBattle or RankUpBattle to BattleStart and then
 * BattleController.StandbyPhase.
 */
using System.Collections;
using UnityEngine;

public class ArenaController : CommonController {
    /// <summary>
    /// 闘技場TOP
    /// </summary>
    /// <returns>The top.</returns>
    public IEnumerator Top()
    {
        // Input stays off for the whole transition, so a tap during the fade cannot start a second
        // flow on top of this one.
        GameCore.instance.ActiveClick(false);

        // FadeStart is awaited until the screen is covered, so the Refresh below clears the main
        // layer out of sight.
        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeStart(GameDefine.LAYER_ORDER_FADE_FRONT)
        );

        GameCore.instance.Refresh();

        // One frame passes between clearing the old screen and creating the new one.
        yield return null;

        ArenaTopAction.Create(GameCore.instance.Main, 1);

        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeEnd()
        );
        
        // On a first visit, input is not re-enabled here: First and the tutorial it starts turn
        // input back on themselves.
        if (UserModel.myUser.isFirstForArena) {
            StartCoroutine(First());
        }
        else {
            GameCore.instance.ActiveClick(true);
        }
    }

    /// <summary>
    /// 闘技場初回
    /// </summary>
    public IEnumerator First() {
        GameCore.instance.ActiveClick(false);

        yield return null;

        GameApi gameApi = new GameApi();
        // Reports the first arena access to the server, keyed by GameValue.gameKey rather than
        // UserModel.myUser.gameKey.
        gameApi.AddParam("scene", "tutorial/first_access");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("type", "arena");
        // Execute runs as its own coroutine, and completion is detected only by the isDone poll
        // below, one check per frame.
        StartCoroutine(gameApi.Execute());

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        while (!gameApi.isDone) {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        // A failed request yields an empty JsonObject instead of a parsed reply, so the same
        // status check below handles both network and server failures.
        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }

        // Unlike the other requests, a failed first-access call offers no retry; it only restores
        // input and leaves the arena top in place.
        if (!result.GetBool("status")) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            yield break;
        }

        yield return null;

        // User data from the reply is stored before the tutorial starts, so the tutorial sees the
        // updated state.
        GameValue.SetDataForUser(result);

        yield return null;
        
        GameCore.instance.StartCoroutine(TutorialFarst());
    }
    // 闘技場初回チュートリアル.
    public IEnumerator TutorialFarst() {
        GameCore.instance.ActiveClick(false);

        yield return null;
      
        // This is the last step of the first-visit chain; input is restored right after the
        // tutorial window is created.
        TutorialFirstAccessAction.Create(1000, "tutorial_arena");
      
        GameCore.instance.ActiveClick(true);
    }


    /// <summary>
    /// 闘技場情報
    /// </summary>
    public IEnumerator Infomation()
    {
        GameCore.instance.ActiveClick(false);

        // The page URL appends the scene and key to GameDefine.ApiUrl; a gameKey of "abc" gives
        // ApiUrl + "?scene=arena/info&game_key=abc".
        WebViewWindowAction.Create(
            GameCore.instance.Main,
            "闘技場情報",
            string.Empty,
            GameDefine.ApiUrl +
            "?scene=arena/info&game_key=" + UserModel.myUser.gameKey,
            30000
        );

        yield return null;

        // Input returns one frame after the window is created, with no fade because the window
        // opens over the current screen.
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 闘技場交換メダル情報
    /// </summary>
    public IEnumerator LoadMedal()
    {
        GameCore.instance.ActiveClick(false);

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_arena_trade_medal_info");
        gameApi.AddParam("game_key", UserModel.myUser.gameKey);
        StartCoroutine(gameApi.Execute());

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }

        if (!result.GetBool("status")) {
            // The failure is tagged with RetryStatus.LoadMedal, which identifies which arena step
            // failed.
            RertyError(GameRetry.RetryStatus.LoadMedal);
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        yield return null;

        // User and master data both come from this single reply and are applied one frame apart
        // before the trade list is built from them.
        GameValue.SetDataForUser(result);

        yield return null;

        GameValue.SetDataForMaster(result);
        
        yield return null;
        
        // Trade only rebuilds the screen, so it depends on the data stored just above.
        GameCore.instance.StartCoroutine(Trade());

    }
        
    /// <summary>
    /// 闘技場交換画面
    /// </summary>
    public IEnumerator Trade() {        
        GameCore.instance.ActiveClick(false);
        
        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeStart(GameDefine.LAYER_ORDER_FADE_FRONT)
        );

        GameCore.instance.Refresh();

        yield return null;

        ArenaTradeListAction.Create(GameCore.instance.Main, 1);

        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeEnd()
        );

        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// 交換確認
    /// </summary>
    /// <param name="trade">Trade.</param>
    public IEnumerator TradeConfirm(MasterArenaTradeMedalModel trade) {
        GameCore.instance.ActiveClick(false);

        yield return null;

        // The two checks are independent: a trade flagged as both item and unit opens both
        // dialogs, and one flagged as neither opens nothing but still restores input.
        if (trade.isItem) {
            ItemTradeConfirmAction.Create(1205, trade);
        }
        if (trade.isUnit) {
            UnitTradeConfirmAction.Create(GameCore.instance.Main, 1205, trade);
        }
        
        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    public IEnumerator TradeExecute(MasterArenaTradeMedalModel trade, int count) {
        GameCore.instance.ActiveClick(false);

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/trade_medal");
        gameApi.AddParam("game_key", UserModel.myUser.gameKey);
        // The trade is identified by the master record id, with count as the quantity requested.
        gameApi.AddParam("master_arena_trade_medal_id", trade.id);
        gameApi.AddParam("count", count);
        StartCoroutine(gameApi.Execute());

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        // The trade and count are stored on every completion, success or failure, so GameRetry
        // already holds them when RertyError runs below.
        GameRetry.count = count;
        GameRetry.trade = trade;

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }

        if (!result.GetBool("status")) {
            // This failure is tagged TradeExecute, paired with the trade and count stored in
            // GameRetry just above.
            RertyError(GameRetry.RetryStatus.TradeExecute);
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        yield return null;

        // Only user data is refreshed after a trade; the master medal data loaded by LoadMedal is
        // reused when Trade rebuilds the list.
        GameValue.SetDataForUser(result);

        yield return null;

        GameCore.instance.StartCoroutine(Trade());
    }

    /// <summary>
    /// 対戦相手情報取得
    /// </summary>
    public IEnumerator LoadRivals() {
        GameCore.instance.ActiveClick(false);

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle/rivals");
        gameApi.AddParam("game_key", UserModel.myUser.gameKey);
        StartCoroutine(gameApi.Execute());

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }
        
        if (!result.GetBool("status")) {
            RertyError(GameRetry.RetryStatus.LoadRivals);
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        yield return null;

        // The rival entry is encoded to JSON text and parsed into a new JsonObject, which is then
        // held in GameValue.Rivals for the rival screen.
        GameValue.Rivals = new JsonObject(JsonObject.JsonEncode(result.GetObject("rival")));
        
        yield return null;
        
        // The rival screen is opened only after GameValue.Rivals has been set.
        GameCore.instance.StartCoroutine(Rivals());

    }
    
    /// <summary>
    /// 闘技場ランクバトル画面
    /// </summary>
    public IEnumerator Rivals() {
        GameCore.instance.ActiveClick(false);

        // Rivals manages its own FadeAction on the Front layer instead of FadeStart/FadeEnd,
        // fading in and waiting for isComplete before clearing the screen.
        GameObject Fade = FadeAction.Create(GameCore.instance.Front, GameDefine.LAYER_ORDER_FADE_FRONT, GameDefine.FADE_ALPHA_MAX);            
        Fade.GetComponent<FadeAction>().Play(true);            
        
        while (!Fade.GetComponent<FadeAction>().isComplete) {
            yield return null;
        }

        yield return null;

        GameCore.instance.Refresh();
        
        yield return null;
        
        GameObject main = ArenaRivalAction.Create(GameCore.instance.Main, 1);

        yield return null;

        // SettingScroll runs one frame after the screen is created, not in the same frame.
        main.GetComponent<ArenaRivalAction>().SettingScroll();
        
        yield return null;
                
        // Play(false) fades out. The loop ends once the fade object is destroyed, because Unity's
        // == reports a destroyed object as null.
        Fade.GetComponent<FadeAction>().Play(false);
        
        while (Fade != null) {
            yield return null;
        }
        
        yield return null;

        GameCore.instance.ActiveClick(true);
    }
    
    /// <summary>
    /// ランクバトル確認.
    /// </summary>
    
    public IEnumerator RankBattleConfirm()
    {
        GameCore.instance.ActiveClick(false);
        yield return null;
        //確認ダイアログ
        ArenaConfirmAction.Create(GameCore.instance.Main, 1205);
        yield return null;
        GameCore.instance.ActiveClick(true);
        yield return null;
    }

    /// <summary>
    /// ランクバトル
    /// </summary>
    
    
    public IEnumerator RankBattle()
    {
        GameCore.instance.ActiveClick(false);

        // The battle-point check runs before any request, so a short user gets a warning and no
        // server call.
        if(!UserModel.myUser.checkPlayRankBattle)
        {
            WarningAction.Create("警告", "バトルポイントが足りません！", 220);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        yield return null;

        GameBattle.Refresh();
        
        yield return null;

        // The helper choice is reset to -1 and the rank battle is initialised before the request.
        // BattleStart calls InitRankBattle again when GameBattle.isRankBattle is set.
        GameValue.selectHelper = -1;
        GameBattle.InitRankBattle();

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle/arena_execute");
        gameApi.AddParam("game_key", GameValue.gameKey);
        // Type 1 is the rank battle and carries the rival's id, type and user_id from
        // GameValue.selectRival, which must already hold the chosen rival.
        gameApi.AddParam("select_number", GameValue.selectParty);
        gameApi.AddParam("type", 1);
        gameApi.AddParam("rival_id", GameValue.selectRival.GetString("id"));
        gameApi.AddParam("rival_type", GameValue.selectRival.GetString("type"));
        gameApi.AddParam("rival_user_id", GameValue.selectRival.GetString("user_id"));
        StartCoroutine(gameApi.Execute());

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }
        
        if (!result.GetBool("status")) {
            // Tagged RankBattle; the local battle state set up above is not rolled back here.
            RertyError(GameRetry.RetryStatus.RankBattle);
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        yield return null;

        GameValue.SetDataForUser(result);
        
        // BattleStart runs only after the reply's user data has been stored.
        GameCore.instance.StartCoroutine(BattleStart());
    }

    public IEnumerator RankUpBattleInfo()
    {
        GameCore.instance.ActiveClick(false);

        GameCore.instance.ActiveNowLoad(true, "通信中...");
        yield return null;

        GameBattle.Refresh();
        
        yield return null;


        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle/rank_up_info");
        gameApi.AddParam("game_key", GameValue.gameKey);
        StartCoroutine(gameApi.Execute());

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }
        
        if (!result.GetBool("status")) {
            // On failure or maintenance this method returns with input still off.
            RertyError(GameRetry.RetryStatus.RankUpBattleConfirm);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            yield break;
        }

        yield return null;

        // An empty troops string means no rank-up battle exists for the current rank; a warning is
        // shown instead of the info window.
        if (result.GetString("troops") == string.Empty)
        {
            WarningAction.Create("ランクアップバトル", "現在のランクのランクアップバトルは開催されていません！", 220);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        // The troops string from the reply is passed unchanged to the info window.
        ArenaRankUpInfoAction.Create(GameCore.instance.Main, 3500, result.GetString("troops"));
        yield return null;

        GameCore.instance.ActiveClick(true);
    }


    /// <summary>
    /// ランクアップバトル
    /// </summary>
    public IEnumerator RankUpBattle()
    {
        GameCore.instance.ActiveClick(false);

        // Same pattern as RankBattle, but gated on promotion points.
        if (!UserModel.myUser.checkPlayRankUpBattle)
        {
            WarningAction.Create("警告", "昇格ポイントが足りません！", 220);
            yield return null;
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        GameCore.instance.ActiveNowLoad(true, "通信中...");

        yield return null;

        GameBattle.Refresh();

        yield return null;

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle/arena_execute");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("select_number", GameValue.selectParty);
        // Type 2 is the rank-up battle and sends no rival fields. Unlike RankBattle, this method
        // does no battle setup before the request; BattleStart does it.
        gameApi.AddParam("type", 2);
        StartCoroutine(gameApi.Execute());

        while (!gameApi.isDone)
        {
            yield return null;
        }

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        JsonObject result;
        if (!gameApi.isError) {
            result = new JsonObject(gameApi.result);
        }
        else {
            result = new JsonObject();
        }
        
        if (!result.GetBool("status")) {
            RertyError(GameRetry.RetryStatus.RankUpBattle);
            yield break;
        }

        if (result.GetBool("maintenance")) {
            // メンテナンスエラー表示.
            MaintenaceError();
            yield break;
        }

        yield return null;

        GameValue.SetDataForUser(result);

        GameCore.instance.StartCoroutine(BattleStart());
    }
    
    /// <summary>
    /// ランクバトル開始.
    /// </summary>
    public IEnumerator BattleStart()
    {
        GameCore.instance.ActiveClick(false);

        GameObject Fade = null;

        SoundManager.Instance.StopBGM();
        
        // The battle kind is chosen from GameBattle.isRankBattle. The rank-up branch resets the
        // helper to -1 and initialises the rank-up battle here.
        if (GameBattle.isRankBattle) {
            GameBattle.InitRankBattle();
        } else {
            GameValue.selectHelper = -1;
            GameBattle.InitRankUpBattle();
        }

        yield return null;

        // A black cover fade at LAYER_ORDER_FADE_TOP hides the teardown of the previous screen.
        Fade = FadeAction.Create(GameCore.instance.Front, GameDefine.LAYER_ORDER_FADE_TOP, GameDefine.FADE_ALPHA_MAX);
        Fade.GetComponent<FadeAction>().Play(true);

        while (!Fade.GetComponent<FadeAction>().isComplete) {
            yield return null;
        }

        yield return null;

        GameCore.instance.Refresh();

        yield return null;

        // The common front is hidden before the intro screen is created, so it does not show over
        // the battle start screen.
        GameCore.instance.ActiveCommonFront(false, false);

        GameObject battleStart = ArenaBattleStartAction.Create(GameCore.instance.Main, 30);

        // Battle music starts while the cover is still up, before the intro is revealed.
        GameBattle.PlayBgm();

        yield return null;

        Fade.GetComponent<FadeAction>().Play(false);

        // Waits until the fade-out has finished and its object is gone before the intro animation
        // plays.
        while (Fade != null) {
            yield return null;
        }

        yield return null;

        battleStart.GetComponent<ArenaBattleStartAction>().Play();

        yield return null;

        // The intro animation gets GameDefine.TIME_BATTLE_START seconds before the white fade
        // covers it.
        yield return new WaitForSeconds(GameDefine.TIME_BATTLE_START);

        // The variable is reused for a white fade. The earlier fade object is already destroyed,
        // as the loop above confirmed.
        Fade =
                FadeAction.CreateForWhite(GameCore.instance.Front, GameDefine.LAYER_ORDER_FADE_TOP, GameDefine.FADE_ALPHA_MAX);
        Fade.GetComponent<FadeAction>().Play(true);

        while (!Fade.GetComponent<FadeAction>().isComplete) {
            yield return null;
        }
      
        yield return null;

        GameCore.instance.Refresh();
     
        yield return null;

        // The battle screen is built in order: depth, background, enemy units, the five unit slots
        // 1 to 5, then the UI elements.
        GameObject battleAction = BattleAction.Create(GameCore.instance.Main, 1);
        GameCore.instance.ActiveCommonFront(false, false);
        battleAction.GetComponent<BattleAction>().SettingDepth();       
        battleAction.GetComponent<BattleAction>().UpdateBg();
        battleAction.GetComponent<BattleAction>().GenerateUnitsForEnemies();
        battleAction.GetComponent<BattleAction>().UpdateUnit(1);
        battleAction.GetComponent<BattleAction>().UpdateUnit(2);
        battleAction.GetComponent<BattleAction>().UpdateUnit(3);
        battleAction.GetComponent<BattleAction>().UpdateUnit(4);
        battleAction.GetComponent<BattleAction>().UpdateUnit(5);
        battleAction.GetComponent<BattleAction>().UpdateGetUI();
      
        // If an enemy appears, the enemy panel is made fully opaque and the battle music is played
        // again.
        if (GameBattle.CheckAppearEnemy()) {        
            BattleAction.Instance.UpdateAlphaByEnemyPanel(1.0f);
            GameBattle.PlayBgm();
        }
                
        // The turn UI is updated last, after units and enemies are in place.
        battleAction.GetComponent<BattleAction>().UpdateTurnUI();

        yield return null;
        
        Fade.GetComponent<FadeAction>().Play(false);
        
        while (Fade != null) {
            yield return null;
        }
      
        yield return null;

        // Control passes to BattleController's StandbyPhase on GameCore.instance, after the white
        // fade has cleared.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().StandbyPhase());
    }

    /// <summary>
    /// 闘技場結果
    /// </summary>
    public IEnumerator Result(int type) {        
        // The type argument is passed unchanged to ArenaResultAction and selects nothing in this
        // method.
        GameCore.instance.ActiveClick(false);
        
        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeStart(GameDefine.LAYER_ORDER_FADE_FRONT)
        );

        GameCore.instance.Refresh();
        
        yield return null;

        // Menu music replaces the battle music while the screen is still covered.
        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
        
        ArenaResultAction.Create(GameCore.instance.Main, 1, type);
        
        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeEnd()
        );

        // Input is enabled before the result animation starts, and Play runs only after the fade
        // has ended, so the animation is visible from its first frame.
        GameCore.instance.ActiveClick(true);
        
        ArenaResultAction.instance.Play();
    }

    /// <summary>
    /// ランクアップ結果
    /// </summary>
    public IEnumerator RankUpResult(int type)
    {
        // Mirrors Result for rank-up battles, using ArenaRankUpAction and its static instance.
        GameCore.instance.ActiveClick(false);

        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeStart(GameDefine.LAYER_ORDER_FADE_FRONT)
        );

        GameCore.instance.Refresh();

        yield return null;

        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        ArenaRankUpAction.Create(GameCore.instance.Main, 1, type);

        yield return GameCore.instance.StartCoroutine(
            GameCore.instance.FadeEnd()
        );

        GameCore.instance.ActiveClick(true);

        // Relies on ArenaRankUpAction.instance being set by the Create call above.
        ArenaRankUpAction.instance.Play();
    }}
