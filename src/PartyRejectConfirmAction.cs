/*
 * Confirms removing a unit from the party with the same Unit/Confirm layout as the add dialog. The
 * unit's doll, name and job are shown and a button opens its detail. OK calls the same
 * PartyController.UpdateParty, but with null in place of the unit.
 */
using UnityEngine;

public class PartyRejectConfirmAction : CommonWindowAction {
	/**************************
	 * common parameters
	 **************************/
	//element
	UserUnitModel userUnit;
	
	/**************************
	 * common method
	 **************************/
	//create
	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
	{
		GameObject p = GameView.CreatePanel("Unit/Confirm", parent, depth);
		p.AddComponent<PartyRejectConfirmAction>();
		p.GetComponent<PartyRejectConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<PartyRejectConfirmAction>().Init(userUnit);
		p.GetComponent<PartyRejectConfirmAction>().UpdateUI();
		p.GetComponent<PartyRejectConfirmAction>().PlayWindow();
		return p;
	}
	
	/**************************
	 * override
	 **************************/
	protected override string title {
		get { return "パーティ解除確認"; }
	}
	protected override string detail {
		get { return "パーティから解除しますか？"; }
	}
	
	/**************************
	 * window
	 **************************/
	public void Init(UserUnitModel userUnit)
	{
		this.userUnit = userUnit;
		Init();
	}
	public void UpdateUI()
	{
		int offsetY = 30;
		PartyDollAction.Create(this.Window, this.userUnit.id, -205, offsetY);
		CustomGameObject.FindChild(this.Window, "UnitInfo/Name").GetComponent<UILabel>().text = (string) this.userUnit.name;
		CustomGameObject.FindChild(this.Window, "UnitInfo/JobName").GetComponent<UILabel>().text = "職業：" + this.userUnit.nowMasterJob.name;
		// The inline lambda captures this, so the button opens the detail of the unit stored by
		// Init.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Window, "UnitInfo/Button"), () => {GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(this.userUnit));}, 1);
	}
	public override void ActionOK()
	{
		// Passing null together with GameValue.selectValue is what separates removal from the add
		// dialog's call, and the window closes right after the coroutine starts on GameCore.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(null, GameValue.selectValue));
		Destroy(this.gameObject);
	}
}
