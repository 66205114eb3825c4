/*
 * Plays the summon reveal animation for each obtained unit in turn and then hands off to the next
 * screen. Each of the three factories creates the UI and runs its matching Init, which takes one
 * of three sources. These are a list of user unit ids, CSV rows whose first field is a master unit
 * id (reset mode), or the first three owned units (debug mode). Play starts Execute for the unit
 * at playIndex, and Execute increments playIndex and calls Play again when it finishes. The units
 * therefore play one after another until the count is reached and CallBackGacha runs. Tapping the
 * background calls CallBackGacha directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// ガチャ実行演出
//-----------------------------------------------------------------------
public class GachaExecuteAction : CommonAction {

	/// <summary>
	/// Each factory first destroys the component referenced here with DestroyImmediate, then points
	/// this at the new one.
	/// </summary>
	public static GachaExecuteAction instance = null;

	/// <summary>
	/// isDebug and isReset select the source list and the screen CallBackGacha opens; with both
	/// false, userUnitIds is used.
	/// </summary>
	private bool isDebug = false;
	private bool isReset = false;
	private List<int> userUnitIds = new List<int>();
	private List<string> unitDataList = new List<string>();
	/// <summary>
	/// Index of the unit being revealed; Play compares it with the count of whichever list is
	/// active.
	/// </summary>
	private int playIndex = 0;
	private bool isSkip = false;

	public static GameObject Create(GameObject parent, int depth, List<int> userUnitIds) {
		DestroyImmediate(instance);
		GameObject obj = GameView.CreateUI("Gacha/Execute", parent);
		instance = obj.AddComponent<GachaExecuteAction>();
		obj.GetComponent<GachaExecuteAction>().Init(depth, userUnitIds);
		return obj;
	}

	public static GameObject CreateForReset(GameObject parent, int depth, List<string> csv) {
		DestroyImmediate(instance);
		GameObject obj = GameView.CreateUI("Gacha/Execute", parent);
		instance = obj.AddComponent<GachaExecuteAction>();
		obj.GetComponent<GachaExecuteAction>().InitForReset(depth, csv);
		return obj;
	}

	public static GameObject CreateForDebug(GameObject parent, int depth) {
		DestroyImmediate(instance);
		GameObject obj = GameView.CreateUI("Gacha/Execute", parent);
		instance = obj.AddComponent<GachaExecuteAction>();
		obj.GetComponent<GachaExecuteAction>().InitForDebug(depth);
		return obj;
	}

	//-----------------------------------------------------------------------
	// 初期化
	//-----------------------------------------------------------------------
	public void Init(int depth, List<int> userUnitIds) {
		this.userUnitIds = userUnitIds;

		// MainPanel is placed 30 above BackPanel, so the unit and its effects draw over the magic
		// circle.
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth + 30;
		playIndex = 0;
		isDebug = false;
		isReset = false;
		// A tap on the background ends the sequence through Action.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
	}

	public void InitForReset(int depth, List<string> csv) {
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth + 30;
		unitDataList = csv;
		isDebug = false;
		isReset = true;

		playIndex = 0;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
	}

	public void InitForDebug(int depth) {
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth + 30;
		// Needs at least three entries from UserUnitModel.GetAllUnits(); the ids of the first
		// three are appended.
		userUnitIds.Add(UserUnitModel.GetAllUnits()[0].id);
		userUnitIds.Add(UserUnitModel.GetAllUnits()[1].id);
		userUnitIds.Add(UserUnitModel.GetAllUnits()[2].id);
		isDebug = true;
		isReset = false;
		
		playIndex = 0;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
	}

	//-----------------------------------------------------------------------
	// 順番にプレイ開始、おわったら結果画面へ
	//-----------------------------------------------------------------------
	public void Play() {
		// Reset mode counts the CSV rows and the other modes count the user unit ids. Once
		// playIndex reaches that count, CallBackGacha runs.
		int max = isReset ? unitDataList.Count : userUnitIds.Count;
		if (max > playIndex) {
			StartCoroutine(Execute());
		} else {
			CallBackGacha();
		}
	}

	/// <summary>
	/// Calls FadeDelete first. Debug mode then opens the home screen, reset mode opens the
	/// confirmation for the unit in the first CSV row, and the normal mode opens the result list
	/// for userUnitIds.
	/// </summary>
	private void CallBackGacha() {
		GameCore.instance.FadeDelete();
		// デバッグ
		if (isDebug) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		} else if (isReset) {
			string csv = unitDataList[0];
			string[] parse = csv.Split(',');
			MasterUnitModel master = MasterUnitModel.Find(x=>x.id.ToString()==parse[0]);
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmDecide(master));
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Result(userUnitIds));
		}
	}

	//-----------------------------------------------------------------------
	// 一体分の演出プレイ
	//-----------------------------------------------------------------------
	IEnumerator Execute() {
		// Clicks stay off while the scene is reset. They come back on one frame after the new unit
		// is set up, and from then on a background tap can end the sequence.
		GameCore.instance.ActiveClick(false);

		// The first unit waits one frame; each later unit waits 1 s after the previous one is
		// cleared.
		if (playIndex < 1) {
			yield return null;
		} else {
			yield return new WaitForSeconds(1f);
		}

		// リセット
		Magic.GetComponent<TweenRotation>().enabled = false;
		CustomGameObject.SetScale(Magic, 0);

		UserUnitModel userUnit = null;
		MasterUnitModel masterUnit = null;
		if (isReset) {
			string csv = unitDataList[playIndex];
			string[] parse = csv.Split(',');
			masterUnit = MasterUnitModel.Find(x=>x.id.ToString()==parse[0]);
		} else {
			userUnit = UserUnitModel.Find(x=>x.id==userUnitIds[playIndex]);
			masterUnit = userUnit.masterUnit;
		}
		int rare = masterUnit.rare;
		// Rarities above 5 share the rare5 assets, so rare 3 gives "rare3" and rare 7 gives
		// "rare5". The path names the Magic sprite, its light sprite and the particle folders.
		string particlePath = (rare > 5) ? "rare5" : "rare" + rare;

		// fillAmount 0 hides the unit sprite until the reveal loop below fills it in; it is drawn
		// at scale 3.
		Unit.GetComponent<UISprite>().fillAmount = 0;
		Unit.GetComponent<UISprite>().alpha = 1;
		Unit.GetComponent<UISprite>().atlas = masterUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>();
		Unit.GetComponent<UISprite>().spriteName = "full_" + masterUnit.masterJob.GetImageJob();
		Unit.GetComponent<UISprite>().MakePixelPerfect();
		CustomGameObject.SetScale(Unit, 3f);

		// ユニットフレーム
		Magic.GetComponent<UISprite>().spriteName = particlePath;
		CustomGameObject.FindChild(Magic, "Sprite").GetComponent<UISprite>().spriteName = particlePath + "_light";

		isSkip = false;
		
		// Text sprite by rarity: one each for 5 and above, 4, and 3, while anything below 3 shares
		// rare12_text.
		if (rare >= 5) {
			Text.GetComponent<UISprite>().spriteName = "rare5_text";
		} else if (rare >= 4) {
			Text.GetComponent<UISprite>().spriteName = "rare4_text";
		} else if (rare >= 3) {
			Text.GetComponent<UISprite>().spriteName = "rare3_text";
		} else {
			Text.GetComponent<UISprite>().spriteName = "rare12_text";
		}

		// Removes the particles left from the previous unit.
		CustomGameObject.AllClearChild(Effects);

		yield return null;

		GameCore.instance.ActiveClick(true);

		// 出現
		GameCore.instance.PlaySE(65);
		Magic.GetComponent<TweenScale>().Play();
		yield return null;
		yield return Magic.GetComponent<TweenScale>().duration;

		yield return new WaitForSeconds(2f);

		// 回転
		GameCore.instance.PlaySE(68);
		Magic.GetComponent<TweenRotation>().Play();
		Magic.GetComponent<TweenRotation>().duration = 3f;

		yield return new WaitForSeconds(1f);
		// The unit is tinted black for the silhouette phase and set back to white after the flash.
		Unit.GetComponent<UISprite>().color = Color.black;
		// Over 101 frames the rotation duration drops linearly from 3 s to 0.2 s, which speeds up
		// the spin; i = 50 gives 3 - 1.4 = 1.6 s.
		for (int i = 0; i <= 100; i++) {
			float rate = i / 100f;
			Magic.GetComponent<TweenRotation>().duration = 3f - 2.8f * rate;
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		GameObject EffectKira1 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01", Effects, FrontQ);
		GameObject EffectKira2 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira02", Effects, FrontQ);
		CustomGameObject.SetPositionY(EffectKira1, -90);
		CustomGameObject.SetPositionY(EffectKira2, -90);
		// For sprites wider than 80, the first sparkle moves to x 75 and a third sparkle is
		// parented to it at x -150, so the third one rises with it.
		if (Unit.GetComponent<UISprite>().width > 80) {
			CustomGameObject.SetPositionX(EffectKira1, 75);
			GameObject EffectKira3 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01", EffectKira1, FrontQ);
			CustomGameObject.SetPositionX(EffectKira3, -150);
		}
		// Over 201 frames the unit fills in from 0 to 1 while both sparkles rise with the fill
		// edge; height * 3 matches the unit's scale of 3. With a height of 100, rate 0 gives y
		// -100, rate 0.5 gives 50, and rate 1 gives 200.
		for (int i = 0; i <= 200; i++) {
			// loop
			float rate = i / 200f;
			Unit.GetComponent<UISprite>().fillAmount = rate;
			CustomGameObject.SetPositionY(EffectKira1, Unit.GetComponent<UISprite>().height * 3 * rate - 100);
			CustomGameObject.SetPositionY(EffectKira2, Unit.GetComponent<UISprite>().height * 3 * rate - 100);
			yield return null;
		}

		Destroy(EffectKira1);
		Destroy(EffectKira2);

		GameCore.instance.PlaySE(72);
		// The white fade runs at FrontQ + 10, above the front particles, and the coroutine waits
		// for it to finish.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeQueueStartForWhite(FrontQ + 10, isSkip ? 0.2f : 1f));

		yield return new WaitForSeconds(1f);
		
		Unit.GetComponent<UISprite>().color = Color.white;
		Magic.GetComponent<TweenRotation>().duration = 5f;
	
		Text.SetActive(true);
		Circle.SetActive(true);
		yield return null;
		Text.GetComponent<UISprite>().MakePixelPerfect();

		// The light particles go behind at BackQ and the snow goes in front at FrontQ.
		GameObject EffectKira5 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light01", Effects, BackQ);
		GameObject EffectKira6 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light02", Effects, BackQ);
		GameObject EffectKira4 = GameView.CreateParticle("Gacha/"+particlePath+"/03_snow", Effects, FrontQ);
		CustomGameObject.SetPositionY(EffectKira5, 90);
		CustomGameObject.SetPositionY(EffectKira6, 90);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// Rarities 4 and up share sound 77, rarity 3 uses 76, and lower rarities use 75.
		if (rare >= 5) {
			GameCore.instance.PlaySE(77);
		} else if (rare >= 4) {
			GameCore.instance.PlaySE(77);
		} else if (rare >= 3) {
			GameCore.instance.PlaySE(76);
		} else {
			GameCore.instance.PlaySE(75);
		}

		yield return new WaitForSeconds(3f);

		// クリア
		Magic.GetComponent<TweenScale>().PlayReverse();
		yield return null;
		for (int i = 0; i <= 50; i++) {
			float rate = i / 50f;
			Unit.GetComponent<UISprite>().alpha = 1 - rate;
			yield return null;
		}
		yield return Magic.GetComponent<TweenScale>().duration;

		// Advancing and calling Play chains to the next unit, or to CallBackGacha after the last
		// one.
		playIndex ++;
		Play();
	}

	/// <summary>
	/// Background tap handler that hands off to CallBackGacha however many units remain.
	/// </summary>
	public void Action() {
		CallBackGacha();
	}

	/// <summary>
	/// Each of these properties re-runs FindChild on every access. Magic and Circle live under
	/// BackPanel; Unit, Effects and Text live under MainPanel.
	/// </summary>
	private GameObject BackPanel { get { return CustomGameObject.FindChild(gameObject, "BackPanel"); } }
	private GameObject MainPanel { get { return CustomGameObject.FindChild(gameObject, "MainPanel"); } }
	private GameObject Magic { get { return CustomGameObject.FindChild(BackPanel, "Magic"); } }
	private GameObject Circle { get { return CustomGameObject.FindChild(BackPanel, "Circle"); } }
	private GameObject Unit { get { return CustomGameObject.FindChild(MainPanel, "Unit"); } }
	private GameObject Effects { get { return CustomGameObject.FindChild(MainPanel, "Effects"); } }
	private GameObject Text { get { return CustomGameObject.FindChild(MainPanel, "Text"); } }
	/// <summary>
	/// BackQ and FrontQ are passed as the third argument of CreateParticle, and BackQ is the lower
	/// value.
	/// </summary>
	private int BackQ { get { return 3002; } }
	private int FrontQ { get { return 3015; } }
}
