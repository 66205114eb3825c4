/*
 * Builds one skill tile for a three-column grid and lets the owning screen set a small option
 * badge on it. Generate adds the component, stores the skill and index through Setting, and fills
 * the tile from the skill's frame, name, element, type and MP cost. Unlike the other rows, it
 * binds no UIPanel. SkillExtendInfoAction wires the tile's tap itself.
 */
using UnityEngine;

public class SkillSelectAction : CommonObjectAction {

  private  MasterSkillModel skill;
  private int line = -1;

  public static GameObject Generate( GameObject parent, MasterSkillModel skill, int line ) {
    GameObject obj = GameView.CreateParts("Battle/SkillSelect",parent);
    obj.AddComponent<SkillSelectAction>();
    obj.GetComponent<SkillSelectAction>().Setting(skill,line);
    obj.GetComponent<SkillSelectAction>().UpdateUI();
    return obj;
  }
  public void Setting ( MasterSkillModel skill, int line ) { 
    this.skill = skill;
    this.line = line;
  }

  /// <summary>
  /// Grid rows start at y 150.
  /// </summary>
  override public int startPos { get { return 150; } }
  override public int endPos { get { return base.endPos - 100; } }
  override public int topHideY { get { return 768; } }

  public void UpdateUI() {
    CustomGameObject.SetPositionX(this.gameObject,-195 + (line%3) * 195);
    CustomGameObject.SetPositionY(this.gameObject,startPos - (line/3) * (height +10));
    GameView.UpdateAllSprite(this.gameObject,skill.frameSprite);
    CustomGameObject.FindChild(this.gameObject,"Name").GetComponent<UILabel>().text = skill.name;
    // The element icon is hidden for element 1.
    CustomGameObject.FindChild(this.gameObject,"Element").SetActive(skill.element != 1);
    CustomGameObject.FindChild(this.gameObject,"Element").GetComponent<UISprite>().spriteName = skill.zokuzeiSprite;
    // Mode 1 shows the special icon; any other mode shows the magic icon.
    CustomGameObject.FindChild(this.gameObject,"Type").GetComponent<UISprite>().spriteName = (skill.mode == 1 ) ? "skill_icon_special" : "skill_icon_magic";
    CustomGameObject.FindChild(this.gameObject,"Title").GetComponent<UILabel>().text = "MP";
    CustomGameObject.FindChild(this.gameObject,"UnLock").SetActive(false);
    CustomGameObject.FindChild(this.gameObject,"Type").SetActive(true);
    CustomGameObject.FindChild(this.gameObject,"Value").GetComponent<UILabel>().text = skill.consume.ToString();
  }

  public void SetOption( string label ) {
    // An empty label hides the badge, and any other text shows it.
    CustomGameObject.FindChild(this.gameObject,"Option").SetActive(label != string.Empty);
    CustomGameObject.FindChild(this.gameObject,"Option/Label").GetComponent<UILabel>().text = label;
  }

  public void Action() {
  }
}
