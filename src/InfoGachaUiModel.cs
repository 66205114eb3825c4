using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Display settings for one summon offer, linked through infoGachaId.
/// </summary>
public class InfoGachaUiModel : CommonModel
{
	#region variable ( private )
	private	List<string>	banners_;
	#endregion variable ( private )

	#region constructor
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public InfoGachaUiModel( object jsonString )
	{
		this.jsonObject = new JsonObject( jsonString );
	}
	#endregion constructor

	#region static
	private	static List<InfoGachaUiModel>	list							=	new List<InfoGachaUiModel>();
	public	static	InfoGachaUiModel		Find	( System.Predicate<InfoGachaUiModel> match ) { return	list.Find( match ); }
	public	static	List<InfoGachaUiModel>	FindAll	( System.Predicate<InfoGachaUiModel> match ) { return	list.FindAll( match ); }
	/// <summary>
	/// モデル一覧情報
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public	static	void					Set		( object jsonString ) {
		// Cleared before parsing, so a null parse leaves an empty list.
		list = new List<InfoGachaUiModel>();
		var			jsonObject	=	new JsonObject( jsonString );		if( jsonObject == null )			return;
		var			jsonData	=	jsonObject.GetList();
		for( int i = 0; i < jsonData.Count; ++i ) list.Add( new InfoGachaUiModel( jsonData[i] ) );
	}
	#endregion static

	#region parameter
	/// <summary>
	/// ガチャID
	/// </summary>
	/// <value>The info gacha ID.</value>
	public int infoGachaId
	{
		get { return	this.jsonObject.GetInt( "info_gacha_id" ); }
	}

	/// <summary>
	/// タイトル
	/// </summary>
	/// <value>The title.</value>
	public string title
	{
		get { return	this.jsonObject.GetString( "pr_title" ); }
	}

	/// <summary>
	/// 詳細
	/// </summary>
	/// <value>The detail.</value>
	public string detail
	{
		get { return	this.jsonObject.GetString( "pr_detail" ); }
	}

	/// <summary>
	/// 単体召喚ボタンの表示
	/// </summary>
	/// <value><c>true</c> if show single button; otherwise, <c>false</c>.</value>
	public bool	showSingleBtn
	{
		// Any positive value enables the button; zero or a missing key hides it.
		get { return	this.jsonObject.GetInt( "show_single_btn" ) > 0; }
	}

	/// <summary>
	/// 10連召喚ボタンの表示
	/// </summary>
	/// <value><c>true</c> if show multi button; otherwise, <c>false</c>.</value>
	public bool	showMultiBtn
	{
		get { return	this.jsonObject.GetInt( "show_multi_btn" ) > 0; }
	}

	/// <summary>
	/// ラインナップの表示
	/// </summary>
	/// <value><c>true</c> if show lineup; otherwise, <c>false</c>.</value>
	public bool	showLineup
	{
		get { return	this.jsonObject.GetInt( "show_lineup" ) > 0; }
	}

	/// <summary>
	/// バナー画像
	/// </summary>
	/// <value>The banners.</value>
	public List<string>	banners
	{
		get{
			// Split once and cached on first read; later JSON changes to this instance are not
			// re-read.
			if( banners_ == null ) {
				var splitter = this.jsonObject.GetString( "pr_banner" ).Split(',');
				// String.Split never returns an empty array, so an empty pr_banner yields a single
				// empty entry, not an empty list.
				if(	splitter.Length == 0 )	banners_	=	new	List<string>();
				else						banners_	=	new	List<string>( splitter );
			}
			return	banners_;
		}
	}

	#endregion parameter
}
