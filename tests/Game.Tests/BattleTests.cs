/*
 * Plays battles through the static GameBattle engine without its screen. The file-local Battle
 * class loads one master table, puts the user's Hero in party 1, starts a dungeon run and a quest
 * whose troops string lays out waves and enemies, and drives rounds the way the controllers would.
 * BattleTests and BattleControllerTests send BattleController's requests through GameHarness and
 * compare the posted save with GenerateSave. BattleRuleTests check damage, healing, turn order,
 * status effects, covering, items and drops against numbers from that table. BattleSaveTests reset
 * and reload the save file. Battle state is static, so each test rebuilds it.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Master data, party and quest of a battle, and the engine's own calls driven as BattleController and
// BattleAction drive them (the battle screen is a prefab).
file static class Battle
{
    /// <summary>
    /// Single quotes stand for double quotes until J swaps them. The skill ids below are the
    /// command ids passed to Act: 2 Heal, 3 Venom (poisons), 4 Wave (hits every enemy), 5 Dud (hit
    /// 0), 6 Cover, 7 Regen. At level 1 the Slime has 30 HP, 30 atk and 15 spd; the Dragon has 1500
    /// HP, 1500 atk, 150 def and 150 spd; the Golem has 1500 HP and no speed.
    /// </summary>
    const string Master = "{'now_date':'2026/12/01 10:00:00'," +
        "'master_job':[{'id':1,'name':'Fighter','element':1,'rare':3,'max_level':10,'master_job_chara_id':1},{'id':2,'name':'Beast','element':1,'rare':1,'max_level':10,'master_job_chara_id':1}]," +
        "'master_job_chara':[{'id':1}],'master_job_image':[{'id':1,'master_job_id':1,'i_d':1},{'id':2,'master_job_id':2,'i_d':2}]," +
        "'master_job_skill':[{'id':1,'master_job_id':1,'lv':1,'master_skill_id':2},{'id':2,'master_job_id':1,'lv':1,'master_skill_id':3},{'id':3,'master_job_id':1,'lv':1,'master_skill_id':4},{'id':4,'master_job_id':1,'lv':1,'master_skill_id':5}]," +
        "'master_skill':[{'id':2,'name':'Heal','value':20,'value2':10,'element':1,'consume':5,'battle_effect_id':2},{'id':3,'name':'Venom','value':50,'element':1,'battle_effect_id':3}," +
        "{'id':4,'name':'Wave','value':50,'element':1,'battle_effect_id':4},{'id':5,'name':'Dud','value':50,'element':1,'battle_effect_id':5},{'id':6,'name':'Cover','element':1,'battle_effect_id':6},{'id':7,'name':'Regen','element':1,'battle_effect_id':7}]," +
        "'master_effect':[{'id':2,'detail':'{0}','type':8,'mode':2,'target':5,'hit':100,'count':1},{'id':3,'detail':'{0}','type':1,'mode':1,'target':1,'hit':100,'count':1}," +
        "{'id':4,'detail':'{0}','type':1,'mode':2,'target':3,'hit':100,'count':1},{'id':5,'detail':'{0}','type':1,'mode':1,'target':1,'hit':0,'count':1,'animation_id':5},{'id':6,'detail':'{0}','type':10,'mode':1,'target':2,'hit':100,'count':1}," +
        "{'id':7,'detail':'{0}','type':10,'mode':1,'target':1,'hit':100,'count':1},{'id':8,'detail':'{0}','type':9,'mode':1,'target':5,'hit':100,'count':1}]," +
        "'master_effect_status':[{'id':1,'master_effect_id':3,'type':3,'effect':10,'turn':2,'value':10,'hit':100},{'id':2,'master_effect_id':6,'type':8,'effect':13,'turn':3,'value':100,'hit':100}," +
        "{'id':3,'master_effect_id':7,'type':3,'effect':19,'turn':3,'value':10,'hit':100},{'id':4,'master_effect_id':8,'type':6,'effect':20,'value':50,'hit':100}]," +
        "'master_item':[{'id':8,'name':'Phoenix','type':1,'category':1,'value2':50,'battle_effect_id':8}]," +
        "'master_animation':[{'id':5,'mode':1}]," +
        // At level 1 a unit has 15% of these: the Hero 150 HP, 15 MP, 150 atk, 15 def, 30 spd.
        "'master_unit':[{'id':1,'name':'Hero','master_job_id':1,'hp':1000,'mp':100,'atk':1000,'def':100,'spd':200,'mat':100,'mdf':100},{'id':2,'name':'Slime','master_job_id':2,'hp':200,'atk':200,'spd':100}," +
        "{'id':3,'name':'Dragon','master_job_id':2,'hp':10000,'atk':10000,'def':1000,'spd':1000},{'id':4,'name':'Golem','master_job_id':2,'hp':10000}]," +
        "'master_enemy':[{'id':1,'name':'Slime','master_unit_id':2,'level':1,'job_level':1},{'id':2,'name':'Dragon','master_unit_id':3,'level':1,'job_level':1},{'id':3,'name':'Golem','master_unit_id':4,'level':1,'job_level':1}]," +
        "'master_enemy_routine':[{'id':1,'master_enemy_id':1,'action':'-1','type':1},{'id':2,'master_enemy_id':2,'action':'-1','type':1},{'id':3,'master_enemy_id':3,'action':'-2','type':1}]," +
        "'master_quest':[{'id':101,'name':'Cave','master_dungeon_id':1,'section':1,'bgm':3,'boss_bgm':4,'bg':2}]," +
        "'master_dungeon':[{'id':1,'name':'Dungeon','continue_mode':1,'item_mode':2}]}";

    /// <summary>
    /// J swaps every single quote for a double one, so test JSON written through it cannot hold a
    /// literal apostrophe.
    /// </summary>
    public static JsonObject J(string json) { return new JsonObject(json.Replace('\'', '"')); }

    /// <summary>
    /// Only continue_count varies: the loss and revive replies pass 1 to set the user's dungeon
    /// continue count from the server.
    /// </summary>
    public static string Dungeon(int continueCount = 0) { return "'user_dungeon_action':{'master_dungeon_id':1,'party_number':1,'continue_count':" + continueCount + ",'reserve_continue_status':0}"; }

    // Drops are given per phase and enemy as the troops are; none when not given.
    public static string QuestAction(string troops, string moneys = null, string units = null, string items = null)
    {
        // Each number in troops becomes 0 for money or 0:0 for units and items, keeping the commas
        // between waves and the underscores between enemies of one wave. For example "1,1_1" gives
        // moneys "0,0_0" and units "0:0,0:0_0:0".
        moneys = moneys ?? Regex.Replace(troops, "[0-9]+", "0");
        units = units ?? Regex.Replace(troops, "[0-9]+", "0:0");
        items = items ?? Regex.Replace(troops, "[0-9]+", "0:0");
        return "'user_quest_action':{'master_quest_id':101,'token':'tk-1','troops':'" + troops + "','moneys':'" + moneys + "','units':'" + units + "','items':'" + items + "'}";
    }

    public static MasterQuestModel Quest { get { return MasterQuestModel.Find(x => x.id == 101); } }

    // The master data, the user's unit in party 1 and a dungeon run begun as DungeonController.Lobby
    // begins it.
    public static void Enter(string items = "")
    {
        GameValue.SetDataForMaster(J(Master));
        GameValue.SetDataForUser(J("{'user_status':{'tutorial':0},'user_job':[{'id':11,'master_job_id':1,'level':1}]," +
            "'user_unit':[{'id':21,'name':'Hero','master_unit_id':1,'lv':1,'now_user_job_id':11,'base_user_job_id':11}]," +
            "'user_party':[{'number':1,'member_1':21}],'user_item':[" + items + "],'user_unit_skill':[]," + Dungeon() + "}"));
        // The battle requests post this as game_key.
        UserModel.myUser.gameKey = "key-9";
        GameValue.selectParty = 1;
        // Refresh and InitDungeonBegin build the player side from the party before any quest. As
        // the no-save test shows, InitDungeonBegin leaves no enemies and isNormalBattle false.
        GameBattle.Refresh();
        GameBattle.InitDungeonBegin();
    }

    // Enter, then the quest's set-up (BattleStart) and its first wave (StartPhase).
    public static void Begin(string troops, string moneys = null, string units = null, string items = null)
    {
        Enter();
        // Only the quest action is sent, so the user data set by Enter stays in place.
        GameValue.SetDataForUser(J("{" + QuestAction(troops, moneys, units, items) + "}"));
        // InitDungeonNormal reads the quest from user_quest_action and loads the save over it when
        // one exists. GenerateNormalEnemyUnits then brings out the first wave.
        GameBattle.InitDungeonNormal();
        GameBattle.GenerateNormalEnemyUnits();
    }

    /// <summary>
    /// The user's single unit. Enemy finds an enemy by its place in the wave, counting from 1.
    /// </summary>
    public static GameBattle.Unit Hero { get { return GameBattle.GetUnitByPlayers()[0]; } }
    public static GameBattle.Unit Enemy(int member) { return GameBattle.GetUnitByEnemies().Find(x => x.partyMember == member); }

    // One action as BattleAction.ActionTarget queues it and BattleController.BattlePhase runs it.
    public static void Act(GameBattle.Unit unit, int action, GameBattle.Unit target, int commandId = -1)
    {
        // The command is reset before it is set, so only this action is queued. Action 1 attacks,
        // and action 2 uses the skill whose master id is commandId.
        unit.ResetCommand();
        unit.SetCommand(action, target.id, commandId);
        GameBattle.ExecuteBattleAction(unit);
    }

    // BattleController.StandbyPhase's checks, BattleAction.NextPlayer's choice of the next unit and
    // BattlePhase's action, round after round; the player taps an attack on the first living enemy.
    public static string Play()
    {
        // 100 steps bound the loop, so a battle that never ends returns "unfinished" instead of
        // hanging the test.
        for (int i = 0; i < 100; i++)
        {
            // Clear is checked before the wave checks, so a win in the last wave ends play instead
            // of asking for another wave.
            if (GameBattle.CheckClear()) return "clear";
            // If no enemies have appeared or the wave is beaten, the next wave is generated and
            // the checks run again before anyone acts.
            if (!GameBattle.CheckAppearEnemy() || GameBattle.CheckPlayerWin()) { GameBattle.GenerateNormalEnemyUnits(); continue; }
            if (GameBattle.CheckPlayerLose()) return "lose";
            GameBattle.Unit unit = GameBattle.ExecuteDecisionUnit();
            unit.ResetCommand();
            // Enemies pick by their routine, and a player unit that can act attacks the first
            // living enemy. Otherwise nothing is set before ExecuteBattleAction.
            if (unit.isEnemy) unit.ExecuteAI();
            else if (unit.isAction) unit.SetCommand(1, GameBattle.GetUnitByAliveEnemies()[0].id, -1);
            GameBattle.ExecuteBattleAction(unit);
        }
        return "unfinished";
    }
}

public class BattleTests
{
    [Fact]
    public void ExecutePostsTheQuestAndPartyAndTheEnginePlaysTheQuestToAWinThatIsReported()
    {
        using (var game = new GameHarness())
        {
            Battle.Enter();
            // The execute reply carries the quest: one slime in the first wave, then two slimes.
            game.Reply("battle/execute", Battle.J("{'status':true," + Battle.QuestAction("1,1_1") + "}").GetJsonString());

            game.Run(GameHarness.C<BattleController>().Execute(Battle.Quest));

            var posted = game.Posted("battle/execute").Fields;
            Assert.Equal("key-9", posted["game_key"]);
            Assert.Equal("101", posted["master_quest_id"]);
            // select_number is the party chosen in Enter, 1.
            Assert.Equal("1", posted["select_number"]);
            Assert.Contains("'UI/Battle/Battle'", game.Log);

            // BattleStart sets the quest up from the reply; the rounds follow.
            GameBattle.InitDungeonNormal();
            Assert.True(GameBattle.isNormalBattle);
            // Two waves, from the single comma in "1,1_1".
            Assert.Equal(2, GameBattle.phaseMax);
            Assert.Equal("clear", Battle.Play());
            // Once the last wave falls, phase stands one past phaseMax.
            Assert.Equal(3, GameBattle.phase);
            Assert.True(Battle.Hero.isAlive);

            // The save taken after the win is what Result must post as dummy3.
            string saved = GameBattle.GenerateSave();
            game.Reply("battle/result", "{\"status\":true}");
            game.Run(GameHarness.C<BattleController>().Result(1));

            Assert.Equal(saved, game.Posted("battle/result").Fields["dummy3"]);
            // The win fanfare needs the scene's SoundManager, which is not here.
            Assert.Contains("SoundManager Instance Error", game.Log);
        }
    }

    [Fact]
    public void AQuestTooStrongForThePartyEndsInALossThatIsReported()
    {
        using (var game = new GameHarness())
        {
            // A lone Dragon with 1500 HP and 150 def against the Hero's 150 HP and 150 atk, so the
            // Hero falls.
            Battle.Begin("2");

            Assert.Equal("lose", Battle.Play());
            Assert.True(Battle.Hero.isDead);
            Assert.False(GameBattle.CheckClear());

            string saved = GameBattle.GenerateSave();
            game.Reply("battle/result", Battle.J("{'status':true," + Battle.Dungeon(1) + "}").GetJsonString());
            game.Run(GameHarness.C<BattleController>().Result(2));

            Assert.Equal(saved, game.Posted("battle/result").Fields["dummy3"]);
            // The dungeon action in the reply sets the continue count to 1.
            Assert.Equal(1, UserModel.myUser.dungeonContinueCount);
            Assert.Contains("InfoTipsWindowAction.Create", game.Log);
        }
    }
}

// The rules the battle rests on, through the engine's own calls.
public class BattleRuleTests
{
    [Fact]
    public void DamageIsAttackAgainstDefenceThenElementAndStance()
    {
        using (new GameHarness())
        {
            // Begin("2") puts the Dragon in the only wave; its stats give the worked numbers
            // below.
            Battle.Begin("2");
            GameBattle.Unit hero = Battle.Hero, dragon = Battle.Enemy(1);

            // (150 atk + 50 - 50) / 3 - 150 def / 6 = 25, times 0.90 to 1.09; a critical ignores defence.
            int damage = GameBattleCal.Damage(hero, dragon, 50, null, false);
            Assert.InRange(damage, 22, 27);
            Assert.InRange(GameBattleCal.Damage(hero, dragon, 50, null, true), 45, 54);

            // Element 4 against the Hero: with last argument 2 the 40 grows by half to 60, and
            // with 3 it halves to 20. Guarding halves 60 to 30, and a 1 halved twice still comes
            // out as 1.
            dragon.element = 4;
            Assert.Equal(60, GameBattleCal.DamageLate(hero, dragon, 40, 2));
            Assert.Equal(20, GameBattleCal.DamageLate(hero, dragon, 40, 3));
            dragon.isGuard = true;
            Assert.Equal(30, GameBattleCal.DamageLate(hero, dragon, 40, 2));
            Assert.Equal(1, GameBattleCal.DamageLate(hero, dragon, 1, 3));
        }
    }

    [Fact]
    public void AHealSkillRestoresAFlatValuePlusAShareOfMaxHpAndCostsMp()
    {
        using (new GameHarness())
        {
            Battle.Begin("3");
            GameBattle.Unit hero = Battle.Hero;
            // The Hero drops from 150 HP to 50 and keeps its 15 MP.
            hero.ExecuteDamageHp(100);

            // Heal restores value 20 plus value2 10% of max HP 150 (15), and costs consume 5 MP.
            Battle.Act(hero, 2, hero, 2);

            Assert.Equal(50 + 20 + 15, hero.nowHp);
            Assert.Equal(15 - 5, hero.nowMp);
        }
    }

    [Fact]
    public void AnAttackOnAFallenTargetTurnsToALivingOneAndAnAllEnemySkillHitsEach()
    {
        using (new GameHarness())
        {
            // One wave of two slimes with 30 HP each, and the Hero's 150 atk kills one with a
            // single attack.
            Battle.Begin("1_1");
            GameBattle.Unit first = Battle.Enemy(1), second = Battle.Enemy(2);

            Battle.Act(Battle.Hero, 1, first);
            Assert.True(first.isDead);
            Assert.True(second.isAlive);
            // The same target id again: the first slime is dead, so the attack turns to the
            // second.
            Battle.Act(Battle.Hero, 1, first);
            Assert.True(second.isDead);

            // Begin rebuilds the battle with two golems, and Wave (skill 4) damages each of them.
            Battle.Begin("3_3");
            Battle.Act(Battle.Hero, 2, Battle.Enemy(1), 4);
            Assert.All(GameBattle.GetUnitByEnemies(), x => Assert.True(x.nowHp < x.hp));
        }
    }

    [Fact]
    public void TheFasterActFirstAndEachLivingUnitOncePerTurn()
    {
        using (new GameHarness())
        {
            // At level 1 the speeds are Dragon 150, Hero 30 and Slime 15, so each turn runs in
            // that order and turn 2 starts again with the Dragon.
            Battle.Begin("2_1");
            GameBattle.Unit hero = Battle.Hero, dragon = Battle.Enemy(1), slime = Battle.Enemy(2);

            Assert.Equal(new[] { dragon, hero, slime, dragon, hero }, Enumerable.Range(0, 5).Select(i => GameBattle.ExecuteDecisionUnit()));
            Assert.Equal(2, GameBattle.turn);
            // The slime falls before its turn: the turn ends without it.
            slime.ExecuteDamageHp(slime.hp);
            Assert.Same(dragon, GameBattle.ExecuteDecisionUnit());
            Assert.Equal(3, GameBattle.turn);
        }
    }

    [Fact]
    public void PoisonHurtsAtTheEndOfEachOfTheUnitsActionsUntilItWearsOff()
    {
        using (new GameHarness())
        {
            Battle.Begin("3");
            GameBattle.Unit golem = Battle.Enemy(1);
            // Venom (skill 3) leaves poison on the golem for 2 turns.
            Battle.Act(Battle.Hero, 2, golem, 3);
            Assert.True(golem.CheckEffect(3, GameValue.effectPoison));

            // Two of the golem's own actions, matching the poison's turn value of 2; after them
            // the effect is gone.
            for (int turn = 0; turn < 2; turn++)
            {
                int hp = golem.nowHp;
                golem.ResetCommand();
                golem.ExecuteAI();
                GameBattle.ExecuteBattleAction(golem);
                // 10% of 1500 HP halved at most by chance, and no more than 10 times the value.
                Assert.InRange(hp - golem.nowHp, 75, 100);
            }
            Assert.False(golem.CheckEffect(3, GameValue.effectPoison));
        }
    }

    [Fact]
    public void AnEnemyCoveringAnotherTakesTheHitForItButNotItsOwnHeal()
    {
        using (new GameHarness())
        {
            Battle.Begin("1_1");
            GameBattle.Unit first = Battle.Enemy(1), second = Battle.Enemy(2);
            // The second slime puts Cover (skill 6) on the first. The first then takes 20 damage
            // and heals itself with Heal, ending at full HP.
            second.SetCommandForAuto(2, first.id, 6);
            GameBattle.ExecuteBattleAction(second);
            first.ExecuteDamageHp(20);

            first.SetCommandForAuto(2, first.id, 2);
            GameBattle.ExecuteBattleAction(first);
            Assert.Equal(first.hp, first.nowHp);

            // The Hero's attack on the first slime lands on its cover, and the second slime dies
            // at 30 HP.
            Battle.Act(Battle.Hero, 1, first);

            Assert.True(first.isAlive);
            Assert.True(second.isDead);
        }
    }

    [Fact]
    public void RegenerationHealsAShareOfMaxHpAfterEachAction()
    {
        using (new GameHarness())
        {
            Battle.Begin("3");
            GameBattle.Unit golem = Battle.Enemy(1);
            // The golem falls from 1500 to 500 HP before Regen (skill 7) is laid on it; the regen
            // heal comes after the golem's own next action.
            golem.ExecuteDamageHp(1000);
            Battle.Act(Battle.Hero, 2, golem, 7);

            golem.ResetCommand();
            golem.ExecuteAI();
            GameBattle.ExecuteBattleAction(golem);

            // 10% of 1500 HP, times 0.8 to 1.2.
            Assert.InRange(golem.nowHp - 500, 120, 180);
        }
    }

    [Fact]
    public void ARevivalUsedInTheDungeonLobbyRaisesTheMemberAndIsSpent()
    {
        using (var game = new GameHarness())
        {
            // One user item, id 31, of master item 8 (Phoenix), whose battle effect raises a
            // fallen member.
            Battle.Enter("{'id':31,'master_item_id':8,'count':1}");
            // The Hero is killed first so the revive has a target.
            Battle.Hero.ExecuteDamageHp(Battle.Hero.hp);
            GameItemModel phoenix = GameBattle.GetBattleItems().Single();

            // DungeonLobbyAction.ActionUseItem1 as the confirm panel's first member calls it.
            game.Run(new GameObject("Lobby").AddComponent<DungeonLobbyAction>().ExecuteUseItem(1, phoenix));

            Assert.True(Battle.Hero.isAlive);
            // The use is recorded under the user item's id, 31, and the stack drops from 1 to 0.
            Assert.Equal(new[] { 31 }, GameBattle.GetUseItems());
            Assert.Equal(0, phoenix.count);
        }
    }

    [Fact]
    public void ABossListsASkillOfSeveralRoutinesOnce()
    {
        using (new GameHarness())
        {
            Battle.Enter();
            // This replaces the routine table so that enemy 1 has two routines whose action
            // strings both contain 3; Venom still appears once, after Heal.
            GameValue.SetDataForMaster(Battle.J("{'now_date':'2026/12/01 10:00:00','master_enemy_routine':[{'id':1,'master_enemy_id':1,'action':'2*3','type':1},{'id':2,'master_enemy_id':1,'action':'3|-1','type':1}]}"));

            Assert.Equal(new[] { "Heal", "Venom" }, MasterEnemyModel.Find(x => x.id == 1).useSkills.Select(x => x.name));
        }
    }

    [Fact]
    public void AMissedSkillPlaysItsOwnAnimationWithoutTheHitShake()
    {
        using (new GameHarness())
        {
            Battle.Begin("3");
            GameBattle.Unit golem = Battle.Enemy(1);

            // Dud's effect has hit 0 and its own animation, id 5, so the golem keeps full HP and
            // no damage shake event is queued.
            Battle.Act(Battle.Hero, 2, golem, 5);

            Assert.Equal(golem.hp, golem.nowHp);
            Assert.DoesNotContain(GameBattle.battleEvents, x => x.action == "UpdateUnitDamageShake");
        }
    }

    [Fact]
    public void DropsCountForFallenEnemiesAndOnlyTheLastPhaseClears()
    {
        using (new GameHarness())
        {
            // Wave one is a slime worth 10. Wave two holds slimes worth 20 and 30, and only the
            // second of them drops a unit (the Hero).
            Battle.Begin("1,1_1", "10,20_30", "0:1,0:1_1:1");
            Battle.Act(Battle.Hero, 1, Battle.Enemy(1));
            Assert.True(GameBattle.CheckPlayerWin());
            // Beating the first wave is a wave win, not a clear.
            Assert.False(GameBattle.CheckClear());
            Assert.Equal(new[] { 10 }, GameBattle.nowDropMoneys);

            GameBattle.GenerateNormalEnemyUnits();
            Assert.Equal(30, Battle.Enemy(2).dropGold);
            Battle.Act(Battle.Hero, 1, Battle.Enemy(2));
            // Money is listed in the order enemies fell, not their place in the wave, so 30 comes
            // before 20.
            Assert.Equal(new[] { 10, 30 }, GameBattle.nowDropMoneys);
            Assert.Equal("Hero", GameBattle.nowDropUnits.Single().name);
            Assert.False(GameBattle.CheckClear());

            Battle.Act(Battle.Hero, 1, Battle.Enemy(1));
            // Only the fall of the last enemy in the last wave clears the quest.
            Assert.True(GameBattle.CheckClear());
            Assert.Equal(new[] { 10, 20, 30 }, GameBattle.nowDropMoneys);
        }
    }
}

// The encrypted save file that lets a battle resume.
public class BattleSaveTests
{
    [Fact]
    public void ALoadAfterAResetResumesTheSavedBattle()
    {
        using (new GameHarness())
        {
            // A slime and a golem. The Hero acts first (speed 30, against 15 and 0) and poisons
            // the golem with Venom.
            Battle.Begin("1_3");
            Battle.Act(GameBattle.ExecuteDecisionUnit(), 2, Battle.Enemy(2), 3);
            string saved = GameBattle.GenerateSave();
            // After the save, exactly one file sits in persistentDataPath/save.
            Assert.Single(Directory.GetFiles(Application.persistentDataPath + "/save"));

            // Reset empties the units, so everything checked after Load comes from the file.
            GameBattle.Reset();
            Assert.Empty(GameBattle.units);
            GameBattle.Load();

            Assert.Equal(saved, GameBattle.GenerateSave());
            Assert.True(Battle.Enemy(2).CheckEffect(3, GameValue.effectPoison));
            // compCount 1 means one unit has acted this turn, and that count survives the reload.
            Assert.Equal(1, GameBattle.compCount);
        }
    }

    [Fact]
    public void ABattleResumedOverItselfKeepsWhoHasActedThisTurn()
    {
        using (new GameHarness())
        {
            Battle.Begin("3");
            // The golem has no speed, so the Hero acts first.
            Battle.Act(GameBattle.ExecuteDecisionUnit(), 1, Battle.Enemy(1));

            // BattleStart again, as after a failed request (WarningAction's retry): the save is
            // loaded over the battle in memory.
            GameBattle.InitDungeonNormal();

            // The reload keeps the Hero's action, so the golem comes next and the turn is still 1.
            Assert.Same(Battle.Enemy(1), GameBattle.ExecuteDecisionUnit());
            Assert.Equal(1, GameBattle.turn);
        }
    }

    [Fact]
    public void WithoutASaveFileLoadKeepsTheBattleAndInitStartsAnew()
    {
        using (new GameHarness())
        {
            Battle.Begin("1");
            Battle.Act(Battle.Hero, 1, Battle.Enemy(1));
            File.Delete(Directory.GetFiles(Application.persistentDataPath + "/save")[0]);

            // With the file deleted, Load leaves the battle in memory as it was (the slime still
            // dead), and CheckInit reports false.
            GameBattle.Load();
            Assert.True(Battle.Enemy(1).isDead);
            Assert.False(GameBattle.CheckInit());

            // InitDungeonBegin starts a new run: no enemies, only the Hero, and no quest battle.
            GameBattle.InitDungeonBegin();
            Assert.False(GameBattle.isNormalBattle);
            Assert.Empty(GameBattle.GetUnitByEnemies());
            Assert.Single(GameBattle.GetUnitByPlayers());
        }
    }
}

// BattleController's requests and their failure paths.
public class BattleControllerTests
{
    [Fact]
    public void AFailedExecuteRecordsTheQuestForTheRetry()
    {
        using (var game = new GameHarness())
        {
            Battle.Enter();
            // Retry state is static, so it is cleared before the failing request records its own.
            GameRetry.Reset();
            game.Reply("battle/execute", "{\"status\":false}");

            game.Run(GameHarness.C<BattleController>().Execute(Battle.Quest));

            // A false execute status records BattleExecute with the quest, so a retry can send it
            // again.
            Assert.Equal(GameRetry.RetryStatus.BattleExecute, GameRetry.retryStatus);
            Assert.Equal(101, GameRetry.masterQuest.id);
            Assert.Contains("RetryWindowAction.Create", game.Log);
            // A false status keeps the battle prefab from loading.
            Assert.DoesNotContain("'UI/Battle/Battle'", game.Log);
        }
    }

    [Fact]
    public void ExecuteDuringMaintenanceShowsTheMaintenanceWindow()
    {
        using (var game = new GameHarness())
        {
            Battle.Enter();
            // status true alone is not enough: the maintenance flag stops the battle from opening.
            game.Reply("battle/execute", "{\"status\":true,\"maintenance\":true}");

            game.Run(GameHarness.C<BattleController>().Execute(Battle.Quest));

            Assert.Contains("MaintenanceWindowAction.Create", game.Log);
            Assert.DoesNotContain("'UI/Battle/Battle'", game.Log);
        }
    }

    [Fact]
    public void ARetireReportsTheBattleAsLastSaved()
    {
        using (var game = new GameHarness())
        {
            Battle.Begin("1");
            string saved = GameBattle.GenerateSave();
            Battle.Hero.ExecuteDamageHp(Battle.Hero.hp);
            game.Reply("battle/result", "{\"status\":true}");

            // Result(-1) posts the last save instead of the battle in memory, in which the Hero
            // had died, and the Hero is alive again afterwards.
            game.Run(GameHarness.C<BattleController>().Result(-1));

            Assert.Equal(saved, game.Posted("battle/result").Fields["dummy3"]);
            Assert.True(Battle.Hero.isAlive);
        }
    }

    [Fact]
    public void AFailedResultRecordsItsTypeForTheRetry()
    {
        using (var game = new GameHarness())
        {
            Battle.Begin("2");
            Battle.Play();
            GameRetry.Reset();
            game.Reply("battle/result", "{\"status\":false}");

            game.Run(GameHarness.C<BattleController>().Result(2));

            Assert.Equal(GameRetry.RetryStatus.BattleResult, GameRetry.retryStatus);
            // The retry keeps the result type passed in, 2.
            Assert.Equal(2, GameRetry.type);
            Assert.Contains("RetryWindowAction.Create", game.Log);
        }
    }

    [Fact]
    public void AReservedReviveRaisesTheFallenPartySavesAndRevivesOnTheServer()
    {
        using (var game = new GameHarness())
        {
            Battle.Begin("2");
            Assert.Equal("lose", Battle.Play());
            // The loss leaves isContinue set, which is what ReserveRevive starts from.
            Assert.True(GameBattle.isContinue);
            game.Reply("battle/reserve_revive", Battle.J("{'status':true," + Battle.Dungeon(1) + "}").GetJsonString());
            game.Reply("battle/revive", "{\"status\":true}");

            // reserve_revive and then revive are posted in that order, and revive sends the game
            // key.
            game.Run(GameHarness.C<BattleController>().ReserveRevive());

            Assert.Equal(new[] { "battle/reserve_revive", "battle/revive" }, game.Scenes);
            Assert.Equal("key-9", game.Posted("battle/revive").Fields["game_key"]);
            Assert.False(GameBattle.isContinue);
            // Reset and Load read the save back: the Hero at full 150 HP and 15 MP, and no unit
            // counted as having acted.
            GameBattle.Reset();
            GameBattle.Load();
            Assert.Equal(150, Battle.Hero.nowHp);
            Assert.Equal(15, Battle.Hero.nowMp);
            Assert.Equal(0, GameBattle.compCount);
        }
    }

    [Fact]
    public void AFailedReserveReviveLeavesThePartyDownAndRecordsTheRetry()
    {
        using (var game = new GameHarness())
        {
            Battle.Begin("2");
            Battle.Play();
            GameRetry.Reset();
            game.Reply("battle/reserve_revive", "{\"status\":false}");

            game.Run(GameHarness.C<BattleController>().ReserveRevive());

            Assert.Equal(GameRetry.RetryStatus.BattleReserveRevive, GameRetry.retryStatus);
            Assert.Equal(new[] { "battle/reserve_revive" }, game.Scenes);
            // Because reserve_revive failed, revive is never posted and the Hero stays down.
            Assert.True(Battle.Hero.isDead);
        }
    }

    [Fact]
    public void AFailedReviveRecordsTheRetry()
    {
        using (var game = new GameHarness())
        {
            // Revive needs no loss first; the false status alone records BattleRevive for the
            // retry.
            Battle.Begin("2");
            GameRetry.Reset();
            game.Reply("battle/revive", "{\"status\":false}");

            game.Run(GameHarness.C<BattleController>().Revive());

            Assert.Equal(GameRetry.RetryStatus.BattleRevive, GameRetry.retryStatus);
            Assert.Contains("RetryWindowAction.Create", game.Log);
        }
    }
}
