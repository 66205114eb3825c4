/*
 * Base behaviour for NGUI screens. It finds the standard parts of a screen (main panel, top and
 * bottom anchors, header, footer, back button, scroll panel, title panel) by child path each time
 * one of those properties is read. It fills them from UserModel.myUser and binds their taps
 * through GameView. Header-name taps, back button and footer setup do nothing while tutorialPoint
 * is non-zero. The depth helpers stack the child panels above this object's own UIPanel, and
 * UpdateStatusRank turns a numeric stat into a letter rank with a colour gradient. Subclasses
 * override or hide the lookup properties to match other layouts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/****************************************************************************
 * 共通アクションクラス
 ***************************************************************************/
public class CommonAction : MonoBehaviour{

	/// <summary>
	/// Thin wrapper so subclasses can search a child by name or path through CustomGameObject
	/// without naming it.
	/// </summary>
	protected GameObject FindChild( GameObject self, string name ){
		return CustomGameObject.FindChild( self, name );
	}

	/// <summary>
	/// 画面上のUI部分を格納するビュー
	/// </summary>
	public virtual GameObject MainPanel{
		// None of these lookups is cached, so each read walks the hierarchy again. The chains
		// nest: ScrollPanel and Header go through TopAnchor, which goes through MainPanel.
		// Renaming a parent object therefore breaks every property below it.
		get{ return CustomGameObject.FindChild( gameObject, "MainPanel" ); }
	}

	/// <summary>
	/// タイトルのSKIP待ち時などに出てくるタイトル画面
	/// </summary>
	public virtual GameObject TitlePanel{
		get{ return CustomGameObject.FindChild( gameObject, "TitlePanel" ); }
	}

	/// <summary>
	/// コンテンツ部分を表示するスクロールビュー
	/// </summary>
	public virtual GameObject ScrollPanel{
		get{ return CustomGameObject.FindChild( TopAnchor, "ScrollPanel" ); }
	}

	/// <summary>
	/// 共通ヘッダー
	/// </summary>
	protected virtual GameObject Header{
		get{ return CustomGameObject.FindChild( TopAnchor, "Header" ); }
	}

	/// <summary>
	/// 共通フッター
	/// </summary>
	protected virtual GameObject Footer{
		get{ return CustomGameObject.FindChild( BottomAnchor, "Footer" ); }
	}

	/// <summary>
	/// 共通戻るボタン
	/// </summary>
	protected virtual GameObject BackButton{
		// The back button lives inside Header, so it is found through MainPanel, TopAnchor and
		// Header in turn.
		get{ return CustomGameObject.FindChild( Header, "Back" ); }
	}

	/// <summary>
	/// コンテンツを包括するスクロールビュー
	/// </summary>
	protected virtual UIScrollView scrollView{
		// Assumes ScrollPanel carries a UIScrollView, and repeats the GetComponent on every read.
		get{ return ScrollPanel.GetComponent<UIScrollView>(); }
	}

	/// <summary>
	/// 表示するオブジェクトを格納する親オブジェクト
	/// </summary>
	protected virtual GameObject Objects{
		get{ return CustomGameObject.FindChild( ScrollPanel, "Objects" ); }
	}

	/// <summary>
	/// ヘッダーの親となるアンカーオブジェクト
	/// </summary>
	protected virtual GameObject TopAnchor{
		get{ return CustomGameObject.FindChild( MainPanel, "TopAnchor" ); }
	}

	/// <summary>
	/// フッターの親となるアンカーオブジェクト
	/// </summary>
	protected virtual GameObject BottomAnchor{
		get{ return CustomGameObject.FindChild( MainPanel, "BottomAnchor" ); }
	}

	/// <summary>
	/// コンテンツ部分のレンダリング
	/// </summary>
	public virtual void InitScrollPanel(){
		// Clips the scroll panel to a window 640 wide and as tall as GameValue.gameHeight, centred
		// on the panel, then puts StartPos on the top edge of that window. With gameHeight 960 the
		// clip is 640×960 and StartPos sits at y = 480.
		ScrollPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4( 0, 0, 640, GameValue.gameHeight );
		CustomGameObject.SetPositionY( CustomGameObject.FindChild( ScrollPanel, "StartPos"), GameValue.gameHeight / 2);
	}

