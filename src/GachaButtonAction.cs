/*
 * Builds one banner-style summon button row for a gacha entry. Generate instantiates the prefab,
 * attaches this component, stores the model and row index through Setting, and then calls
 * UpdateUI, which positions the row, fills the detail text, wires the three buttons and sets up
 * the banner images. When there are two or more banner images, the two banner sprites take turns:
 * the one on top plays its alpha tween, its finish handler loads the next image into it, moves it
 * beneath the other and starts the other's tween. startIndex, shared by both finish handlers,
 * holds the index of the latest banner image loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// 召喚ボタン
//-----------------------------------------------------------------------
public class GachaButtonAction : CommonObjectAction {

	private InfoGachaModel infoGacha;
	/// <summary>
	/// Index into infoGachaUi.banners of the image last assigned to a banner sprite; the finish
	/// handlers wrap it back to 0 at the end of the list.
	/// </summary>
	private int startIndex = 0;
	/// <summary>
	/// Row position in the list; UpdateUI uses it to offset the button vertically.
	/// </summary>
	private int line = -1;
	
	/// <summary>
	/// Setting has to run before UpdateUI, because UpdateUI reads infoGacha and line without null
	/// checks.
	/// </summary>
	public static GameObject Generate(GameObject parent, InfoGachaModel infoGacha, int line) {
		GameObject ret = GameView.CreateParts("Gacha/ButtonGacha1", parent);
		ret.AddComponent<GachaButtonAction>();
		ret.GetComponent<GachaButtonAction>().Setting(infoGacha, line);
		ret.GetComponent<GachaButtonAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		ret.GetComponent<GachaButtonAction>().UpdateUI();
		return ret;
	}

	/// <summary>
	/// Null until Setting supplies a model; UpdateUI and the banner handlers dereference it
	/// directly, so they need a model whose infoGachaUi is set.
	/// </summary>
	private InfoGachaUiModel infoGachaUi {
		get {
			if (infoGacha == null) return null; return infoGacha.infoGachaUi;
		}
	}

	//-----------------------------------------------------------------------
	// セットアップ
	//-----------------------------------------------------------------------
	public void Setting(InfoGachaModel infoGacha, int line) {
		this.infoGacha = infoGacha;
		this.line = line;
	}

	/// <summary>
	/// Y coordinate of row 0. UpdateUI subtracts line * (height + 10), so with a height of 100, row
	/// 2 sits at 110 - 2 * 110 = -110.
	/// </summary>
	public override int startPos {
		get { return 110; }
	}

	//-----------------------------------------------------------------------
	// 更新
	//-----------------------------------------------------------------------
	public void UpdateUI() {
		// ポジション
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));

		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;

		// AddOnFinished appends to these lists, so clearing them first keeps a repeated UpdateUI
		// from registering EndBanner1 or EndBanner2 a second time.
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();

		// ボタン
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button1"), ActionSingle, infoGacha.id);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button2"), ActionMulti, infoGacha.id);
		// Button3 takes no parameter; it opens a web view titled ガチャ詳細, with the gacha id
		// substituted into the template read from the master define GACHA_DETAIL_URL.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button3"), () => { WebViewWindowAction.Create(GameCore.instance.Main, "ガチャ詳細", string.Empty, string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"),infoGacha.id.ToString())); });
		CustomGameObject.FindChild(gameObject, "Button1").SetActive(infoGachaUi.showSingleBtn);
		CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
		CustomGameObject.FindChild(gameObject, "Button3").SetActive(infoGachaUi.showLineup);

		// Banner1 starts on top at depth 32 showing banners[0], and its tween has a 1.5 s delay
		// and a 0.5 s duration. banners needs at least one entry, because index 0 is read before
		// Count is checked.
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner1)); // バナーアニメ完了、削除する
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().delay = 1.5f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().duration = 0.5f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 32;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().alpha = 1f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("gacha_" + infoGacha.image).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().spriteName = infoGachaUi.banners[0];

		// With two or more images, Banner2 waits underneath at depth 31 holding banners[1],
		// startIndex moves to 1, and Play1 starts the cycle. With three images, for example,
		// Banner1 shows 0 and Banner2 shows 1. After Banner1's tween, Banner1 loads 2 and goes
		// under. After Banner2's tween, the index wraps to 0.
		if (infoGachaUi.banners.Count > 1) {
			startIndex = 1;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner2)); // バナーアニメ完了、削除する
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().delay = 1.5f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().duration = 0.5f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 31;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("gacha_" + infoGacha.image).GetComponent<UIAtlas>();
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[1];
			StartCoroutine(Play1());
		} else if (infoGachaUi.banners.Count == 1) {
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("gacha_" + infoGacha.image).GetComponent<UIAtlas>();
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[0];
		}
	}

	/// <summary>
	/// Runs when Banner1's alpha tween ends. It advances the image index with wraparound, resets
	/// Banner1 to full alpha with that image, moves it below Banner2 (31 against 32), and starts
	/// Banner2's tween, which continues the alternation.
	/// </summary>
	public void EndBanner1() {
		int count = infoGachaUi.banners.Count;
		startIndex++;
		if (startIndex >= count) startIndex = 0;

		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().alpha = 1f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 31;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().spriteName = infoGachaUi.banners[startIndex];
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 32;
		StartCoroutine(Play2());
	}

	/// <summary>
	/// Rewinds Banner1's tween and plays it a frame later, so each cycle starts again from the
	/// tween's beginning values.
	/// </summary>
	IEnumerator Play1() {
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().ResetToBeginning();
		yield return null;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().Play();
	}

	/// <summary>
	/// Mirror of EndBanner1 with the two sprites swapped; it hands control back to Banner1 through
	/// Play1.
	/// </summary>
	public void EndBanner2() {
		int count = infoGachaUi.banners.Count;
		startIndex++;
		if (startIndex >= count) startIndex = 0;

		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().alpha = 1f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().depth = 31;
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<UISprite>().spriteName = infoGachaUi.banners[startIndex];
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<UISprite>().depth = 32;
		StartCoroutine(Play1());
	}

	IEnumerator Play2() {
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().ResetToBeginning();
		yield return null;
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().Play();
	}

	/// <summary>
	/// param is the gacha id bound in UpdateUI. It is stored in GameValue.selectInfoGachaId before
	/// the branch, so it is set whether the unit-count warning or the confirmation opens.
	/// </summary>
	public void ActionSingle(object param) {
		GameValue.selectInfoGachaId = (int)param;
		// 所持数オーバーしている場合は、強制売却のための一覧を表示する
		if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle());
		}
	}

	/// <summary>
	/// Same flow as ActionSingle, ending in ConfirmMulti when the unit count is not over.
	/// </summary>
	public void ActionMulti(object param) {
		GameValue.selectInfoGachaId = (int)param;
		// 所持数オーバーしている場合は、強制売却のための一覧を表示する
		if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmMulti());
		}
	}
}
