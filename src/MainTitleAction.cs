/*
 * Drives the title screen. Create only loads the panel, so UpdateUI must be called afterwards to
 * bind the game start, debug and convert buttons and to show the version. Update rewrites the ID
 * label every frame from UserModel.myUser.gameId. ExecuteGameStart uses GameValue.isCreateUser to
 * choose between loading the existing user data and creating a new user.
 */
using System;
using UnityEngine;

public class MainTitleAction : CommonAction
{
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject ret = GameView.CreatePanel("Main/Title",parent,depth);

		return ret;
	}
	
	public void Update()
	{
		// An empty gameId clears the label. A null gameId is not equal to string.Empty, so it
		// shows a bare "ID:".
		if (UserModel.myUser.gameId != string.Empty)
		{
			CustomGameObject.FindChild(gameObject, "BottomAnchor/ID").GetComponent<UILabel>().text = "ID:" + UserModel.myUser.gameId;
		}
		else
		{
			CustomGameObject.FindChild(gameObject, "BottomAnchor/ID").GetComponent<UILabel>().text = string.Empty;
		}
	}

	public void UpdateUI()
	{
		UpdateGameStart();
		
		CustomGameObject.FindChild(gameObject,"BottomAnchor/RightHead/Label").GetComponent<UILabel>().text = "ver " + GameDefine.app_version;	// バージョン
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject,"BottomAnchor/Debug"),Action,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject,"BottomAnchor/Debug2"),Action2,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject,"BottomAnchor/Button"),ActionConvert,1);
	}
	
	/// <summary>
	/// The warning window is created at depth 50000 before the user fields are reset. gameKey is
	/// cleared and selectParty goes back to 1.
	/// </summary>
	private void Action()
	{
		var wnd = WarningAction.Create(GameCore.instance.Main,50000);
		wnd.GetComponent<WarningAction>().UpdateUI("デバッグ","ユーザーを初期化しました");
		UserModel.myUser.gameKey = string.Empty;
		UserModel.myUser.selectParty = 1;
	}
	
	private void ActionConvert()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().ConvertConfirm());
	}
	
	/// <summary>
	/// The second debug button only starts UserController.BattleEnd.
	/// </summary>
	private void Action2()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().BattleEnd());
	}
	
	private void UpdateGameStart()
	{
		GameObject obj = CustomGameObject.FindChild(gameObject,"GameStart");
		GameView.UpdateButtonAction(obj,ExecuteGameStart,1);
	}
	
	public void ExecuteGameStart()
	{
		// ゲームキーがあれば
		if (GameValue.isCreateUser)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().DataLoad());
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Create());
		}
	}
}
