/*
 * Shows the player's ID, group, rank, remaining experience and battle rank. It has a text input
 * whose button renames the player or, in develop builds, opens debug tools. Create builds the
 * panel under GameCore's main object, fills it, makes cancel close it, and then plays the window.
 * All coroutines run on GameCore.instance.
 */
using UnityEngine;

public class UserInfoWindowAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		GameObject g = GameView.CreatePanel("Window/UserInfoWindow", GameCore.instance.Main, depth);
		g.AddComponent<UserInfoWindowAction>();
		// The main panel sits one step above the window's depth, so it draws over the window's own
		// panel.
		g.GetComponent<UserInfoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		g.GetComponent<UserInfoWindowAction>().UpdateUI();
		// The cancel callback is assigned before UpdateConfirmButton and PlayWindow run.
		g.GetComponent<UserInfoWindowAction>().callbackNG = g.GetComponent<UserInfoWindowAction>().ActionClose;
		g.GetComponent<UserInfoWindowAction>().UpdateConfirmButton();
		g.GetComponent<UserInfoWindowAction>().PlayWindow();
		return g;
	}

	GameObject needExpTitle {
		get {
			return CustomGameObject.FindChild(Window, "NextExpTitle");
		}
	}

	GameObject needExpLabel {
		get {
			return CustomGameObject.FindChild(Window, "NextExpValue");
		}
	}

	public void UpdateUI()
	{
		SettingTitle("ID：" + UserModel.myUser.gameId + "　グループ：" + UserModel.myUser.guerrillaGroup);
		CustomGameObject.FindChild(Window, "RankValue").GetComponent<UILabel>().text = UserModel.myUser.level + "";

		// Max-level users see "最高ランクです" (highest rank), and others see the experience still
		// needed. With needExp 500 and exp 320 the label reads "(次のランクアップまで 180)".
		if(UserModel.myUser.isMaxLv)
		{
			needExpTitle.GetComponent<UILabel>().text = "最高ランクです";
		}else{
			needExpTitle.GetComponent<UILabel>().text =  "(次のランクアップまで " + (UserModel.myUser.needExp - UserModel.myUser.exp) + ")";
		}

		CustomGameObject.FindChild(Window, "BattleRankValue").GetComponent<UILabel>().text = UserModel.myUser.arenaBattleRank + "";

		// The input's button calls ActionRename, which reads the typed text from
		// GameValue.tempString.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Input/Button"), ActionRename, 1);
	}

	public void ActionRename()
	{
		// Empty input is ignored.
		if(GameValue.tempString == "")
		{
			return ;
		}

		// In develop builds, fixed command words open DebugController screens. D_BISHOP,
		// D_SUMMONER, D_MAGICIAN and D_SORCERER also accept lower case, while D_LANCER, D_FIGHTER
		// and D_BARD must be upper case. Any other text goes to rename confirmation.
		if(GameDefine.is_develop)
		{
			if(GameValue.tempString == "D_LANCER")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().UnitEdit());
			}else if(GameValue.tempString == "D_FIGHTER")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().EffectEdit());
			}else if(GameValue.tempString == "D_BARD")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().PlaySound());
			}else if(GameValue.tempString == "D_BISHOP" || GameValue.tempString == "d_bishop")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().QuestResult());
			}else if(GameValue.tempString == "D_SUMMONER" || GameValue.tempString == "d_summoner")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().GachaExecute());
			}else if(GameValue.tempString == "D_MAGICIAN" || GameValue.tempString == "d_magician")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().ComposeExecute());
			}else if(GameValue.tempString == "D_SORCERER" || GameValue.tempString == "d_sorcerer")
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().EvolutionExecute());
			}else{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().RenameConfirm());
			}

			
		}else{
			// Outside develop builds, every non-empty input goes straight to rename confirmation.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().RenameConfirm());
		}
	}
}
