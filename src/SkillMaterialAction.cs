/*
 * Unit list from which the player picks the material unit for skill inheritance. Create destroys
 * the previous instance component, builds a Unit/List panel, clears GameValue.selectList and runs
 * UpdateUI. UpdateUI hides the party view and fills the list through the CreateData, LoadData and
 * UpdateEndPos overrides. Choosing a unit whose isSkillExtend is true stores its id and opens the
 * confirmation screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMaterialAction : UnitCommonAction {

  public static SkillMaterialAction instance = null;
  public static GameObject Create( GameObject parent, int depth ) {
    DestroyImmediate(instance);
    GameObject obj = GameView.CreatePanel("Unit/List",parent,depth);
    instance = obj.AddComponent<SkillMaterialAction>();
    instance.InitDepth();
    GameValue.selectList = new List<int>();
    instance.UpdateUI();
    return obj;
  }

  protected override string detail {
    get {
      return "継承させたいスキルを持つユニットを選択してください。\n"
        +"スキルを習得させたいユニットと\n"
        +"同属性のユニットのみ選択できます。\n"
        +"※素材として選択したユニットはスキル継承後、失われます。";
    }
  }

  public void UpdateUI() {
    Party.SetActive(false);
    SettingTitle("スキル継承　素材選択");
    InitDepth();
    UpdateBackButton("Skill","Base");
    UpdateFooter();
    UpdateList();
    UpdateCount();
    UpdateDetailWindow();
    SettingScroll();
  }

  public override GameObject CreateData(int id,int index) {
    // Places five dolls per row, 120 units apart starting at x -240, with rows 200 units apart.
    // For example, index 7 lands at x 0 and y startPos - 200.
    GameObject obj = SkillMaterialDollAction.Create(GetUnitPanel(index),id,-240 + (index % 5)*120,startPos + -200 * (index/5) );
    obj.name = "Unit"+index;
    return obj;
  }
  public override void LoadData(GameObject obj, int id) {
    obj.GetComponent<SkillMaterialDollAction>().Load(id);
  }
  public override void UpdateEndPos(GameObject lastObject) {
    CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),lastObject.GetComponent<SkillMaterialDollAction>().endPos);
  }

  public override void ActionUnitSelect( object param ) {
    UserUnitModel unit = param as UserUnitModel;
    // Taps on units that fail isSkillExtend are ignored.
    if ( unit.isSkillExtend ) {
      GameValue.selectMaterial = unit.id;
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ExtendInfo());
    }
  }
}
