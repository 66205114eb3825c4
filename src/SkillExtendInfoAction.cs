/*
 * Confirmation screen for skill inheritance. It shows every valid skill of the base unit followed
 * by those of the material unit and lets the player pick which to carry over. Create builds the
 * panel, marks the base unit's job-skill indices as fixed, then calls UpdateUI. UpdateUI builds
 * the grid, wires the OK button and adds labels for both units. Selections are kept in three lists
 * here and mirrored into GameValue.selectList, which SkillMaterialAction resets when it is
 * created.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillExtendInfoAction : CommonAction {

  /// <summary>
  /// Grid positions the player has selected.
  /// </summary>
  private List<int> selectIndex = new List<int>();
  /// <summary>
  /// Grid positions that cannot be toggled; InitFixedIndex fills them from 0 up to the base unit's
  /// job-skill count.
  /// </summary>
  private List<int> fixedIndex = new List<int>();
  /// <summary>
  /// Skill ids already chosen, used to block picking the same skill again from another position.
  /// </summary>
  private List<int> selectSkills = new List<int>();

  public static SkillExtendInfoAction Create( GameObject parent, int depth ) {
    GameObject obj = GameView.CreatePanel("Skill/Info",parent,depth);
    obj.name = "SkillList";
    obj.AddComponent<SkillExtendInfoAction>();
    obj.GetComponent<SkillExtendInfoAction>().InitDepth();
    obj.GetComponent<SkillExtendInfoAction>().InitFixedIndex();
    obj.GetComponent<SkillExtendInfoAction>().UpdateUI();
    obj.GetComponent<SkillExtendInfoAction>().UpdateBackButton("Skill","Material");
    return obj.GetComponent<SkillExtendInfoAction>();
  }

  /// <summary>
  /// Both units are looked up by id on every access, using the ids stored in GameValue.
  /// </summary>
  UserUnitModel baseUnit { get { return UserUnitModel.Find(x=>x.id == GameValue.selectUserUnitId); } }
  UserUnitModel materialUnit { get { return UserUnitModel.Find(x=>x.id == GameValue.selectMaterial); } }

  List<MasterSkillModel> baseSkills { get{ return baseUnit.validDupSkills2; } }
  List<MasterSkillModel> materialSkills { get{ return materialUnit.validDupSkills2; } }
  /// <summary>
  /// Base skills come first, then material skills; each index is the row number used for Show names
  /// and for the index lists. A new list is built on every access.
  /// </summary>
  List<MasterSkillModel> allSkills {
    get {
      List<MasterSkillModel> all = new List<MasterSkillModel>();
      all.AddRange(baseSkills);
      all.AddRange(materialSkills);
      return all;
    } 
  }

  private bool CheckFixed( int index ) {
    return fixedIndex.Contains(index);
  }

  private bool CheckSelect( int index ) {
    return selectIndex.Contains(index);
  }

  /// <summary>
  /// Selection stays open while fewer skills are chosen than the base unit's maxSkillSlot; for
  /// example, 3 slots with 3 picked closes it.
  /// </summary>
  private bool CheckPossileSelect() {
    return selectIndex.Count < baseUnit.maxSkillSlot;
  }

  private bool CheckSelectSkill( int id ) {
    return selectSkills.Contains(id);
  }

  private void InitFixedIndex() {
    // Marks positions 0 through jobSkills.Count - 1 as fixed.
    for (int i = 0; i < baseUnit.jobSkills.Count; i++) {
      fixedIndex.Add(i);
    }
  }

  public void UpdateUI() {
    this.gameObject.GetComponent<SkillExtendInfoAction>().UpdateList();
    this.gameObject.GetComponent<SkillExtendInfoAction>().UpdateFooter();
    GameView.UpdateButtonAction(CustomGameObject.FindChild(this.BottomAnchor,"DetailWindow/Buttons/ButtonOK"),new GameCore.Callback(this.ActionButton),1);
    this.SettingTitle("スキル継承　確認");
    DefaultDollAction.CreateNonPartyLabel(CustomGameObject.FindChild(this.TopAnchor,"Info"),baseUnit.id,-220,20);
    DefaultDollAction.CreateNonPartyLabel(CustomGameObject.FindChild(this.TopAnchor,"Info"),materialUnit.id,-50,20);
  }

  private void UpdateList() {
    // Generates a fresh row for each skill on every call and passes its index as the tap
    // parameter; Create calls this once.
    for (int i=0; i < allSkills.Count; i++) {
      GameObject obj = SkillSelectAction.Generate(this.Objects,allSkills[i],i);
      obj.name = "Show"+i;
      obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
      CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<SkillSelectAction>().endPos);
      GameView.UpdateButtonAction(obj,new GameCore.CallbackAndParam(this.ActionSkill),i,1);
    }
    UpdateListUI();
  }

  private void UpdateListUI() {
    CustomGameObject.FindChild(BottomAnchor,"DetailWindow/Label").GetComponent<UILabel>().text = 
      "スキル設定数 "+selectIndex.Count+"/"+baseUnit.maxSkillSlot;
    for (int i=0; i < allSkills.Count; i++) {
      GameObject obj = CustomGameObject.FindChild(Objects,"Show"+i);
      int index = i;
      MasterSkillModel skill = allSkills[index];
      // Builds a GameSkillModel for this skill on the base unit; its count is compared with
      // GameValue.maxDupSkill.
      GameSkillModel fixSkill = new GameSkillModel(baseUnit,skill.id,true);
      // The first state that matches sets the badge, in this order: fixed, selected, slot limit
      // reached, same skill already chosen, duplicate cap reached. Otherwise the row is selectable
      // and gets an empty option, which hides the badge.
      if ( CheckFixed(index) ) {
        GameView.UpdateAllColor(obj,Color.gray);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption("固定");
      }
      else if ( CheckSelect(index) ) {
        GameView.UpdateAllColor(obj,Color.gray);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption("選択中");
        GameView.UpdateAllSprite(CustomGameObject.FindChild(obj,"Option"),"unit_select_number_bg");
        CustomGameObject.FindChild(obj,"Option").GetComponent<UIWidget>().SetDimensions(94,40);
      }
      else if ( !CheckPossileSelect() ) {
        GameView.UpdateAllColor(obj,Color.gray);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption("選択上限");
      }
      else if ( CheckSelectSkill(skill.id) ) {
        GameView.UpdateAllColor(obj,Color.gray);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption("同一制限");
      }
      else if ( fixSkill.count >= GameValue.maxDupSkill ) {
        GameView.UpdateAllColor(obj,Color.gray);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption("＋上限");
      }
      else {
        GameView.UpdateAllColor(obj,Color.white);
        GameView.UpdateAllColor(CustomGameObject.FindChild(obj,"Option"),Color.white);
        obj.GetComponent<SkillSelectAction>().SetOption(string.Empty);
      }
    }
  }

  public void ActionButton() {
    // Pressing OK with at least one pick asks for confirmation; with none, it shows a warning.
    if ( selectIndex.Count > 0 ) {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ConfirmExtend());
    }
    else {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().WarningExtend());
    }
  }

  public void ActionSkill( object param ) {
    int index = (int)param;
    MasterSkillModel skill = allSkills[index];
    GameSkillModel fixSkill = new GameSkillModel(baseUnit,skill.id,true);
    // A selected row is toggled off before the slot limit is checked, so a full selection can
    // still be reduced. Here the duplicate cap is checked before the same-skill rule.
    if ( CheckFixed(index) ) { return; }
    if ( CheckSelect(index) ) {
      // Removes by value from GameValue.selectList and the two local lists, then refreshes the
      // badges.
      GameValue.selectList.Remove(skill.id);
      selectIndex.Remove(index);
      selectSkills.Remove(skill.id);
      UpdateListUI();
      return;
    }
    if ( !CheckPossileSelect() ) { return; }
    if ( fixSkill.count >= GameValue.maxDupSkill ) { return; }
    if ( CheckSelectSkill(skill.id) ) { return; }
    GameValue.selectList.Add(skill.id);
    selectIndex.Add(index);
    selectSkills.Add(skill.id);
    UpdateListUI();
  }
}
