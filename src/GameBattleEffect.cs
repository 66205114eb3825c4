/*
 * Applies status effects to battle units and runs per-turn upkeep. ExcuteEffect rolls one hit
 * check, lowered by the target's resistance for that type, then branches on mode: adding or
 * replacing statuses, instant death, removal, revival, recoil, cover, drain, or an extra elemental
 * attack through GameBattleCal.Damage and DamageLate. ExecuteTurnEndEffect applies poison and
 * regeneration from effects and passives, and ExecuteBattleEnd counts effects down. Effects are
 * int dictionaries holding the master id at key 1, the type at 2, a countdown at 3 and a signed
 * strength at 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBattleEffect {
  public static void ExcuteEffect(GameBattle.Unit use, GameBattle.Unit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1f) {
    int type = masterEffectStatus.effect;
    int mode = masterEffectStatus.type;
    int value = masterEffectStatus.value;
    string name = masterEffectStatus.displayName;
    int hit = Mathf.CeilToInt(masterEffectStatus.hit * hitRate);
    var effectList = target.GetEffect(mode, type);
    int passiveValue = target.GetPassiveValue(type);
    // The passive percent for this type cuts the hit chance: hit 80 with hitRate 0.5 gives 40, and
    // a passive of 25 leaves 30. A passive of 100 or more makes the roll always fail, and this
    // roll gates every mode, recoil and drain included.
    hit = Mathf.FloorToInt((hit * (100 - passiveValue)) / 100f);
    if (!GameBattleCal.RandHit(hit)) {
      GameBattle.AddUpdateText("しかし効果はなかった");
      return;
    }

    // ステータス異常付加
    if (mode == 1) {
      if (target.isDead) {
        return;
      }
      // An existing effect is compared by signed strength. Opposite signs cancel the old effect
      // without adding the new one, while the same sign with equal or larger magnitude replaces
      // it. With an existing +20, a new +30 replaces it, +10 fails and -5 cancels.
      if (target.CheckEffect(mode, type)) {
        var ms = MasterEffectStatusModel.Find(x => x.id == effectList[1]);
        if (effectList[4] < 0 && value > 0) {
          target.RemoveEffect(effectList);
          GameBattle.AddUpdateText(target.displayName + "の" + ms.displayName + "を打ち消した");
        } else if (effectList[4] > 0 && value < 0) {
          target.RemoveEffect(effectList);
          GameBattle.AddUpdateText(target.displayName + "の" + ms.displayName + "を打ち消した");
        } else if (effectList[4] > 0 && value >= effectList[4]) {
          Debug.Log("d");
          target.RemoveEffect(effectList);
          target.AddEffect(masterEffectStatus);
          GameBattle.AddPlayStEffect(target, masterEffectStatus.displayName);
          GameBattle.AddUpdateText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった");
        } else if (effectList[4] < 0 && value <= effectList[4]) {
          Debug.Log("b");
          target.RemoveEffect(effectList);
          target.AddEffect(masterEffectStatus);
          GameBattle.AddPlayStEffect(target, masterEffectStatus.displayName);
          GameBattle.AddUpdateText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった");
        } else if (ms == null) {
          target.RemoveEffect(effectList);
          target.AddEffect(masterEffectStatus);
          GameBattle.AddPlayStEffect(target, masterEffectStatus.displayName);
          GameBattle.AddUpdateText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった");
        } else {
          GameBattle.AddUpdateText("しかし効果はなかった");
        }
      } else {
        target.AddEffect(masterEffectStatus);
        GameBattle.AddPlayStEffect(target, masterEffectStatus.displayName);
        GameBattle.AddUpdateText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった");
      }
      return;
    }
    
    // 即死付加
    if (mode == 2) {
      if (target.isDead) {
        return;
      }
      // Deals the target's current hp as ordinary damage.
      damage = target.hp;
      target.ExecuteDamageHp(damage);
      GameBattle.ActionForDamage(target, damage);
      return;
    }
    
    // 異常付加
    if (mode == 3 || mode == 4) {
      if (target.isDead) {
        return;
      }
      // Modes 3 and 4 never stack or replace, so an effect that is already present only gets a
      // message.
      if (target.CheckEffect(mode, type)) {
        GameBattle.AddUpdateText(target.displayName + "は既に" + masterEffectStatus.displayName + "にかかっている");
      } else {
        target.AddEffect(masterEffectStatus);
        GameBattle.AddPlayStEffect(target, masterEffectStatus.displayName);
        GameBattle.AddUpdateText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった");
      }
      return;
    }
    
    // ステータス解除
    if (mode == 5) {
      if (target.isDead) {
        return;
      }
      // Removes at most one effect, checking mode 1 before mode 3; the message names the releasing
      // status.
      if (target.CheckEffect(1, type)) {
        var ef = target.GetEffect(1, type);
        target.RemoveEffect(ef);
        GameBattle.AddUpdateText(target.displayName + "の" + masterEffectStatus.displayName + "を解除した");
      } else if (target.CheckEffect(3, type)) {
        var ef = target.GetEffect(3, type);
        target.RemoveEffect(ef);
        GameBattle.AddUpdateText(target.displayName + "の" + masterEffectStatus.displayName + "を解除した");
      }
      return;
    }
    
    // 蘇生付加
    if (mode == 6) {
      // Only targets that are not alive are revived, with value percent of their hp field, so
      // value 50 and hp 200 give 100.
      if (target.isAlive) {
        return;
      }
      target.ExecuteRevive(Mathf.FloorToInt(value / 100f * target.hp));
      GameBattle.ActionForRevive(target);
      return;
    }
    
    // 反動(与ダメージ一定%攻撃者に与える)
    if (mode == 7) {
      // Recoil is based on the damage passed in, so damage 120 at value 25 costs the user 30.
      int reverseDamage = Mathf.FloorToInt(damage * (masterEffectStatus.value / 100f));
      use.ExecuteDamageHp(reverseDamage);
      GameBattle.ActionForDamage(use, reverseDamage, "反動で");
      return;
    }

    // 庇う(被ダメージを一定時間一定%肩代わりする)
    if (mode == 8) {
      // The user's party slot is stored with the effect so the protector can be looked up later.
      target.AddEffect(masterEffectStatus, use.partyMember);
      Debug.Log(use.id);
      GameBattle.AddUpdateText(use.displayName + "は" + target.displayName + "をかばう態勢に入った！");
      return;
    }
    
    // 問答無用で即死(倒せない奴でも)
    if (mode == 9) {
      // Unlike mode 2, this skips the isDead check and reports through ActionForDead.
      target.ExecuteDamageHp(target.hp);
      GameBattle.ActionForDead(target);
      return;
    }

    // HP吸収
    if (mode == 10) {
      // Drain heals the user by value percent of the damage passed in; a negative amount passed to
      // ExecuteDamageHp heals.
      int healValue = Mathf.FloorToInt(damage * (masterEffectStatus.value / 100f));
      use.ExecuteDamageHp(-1 * healValue);
      GameBattle.ActionForHeal(use, healValue);
      return;
    }

    // 追加攻撃
    if (mode == 11) {
      if (target.isDead) {
        return;
      }
      int t = 0;
      int calcValue = value;
      int element = 0;
      // Maps the type to damage formula 1 or 2 and an element from 1 to 6; an unmatched type
      // leaves element 0 and does nothing.
      if (type == GameValue.effectAddAttackType1E1) {
        t = 1;
        element = 1;
      } else if (type == GameValue.effectAddAttackType1E2) {
        t = 1;
        element = 2;
      } else if (type == GameValue.effectAddAttackType1E3) {
        t = 1;
        element = 3;
      } else if (type == GameValue.effectAddAttackType1E4) {
        t = 1;
        element = 4;
      } else if (type == GameValue.effectAddAttackType1E5) {
        t = 1;
        element = 5;
      } else if (type == GameValue.effectAddAttackType1E6) {
        t = 1;
        element = 6;
      } else if (type == GameValue.effectAddAttackType2E1) {
        t = 2;
        element = 1;
      } else if (type == GameValue.effectAddAttackType2E2) {
        t = 2;
        element = 2;
      } else if (type == GameValue.effectAddAttackType2E3) {
        t = 2;
        element = 3;
      } else if (type == GameValue.effectAddAttackType2E4) {
        t = 2;
        element = 4;
      } else if (type == GameValue.effectAddAttackType2E5) {
        t = 2;
        element = 5;
      } else if (type == GameValue.effectAddAttackType2E6) {
        t = 2;
        element = 6;
      }
      if (element == 0) {
        return;
      }
      // Uses the effect value as skill power with no master, so the count rate is 1, defence
      // applies and no plus bonus is added.
      damage = GameBattleCal.Damage(use, target, calcValue, null, false, t);
      damage = GameBattleCal.DamageLate(use, target, damage, element);
      target.ExecuteDamageHp(damage);
      GameBattle.ActionForDamage(target, damage, "追加ダメージ", false, false, false, element);
      return;
    }
  }
  public static void ExecuteTurnEndEffect(GameBattle.Unit unit) {
    if (unit.isDead) {
      return;
    }
    // Iterating a copy keeps later changes to the unit's own effect list from breaking the
    // foreach.
    var effectNotNullList = new List<Dictionary<int, int>>(unit.GetEffects());
    if (effectNotNullList == null) {
      return;
    }
    foreach (var effect in effectNotNullList) {
      int type = effect[2];
      int value = effect[4];
      MasterEffectStatusModel ms = MasterEffectStatusModel.Find(x => x.id == effect[1]);
      string name = ms.displayName;
      // 毒
      if (type == GameValue.effectPoison) {
        int damage = GameBattleCal.DamageForPoison(unit.hp, value);
        unit.ExecuteDamageHp(damage);
        GameBattle.ActionForDamage(unit, damage, name + "で");
        continue;
      }
      if (type == GameValue.effectSleep) {
        GameBattle.AddUpdateText(unit.displayName + "は眠っている…");
        continue;
      }
      if (type == GameValue.effectAutoHeal) {
        int heal = GameBattleCal.DamageForAutoHeal(value);
        unit.ExecuteDamageHp(-1 * heal);
        GameBattle.ActionForHeal(unit, heal);
        continue;
      }
      if (type == GameValue.effectAutoHpHeal) {
        // With the percent HP passive present, this effect is skipped and only the passive block
        // after the loop heals.
        if (unit.GetPassiveValue(GameValue.effectPassiveAutoHpHeal) >= 1) {
          continue;
        }
        int heal = GameBattleCal.DamageForAutoHealRate(unit.hp, value);
        // Units with the mode 3 undead effect take the amount as damage instead of healing.
        if (unit.CheckEffect(3, GameValue.effectUndead)) {
          unit.ExecuteDamageHp(heal);
          GameBattle.ActionForDamage(unit, heal);
        } else {
          unit.ExecuteDamageHp(-1 * heal);
          GameBattle.ActionForHeal(unit, heal);
        }
        continue;
      }
      if (type == GameValue.effectAutoMpHeal) {
        if (unit.GetPassiveValue(GameValue.effectPassiveAutoMpHeal) >= 1) {
          continue;
        }
        int heal = GameBattleCal.DamageForAutoHealRate(unit.mp, value);
        unit.ExecuteDamageMp(-1 * heal);
        GameBattle.ActionForHealMp(unit, heal);
        continue;
      }
    }
    // パッシブ
    if (unit.GetPassiveValue(GameValue.effectPassiveAutoHpHeal) > 0) {
      int heal = GameBattleCal.DamageForAutoHealRate(unit.hp, unit.GetPassiveValue(GameValue.effectPassiveAutoHpHeal));
      if (unit.CheckEffect(3, GameValue.effectUndead)) {
        unit.ExecuteDamageHp(heal);
        GameBattle.ActionForDamage(unit, heal);
      } else {
        unit.ExecuteDamageHp(-1 * heal);
        GameBattle.ActionForHeal(unit, heal);
      }
    }
    if (unit.GetPassiveValue(GameValue.effectPassiveAutoMpHeal) > 0) {
      int heal = GameBattleCal.DamageForAutoHealRate(unit.mp, unit.GetPassiveValue(GameValue.effectPassiveAutoMpHeal));
      unit.ExecuteDamageMp(-1 * heal);
      GameBattle.ActionForHealMp(unit, heal);
    }
    if (unit.GetPassiveValue(GameValue.effectPassiveAutoHpVal) > 0) {
      int heal = GameBattleCal.DamageForAutoHeal(unit.GetPassiveValue(GameValue.effectPassiveAutoHpVal));
      if (unit.CheckEffect(3, GameValue.effectUndead)) {
        unit.ExecuteDamageHp(heal);
        GameBattle.ActionForDamage(unit, heal);
      } else {
        unit.ExecuteDamageHp(-1 * heal);
        GameBattle.ActionForHeal(unit, heal);
      }
    }
    if (unit.GetPassiveValue(GameValue.effectPassiveAutoMpVal) > 0) {
      int heal = GameBattleCal.DamageForAutoHeal(unit.GetPassiveValue(GameValue.effectPassiveAutoMpVal));
      unit.ExecuteDamageMp(-1 * heal);
      GameBattle.ActionForHealMp(unit, heal);
    }
  }

  public static void ExecuteTurnEndEffect() {
    // Only units that GameBattle reports alive are passed on.
    foreach (var unit in GameBattle.GetUnitByAlive()) {
      ExecuteTurnEndEffect(unit);
    }
  }


  public static void ExecuteBattleEnd(GameBattle.Unit unit) {
    if (unit.isDead) {
      return;
    }
    List<Dictionary<int, int>> effectForTurnOn = unit.GetEffectsForTurnOnEffect();
    foreach (var effect in effectForTurnOn) {
      // An effect with 1 or fewer turns left expires with a message; otherwise key 3 is
      // decremented in place, so 3 becomes 2.
      if ((effect[3] - 1) < 1) {
        var ms = MasterEffectStatusModel.Find(x => x.id == effect[1]);
        GameBattle.AddUpdateText(unit.displayName + "の" + ms.displayName + "の効果が切れた");
        unit.RemoveEffect(effect);
      } else {
        effect[3] = effect[3] - 1;
      }
    }
  }

  public static void ExecuteBattleEnd() {
    foreach (var unit in GameBattle.GetUnitByAlive()) {
      ExecuteBattleEnd(unit);
    }
  }

}
