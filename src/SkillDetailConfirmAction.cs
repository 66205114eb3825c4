/*
 * Shows the details of one skill in the SkillDetail panel. Create attaches the component and calls
 * Init(goods), which sets the depth and title, wires only the NG button, stores the skill and
 * fills the view. Create then calls UpdateUI, so the fill runs a second time. UpdateSkillDetail
 * picks one of two layouts: skills with equipEffectId 0 show MP cost, good weapon and battle
 * stats, and other skills have those parts hidden.
 */
using UnityEngine;

public class SkillDetailConfirmAction : CommonWindowAction {
	private GameSkillModel goods;

	#region defines common to all
	#region define parameters
	private int count = 1;
	#endregion
	public static GameObject Create(int depth, GameSkillModel goods) {
		GameObject panel = GameView.CreatePanel("Skill/SkillDetail", GameCore.instance.Main, depth);
		panel.AddComponent<SkillDetailConfirmAction>();
		panel.GetComponent<SkillDetailConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		panel.GetComponent<SkillDetailConfirmAction>().Init(goods);
		panel.GetComponent<SkillDetailConfirmAction>().UpdateUI();
		panel.GetComponent<SkillDetailConfirmAction>().PlayWindow();

		return panel;
	}

	/// <summary>
	/// Reads through goods on every access, so goods must be set before any detail update.
	/// </summary>
	private MasterSkillModel masterSkill { get { return goods.masterSkill; } }

	protected override string title {
		get {
			return "スキル詳細";
		}
	}

	protected GameObject Input { get { return CustomGameObject.FindChild(Window, "Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }
	#endregion

	public void Init(GameSkillModel goods) {
		// This overload does not call the base Init(). It sets the depth, title and NG button
		// itself, and no OK action is wired here.
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		CustomGameObject.FindChild(Window, "Title").GetComponent<UILabel>().text = title;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG, 1);

		// goods must be assigned before UpdateSkillDetail, because masterSkill dereferences it.
		this.goods = goods;
		UpdateSkillDetail();
	}

	public void UpdateUI() {
		UpdateSkillDetail();
	}

	private void UpdateSkillDetail() {
		CustomGameObject.FindChild(Window, "SkillInfo/Name").GetComponent<UILabel>().text = masterSkill.name;
		CustomGameObject.FindChild(Window, "SkillInfo/Detail").GetComponent<UILabel>().text = masterSkill.detail;

		// equipEffectId 0 selects the full layout; any other value hides cost, weapon, stat and
		// annotation objects instead.
		if (masterSkill.equipEffectId == 0) {
			CustomGameObject.FindChild(Window, "SkillInfo/Consume").GetComponent<UILabel>().text = "(消費MP " + masterSkill.consume + ")";
			// A goodWeapon of 0 leaves the label empty, but the icon below is still set, to
			// "item_icon_00".
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").GetComponent<UILabel>().text = (masterSkill.goodWeapon == 0) ? string.Empty : "得意武器[FFFF00]『" + GameWord.GetItemTypeName(masterSkill.goodWeapon) + "』[-]";
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").GetComponent<UISprite>().spriteName = "item_icon_" + masterSkill.goodWeapon.ToString("D2");
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectTarget").GetComponent<UILabel>().text = GameWord.GetEffectTargetName(masterSkill.battleEffect.target);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectMode").GetComponent<UILabel>().text = GameWord.GetSkillModeName(masterSkill.mode);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/Element").GetComponent<UILabel>().text = GameWord.GetElementName(masterSkill.element) + "属性";
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/Element/Icon").GetComponent<UISprite>().spriteName = masterSkill.zokuzeiSprite;
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectMode/Icon").GetComponent<UISprite>().spriteName = masterSkill.battleEffect.modeSprite;
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectTarget/Icon").GetComponent<UISprite>().spriteName = masterSkill.battleEffect.targetSprite;
		}
		else {
			CustomGameObject.FindChild(Window, "SkillInfo/Consume").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/Annotation").SetActive(false);
		}
		// Runs in both branches. It places the icon at half its own width plus half the label
		// width; for example, an icon 40 wide and a label 200 wide give x = 120.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon"), CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").GetComponent<UISprite>().width / 2 + CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").GetComponent<UILabel>().width / 2);
	}

}
