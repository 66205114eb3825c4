/*
 * Variant of CommonAction for top-level content screens whose Header and Footer sit directly under
 * this object. It derives header, footer and edge positions from sprite heights,
 * GameValue.gameHeight and GameValue.iosFilter. It also rewrites the player name, coin and money
 * labels every frame from UserModel.myUser.
 */
using UnityEngine;

/****************************************************************************
 * コモンアクションの継承クラス
 * 大枠コンテンツ用の共通アクションクラス
 * スクロールパネル、コンテンツ用のヘッダー、フッターを描画
 ***************************************************************************/
public class CommonFrontAction : CommonAction{

	//フッターの状態
	public static int selectFooter = -1;

	/// <summary>
	/// 共通フッター用の選択状態を取得
	/// </summary>
	public int select{
		// Reads a static field, so every instance sees the same footer selection; it starts at -1.
		get{ return selectFooter; }
	}

	/************************************
	 *  プロパティ
	 ***********************************/

	//共通のヘッダー
	private GameObject Header{
		get{ return CustomGameObject.FindChild( gameObject, "Header" ); }
	}

	//共通のフッター
	private GameObject Footer{
		// Private and not an override, so it hides the base property only inside this class.
		// Inherited methods such as UpdateFooter still find the footer through
		// MainPanel/BottomAnchor.
		get{ return CustomGameObject.FindChild( gameObject, "Footer" ); }
	}

	private int iosFilterHeight{
		get{
			return GameValue.iosFilter - 2;
		}
	}

	private int iosResizeFilterHeight{
		get{
			/* iPhone4s表示ずれ修正のためにサイズを調整 */
			return iosFilterHeight - GameValue.iosFilter;
		}
	}

	public int topY{
		get{
			/* iosフィルターに合わせて自動調整 */
			//iosFilterは上下一緒に処理される
			return headerY - ( Header.GetComponent<UISprite>().height - iosFilterHeight ) / 2;
		}
	}

	public int bottomY{
		get{
			return footerY + Footer.GetComponent<UISprite>().height / 2;
		}
	}

	public int headerY{
		get{
			// Example with header height 100, gameHeight 1136 and iosFilter 0: iosFilterHeight is
			// -2, so headerY = -50 + 568 - 2 = 516. topY is then 516 - (100 + 2) / 2 = 465.
			return ( -1 * Header.GetComponent<UISprite>().height / 2 ) + GameValue.gameHeight / 2 + iosFilterHeight;
		}
	}

	public int footerY{
		get{
			// Puts the footer's bottom edge on the screen bottom. Height 100 and gameHeight 1136
			// give 50 - 568 = -518, and bottomY adds half the height back for -468.
			return Footer.GetComponent<UISprite>().height / 2 + ( -1 * GameValue.gameHeight / 2 );
		}
	}

	/// <summary>
	/// 共通ヘッダー・共通フッターのON/OFF
	/// 共通のヘッダー
	/// 共通のフッター
	/// </summary>
	public void Active( bool activeHeader, bool activeFooter ){
		Header.SetActive( activeHeader );
		Footer.SetActive( activeFooter );

		//洗脳画面用に非表示にする
		Header.SetActive(false);
		Footer.SetActive(false);
	}

	/// <summary>
	/// Calls the inherited UpdateFooter, then this class's UpdateHeader. That one only rebinds the
	/// name button, because Update already refreshes the labels.
	/// </summary>
	public void UpdateUI(){
		//フッター表示あったらFooterViewから描画変更
		UpdateFooter();
		
		//ヘッダー
		UpdateHeader();
	}
	
	public void Update(){
		// Runs every frame, so the header labels follow changes to name, coins or money without an
		// explicit refresh.
		UpdateUnitStatusUI();
	}

	public void UpdateUnitStatusUI(){
		//プレイヤー情報
		CustomGameObject.FindChild( Header, "PlayerName" ).GetComponent<UILabel>().text = UserModel.myUser.displayName;
		CustomGameObject.FindChild( Header, "Stone/Num" ).GetComponent<UILabel>().text = string.Empty+UserModel.myUser.gameCoin;
		CustomGameObject.FindChild( Header, "Gold/Num" ).GetComponent<UILabel>().text = string.Empty+UserModel.myUser.gameMoney;
	}

	/// <summary>
	/// 共通ヘッダー用のプレイヤー情報更新
	/// </summary>
	public void UpdateHeader(){
		//プレイヤー情報
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Header, "PlayerName" ), new GameCore.Callback( ActionUserInfo ), 1 );
	}

	/// <summary>
	/// ユーザー情報を開く
	/// </summary>
	public void ActionUserInfo(){
		// Unlike CommonAction.ActionUserInfo, this version has no tutorialPoint check.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<UserController>().Info() );
	}
}
