/*
 * Coin purchase window that lists every MasterStoneModel.shops entry as a draggable button inside
 * a scroll view and keeps the held-coin text current. Init sets the scroll panel depth, builds the
 * list and resets the scroll one frame later. Update refreshes the balance every frame after a
 * short delay. OK opens the commerce page without closing the window; NG closes it, first starting
 * the revive confirmation when the user is in a quest.
 */
using UnityEngine;
using System.Collections;

public class PayWindowAction : CommonWindowAction {
	/// <summary>
	/// Frame counter used only by Update; it stops growing at 10.
	/// </summary>
	private int count;

	/*************************
	 * common method
	 *************************/
	//create
	public static GameObject Create(int depth)
	{
		GameObject p = GameView.CreatePanel("Window/ShopWindow", GameCore.instance.Main, depth);
		p.AddComponent<PayWindowAction>();
		p.GetComponent<PayWindowAction>().Init();
		p.GetComponent<PayWindowAction>().UpdateUI();
		p.GetComponent<PayWindowAction>().PlayWindow();
		return p;
	}
	
	/*************************
	 * override
	 *************************/
	protected override string title {
		get { return "魔金貨購入"; }
	}
	protected override string detail {
		get { return "所持数 [FFFF00]" + UserModel.myUser.gameCoin + "[-] 枚\n※通信状態の良い所でご利用をお願いします※"; }
	}
	protected override string buttonTextOK {
		get { return "特定商取引法"; }
	}
	protected override string buttonTextNG {
		get { return "閉じる"; }
	}
	
	/*************************
	 * window
	 *************************/
	public override void Init()
	{
		GameObject grid = CustomGameObject.FindChild(this.Window, "ScrollPanel/Objects");
		// The scroll panel is set two levels above this window's depth before base Init runs.
		CustomGameObject.FindChild(this.Window, "ScrollPanel").GetComponent<UIPanel>().depth = this.depth + 2;
		base.Init();
		UpdateListUI();
		StartCoroutine(ResetScroll());
	}
	IEnumerator ResetScroll()
	{
		// Waiting one frame means the buttons added by UpdateListUI already exist when
		// ResetPosition runs.
		yield return null;
		CustomGameObject.FindChild(this.Window, "ScrollPanel").GetComponent<UIScrollView>().ResetPosition();
	}
	void UpdateListUI()
	{
		int i = 0;
		foreach(MasterStoneModel s in MasterStoneModel.shops) {
			GenerateButton(s, i);
			i ++;
		}
	}
	public void GenerateButton(MasterStoneModel stone, int i)
	{
		GameObject i_grid = CustomGameObject.FindChild(this.Window, "ScrollPanel/Objects");
		GameObject i_coin = CoinButtonAction.Generate(i_grid, stone, i);
		// Buttons are named List0, List1 and so on by their order in shops, and UIDragScrollView
		// lets a drag that starts on a button move the scroll view.
		i_coin.name = "List" + i;
		i_coin.AddComponent<UIDragScrollView>();
		i_coin.GetComponent<UIDragScrollView>().scrollView = CustomGameObject.FindChild(this.Window, "ScrollPanel").GetComponent<UIScrollView>();
	}
	public void Update()
	{
		// The first 10 frames only count up; from the 11th frame on, the Detail label is rewritten
		// every frame with the current gameCoin.
		if(this.count < 10) {
			this.count ++;
			return;
		}
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
	}
	
	//action
	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().Commerce());
	}
	public override void ActionNG()
	{
		if(UserModel.myUser.isQuest) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmRevive());
		}
		Destroy(this.gameObject);
	}

	public void UpdateUI()
	{
	}

	public void OnApplicationPause(bool active)
	{
	}
}
