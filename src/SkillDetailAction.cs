/*
 * Creates one skill tile from the Battle/SkillSelect part and fills its frame, name, element,
 * type, MP cost and target icons from a GameSkillModel. Generate must call Setting before
 * UpdateUI, because UpdateUI reads both the skill and its line index. It uses the line index to
 * place the tile in a three-column grid.
 */
using UnityEngine;

public class SkillDetailAction : CommonObjectAction
{
    GameSkillModel skill = null;
    /// <summary>
    /// -1 until Setting runs; it is the tile's index in the grid, from which the column and row are
    /// derived.
    /// </summary>
    int line = -1;
    public static GameObject Generate(GameObject parent, GameSkillModel skill, int line)
    {
        GameObject obj = GameView.CreateParts("Battle/SkillSelect", parent);
        obj.AddComponent<SkillDetailAction>();
        obj.GetComponent<SkillDetailAction>().Setting(skill, line);
        obj.GetComponent<SkillDetailAction>().UpdateUI();
        return obj;
    }

    public void Setting(GameSkillModel skill,int line)
    {
        this.skill = skill;
        this.line = line;
    }
    public override int startPos
    {
        get
        {
            return 20;
        }
    }
    public override int endPos
    {
        get
        {
            // Subtracts half of 660 plus the base-to-game height difference; with equal heights
            // that is base.endPos - 330.
            return base.endPos - (660 + (GameValue.baseHeight - GameValue.gameHeight))/2;
        }
    }

    public override int topHideY
    {
        get
        {
            return 768;
        }
    }
    public void UpdateUI()
    {
        CustomGameObject.SetPositionX(gameObject, -195f + (line % 3 * 195));
        CustomGameObject.SetPositionY(gameObject, startPos - (line / 3 * (height + 10)));
        GameView.UpdateAllSprite(gameObject, skill.masterSkill.frameSprite);
        CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = skill.displayName;
        // The element icon is hidden when element is 1 and shown for any other value, though its
        // sprite name is set either way.
        CustomGameObject.FindChild(gameObject, "Element").SetActive(skill.masterSkill.element != 1);
        CustomGameObject.FindChild(gameObject, "Element").GetComponent<UISprite>().spriteName = skill.masterSkill.zokuzeiSprite;
        // Mode 1 shows the special icon and any other mode the magic icon.
        CustomGameObject.FindChild(gameObject, "Type").GetComponent<UISprite>().spriteName = skill.masterSkill.mode == 1 ? "skill_icon_special" : "skill_icon_magic";
        CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = "MP";
        CustomGameObject.FindChild(gameObject, "UnLock").SetActive(false);
        CustomGameObject.FindChild(gameObject, "Type").SetActive(true);
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = skill.consume.ToString();
        // The target icon appears only when the skill has a non-zero battle effect id; its sprite
        // comes from that effect.
        if (skill.masterSkill.battleEffectId != 0)
        {
            CustomGameObject.FindChild(gameObject, "Target").SetActive(true);
            CustomGameObject.FindChild(gameObject, "Target").GetComponent<UISprite>().spriteName = skill.masterSkill.battleEffect.targetSprite;
        }
        else
        {
            CustomGameObject.FindChild(gameObject, "Target").SetActive(false);
        }
    }

    public void SetOption(string label)
    {
        // An empty label hides the Option child, but its text is still written.
        CustomGameObject.FindChild(gameObject, "Option").SetActive(label != string.Empty);
        CustomGameObject.FindChild(gameObject, "Option/Label").GetComponent<UILabel>().text = label;
    }

    public void Action()
    {
    }
}
