/*
 * Drives a two-layer battle fade panel. Create builds it, attaches this component with one alpha
 * tween on "Tex" and one on "Main", and fills in either the phase label or the boss warning. Play
 * waits a frame, activates the object, hooks a completion callback and starts both tweens. A
 * forward play sets isComplete when the "Main" tween ends, while a reverse play destroys the panel
 * when the "Tex" tween ends.
 */
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

public class FadeBattleAction : CommonAction {

	public AnimTweenAlpha animTweenAlpha;
	public AnimTweenAlpha animTweenAlpha2;

	bool is_complete = false;
	public bool isComplete { get { return this.is_complete; } }

	public static GameObject Create(GameObject parent, int depth = 9000){
		var cell = GameView.CreatePanel ("Fade/FadeBattle", parent, depth);
		cell.AddComponent <FadeBattleAction> ();
		cell.GetComponent <FadeBattleAction> ().animTweenAlpha2 = new AnimTweenAlpha (CustomGameObject.FindChild(cell, "Tex"),0f,0.5f,1f,0f);
		cell.GetComponent <FadeBattleAction> ().animTweenAlpha = new AnimTweenAlpha (CustomGameObject.FindChild(cell, "Main"),0.5f,0.5f,1f,0f);

		// Main is given one depth above the panel it sits in, so NGUI draws it over the rest of
		// the fade.
		CustomGameObject.FindChild (cell, "Main").GetComponent <UIPanel> ().depth = depth + 1;

		cell.GetComponent <FadeBattleAction> ().UpdateUI ();

		return cell;
	}

	public void UpdateUI(){
		if (!GameBattle.isBossPhase) {
			CustomGameObject.FindChild (this.gameObject, "Main/Text").SetActive (true);
			CustomGameObject.FindChild (this.gameObject, "Main/Text").GetComponent<UILabel>().text = GameBattle.displayFadePhase;
			CustomGameObject.FindChild (this.gameObject, "Main/Warning").SetActive (false);
		} else {
			CustomGameObject.FindChild (this.gameObject, "Main/Text").SetActive (false);
			CustomGameObject.FindChild (this.gameObject, "Main/Warning").SetActive (true);
			SoundManager.Instance.StopBGM();
		}
	}

	public void Reset(){
		animTweenAlpha.Reset ();
	}

	public void Play(bool forward = true){
		StartCoroutine (_Play(forward));
	}

	IEnumerator _Play(bool forward = true){

		yield return null;

		this.gameObject.SetActive (true);

		if (forward) {
			var eventDel = new EventDelegate (new EventDelegate.Callback (CallbackToPlayback));
			animTweenAlpha.SetCallback (eventDel);
		} else {
			var eventDel = new EventDelegate (new EventDelegate.Callback (CallbackToReversePlayback));
			animTweenAlpha2.SetCallback (eventDel);
			// In reverse, Main's delay moves to Tex, and Main starts at once with no callback.
			// This swaps the order of the two fades, and only the end of Tex triggers removal.
			animTweenAlpha2.SetDelay (animTweenAlpha.GetDelay());

			animTweenAlpha.SetDelay (0f);
			animTweenAlpha.ResetCallback ();
		}

		yield return null;

		animTweenAlpha.Play (forward);
		animTweenAlpha2.Play (forward);

	}

	void CallbackToPlayback(){
		is_complete = true;
	}

	void CallbackToReversePlayback(){
		StartCoroutine (EndDelete());
	}

	IEnumerator EndDelete(){
		// Waits one frame so the destroy happens outside the tween's completion callback.
		yield return null;
		Destroy (this.gameObject);
	}


}
