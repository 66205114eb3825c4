/*
 * Builds a ticket-style summon button row. Generate instantiates the "Gacha/ButtonGacha2" prefab,
 * stores the model and row index with Setting, and then calls UpdateUI, which positions the row,
 * fills the title, detail and owned-item count, picks the ticket icon and wires the three buttons.
 * The button handlers store the selected gacha id, then open either the unit-count warning or the
 * single or multi confirmation.
 */
using UnityEngine;

//-----------------------------------------------------------------------
// 召喚ボタン
//-----------------------------------------------------------------------
public class GachaButtonAction2 : CommonObjectAction {

	private InfoGachaModel infoGacha;
	private int startIndex = 0;
	private int line = -1;
	
	/// <summary>
	/// Setting runs before UpdateUI, because UpdateUI reads infoGacha and line without null checks.
	/// </summary>
	public static GameObject Generate(GameObject parent, InfoGachaModel infoGacha, int line) {
		GameObject ret = GameView.CreateParts("Gacha/ButtonGacha2", parent);
		ret.AddComponent<GachaButtonAction2>();
		ret.GetComponent<GachaButtonAction2>().Setting(infoGacha, line);
		ret.GetComponent<GachaButtonAction2>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		ret.GetComponent<GachaButtonAction2>().UpdateUI();
		return ret;
	}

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
	/// Y of row 0 for this layout; row n sits at 190 - n * (height + 10).
	/// </summary>
	public override int startPos {
		get { return 190; }
	}

	//-----------------------------------------------------------------------
	// 更新
	//-----------------------------------------------------------------------
	public void UpdateUI() {
		// ポジション
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));

		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = infoGachaUi.title;
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;
		// Shows how many of this gacha's item the user owns, followed by the counter 枚.
		CustomGameObject.FindChild(gameObject, "Have").GetComponent<UILabel>().text = UserItemModel.GetItemsCount(infoGacha.itemId).ToString() + "枚";

		// Only item id 5500 uses the ticket_01 sprite set; every other item id gets ticket_02.
		if (infoGacha.itemId == 5500) {
			GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "Sprite"), "ticket_01");
		} else {
			GameView.UpdateAllSprite(CustomGameObject.FindChild(gameObject, "Sprite"), "ticket_02");
		}

		// ボタン
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button1"), ActionSingle, infoGacha.id);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button2"), ActionMulti, infoGacha.id);
		// Button3 opens a web view titled ガチャ詳細, with the gacha id substituted into the
		// GACHA_DETAIL_URL template.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button3"), () => { WebViewWindowAction.Create(GameCore.instance.Main, "ガチャ詳細", string.Empty, string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"),infoGacha.id.ToString())); });
		CustomGameObject.FindChild(gameObject, "Button1").SetActive(infoGachaUi.showSingleBtn);
		CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
		CustomGameObject.FindChild(gameObject, "Button3").SetActive(infoGachaUi.showLineup);
	}

	/// <summary>
	/// param is the gacha id bound in UpdateUI. It is stored before the over-limit check, so the
	/// shared selection is set on both paths.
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
