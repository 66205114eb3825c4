/*
 * Confirmation popup for a unit: both factory methods create the same Unit/PartyConfirm panel and
 * attach this component, and Init stores the unit that later actions use. ActionChangeOK starts a
 * PartyController party update with that unit and GameValue.selectValue, then destroys the popup;
 * ActionNG only destroys it.
 */
using UnityEngine;

public class UnitConfirmWindowAction : CommonWindowAction {


	UserUnitModel userUnit;

	public static GameObject CreateDungeonConfirm(GameObject parent,int depth,MasterQuestModel masterQuest,UserUnitModel userUnit)
	{
		var w = GameView.CreatePanel("Unit/PartyConfirm",parent,depth);
		var act = w.AddComponent<UnitConfirmWindowAction>();
		return w;
	}

	public static GameObject CreateRankBattle(GameObject parent,int depth)
	{
		var w = GameView.CreatePanel("Unit/PartyConfirm",parent,depth);
		var act = w.AddComponent<UnitConfirmWindowAction>();
		return w;
	}

	MasterQuestModel masterQuest;

	public void Init(UserUnitModel userUnit)
	{
		this.userUnit = userUnit;
	}

	// サポートを編成する
	public void ActionChangeOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(this.userUnit, GameValue.selectValue));
		// The coroutine runs on GameCore.instance, so destroying this popup right away does not
		// stop it.
		Destroy(this.gameObject);
	}

	public void UpdateRemoveUI()
	{
	}

	public void UpdateDungeonConfirmUI(MasterQuestModel masterQuest)
	{
 	}

 	public void UpdateRankBattleConfirmUI()
	{
 	}

	public void ActionRemoveOK()
	{

	}




	public void ActionOK()
	{

	}

	public void ActionDungeonConfirmOK()
	{
	}

 	public void ActionRankBattleOK()
	{
	}

	public void ActionNG()
	{
		Destroy(this.gameObject);
	}

}
