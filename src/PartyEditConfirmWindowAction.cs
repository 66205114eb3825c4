/*
 * Confirms placing a unit into the party. The Unit/Confirm panel shows the unit's doll, name and
 * current job, a button opens the unit detail screen, and OK starts PartyController.UpdateParty
 * with this unit and GameValue.selectValue, then closes.
 */
using UnityEngine;

public class PartyEditConfirmWindowAction : CommonWindowAction {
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
		p.AddComponent<PartyEditConfirmWindowAction>();
		p.GetComponent<PartyEditConfirmWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<PartyEditConfirmWindowAction>().Init(userUnit);
		p.GetComponent<PartyEditConfirmWindowAction>().UpdateUI();
		p.GetComponent<PartyEditConfirmWindowAction>().PlayWindow();
		return p;
	}
	
	/**************************
	 * override
	 **************************/
	protected override string title {
		get { return "パーティ設定確認"; }
	}
	protected override string detail {
		get { return "パーティに設定しますか？"; }
	}
	
	/**************************
	 * window
	 **************************/
	public void Init(UserUnitModel userUnit)
	{
		// The unit is stored before the base Init runs, and UpdateUI, which Create calls next,
		// reads it.
		this.userUnit = userUnit;
		Init();
	}
	public void UpdateUI()
	{
		int offsetY = 30;
		// Each UpdateUI call creates a new doll at x -205, y 30 inside the window; Create calls it
		// once.
		PartyDollAction.Create(this.Window, this.userUnit.id, -205, offsetY);
		CustomGameObject.FindChild(this.Window, "UnitInfo/Name").GetComponent<UILabel>().text = (string) this.userUnit.name;
		CustomGameObject.FindChild(this.Window, "UnitInfo/JobName").GetComponent<UILabel>().text = "職業：" + this.userUnit.nowMasterJob.name;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.Window, "UnitInfo/Button"), this.GoToUnitDetail, 1);
	}
	public void GoToUnitDetail()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(this.userUnit));
	}
	public override void ActionOK()
	{
		// GameValue.selectValue is read at the moment OK is pressed, so it must already hold the
		// value the party update needs.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(this.userUnit, GameValue.selectValue));
		Destroy(this.gameObject);
	}
}
