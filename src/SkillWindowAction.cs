/*
 * Popup describing one skill: its detail text and up to eight added effects. Create builds the
 * Skill/Status panel, sets the depth and assigns masterSkill before calling UpdateUI, which needs
 * masterSkill. The cancel callback closes the window. Passive skills list their equipment effects
 * with signed values, while other skills list battle effects with their turn counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillWindowAction : CommonWindowAction {

  public static GameObject Create( GameObject parent, int depth, MasterSkillModel masterSkill ) {
    GameObject obj = GameView.CreatePanel("Skill/Status",parent,depth);
    obj.AddComponent<SkillWindowAction>();
    obj.GetComponent<SkillWindowAction>().SettingDepth();
    obj.GetComponent<SkillWindowAction>().masterSkill = masterSkill;
    obj.GetComponent<SkillWindowAction>().UpdateUI();
    return obj;
  }

  /// <summary>
  /// Must be set before UpdateUI runs, as Create does.
  /// </summary>
  public MasterSkillModel masterSkill;

  public GameObject SkillInfo { get { return CustomGameObject.FindChild(Window,"SkillInfo"); } }
  public GameObject AddEffect { get { return CustomGameObject.FindChild(Window,"AddEffect"); } }
  public void UpdateUI() {
    // Makes the cancel action close this window.
    callbackNG = new GameCore.Callback(this.ActionClose);
    CustomGameObject.FindChild(SkillInfo,"Detail").GetComponent<UILabel>().text
      = masterSkill.detail;
    this.UpdateConfirmButton();
    UpdateAddEffect();
  }

  private void UpdateAddEffect() {
    // Passive skills use addEquipEffect; all others use addBattleEffect.
    List<MasterEffectStatusModel> effectList = masterSkill.isPassive ? masterSkill.addEquipEffect : masterSkill.addBattleEffect;
    CustomGameObject.FindChild(AddEffect,"None").SetActive(effectList.Count < 1);
    // Uses eight fixed slots named 1 to 8. Slots beyond the list are hidden, and any effects past
    // the eighth are not shown.
    for ( int i = 0; i < 8; i++ ) {
      GameObject obj = CustomGameObject.FindChild(AddEffect,(i+1).ToString());
      if ( effectList.Count > i ) {
        obj.SetActive(true);
        CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text
          = GameWord.GetEffectStatusName(effectList[i].effect,effectList[i].tailStr);
        if ( masterSkill.isPassive ) {
          // For passive skills, the value gets a plus sign when it is zero or more, so 5 shows as
          // +5 and -3 as -3; the Value label is cleared.
          CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text
            = GameWord.GetEffectStatusName(effectList[i].effect,string.Empty) + string.Empty + 
              (effectList[i].value >= 0 ? "+"+effectList[i].value : string.Empty + effectList[i].value);
          CustomGameObject.FindChild(obj,"Value").GetComponent<UILabel>().text
            = string.Empty;
        }
        else {
          CustomGameObject.FindChild(obj,"Name").GetComponent<UILabel>().text
            = GameWord.GetEffectStatusName(effectList[i].effect,effectList[i].tailStr);
          // A positive turn count is shown as a number; zero or less shows as infinity.
          CustomGameObject.FindChild(obj,"Value").GetComponent<UILabel>().text
            = ( effectList[i].turn > 0 ) ? "効果ターン："+effectList[i].turn : "効果ターン：∞";
        }
      }
      else {
        obj.SetActive(false);
      }
    }
  }

}
