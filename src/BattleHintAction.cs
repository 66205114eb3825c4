/*
 * Opens the battle end window as a hint dialog with a caller-supplied title and text, and makes
 * its negative button run the lose result.
 */
using UnityEngine;

public class BattleHintAction : CommonWindowAction
{

	public static GameObject Create( GameObject parent, int depth, string title, string hint )
	{
		GameCore.instance.SetSelectFooter( 3 );

		GameObject g = GameView.CreatePanel( "Battle/EndWindow", parent, depth );
		g.AddComponent<BattleHintAction>();
		// Depth and button wiring are set before the title and detail text are filled in.
		g.GetComponent<BattleHintAction>().SettingDepth();
		g.GetComponent<BattleHintAction>().UpdateUI();

		g.GetComponent<BattleHintAction>().SettingTitle( title );
		g.GetComponent<BattleHintAction>().SettingDetail( hint );

		return g;
	}

	public void UpdateUI()
	{
		this.callbackNG = ActionNG;
		UpdateConfirmButton();
	}

	public void SettingDetail( string text )
	{
		CustomGameObject.FindChild( Window, "Detail" ).GetComponent<UILabel>().text = text;
	}
	public void ActionNG()
	{
		// Starting the coroutine on GameCore keeps the lose-result flow from depending on this
		// window, which ActionClose closes next.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<BattleController>().LoseResult() );
		this.ActionClose();
	}
}
