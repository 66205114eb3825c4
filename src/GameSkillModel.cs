/*
 * Represents a skill owned by a unit, counting how many copies the owner has and turning that into
 * a plus level. The plus level raises hit rate, cuts cost and appears in the name. The owner is
 * held as a plain object. It is cast to GameBattle.Unit in battle mode and to InterfaceModel
 * otherwise. Extend mode instead counts the selected user unit's job skills plus matching picks in
 * GameValue.selectList.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSkillModel : CommonModel
{
	private object unit;

	private int masterSkillId = -1;
	private bool  isSkillExtendMode;
	private bool  isBattleMode;

	public GameSkillModel( object unit , int masterSkillId , bool isSkillExtendMode = false )
	{
		this.unit = unit;
		this.masterSkillId   = masterSkillId;
		this.isSkillExtendMode = isSkillExtendMode;
	}

	public GameSkillModel( int masterSkillId , GameBattle.Unit unit )
	{
		this.unit = unit;
		this.masterSkillId = masterSkillId;
		isBattleMode = true;
	}

	public MasterSkillModel masterSkill {
		get{
			return MasterSkillModel.Find( delegate(MasterSkillModel x) {
				return x.id == masterSkillId;
			} );
		}
	}

	private List<MasterSkillModel> skills {
		get{
			if ( isSkillExtendMode ) {
				//その能動スキルの持っている個数だけバトルで使える
				UserUnitModel userUnit = UserUnitModel.Find( delegate(UserUnitModel x) {
					return x.id == GameValue.selectUserUnitId;
				} );
				List<MasterSkillModel> reList = userUnit.jobSkills.FindAll( delegate(MasterSkillModel x) {
					return x.id == masterSkillId;
				} );
				
				// Each selectList entry equal to this skill id adds one more copy, so count
				// includes skills picked in the current selection.
				foreach ( int id in GameValue.selectList ) {
					if ( id == masterSkillId ) {
						MasterSkillModel masterSkill = MasterSkillModel.Find( delegate(MasterSkillModel x) {
							return x.id == id;
						} );
						if ( masterSkill != null ) {
							reList.Add( masterSkill );
						}
					}
				}
				return reList;
			}else if ( isBattleMode ) {
				GameBattle.Unit battleUnit = (GameBattle.Unit)unit;
				return battleUnit.allSkills.FindAll( delegate(MasterSkillModel x) {
					return x.id == masterSkillId;
				} );


			} else {
				return unitInterface.validDupSkills.FindAll( delegate(MasterSkillModel x) {
					return x.id == masterSkillId;
				} );

			}
		}
	}

	private InterfaceModel unitInterface {
		get {
			return (InterfaceModel)unit;
		}
	}

	public float effectHitRate {
		get{
			// Plus 1 to 3 gives 10 to 30 percent; any other plus gives 1.0.
			if ( plus == 1 ) { return 1.1f; }
			else if ( plus == 2 ) { return 1.2f; }
			else if ( plus == 3 ) { return 1.3f; }
			return 1.0f;
		}
	}

	public int value {
		get{
			if ( masterSkill.isBattle ) {
				int value = masterSkill.value;
				return value;
			} else {
				return masterSkill.value;
			}
		}
	}

	public int consume {
		get{
			if ( masterSkill.isBattle ) {
				int value = masterSkill.consume;
				// Costs under 10 drop by a flat 1 to 3, and larger costs drop by 10 to 30 percent
				// before rounding up. For example, cost 15 at plus 1 gives ceil(13.5) = 14.
				if ( plus == 1 ) { value = Mathf.CeilToInt( masterSkill.consume - (masterSkill.consume < 10 ? 1 : masterSkill.consume * 0.1f ) ); }
				if ( plus == 2 ) { value = Mathf.CeilToInt( masterSkill.consume - (masterSkill.consume < 10 ? 2 : masterSkill.consume * 0.2f ) ); }
				if ( plus == 3 ) { value = Mathf.CeilToInt( masterSkill.consume - (masterSkill.consume < 10 ? 3 : masterSkill.consume * 0.3f ) ); }
				// A negative result, or a 0 reached by discounting a positive cost, becomes 1.
				if ( value < 0 || ( value == 0 && masterSkill.consume > 0 ) ) { value = 1; }
				return value;
			} else {
				return masterSkill.consume;
			}
		}
	}

	/// <summary>
	/// -1 means not yet counted; the first read caches the copy count, so later changes to the
	/// owner's skills are not seen.
	/// </summary>
	private int _count = -1;
	public int count {
		get{
			// Passive skills count as a single copy however many are held.
			if ( masterSkill.isPassive ) {
				return 1;
			}else{
				if ( _count == -1 ) {
					_count = skills.Count;
				}
				return _count;
			}
		}
	}

	public int plus {
		get {
			if ( unit != null ) {
				if ( isBattleMode ) {
					GameBattle.Unit battleUnit = (GameBattle.Unit)unit;
					// With the matching weapon in the first slot, every copy counts. Otherwise one
					// copy is the base skill, so three copies give +3 with it and +2 without.
					if ( battleUnit.itemEquip1 != null && battleUnit.itemEquip1.type == masterSkill.goodWeapon ) {
						return count;
					}
				} else {
					if ( unitInterface != null && unitInterface.equip_1 != null && unitInterface.equip_1.type == masterSkill.goodWeapon ) {
						return count;
					}
				}
			}
			return count - 1;
		}
	}

	public string displayName {
		get {
			if ( plus > 0 ) {
				// The plus is wrapped in a yellow colour tag; at plus 0 or below the bare name is
				// shown.
				return masterSkill.name + "[FFFF00]+" + plus + "[-]";
			} else {
				return masterSkill.name;
			}
		}
	}

}
