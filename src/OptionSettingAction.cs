/*
 * Drives four option rows: BGM, SE, battle effects and battle speed. Each Update method reads one
 * flag from UserModel.myUser, writes the row title and button label, and binds that row's toggle.
 * Each Action method flips its flag between 0 and 1 and then redraws only its own row. UpdateUI
 * must run once so that all four buttons are bound.
 */
using UnityEngine;

public class OptionSettingAction : MonoBehaviour
{
	/// <summary>
	/// The Option rows are looked up again on every access. Option1 to Option4 map in order to BGM,
	/// SE, effects and speed.
	/// </summary>
	private GameObject Option1 { get { return CustomGameObject.FindChild(gameObject,"Option1"); } }
	private GameObject Option2 { get { return CustomGameObject.FindChild(gameObject,"Option2"); } }
	private GameObject Option3 { get { return CustomGameObject.FindChild(gameObject,"Option3"); } }
	private GameObject Option4 { get { return CustomGameObject.FindChild(gameObject,"Option4"); } }
	
	public void UpdateUI()
	{
		UpdateBGM();
		UpdateSE();
		UpdateEffect();
		UpdateSpeed();
	}
	
	// BGMの更新
	public void UpdateBGM()
	{
		GameObject option = Option1;
		
		string text = "BGM";
		// A value above 0 means BGM is off, so the button offers turning it on.
		string label = UserModel.myUser.optionBgmOff > 0 ? "ONにする" : "OFFにする";
		
		CustomGameObject.FindChild(option,"Title").GetComponent<UILabel>().text = text;
		CustomGameObject.FindChild(option,"Button/Label").GetComponent<UILabel>().text = label;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(option,"Button"),ActionBGM,1);
	}
	
	// BGMの切り替え処理
	public void ActionBGM()
	{
		// Any value below 1 becomes 1 and any other value becomes 0. So 0 becomes 1, 1 becomes 0,
		// and a stray 5 also becomes 0.
		UserModel.myUser.optionBgmOff = UserModel.myUser.optionBgmOff < 1 ? 1 : 0;
		UpdateBGM();
	}
	
	// SEの更新
	public void UpdateSE()
	{
		GameObject option = Option2;
		
		string text = "SE";
		// The SE flag works like the BGM flag: a value above 0 means off.
		string label = UserModel.myUser.optionSeOff > 0 ? "ONにする" : "OFFにする";
		
		CustomGameObject.FindChild(option,"Title").GetComponent<UILabel>().text = text;
		CustomGameObject.FindChild(option,"Button/Label").GetComponent<UILabel>().text = label;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(option,"Button"),ActionSE,1);
	}
	
	// SEの切り替え処理
	public void ActionSE()
	{
		UserModel.myUser.optionSeOff = UserModel.myUser.optionSeOff < 1 ? 1 : 0;
		UpdateSE();
	}
	
	// エフェクトの更新
	public void UpdateEffect()
	{
		GameObject option = Option3;
		
		string text = "戦闘演出";
		// A value above 0 means battle effects are off.
		string label = UserModel.myUser.optionEffectOff > 0 ? "ONにする" : "OFFにする";
		
		CustomGameObject.FindChild(option,"Title").GetComponent<UILabel>().text = text;
		CustomGameObject.FindChild(option,"Button/Label").GetComponent<UILabel>().text = label;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(option,"Button"),ActionEffect,1);
	}
	
	// エフェクトの切り替え処理
	public void ActionEffect()
	{
		UserModel.myUser.optionEffectOff = UserModel.myUser.optionEffectOff < 1 ? 1 : 0;
		UpdateEffect();
	}
	
	// 速度の更新
	public void UpdateSpeed()
	{
		GameObject option = Option4;
		
		string text = "戦闘スピード";
		// A value above 0 means fast speed is selected, so the button offers switching back to
		// normal.
		string label = UserModel.myUser.optionSpdOption > 0 ? "普通にする" : "高速にする";
		
		CustomGameObject.FindChild(option,"Title").GetComponent<UILabel>().text = text;
		CustomGameObject.FindChild(option,"Button/Label").GetComponent<UILabel>().text = label;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(option,"Button"),ActionSpeed,1);
	}
	
	// 速度の切り替え処理
	public void ActionSpeed()
	{
		// The flip rule is the same as for BGM: values below 1 become 1 and all others become 0.
		UserModel.myUser.optionSpdOption = UserModel.myUser.optionSpdOption < 1 ? 1 : 0;
		UpdateSpeed();
	}
}
