/*
 * Debug panel with two numeric text inputs: one plays a background music track by number and the
 * other a sound effect by number, both through GameCore.
 */
using System;

using UnityEngine;
using GameEnum;

public class DebugPlaySoundAction : CommonAction {
	public static DebugPlaySoundAction instance = null;

	public static GameObject Create(GameObject parent, int depth)
	{
		UnityEngine.Object.DestroyImmediate(instance);
		var obj = GameView.CreatePanel ("Debug/PlaySound",parent, depth);
		instance = obj.AddComponent<DebugPlaySoundAction> ();
		// Keeps the player running while the window is unfocused, so playback continues during
		// testing.
		Application.runInBackground = true;
		instance.UpdateUI ();
		return obj;
	}

	public void UpdateUI()
	{
		GameView.UpdateButtonAction (gameObject.FindChild ("ButtonUpdate"),ActionUpdate);
		GameView.UpdateButtonAction (gameObject.FindChild ("ButtonUpdate2"),ActionUpdateP);
	}

	public void ActionUpdate()
	{
		// int.Parse throws a FormatException on empty or non-numeric input, and then nothing is
		// played.
		GameCore.instance.PlayBGM (int.Parse (gameObject.FindChild ("Input1").GetComponent<UIInput> ().value));
	}

	public void ActionUpdateP()
	{
		GameCore.instance.PlaySE (int.Parse (gameObject.FindChild ("Input2").GetComponent<UIInput> ().value));
	}
}
