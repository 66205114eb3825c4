using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Arena rank table row; static helpers look rows up by rank, defaulting to the player's current
/// rank.
/// </summary>
public class MasterArenaBattleRankModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public MasterArenaBattleRankModel( object jsonString )
	{
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<MasterArenaBattleRankModel>	list		=	new List<MasterArenaBattleRankModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static MasterArenaBattleRankModel Find( System.Predicate<MasterArenaBattleRankModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<MasterArenaBattleRankModel> FindAll( System.Predicate<MasterArenaBattleRankModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// ランクに必要なポイント
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="rank">Rank.</param>
	public static int NeedPoint( int rank )
	{
		var model =  Find( x => x.rank == rank );
		// An unknown rank yields 0 points rather than null.
		return model != null ? model.needPoint : 0;
	}

	/// <summary>
	/// 勝った時に加算されるポイント/現在のランク
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="rank">Rank.</param>
	public static int WinPoint( int rank = -1 )
	{
		// Any negative argument, including the default -1, means the player's current arena rank.
		if( rank < 0 ) rank = UserModel.myUser.arenaBattleRank;
		var model =  Find( x => x.rank == rank );
		return model != null ? model.winPoint : 0;
	}

	/// <summary>
	/// 負けた時に加算されるポイント/現在のランク
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="rank">Rank.</param>
	public static int LosePoint( int rank = -1 )
	{
		if( rank < 0 ) rank = UserModel.myUser.arenaBattleRank;
		var model =  Find( x => x.rank == rank );
		return model != null ? model.losePoint : 0;
	}

	/// <summary>
	/// 自分のランクのデータ
	/// </summary>
	public static MasterArenaBattleRankModel GetMyRankData()
	{
		var rank	=	UserModel.myUser.arenaBattleRank;
		return	Find( x => x.rank == rank );
	}

	/// <summary>
	/// 自分のランク -1のデータ
	/// </summary>
	/// <returns></returns>
	public static MasterArenaBattleRankModel GetBeforeRankData()
	{
		var rank	=	UserModel.myUser.arenaBattleRank;
		// Returns null at the lowest rank or whenever rank minus one has no row.
		return	Find( x => x.rank == rank - 1 );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// Cleared before parsing, so a null parse leaves an empty table and every lookup returns 0
		// or null.
		list		=	new List<MasterArenaBattleRankModel>();

		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;

		var		jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new MasterArenaBattleRankModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// MID
	/// </summary>
	/// <value>The boss id.</value>
	public int boss_id
	{
		get{	return	this.jsonObject.GetInt( "boss_id" );	}
	}

	/// <summary>
	/// ランク
	/// </summary>
	/// <value>The rank.</value>
	public int rank
	{
		get{	return	this.jsonObject.GetInt( "rank" );	}
	}

	/// <summary>
	/// ランクがプラスされるためのポイント
	/// </summary>
	/// <value>The need point.</value>
	public int needPoint
	{
		get{	return	this.jsonObject.GetInt( "need_point" );	}
	}

	/// <summary>
	/// 勝った時の加算されるポイント
	/// </summary>
	/// <value>The win point.</value>
	public int winPoint
	{
		get{	return	this.jsonObject.GetInt( "win_point" );	}
	}

	/// <summary>
	/// 負けた時の加算されるポイント
	/// </summary>
	/// <value>The lose point.</value>
	public int losePoint
	{
		get{	return	this.jsonObject.GetInt( "lose_point" );	}
	}

	/// <summary>
	/// 必要なゴールド
	/// </summary>
	/// <value>The need gold.</value>
	public int needGold
	{
		get{	return	this.jsonObject.GetInt( "need_gold" );	}
	}

	/// <summary>
	/// 勝った時のゴールド
	/// </summary>
	/// <value>The win gold.</value>
	public int winGold
	{
		get{	return	this.jsonObject.GetInt( "win_gold" );	}
	}

	/// <summary>
	/// 負けた時のゴールド
	/// </summary>
	/// <value>The lose gold.</value>
	public int loseGold
	{
		get{	return	this.jsonObject.GetInt( "lose_gold" );	}
	}

	/// <summary>
	/// 決闘に必要なメダル
	/// </summary>
	/// <value>The need medal.</value>
	public int needMedal
	{
		get{	return	this.jsonObject.GetInt( "need_medal" );	}
	}

	/// <summary>
	/// 決闘に勝った時のメダル
	/// </summary>
	/// <value>The win medal.</value>
	public int winMedal
	{
		get{	return	this.jsonObject.GetInt( "win_medal" );	}
	}

	/// <summary>
	/// 決闘に負けた時のメダル
	/// </summary>
	/// <value>The lose medal.</value>
	public int loseMedal
	{
		get{	return	this.jsonObject.GetInt( "lose_medal" );	}
	}

	/// <summary>
	/// ランクアップで得られるメダル
	/// </summary>
	/// <value>The rank reward.</value>
	public int rankReward
	{
		get{	return	this.jsonObject.GetInt( "rank_reward" );	}
	}

	/// <summary>
	/// メダル交換所で交換できるメダルの数
	/// </summary>
	/// <value>The rank win medal.</value>
	public int rankWinMedal
	{
		get{	return	this.jsonObject.GetInt( "rank_win_medal" );	}
	}

	/// <summary>
	/// メダル交換所で交換できるゴールドの数
	/// </summary>
	/// <value>The rank win gold.</value>
	public int rankWinGold
	{
		get{	return	this.jsonObject.GetInt( "rank_win_gold" );	}
	}

	#endregion parameter
	// ---------------------------------------------------
}
