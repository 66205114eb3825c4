/*
 * Describes one command chosen by a battle unit and works out its numbers and targets. The action
 * code picks where values come from. Action 1 uses fixed values plus the units' own hit, avoid and
 * critical stats. Action 2 reads the master skill whose id is in command. Action 3 reads the
 * master item of the user item whose id is in command. Most properties branch on action the same
 * way and fall back to zero, false or null for other codes. DrawHit, DrawCritical and DrawTargets
 * are where randomness and target choice happen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCommandModel : CommonModel
{
	private int action;
	/// <summary>
	/// Id of the chosen GameBattle.Unit; DrawTargets looks it up and may replace it with a random
	/// unit.
	/// </summary>
	private int target;
	/// <summary>
	/// Holds a master skill id when action is 2 and a user item id when action is 3.
	/// </summary>
	private int command;
	private GameBattle.Unit unit;

	public GameCommandModel( GameBattle.Unit unit , int action , int target , int command )
	{
		this.unit       = unit;
		this.action     = action;
		this.target     = target;
		this.command    = command;
	}

	public MasterSkillModel masterSkill {
		get {
			// Searched again on every read; gives null for any action other than 2.
			return action == 2 ? MasterSkillModel.Find( delegate(MasterSkillModel x) {
				return x.id == command;
			} ) : null;


		}
	}

	GameSkillModel _gameSkill;
	public GameSkillModel gameSkill {
		get {
			// Created on the first read that finds a master skill, then cached for the life of
			// this command.
			if ( _gameSkill == null && masterSkill != null ) {
				_gameSkill = new GameSkillModel( masterSkill.id , unit );
			}
			return _gameSkill;
		}
	}

	public UserItemModel userItem {
		get {
			// Matches command against user item ids whatever the action is.
			return UserItemModel.Find( delegate( UserItemModel x ) {
				return x.id == command;
			} );
		}
	}
	public MasterItemModel masterItem {
		get {
			if ( userItem == null ) {
				return null;
			}
			// This action check stops a skill id in command from resolving to a user item with the
			// same id.
			return action == 3 ? userItem.masterItem : null;
		}
	}

	public MasterEffectModel masterEffect {
		get {
			if ( action == 1 ) {
				return null;
			}
			else if ( action == 2 ) {
				return masterSkill == null ? null : masterSkill.battleEffect;
			}
			else if ( action == 3 ) {
				return masterItem == null ? null : masterItem.battleEffect;
			} else {
				return null;
			}
		}
	}

	public int value1 {
		get {
			if ( action == 1 ) {
				return 50;
			}
			else if ( action == 2 ) {
				// Skill power goes through GameSkillModel.value instead of reading the master
				// record directly.
				return masterSkill == null ? 0 : gameSkill.value;
			}
			else if ( action == 3 ) {
				return masterItem == null ? 0 : masterItem.value;
			} else {
				return 0;
			}
		}
	}

	public int value2 {
		get {
			if ( action == 1 ) {
				return 0;
			}
			else if ( action == 2 ) {
				return masterSkill == null ? 0 : masterSkill.value2;
			}
			else if ( action == 3 ) {
				return masterItem == null ? 0 : masterItem.value2;
			} else {
				return 0;
			}
		}
	}

	public int element {
		get {
			if ( action == 1 ) {
				return 1;
			}
			else if ( action == 2 ) {
				return masterSkill.element;
			}else
			{
				return 1;
			}
		}
	}

	public int effectTarget {
		get {
			if ( action == 1 ) {
				return 1;
			}
			else if ( action == 2 || action == 3 ) {
				return masterEffect.target;
			} else {
				return 0;
			}
		}
	}

	public int effectType {
		get {
			if ( action == 1 ) {
				return 1;
			}
			else if ( action == 2 || action == 3 ) {
				return masterEffect.type;
			} else {
				return 0;
			}
		}
	}

	public bool isRevive {
		get {
			if ( action == 1 ) {
				return false;
			}
			else if ( action == 2 ) {
				return masterSkill == null ? false : masterSkill.isRevive;
			}
			else if ( action == 3 ) {
				return masterItem == null ? false : masterItem.isRevive;
			} else {
				return false;
			}
		}
	}

	public int attackCount{
		get{
			if ( action == 1 ) {
				return 1;
			}
			else if ( action == 2 ) {
				return masterEffect.count;
			}
			else if ( action == 3 ) {
				return masterEffect.count;
			} else {
				return 0;
			}
		}
	}

	public bool DrawHit( GameBattle.Unit use , GameBattle.Unit target ) {
		if ( action == 1 ) {
			// The chance passed is hit minus avoid; for example, 95 hit against 20 avoid rolls at
			// 75.
			return GameBattleCal.RandHit( use.battleHit - target.battleAvoid );

		}
		else if ( action == 2 ) {
			return GameBattleCal.RandEffectHit( masterEffect );

		}
		else if ( action == 3 ) {
			return GameBattleCal.RandEffectHit( masterEffect );

		} else {
			return false;
		}

	}

	public bool DrawCritical( GameBattle.Unit use , GameBattle.Unit target ) {
		if ( action == 1 ) {
			return GameBattleCal.RandHit( use.battleCritical );
		}
		else if ( action == 2 ) {
			return GameBattleCal.RandEffectCritical( masterEffect );
		}
		else if ( action == 3 ) {
			return GameBattleCal.RandEffectCritical( masterEffect );
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// For single-target codes, the saved target is used if it suits the effect: dead for a revive,
	/// alive otherwise. Failing that, one random unit is drawn.
	/// </summary>
	public List<GameBattle.Unit> DrawTargets( GameBattle.Unit battleUnit ) {
		List<GameBattle.Unit> targets = new List<GameBattle.Unit>();
		GameBattle.Unit saveTarget = GameBattle.units.Find( delegate( GameBattle.Unit x ) {
			return x.id == target;
		} );

		if ( effectTarget == 1 ) {
			if ( saveTarget != null && isRevive && saveTarget.isDead ) {
				return new List<GameBattle.Unit> { saveTarget };
			}
			else if ( saveTarget != null && !isRevive && saveTarget.isAlive ) {
				return new List<GameBattle.Unit> { saveTarget };
			}else if ( !isRevive ) {
				// Case 1 passes !isPlayer and case 2 passes isPlayer, mirroring the enemy/player
				// split used by cases 3 and 4.
				return new List<GameBattle.Unit>{ GameBattle.GetRandUnitForAlive( !battleUnit.isPlayer ) };
			}else if ( isRevive ) {
				return new List<GameBattle.Unit>{ GameBattle.GetRandUnitForDead( !battleUnit.isPlayer ) };
			}
		}
		else if ( effectTarget == 2 ) {
			if ( saveTarget != null && isRevive && saveTarget.isDead ) {
				return new List<GameBattle.Unit> { saveTarget };
			}
			else if ( saveTarget != null && !isRevive && saveTarget.isAlive ) {
				return new List<GameBattle.Unit> { saveTarget };
			}else if ( !isRevive ) {
				return new List<GameBattle.Unit>{ GameBattle.GetRandUnitForAlive( battleUnit.isPlayer ) };
			}else if ( isRevive ) {
				return new List<GameBattle.Unit>{ GameBattle.GetRandUnitForDead( battleUnit.isPlayer ) };
			}
		} else if ( effectTarget == 3 ) {
			// A player's command hits the enemy side and an enemy's hits the player side; a unit
			// flagged as neither gets an empty list.
			if ( !isRevive && battleUnit.isPlayer ) {
				return GameBattle.GetUnitByAliveEnemies();
			} else if ( isRevive && battleUnit.isPlayer ) {
				return GameBattle.GetUnitByDeadEnemies();
			} else if ( !isRevive && battleUnit.isEnemy ) {
				return GameBattle.GetUnitByAlivePlayers();
			} else if ( isRevive && battleUnit.isEnemy ) {
				return GameBattle.GetUnitByDeadPlayers();
			} else {
				return new List<GameBattle.Unit>();
			}
		} else if ( effectTarget == 4 ) {
			if ( !isRevive && battleUnit.isPlayer ) {
				return GameBattle.GetUnitByAlivePlayers();
			} else if ( isRevive && battleUnit.isPlayer ) {
				return GameBattle.GetUnitByDeadPlayers();
			} else if ( !isRevive && battleUnit.isEnemy ) {
				return GameBattle.GetUnitByAliveEnemies();
			} else if ( isRevive && battleUnit.isEnemy ) {
				return GameBattle.GetUnitByDeadEnemies();
			} else {
				return new List<GameBattle.Unit>();
			}
		}else if ( effectTarget == 5 ) {
			// Code 5 targets only the acting unit.
			return new List<GameBattle.Unit> { battleUnit };
		}
		else if ( effectTarget == 6 ) {
			//情報が足りないので現状不可
		}
		else if ( effectTarget == 7 ) {
			//情報が足りないので現状不可
		}
		else if ( effectTarget == 8 ) {
			//情報が足りないので現状不可
		}
		// Reached for codes 6 to 8 and any unknown code, giving no targets.
		return new List<GameBattle.Unit>();
	}

}
