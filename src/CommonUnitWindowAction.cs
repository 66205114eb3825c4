/*
 * Confirmation window built on the unit-list base: it shows one unit's name, job and frame under
 * Window/UnitInfo and binds the OK and NG buttons to callbackOK and callbackNG. userUnit must be
 * set before UpdateUnitUI or LoadDetail run, since both read it.
 */
using UnityEngine;

public class CommonUnitWindowAction : CommonUnitAction {

	protected GameCore.Callback callbackOK;
	protected GameCore.Callback callbackNG;

	protected UserUnitModel userUnit;

	public GameObject Buttons
	{
		get{
			return CustomGameObject.FindChild(Window,"Buttons");
		}
	}

	public GameObject UnitInfo
	{
		get{
			return CustomGameObject.FindChild(Window,"UnitInfo");
		}
	}

	public void SettingTitle(string text)
	{
		CustomGameObject.FindChild(Window,"Title").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Hides the base SettingDetail with new, so the Window/Detail label is written only when
	/// called through this type; a call through a CommonUnitAction reference still writes the
	/// Detail panel label.
	/// </summary>
	public new void SettingDetail(string text)
	{
		CustomGameObject.FindChild(Window,"Detail").GetComponent<UILabel>().text = text;
	}

	public void UpdateConfirmButton()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonOK"),callbackOK);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonNG"),callbackNG);
	}

	public void UpdateUnitUI()
	{
		CustomGameObject.FindChild(UnitInfo,"Name").GetComponent<UILabel>().text = userUnit.name;
		CustomGameObject.FindChild(UnitInfo,"JobName").GetComponent<UILabel>().text = "職業：" + userUnit.nowUserJob.masterJob.name;
		CustomGameObject.FindChild(UnitInfo,"Frame").GetComponent<UnitFrameAction>().SettingId(userUnit.id);
		CustomGameObject.FindChild(UnitInfo,"Frame").GetComponent<UnitFrameAction>().SettingForUser();

		GameView.UpdateButtonAction(CustomGameObject.FindChild(UnitInfo,"Button"),LoadDetail);
	}
	public void LoadDetail()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}

}