	/// <summary>
	/// チュートリアルの進行状況
	/// </summary>
	public virtual int tutorialPoint{
		// Non-zero means a tutorial is in progress; ActionUserInfo, UpdateBackButton and
		// UpdateFooter then return without doing anything.
		get{ return UserModel.myUser.tutorialPoint; }
	}

	/// <summary>
	/// 共通ヘッダー用のプレイヤー情報更新
	/// </summary>
	public virtual void UpdateHeader(){
		//プレイヤー情報
		CustomGameObject.FindChild( Header, "PlayerName" ).GetComponent<UILabel>().text = UserModel.myUser.displayName;
		// Tapping the player name calls ActionUserInfo, which ignores the tap during the tutorial.
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Header, "PlayerName" ), new GameCore.Callback( ActionUserInfo ), 1 );
		// Appending string.Empty turns the numeric coin and money values into label text.
		CustomGameObject.FindChild( Header, "Stone/Num" ).GetComponent<UILabel>().text = UserModel.myUser.gameCoin + string.Empty;
		CustomGameObject.FindChild( Header, "Gold/Num" ).GetComponent<UILabel>().text = UserModel.myUser.gameMoney + string.Empty;
	}

	/// <summary>
	/// チュートリアル中はUserInfoを飛ばす
	/// </summary>
	public void ActionUserInfo(){
		// チュートリアル中は飛ばす
		if( tutorialPoint != 0 ){
			return;
		}

		// The coroutine runs on GameCore.instance, not on this component, so it keeps going even
		// if this screen is destroyed by the navigation it starts.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<UserController>().Info() );
	}

	/// <summary>
	/// 共通の戻るボタン
	/// </summary>
	public void UpdateBackButton(){
		// The default target sends the back button to the Home controller's MainFromNonTitle
		// action.
		UpdateBackButton( "Home", "MainFromNonTitle" );
	}

	/// <summary>
	/// 共通の戻るボタン
	/// </summary>
	/// <param name="controller">復帰先のコントローラ</param>
	/// <param name="method">復帰先のメソッド</param>
	public void UpdateBackButton( string controller , string method ){
		//チュートリアル中は変更不可
		if( tutorialPoint != 0 ){
			return;
		}

		// Only an empty string hides the button. A null controller or method is not equal to
		// string.Empty and is passed on to GameView.
		if( controller == string.Empty || method == string.Empty ){
			BackButton.SetActive( false );
		}else{
			BackButton.SetActive( true );
			GameView.UpdateButtonAction( BackButton , controller , method , 1 );
		}
	}

	//メインの背景を変更
	public virtual void UpdateMainBg(){
	}

	/// <summary>
	/// 共通フッター
	/// </summary>
	public virtual void UpdateFooter(){
		//チュートリアル中は変更不可
		if( tutorialPoint != 0 ){
			return;
		}

		//何もついていなければ自動で作る
		if( Footer.GetComponent<BoxCollider>() == null ){
			// ResizeCollider below needs a BoxCollider to size, so one is added the first time the
			// footer is set up.
			Footer.AddComponent<BoxCollider>();
		}

		//フッターをリサイズ
		Footer.GetComponent<UISprite>().ResizeCollider();

		//フリーアクションを設定
		CustomGameObject.FindChild( Footer, "Block1" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;
		// Blocks 1 to 6 all get the Free button setting before their actions are bound.
		CustomGameObject.FindChild( Footer, "Block2" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;
		CustomGameObject.FindChild( Footer, "Block3" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;
		CustomGameObject.FindChild( Footer, "Block4" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;
		CustomGameObject.FindChild( Footer, "Block5" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;
		CustomGameObject.FindChild( Footer, "Block6" ).GetComponent<ButtonAction>().Setting = ButtonAction.ButtonSetting.Free;

		//フッターのアクションを設定
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block1" ) , "Home" , "MainFromNonTitle" , 1 );
		// Block3 is bound before Block2 here. Block2 goes to Unit/Top and Block3 to Town/Top.
		// Block5 calls ActionGacha instead of naming a controller and method.
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block3" ) , "Town" , "Top" , 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block2" ) , "Unit" , "Top" , 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block4" ) , "Point" , "List" , 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block5" ) , new GameCore.Callback( ActionGacha ) , 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Footer, "Block6" ) , "Menu" , "List" , 1 );

		//コライダーをちょっとだけずらす
		CustomGameObject.FindChild( Footer, "Block1" ).GetComponent<BoxCollider>().center = new Vector3( -8 , 0 , 0 );
		// Block1 keeps a centre shifted 8 left and gets a 120×150 size below. Blocks 2 to 6 get
		// centres 20 down and 96×100 sizes. These values replace whatever the colliders held
		// before.
		CustomGameObject.FindChild( Footer, "Block2" ).GetComponent<BoxCollider>().center = new Vector3( 0 , -20 , 0 );
		CustomGameObject.FindChild( Footer, "Block3" ).GetComponent<BoxCollider>().center = new Vector3( 0 , -20 , 0 );
		CustomGameObject.FindChild( Footer, "Block4" ).GetComponent<BoxCollider>().center = new Vector3( 0 , -20 , 0 );
		CustomGameObject.FindChild( Footer, "Block5" ).GetComponent<BoxCollider>().center = new Vector3( 0 , -20 , 0 );
		CustomGameObject.FindChild( Footer, "Block6" ).GetComponent<BoxCollider>().center = new Vector3( 0 , -20 , 0 );

		//コライダーのサイズを調整する
		CustomGameObject.FindChild( Footer, "Block1" ).GetComponent<BoxCollider>().size = new Vector3( 120 , 150 , 0 );
		CustomGameObject.FindChild( Footer, "Block2" ).GetComponent<BoxCollider>().size = new Vector3( 96 , 100 , 0 );
		CustomGameObject.FindChild( Footer, "Block3" ).GetComponent<BoxCollider>().size = new Vector3( 96 , 100 , 0 );
		CustomGameObject.FindChild( Footer, "Block4" ).GetComponent<BoxCollider>().size = new Vector3( 96 , 100 , 0 );
		CustomGameObject.FindChild( Footer, "Block5" ).GetComponent<BoxCollider>().size = new Vector3( 96 , 100 , 0 );
		CustomGameObject.FindChild( Footer, "Block6" ).GetComponent<BoxCollider>().size = new Vector3( 96 , 100 , 0 );
	}

	//ガチャアクション
	public void ActionGacha(){
		// While the unit box is over capacity the gacha is not opened; UnitController.WarningCount
		// runs instead.
		if( UserModel.myUser.isOverUnit ){
			// 容量オーバー
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<UnitController>().WarningCount() );
		}else{
			//通常は通る
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<GachaController>().DataLoad(2) );
		}
	}


	/// <summary>
	/// 画面の高さを算出して返す
	/// </summary>
	/// <returns>hegith</returns>
	public int GetCastScrollHeight(){
		// The result is gameHeight minus the scroll panel's visible height, truncated to int. For
		// example, gameHeight 960 with a view 800 tall gives 160, and a view taller than
		// gameHeight gives a negative number.
		float contentHeight = scrollView.GetComponent<UIPanel>().GetViewSize().y;
		float baseHeight = GameValue.gameHeight;
		return ( int )( ( baseHeight - contentHeight ) );
	}

	/// <summary>
	/// スクロールを一番上に戻す
	/// </summary>
	public void SettingScroll(){
		// The coroutine runs on this component, so the reset is dropped if the object is disabled
		// or destroyed before the next frame.
		StartCoroutine( _SettingScroll() );
	}
	protected virtual IEnumerator _SettingScroll(){
		// ResetPosition happens on the following frame, not in the same frame as the caller's
		// changes.
		yield return null;//一フレーム待つ
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// デプスの初期化
	/// </summary>
	public void InitDepth(){
		// MainPanel goes two above this object's panel and ScrollPanel one above, so the header
		// and footer draw over the scrolling content. For example, base depth 5 gives MainPanel 7
		// and ScrollPanel 6.
		MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 2;
		if( ScrollPanel != null ){
			ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
		}
	}

	/// <summary>
	/// タイトルを設定する
	/// </summary>
	public void SettingTitle( string name ){
		// Writes into the header's Title label; SettingText writes into TitlePanel's Center/Text
		// instead.
		CustomGameObject.FindChild( Header, "Title" ).GetComponent<UILabel>().text = name;
	}

	/// <summary>
	/// テキストを設定する
	/// </summary>
	public void SettingText( string name ){
		CustomGameObject.FindChild( TitlePanel, "Center/Text" ).GetComponent<UILabel>().text = name;
	}

	/// <summary>
	/// デプスの初期化
	/// </summary>
	public void SettingDepth(){
		// For layouts with a title screen: MainPanel goes one above this panel and TitlePanel ten
		// above, so the title covers the main UI.
		MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
		if( TitlePanel != null ){
			TitlePanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 10;
		}
	}

	/// <summary>
	/// タイトルの戻るボタンの設定
	/// </summary>
	/// <param name="targetName">Target name.</param>
	/// <param name="targetMethod">Target method.</param>
	public void UpdateBack( string targetName, string targetMethod ){
		GameView.UpdateButtonAction( CustomGameObject.FindChild( TitlePanel, "Back" ) , targetName , targetMethod , 1 );
	}

	/// <summary>
	/// ステータスランクの表示更新
	/// </summary>
	public void UpdateStatusRank( GameObject gameObject, int val, bool isHigh=false ){

		// The label comes from the gameObject parameter, which hides this component's own
		// gameObject inside the method.
		UILabel comp = gameObject.GetComponent<UILabel>();
		
		Color top = new Color( 0, 0, 0, 0 );
		Color bottom = new Color( 0, 0, 0, 0 );
		
		String rank = string.Empty;
		
		// isHigh selects the larger of two threshold tables. Each check is >= and runs from SS
		// down. So val 500 gives S in the normal table (415 <= 500 < 538) but C with isHigh (483
		// <= 500 < 636). Anything below D, negatives included, is E.
		int ssRank = isHigh ? 1344 : 538;
		int sRank = isHigh ? 1046 : 415;
		int aRank = isHigh ? 822 : 320;
		int bRank = isHigh ? 636 : 246;
		int cRank = isHigh ? 483 : 187;
		int dRank = isHigh ? 371 : 141;
		
		if( val >= ssRank ){
			//ランクSS
			top = new Color( 255/255f, 255/255f, 0/255f, 1.0f );
			// Channels are written on the 0–255 scale and divided by 255f into Unity's 0–1 range;
			// alpha is always 1.
			bottom = new Color( 255/255f, 0/255f, 0/255f, 1.0f );
			rank = "SS";
		}else if( val >= sRank ){
			//ランクS
			top = new Color( 255/255f, 255/255f, 155/255f, 1.0f );
			bottom = new Color( 255/255f, 255/255f, 0/255f, 1.0f );
			rank = "S";
		}else if( val >= aRank ){
			//ランクA
			top = new Color( 155/255f, 255/255f, 155/255f, 1.0f );
			bottom = new Color( 0/255f, 255/255f, 0/255f, 1.0f );
			rank = "A";
		}else if( val >= bRank ){
			//ランクB
			top = new Color( 155/255f, 221/255f, 255/255f, 1.0f );
			bottom = new Color( 0/255f, 168/255f, 255/255f, 1.0f );
			rank = "B";
		}else if( val >= cRank ){
			//ランクC
			top = new Color( 137/255f, 187/255f, 255/255f, 1.0f );
			bottom = new Color( 0/255f, 84/255f, 201/255f, 1.0f );
			rank = "C";
		}else if( val >= dRank ){
			//ランクD
			top = new Color( 206/255f, 155/255f, 255/255f, 1.0f );
			bottom = new Color( 131/255f, 0/255f, 255/255f, 1.0f );
			rank = "D";
		}else{
			//ランクE
			top = new Color( 178/255f, 178/255f, 178/255f, 1.0f );
			bottom = new Color( 82/255f, 82/255f, 82/255f, 1.0f );
			rank = "E";
		}
		
		//表記を書き換え
		comp.text = rank;
		// Every branch above assigns the rank and both gradient ends, so the initial transparent
		// colours and empty text are never what gets written.
		comp.gradientTop = top;
		comp.gradientBottom = bottom;
		
	}

}
