/*
 * Builds the settings menu as a scrolling list of MenuButtonAction rows. Create removes the
 * previous instance component, loads the panel, and then calls InitDepth, UpdateUI and
 * SettingScroll. UpdateListUI adds rows in a fixed order. Each GenerateButton call places its row
 * at the current buttonNumber, makes it draggable, moves EndPos to the row's end and then
 * increments the counter. Some rows are only added when review or develop mode is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuListAction : CommonAction
{
	public static MenuListAction instance = null;

	public static GameObject Create(GameObject parent, int depth)
	{
		DestroyImmediate(instance);

		GameObject wnd = GameView.CreatePanel("Menu/List", parent, depth);

		instance = wnd.AddComponent<MenuListAction>();
		instance.InitDepth();
		instance.UpdateUI();
		instance.SettingScroll();

		return wnd;
	}

	protected override GameObject Header
	{
		get { return CustomGameObject.FindChild(TopAnchor,"TopPanel/Header"); }
	}
	
	public void UpdateUI()
	{
		UpdateBackButton();
		UpdateFooter();

		UpdateListUI();
	}
	
	/// <summary>
	/// buttonNumber starts at 0 for each new component and is never reset. Calling UpdateUI again
	/// on the same instance appends more rows below the existing ones.
	/// </summary>
	private int buttonNumber;
	private void UpdateListUI()
	{
		GenerateButton("フレンド","friend",string.Empty);

		// With neither flag set there are ten rows. In review mode the Lobi, campaign code and
		// cross-quest rows are dropped, leaving seven. In develop mode only the Lobi row is
		// dropped, leaving nine.
		if (GameLogin.isReview == false && GameDefine.is_develop == false)
		{
			GenerateButton("Lobiコミュニティ", "lobi", string.Empty);
		}
		// Each web page row opens a WebViewWindowAction at depth 30000. Its URL is looked up in
		// MasterDefineModel when the row is clicked, not when the row is built.
		GenerateButton("ヘルプ", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "ヘルプ", string.Empty, MasterDefineModel.GetValueToString("HELP_URL"), 30000);
			});
		GenerateButton("利用規約", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "利用規約", string.Empty, MasterDefineModel.GetValueToString("INFO_RULE_URL"), 30000);
			});
		GenerateButton("特定商取引法", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "特定商取引法", string.Empty, MasterDefineModel.GetValueToString("INFO_COMMERCE_URL"), 30000);
			});
		GenerateButton("クレジット", () =>
			{
				WebViewWindowAction.Create(GameCore.instance.Main, "クレジット", string.Empty, MasterDefineModel.GetValueToString("INFO_SPECIAL_THANKS_URL"), 30000);
			});
		GenerateButton("データ引き継ぎ","convert_info",string.Empty);
		if (GameLogin.isReview == false)
		{
			GenerateButton("キャンペーンコード入力", "code_info", string.Empty);
			GenerateButton("クロスクエストからの引き継ぎ","cq_info",string.Empty);
		}
		GenerateButton("タイトルへ戻る","title",string.Empty);
	}
	
	public void GenerateButton(string name,string action,string param)
	{
		GameObject obj = MenuButtonAction.Generate(Objects,name,action,param,buttonNumber);
		obj.name = "List" + buttonNumber;
		
		obj.AddComponent<UIDragScrollView>();
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		// EndPos follows the newest row, so after the last call it marks the bottom of the scroll
		// area.
		CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<MenuButtonAction>().endPos);
		
		buttonNumber++;
	}

	public void GenerateButton(string name, GameCore.Callback callback)
	{
		GameObject obj = MenuButtonAction.Generate(Objects,name,callback,buttonNumber);
		obj.name = "List" + buttonNumber;
		
		obj.AddComponent<UIDragScrollView>();
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel,"EndPos"),obj.GetComponent<MenuButtonAction>().endPos);
		
		buttonNumber++;
	}
}
