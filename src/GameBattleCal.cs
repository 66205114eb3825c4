/*
 * Static battle arithmetic on UnityEngine.Random covering hit and critical rolls, poison and
 * regeneration amounts, and a two-stage damage pipeline. Damage builds a base value from the
 * attacker's stats, the skill power and a formula type. DamageLate then applies the skill plus
 * bonus, element affinity from GetElementRate, and the target's charge and guard states, so
 * callers feed Damage's result into DamageLate.
 */
using UnityEngine;

public class GameBattleCal {
   /// <summary>
   /// Takes value percent of maxHp with integer division, divides by a random 1.0 to 2.0, floors,
   /// and caps at value * 10. For example, maxHp 500 and value 10 give 25 to 50, while maxHp 5000
   /// gives 250 to 500, capped to 100.
   /// </summary>
   public static int DamageForPoison(int maxHp, int value) {
     int damage = Mathf.FloorToInt((maxHp * value / 100) / Random.Range(1f, 2f));
     int max = Mathf.FloorToInt(value * 10);
     return damage > max ? max : damage;
   }
   public static int DamageForAutoHeal(int value) {
     // The flat value is scaled by RandDamage and floored, so value 100 gives 90 to 109.
     return Mathf.FloorToInt(value * RandDamage());
   }
   /// <summary>
   /// value percent of maxHp, with a 0.8 to 1.2 spread.
   /// </summary>
   public static int DamageForAutoHealRate(int maxHp, int value) {
     // maxHp 300 and value 10 give 30 scaled to 24 to 36 before flooring.
     return Mathf.FloorToInt(maxHp * value / 100f * Random.Range(0.8f, 1.2f));
   }
   public static bool RandEffectHit(MasterEffectModel masterEffect) {
     return RandHit(masterEffect.hit);
   }
   public static bool RandHit(int hit) {
     // The integer Random.Range excludes its upper bound, so the roll is 0 to 99: hit 100 or more
     // always succeeds and 0 or less never does.
     return Random.Range(0, 100) < hit;
   }
   public static bool RandEffectCritical(MasterEffectModel masterEffect) {
     return RandHit(masterEffect.critical);
   }
   public static float RandDamage() {
     // The integer roll is 90 to 109, so the multiplier runs from 0.90 to 1.09.
     return Random.Range(90, 110) / 100f;
   }
   private static float SkillRate(int value) {
     // This is centred on skill power 50: 50 gives 1, 125 gives 2 and 0 gives about 0.33.
     return 1 + (value - 50f) / 75f;
   }
   public static int Damage(GameBattle.Unit unit, GameBattle.Unit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence) {
     // With no effect master, the physical formula, type 1, is used.
     return Damage(unit, targetUnit, value, masterEffect, isNegDefence, masterEffect == null ? 1 : masterEffect.type);
   }
   /// <summary>
   /// Each type picks an offence, defence, skill multiplier and flat base, and everything is then
   /// multiplied by the attacker's rate for that type minus the target's matching defence rate.
   /// Types 8 and 9 return 0, and unknown types return 1 without using the formula.
   /// </summary>
   public static int Damage(GameBattle.Unit unit, GameBattle.Unit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence, int type) {
     float offence = 0;
     float defence = 0;
     float rand = RandDamage();
     float skillMulti = 1f;
     float defaultMulti = 1f;
     float defaultDamage = 0;
     float countAttackMulti = 1f;
     float attackAndDefenceMulti = 0;

     if (type == 1) {
       offence = (unit.battleAtk + value - 50) / 3f;
       defence = isNegDefence ? 0 : targetUnit.battleDef / 6f;
       skillMulti = SkillRate(value);
       defaultMulti = 1f;
       defaultDamage = 0;
       countAttackMulti = masterEffect == null ? 1f : masterEffect.countAttackRate;
       attackAndDefenceMulti = unit.attack1Rate - targetUnit.defence1Rate;
     } else if (type == 2) {
       offence = (unit.battleMat + value - 50) / 3f;
       defence = isNegDefence ? 0 : targetUnit.battleMdf / 6f;
       skillMulti = SkillRate(value);
       defaultMulti = 1f;
       defaultDamage = value / 4f;
       countAttackMulti = masterEffect == null ? 1f : masterEffect.countAttackRate;
       attackAndDefenceMulti = unit.attack2Rate - targetUnit.defence2Rate;
     } else if (type == 3) {
       offence = value / 2f;
       defence = 0f;
       skillMulti = 1f;
       defaultMulti = 1f;
       // This repeats the SkillRate formula inline while skillMulti stays 1. With value 75 and
       // level 10 it gives 5 * 1.333 * 2.5 ≈ 16.7, which is added to an offence of 37.5.
       defaultDamage = (((float)value / 15) * (1 + (value - 50f) / 75f) * (1 + unit.unitLv * 0.15f) * 1f);
       countAttackMulti = masterEffect == null ? 1f : masterEffect.countAttackRate;
       attackAndDefenceMulti = unit.attack3Rate - targetUnit.defence3Rate;
     } else if (type == 4) {
       offence = (unit.battleAtk * 0.5f + unit.battleSpd * 0.75f + value - 50f) / 3f;
       defence = isNegDefence ? 0 : targetUnit.battleDef / 6f;
       skillMulti = SkillRate(value);
       defaultMulti = 1f;
       defaultDamage = 0;
       countAttackMulti = masterEffect == null ? 1f : masterEffect.countAttackRate;
       attackAndDefenceMulti = unit.attack4Rate - targetUnit.defence4Rate;
     } else if (type == 5) {
       offence = value;
       defence = 0f;
       skillMulti = 1f;
       defaultMulti = 1f;
       defaultDamage = 0;
       countAttackMulti = 1f;
       attackAndDefenceMulti = unit.attack5Rate - targetUnit.defence5Rate;
     } else if (type == 6) {
       offence = value / 2f + value / 4f * (1 + unit.mat / 100f);
       defence = 0f;
       skillMulti = 1f;
       defaultMulti = 1f;
       defaultDamage = 0;
       countAttackMulti = 1f;
       attackAndDefenceMulti = unit.attack6Rate - targetUnit.defence6Rate;
     } else if (type == 7) {
       offence = value;
       defence = 0f;
       skillMulti = 1f;
       defaultMulti = 1f;
       defaultDamage = 0;
       countAttackMulti = 1f;
       attackAndDefenceMulti = unit.attack7Rate - targetUnit.defence7Rate;
     } else if (type == 8) {
       return 0;
     } else if (type == 9) {
       return 0;
     } else {
       return 1;
     }

     // Take type 1 with battleAtk 200, value 50, battleDef 120, rand 1.0, a count rate of 1 and a
     // rate difference of 1: (66.7 - 20) * 1 gives 46. A rate difference of zero or less, or
     // defence above offence, lifts the result to 1.
     int result = Mathf.FloorToInt(((offence - defence) * skillMulti + defaultDamage) * defaultMulti * rand * countAttackMulti * attackAndDefenceMulti);
     return result > 0 ? result : 1;
   }

