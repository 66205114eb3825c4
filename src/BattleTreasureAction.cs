/*
 * Animates the treasure pick. On Start a coroutine moves the Arrow child across the four numbered
 * boxes under "Treasures", one box per frame for 1000 frames, and plays sound effect 1 at each
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class BattleTreasureAction : CommonWindowAction {

	#region プロパティ

	private GameObject Treasures { get { return CustomGameObject.FindChild(Window, "Treasures"); } }

	private GameObject Arrow { get { return CustomGameObject.FindChild(Treasures, "Arrow"); } }
	private GameObject Box1 { get { return CustomGameObject.FindChild(Treasures, "1"); } }
	private GameObject Box2 { get { return CustomGameObject.FindChild(Treasures, "2"); } }
	private GameObject Box3 { get { return CustomGameObject.FindChild(Treasures, "3"); } }
	private GameObject Box4 { get { return CustomGameObject.FindChild(Treasures, "4"); } }
	#endregion

	// Use this for initialization
	void Start () {
		Play();
	}

	void Play() {
		StartCoroutine(Execute());
	}

	IEnumerator Execute() {
		var count = 1000;
		for (int i = 0; i < count; i++) {
			// i % 4 + 1 cycles 1, 2, 3, 4; for example i = 5 gives box 2.
			var index = i % 4 + 1;
			CustomGameObject.SetPositionX(Arrow, CustomGameObject.FindChild(Treasures, index.ToString()).transform.localPosition.x);
			SoundManager.Instance.PlaySE(1);
			yield return null;
		}
	}
}
