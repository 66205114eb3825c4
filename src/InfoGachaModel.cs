/*
 * Holds the gacha entries received as a JSON array in a static list, and turns each entry's fields
 * into cost checks, daily-limit checks and confirmation text for single and 10-pull draws. Set
 * replaces the whole list, and Find and FindAll search it afterwards. Each property reads its
 * value from the wrapped JSON every time it is accessed. The type field picks which balance is
 * checked: 1 is gameMoney, 2 is gameCoin, 3 is gamePayCoin, and 4 or 5 is the held count of
 * itemId. The daily limit is compared with the matching UserGachaModel record, found by this
 * entry's id.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoGachaModel : CommonModel
{
	//--------------------------------------------------------

	// コンストラクタ
	public InfoGachaModel( object jsonString )
	{
		// Only the wrapped data is kept, so every property below reads it again on each access and
		// nothing is cached.
		this.jsonObject		=	new JsonObject( jsonString );
	}

	// ---------------------------------------------------
	#region static

	static List<InfoGachaModel>	list		=	new List<InfoGachaModel>();
	
	/// <summary>
	/// 条件に一致するモデルを返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static InfoGachaModel Find( System.Predicate<InfoGachaModel> match )
	{
		return	list.Find( match );
	}

	/// <summary>
	/// 条件に一致するモデル一覧を返す
	/// </summary>
	/// <param name="match"></param>
	/// <returns></returns>
	public static List<InfoGachaModel> FindAll( System.Predicate<InfoGachaModel> match )
	{
		return	list.FindAll( match );
	}

	/// <summary>
	/// モデル一覧を設定する
	/// </summary>
	/// <param name="jsonString"></param>
	public static void	Set( object jsonString )
	{
		// The old list is dropped before parsing, so entries from an earlier Set are gone even if
		// the new data holds no elements.
		list		=	new List<InfoGachaModel>();
		
		var		jsonObject	=	new JsonObject( jsonString );
		if( jsonObject == null )	return;
		
		var		jsonData	=	jsonObject.GetList();
		// Each array element becomes one model in server order, so Find returns the first match in
		// that order.
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new InfoGachaModel( jsonData[i] ) );
	}

	#endregion static
	// ---------------------------------------------------
	#region parameter

	/// <summary>
	/// type
	/// </summary>
	/// <value>The type.</value>
	public int	type
	{
		get{ return	this.jsonObject.GetInt( "type" ); }
	}

	/// <summary>
	/// アイテムID
	/// </summary>
	/// <value>The item I.</value>
	public int	itemId
	{
		get{ return	this.jsonObject.GetInt( "item_id" ); }
	}
	
	/// <summary>
	/// 1回あたりの消費量
	/// </summary>
	/// <value>The consume.</value>
	public int	consume
	{
		get{ return	this.jsonObject.GetInt( "consume" ); }
	}

	/// <summary>
	/// 1日引ける回数
	/// </summary>
	/// <value>The count.</value>
	public int	count
	{
		get{ return	this.jsonObject.GetInt( "count" ); }
	}

	/// <summary>
	/// 表示優先度
	/// </summary>
	/// <value>The priority.</value>
	public int	priority
	{
		get{ return	this.jsonObject.GetInt( "priority" ); }
	}

	/// <summary>
	/// 10連召喚で追加される個数
	/// </summary>
	/// <value></value>
	public int multiAddCount
	{
		get{ return	this.jsonObject.GetInt( "multi_add_count" ); }
	}

	/// <summary>
	/// ガチャ画像
	/// </summary>
	/// <value></value>
	public int image
	{
		get{ return this.jsonObject.GetInt("image"); }
	}

	/// <summary>
	/// 引くときの警告
	/// </summary>
	/// <value>The warning detail.</value>
	public string warningSingleDetail
	{
		get{
			var ret = string.Empty;

			// Only one branch runs because type holds a single value. The shortfall is consume
			// minus the balance; for example, consume 300 with gameMoney 120 adds "180G不足しています".
			if( type == 1 )
			{
				ret +=	"ゴールド" + "[FFFF00] [b]" + consume + "[/b] [-]G で単体召喚します\n\n";
				if( !checkConsume ) ret += "\n[FF0000]" + ( consume - UserModel.myUser.gameMoney ) + "G不足しています[-]";
			}
			else if( type == 2 )
			{
				ret +=	"魔金貨" + "[FFFF00] [b]" + consume + "[/b] [-]枚 で単体召喚します\n\n";
				if( !checkConsume ) ret += "\n[FF0000]" + ( consume - UserModel.myUser.gameCoin ) + "枚不足しています[-]";
			}
			if( type == 3 )
			{
				ret +=	"有料魔金貨" + "[FFFF00] [b]" + consume + "[/b] [-]枚 で単体召喚します\n\n";
				if( !checkConsume ) ret += "\n[FF0000]" + ( consume - UserModel.myUser.gamePayCoin ) + "枚不足しています[-]";
			}
			if( type == 4 || type == 5 )
			{
				ret +=	"" + MasterItemModel.Find( x => x.id == itemId ).name + "[FFFF00] [b]" + consume + "[/b] [-]枚 で単体召喚します\n\n";
				if( !checkConsume )	ret += "\n[FF0000]チケットが足りません！[-]";
			}

			// A count of 0 means there is no daily limit, so the limit text is left out. With
			// count 5 and userGacha.count 3 it shows "あと 2回"; with userGacha.count 5 or more it
			// shows the limit-reached line.
			if( count > 0 )
			{
				ret +=	"1日" + count + "回まわせます\n";
				if( userGacha != null )
				{
					if( count <= userGacha.count ) ret += "[FFFF00]上限に達しています[-]";
					else ret +=	"あと " + ( count - userGacha.count ) + "回 まわせます";
				}
				else ret +=	"あと " + ( count ) + "回 まわせます";
			}

			return	ret;
		}
	}

	/// <summary>
	/// 10回引くときの警告
	/// </summary>
	/// <value>The warning detail.</value>
	public string warningMultiDetail
	{
		get{
			var ret = string.Empty;

			// The 10-pull cost is always ten times the single cost, the same multiplier that
			// checkMultiConsume uses.
			var c = consume * 10;
			if( type == 1 )
			{
				ret +=	"ゴールド" + "[FFFF00] [b]" + c + "[/b] [-]G で" + 10 + "連召喚します\n\n";
				if( multiAddCount > 0 )	ret +=	"[b]" + multiAddCount + "[/b] 回おまけ付き！\n\n";
				if( !checkMultiConsume ) ret += "\n[FF0000]" + ( c - UserModel.myUser.gameMoney ) + "G不足しています[-]";
			}
			else if( type == 2 )
			{
				ret +=	"魔金貨" + "[FFFF00] [b]" + c + "[/b] [-]枚 で" + 10 + "連召喚します\n\n";
				if( multiAddCount > 0 )	ret +=	"[b]" + multiAddCount + "[/b] 回おまけ付き！\n\n";
				if( !checkMultiConsume ) ret += "\n[FF0000]" + ( c - UserModel.myUser.gameCoin ) + "枚不足しています[-]";
			}
			if( type == 3 )
			{
				ret +=	"有料魔金貨" + "[FFFF00] [b]" + c + "[/b] [-]枚 で" + 10 + "連召喚します\n\n";
				if( multiAddCount > 0 )	ret +=	"[b]" + multiAddCount + "[/b] 回おまけ付き！\n\n";
				if( !checkMultiConsume ) ret += "\n[FF0000]" + ( c - UserModel.myUser.gamePayCoin ) + "枚不足しています[-]";
			}

			if( count > 0 )
			{
				ret +=	"1日" + count + "回まわせます\n";
				if( userGacha != null )
				{
					// This is true when fewer than 10 draws remain. With count 10, one draw used
					// gives 10 <= 10, which blocks the pull; zero used gives 10 <= 9, which is
					// false, so it shows "あと 10回".
					if( count <= userGacha.count + 10 - 1 ) ret += "[FFFF00]上限に達してしまうため、まわせません[-]";
					else ret +=	"あと " + ( count - userGacha.count ) + "回 まわせます";
				}
				else ret +=	"あと " + ( count ) + "回 まわせます";
			}

			return	ret;
		}
	}

	/// <summary>
	/// 所持金がたりるかどうか
	/// </summary>
	/// <value><c>true</c> if check consume; otherwise, <c>false</c>.</value>
	public bool checkConsume
	{
		get{
			// A type outside 1 to 5 falls through to false, so an unknown cost type is always
			// treated as unaffordable.
			if( type == 1 ) return UserModel.myUser.gameMoney >= consume;
			if( type == 2 ) return UserModel.myUser.gameCoin >= consume;
			if( type == 3 ) return UserModel.myUser.gamePayCoin >= consume;
			if( type == 4 || type == 5 ) return UserItemModel.GetItemsCount( itemId ) >= consume;
			return	false;
		}
	}

	/// <summary>
	/// 10連召喚出来るかどうか
	/// </summary>
	/// <value><c>true</c> if check consume; otherwise, <c>false</c>.</value>
	public bool checkMultiConsume
	{
		get{
			// Same type dispatch as checkConsume, but the required amount is consume * 10.
			if( type == 1 ) return UserModel.myUser.gameMoney >= consume * 10;
			if( type == 2 ) return UserModel.myUser.gameCoin >= consume * 10;
			if( type == 3 ) return UserModel.myUser.gamePayCoin >= consume * 10;
			if( type == 4 || type == 5 ) return UserItemModel.GetItemsCount( itemId ) >= consume * 10;
			return	false;
		}
	}

	/// <summary>
	/// ガチャを引ける回数の確認
	/// </summary>
	/// <value><c>true</c> if is draw for count; otherwise, <c>false</c>.</value>
	public bool isDrawForCount
	{
		get{
			// A count of 0 means no limit, and a missing user record means nothing has been drawn
			// yet. Otherwise one more draw is allowed while used + 1 <= count; with count 3, two
			// used gives true and three used gives false.
			if( count == 0 ) return true;
			if( userGacha == null ) return true;
			return count >= userGacha.count + 1 ? true : false;
		}
	}
	/// <summary>
	/// ガチャを10連続して引ける回数の確認
	/// </summary>
	/// <value><c>true</c> if is draw for count; otherwise, <c>false</c>.</value>
	public bool isDrawForMultiCount
	{
		get{
			if( count == 0 ) return true;
			if( userGacha == null ) return true;
			// This needs 10 draws left: with count 10, zero used gives true and one used gives
			// false. It matches the message test in warningMultiDetail.
			return count >= userGacha.count + 10 ? true : false;
		}
	}

	/// <summary>
	/// InfoGachaUiModel
	/// </summary>
	/// <value>The info gacha detail.</value>
	public InfoGachaUiModel	infoGachaUi
	{
		// This is a linear search by the inherited id on every access, and it returns null when no
		// UI entry matches.
		get{	return	InfoGachaUiModel.Find( x => x.infoGachaId == this.id ); }
	}

	/// <summary>
	/// UserGachaModel
	/// </summary>
	/// <value>The user gacha.</value>
	public UserGachaModel	userGacha
	{
		// The lookup runs again on every access, and the warning getters call it several times. A
		// null result means the user has no draw record for this gacha.
		get{	return	UserGachaModel.Find( x => x.infoGachaId == this.id ); }
	}

	#endregion parameter
	// ---------------------------------------------------
}
