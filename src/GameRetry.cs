/// <summary>
/// The request to run again after a failed one, with the arguments it was called with.
/// </summary>
public static class GameRetry
{
	public enum RetryStatus
	{
		None,
		LoadMedal,
		TradeExecute,
		LoadRivals,
		RankBattle,
		RankUpBattle,
		RankUpBattleConfirm,
		BattleExecute,
		BattleReserveRevive,
		BattleRevive,
		BattleResult,
		CoinShopDataLoad,
		CoinDataLoad,
		CoinExecutePhase2,
		ComposeExecute,
		CrystalExecute,
		CrystalEquip,
		DungeonEnd,
		EquipExecute,
		EvolutionExecute,
		WorldHelper,
		WorldExecute,
	}

	/// <summary>
	/// None means no request is waiting to run again; every other member names one request whose
	/// arguments are held in the fields below.
	/// </summary>
	public static RetryStatus retryStatus = RetryStatus.None;

	// 再実行の引数
	public static MasterArenaTradeMedalModel trade;
	public static int count;
	public static MasterQuestModel masterQuest;
	public static int type;
	public static MasterStoneModel masterStone;
	public static UserUnitModel userUnit;
	public static int crystal;
	public static int[] equips;

	/// <summary>
	/// Sets the pending request to None and every argument to zero or null, so a later retry cannot
	/// read values left from an earlier one.
	/// </summary>
	public static void Reset()
	{
		retryStatus = RetryStatus.None;
		trade = null;
		count = 0;
		masterQuest = null;
		type = 0;
		masterStone = null;
		userUnit = null;
		crystal = 0;
		equips = null;
	}
}
