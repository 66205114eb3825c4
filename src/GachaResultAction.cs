/*
 * Shows the units just obtained from a summon, reusing the "Unit/List" panel and the list
 * behaviour of UnitCommonAction. Create stores the user unit ids through Init and then calls
 * UpdateUI, which sets up the header, footer, list and scroll. The units and sortUnits overrides
 * turn the ids into models in the order they were received. The back button leads either to the
 * unit-count warning or to GachaController.DataLoad.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// ガチャ結果画面
//-----------------------------------------------------------------------
public class GachaResultAction : UnitCommonAction {

	/// <summary>
	/// Each Create destroys the component referenced here before replacing it.
	/// </summary>
	public static GachaResultAction instance = null;

	private List<int> userUnitIds = new List<int>();

	public static GameObject Create(GameObject parent, int depth, List<int> userUnitIds) {
		DestroyImmediate(instance);
		GameObject obj = GameView.CreatePanel("Unit/List", parent, depth);
		instance = obj.AddComponent<GachaResultAction>();
		instance.Init(userUnitIds);
		instance.UpdateUI();
		return obj;
	}

	//-----------------------------------------------------------------------
	// 初期化
	//-----------------------------------------------------------------------
	public void Init(List<int> userUnitIds) {
		this.userUnitIds = userUnitIds;
	}

	//-----------------------------------------------------------------------
	// サーバから取得したデータ一覧
	//-----------------------------------------------------------------------
	protected override List<UserUnitModel> units {
		get {
			List<UserUnitModel> ret = new List<UserUnitModel>();
			foreach (int userUnitId in userUnitIds) {
				ret.Add(UserUnitModel.Find(x=>x.id==userUnitId));
			}
			return ret;
		}
	}

	/// <summary>
	/// Each sort entry carries only the unit id, in the same order as units.
	/// </summary>
	protected override List<GameSortModel> sortUnits {
		get {
			List<UserUnitModel> baseList = units;
			List<GameSortModel> ret = new List<GameSortModel>();
			foreach (UserUnitModel model in baseList) {
				GameSortModel g = new GameSortModel();
				g.id = model.id;
				ret.Add(g);
			}
			return ret;
		}
	}

	public void UpdateUI() {
		Party.SetActive(false);
		SettingDepth();
		SettingTitle("召喚結果");
		GameView.UpdateButtonAction(BackButton, ActionBack);
		UpdateFooter();
		UpdateList();
		UpdateCount();

		// Party and Sort are both hidden here, and the UpdateCount override leaves the header
		// count blank.
		Sort.SetActive(false);

		SettingScroll();
	}

	public void ActionBack() {
		// 所持数オーバーしている場合は、強制売却のための一覧を表示する
		if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
		} else {
			// When the unit count is not over, GachaController.DataLoad runs with 2.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad(2));
		}
	}

	protected override void UpdateCount() {
		CustomGameObject.FindChild(Header, "Count").GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// param arrives as a UserUnitModel, and that unit's detail screen is opened.
	/// </summary>
	public override void ActionUnitSelect(object param) {
		UserUnitModel userUnit = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}
}
