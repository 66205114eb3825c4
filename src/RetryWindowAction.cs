/*
 * Server communication error dialog with a retry button and a title button. GameRetry holds which
 * step to run again and the arguments it needs. ActionOK maps retryStatus to the matching
 * controller coroutine, starts it on GameCore, then resets GameRetry and closes. NG starts
 * MainController.Title and then runs the base NG handling.
 */
using UnityEngine;

public class RetryWindowAction : CommonWindowAction {
	/*************************
	 * common method
	 *************************/
	//create
	public static GameObject Create(int depth)
	{
		GameObject p = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		p.AddComponent<RetryWindowAction>();
		p.GetComponent<RetryWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		p.GetComponent<RetryWindowAction>().Init();
		p.GetComponent<RetryWindowAction>().UpdateUI();
		p.GetComponent<RetryWindowAction>().PlayWindow();
		return p;
	}
	
	/*************************
	 * override
	 *************************/
	protected override string title {
		get { return "サーバー通信エラー"; }
	}
	protected override string detail {
		get { return "[FF0000]通信に失敗しました[-]\n\n※接続ができない場合、時間をおいてから確認してください。"; }
	}
	protected override string buttonTextOK
	{
		get { return "リトライ"; }
	}
	protected override string buttonTextNG
	{
		get { return "タイトルへ"; }
	}
	
	/*************************
	 * window
	 *************************/
	public void UpdateUI()
	{
	}
	public override void ActionOK()
	{
		// Each branch rebuilds one call from the values GameRetry kept, for example TradeExecute
		// with the stored trade and count, or Execute with the stored masterQuest. Because the
		// statuses are tested in an else-if chain, at most one branch runs.
		if(GameRetry.retryStatus == GameRetry.RetryStatus.LoadMedal) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadMedal());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.TradeExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(GameRetry.trade, GameRetry.count));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.LoadRivals) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadRivals());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankBattle) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattle());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankUpBattle) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpBattle());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankUpBattleConfirm) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpBattleInfo());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(GameRetry.masterQuest));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleReserveRevive) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ReserveRevive());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleRevive) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Revive());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleResult) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(GameRetry.type));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinShopDataLoad) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinDataLoad) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinExecutePhase2) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecutePhase2(GameRetry.masterStone, false));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.ComposeExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Execute());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CrystalExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(GameRetry.userUnit));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CrystalEquip) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Equip(GameRetry.userUnit, GameRetry.crystal));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.DungeonEnd) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.EquipExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(GameRetry.userUnit, GameRetry.equips));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.EvolutionExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.WorldHelper) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.WorldExecute) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute());
		}
		// The arguments were read from GameRetry when the coroutine call was built, so Reset here
		// does not change what the restarted step received. A status that matches no branch still
		// resets and closes without retrying anything.
		GameRetry.Reset();
		Destroy(this.gameObject);
	}
	public override void ActionNG()
	{
		// The title transition runs on GameCore, so it does not depend on how long this window
		// lives.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		base.ActionNG();
	}
}