   public static int DamageLate(GameBattle.Unit unit, GameBattle.Unit targetUnit, int damage, GameCommandModel gameCommand) {
     if (gameCommand != null) {
       if (gameCommand.gameSkill != null) {
         // Plus levels 1 to 3 add 10, 20 or 30 percent, floored; any other level leaves the damage
         // unchanged.
         if (gameCommand.gameSkill.plus == 1) {
           damage = Mathf.FloorToInt(damage * 1.1f);
         } else if (gameCommand.gameSkill.plus == 2) {
           damage = Mathf.FloorToInt(damage * 1.2f);
         } else if (gameCommand.gameSkill.plus == 3) {
           damage = Mathf.FloorToInt(damage * 1.3f);
         }
       }
     }
     // A null command has no element, so element 0 is used, which is neutral.
     return DamageLate(unit, targetUnit, damage, gameCommand != null ? gameCommand.element : 0);
   }

   public static int DamageLate(GameBattle.Unit unit, GameBattle.Unit targetUnit, int damage, int element) {
     // An affinity of -1, 0 or 1 gives a factor of 0.5, 1 or 1.5, rounded up, so 3 at -1 becomes
     // 2. Charge then doubles and guard halves with integer division: 100 at +1 on a charging,
     // guarding target ends at 150.
     damage = Mathf.CeilToInt(damage * (1f + 0.5f * GetElementRate(element, targetUnit)));
     if (targetUnit.isCharge) {
       damage = damage * 2;
     }
     if (targetUnit.isGuard) {
       damage = damage / 2;
     }
     if (damage < 1) {
       damage = 1;
     }
     return damage;
   }

   public static int GetElementRate(int element, GameBattle.Unit targetUnit) {
     // Elements 2, 3 and 4 form a cycle in which each is weak against the next and strong against
     // the one before. Elements 5 and 6 are weak against themselves and strong against each other,
     // and every other pairing, element 0 or 1 included, is neutral.
     if (element == 2) {
       if (targetUnit.element == 3) {
         return -1;
       } else if (targetUnit.element == 4) {
         return 1;
       }
     } else if (element == 3) {
       if (targetUnit.element == 4) {
         return -1;
       } else if (targetUnit.element == 2) {
         return 1;
       }
     } else if (element == 4) {
       if (targetUnit.element == 2) {
         return -1;
       } else if (targetUnit.element == 3) {
         return 1;
       }
     } else if (element == 5) {
       if (targetUnit.element == 5) {
         return -1;
       } else if (targetUnit.element == 6) {
         return 1;
       }
     } else if (element == 6) {
       if (targetUnit.element == 6) {
         return -1;
       } else if (targetUnit.element == 5) {
         return 1;
       }
     }
     return 0;
   }


}
