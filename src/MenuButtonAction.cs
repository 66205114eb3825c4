/*
 * Represents one row of a menu list. Rows come from one of two Generate overloads: one takes an
 * action key and a param, the other takes a callback. Both set the label, store the row index in
 * uu, and then call UpdateUI to place the row and bind its click. A click goes to Action, which
 * matches the key against fixed strings and starts the matching controller coroutine. An empty key
 * invokes the callback instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuButtonAction : CommonObjectAction
{
	/// <summary>
	/// action defaults to empty. The callback overload never sets it, so those rows always reach
	/// the callback branch in Action.
	/// </summary>
	private string action = string.Empty;
	private string param = string.Empty;
	private GameCore.Callback callback;
	
	public static GameObject Generate(GameObject parent,string name, string action,string param, int line)
	{
		GameObject lbtn = GameView.CreateParts("Button/MenuButton", parent);
		lbtn.AddComponent<MenuButtonAction>();
		lbtn.GetComponent<MenuButtonAction>().Setting(name,action,param,line);
		lbtn.GetComponent<MenuButtonAction>().UpdateUI();
		return lbtn;
	}

	public static GameObject Generate(GameObject parent,string name, GameCore.Callback callback, int line)
	{
		GameObject lbtn = GameView.CreateParts("Button/MenuButton", parent);
		lbtn.AddComponent<MenuButtonAction>();
		lbtn.GetComponent<MenuButtonAction>().Setting(name,callback,line);
		lbtn.GetComponent<MenuButtonAction>().UpdateUI();
		return lbtn;
	}
	
	private void UpdateName(string name)
	{
		CustomGameObject.FindChild(gameObject, "Label").GetComponent<UILabel>().text = name;
	}
	
	public void Setting(string name,string action,string param, int line)
	{
		UpdateName(name);
		// The row index is kept in the inherited uu field, which UpdateUI uses to compute the
		// vertical position.
		uu = line;
		
		this.param = param;
		this.action = action;
	}

	public void Setting(string name, GameCore.Callback callback, int line)
	{
		UpdateName(name);
		uu = line;
		
		this.callback = callback;
	}

	public void UpdateUI()
	{
		// Rows step down by height plus 10. With startPos 0 and height 100, row 2 is placed at y =
		// -220.
		CustomGameObject.SetPositionY(gameObject,startPos-uu*(height+10));
		GameView.UpdateButtonAction(gameObject,Action,1);
	}
	
	public void Action()
	{
		// Keys are compared exactly, so an unknown key falls through every branch and the click
		// does nothing.
		if(action == "title")
		{
			// タイトルへ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		}
		else if(action == "friend")
		{
			// フレンド一覧
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().List());
		}
		else if(action == "bp_heal")
		{
			// BP回復
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ConfirmForBp());
		}
		else if (action == "coin")
		{
			// ルビーCoin
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		else if(action == "coin_info")
		{
			// ルビー情報
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Info());
		}
		else if(action == "coin_shop")
		{
			// ショップへ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
		}
		else if (action == "convert_info")
		{
			// データ引継ぎへ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().Info());
		}
		else if (action == "cq_info")
		{
			// クロスクエストの引継ぎへ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrossQuestController>().Info());
		}
		else if(action == "code_info")
		{
			// コード情報へ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CodeController>().Info());
		}
		else if(action == "book")
		{
			// 図鑑へ
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().List());
		}
		else if (action == "lobi")
		{
			// Lobiコミュニティ起動
			LobiOffcialCommunity.Open();
		}
		else if(action == string.Empty)
		{
			callback.Invoke();
		}
	}
}
