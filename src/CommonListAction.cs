/*
 * Base for list screens built from sibling BarPanel, ScrollPanel and TitlePanel children. Init
 * stacks their depths and binds the title's Center and Back buttons to coroutine callbacks that
 * subclasses assign. It then resets the scroll range so EndPos starts on StartPos. Callers grow
 * the range with AddEndY as they place content, and position the view with SettingScroll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonListAction : CommonAction{

	/// <summary>
	/// Callbacks return IEnumerator so they run as coroutines; a null callback makes its button do
	/// nothing.
	/// </summary>
	public delegate IEnumerator Callback();
	protected Callback callbackBackButton;
	protected Callback callbackCenterButton;

	//スクロール範囲
	int startPosY = -1;
	/// <summary>
	/// Both stay -1 until InitScroll reads StartPos.
	/// </summary>
	int endPosY = -1;

	//ブロックの高さ
	protected int margin = 10;

	/// <summary>
	/// Bar用パネル
	/// </summary>
	protected virtual GameObject BarPanel{
		get{ return CustomGameObject.FindChild( gameObject, "BarPanel" ); }
	}

	/// <summary>
	/// スクロールパネル
	/// </summary>
	protected virtual GameObject ScrollPanel{
		// Declared without override, so this hides CommonAction.ScrollPanel. Base members such as
		// scrollView and InitDepth still look under TopAnchor.
		get{ return CustomGameObject.FindChild( gameObject, "ScrollPanel" ); }
	}

	/// <summary>
	/// タイトル用パネル
	/// </summary>
	protected virtual GameObject TitlePanel{
		get{ return CustomGameObject.FindChild( gameObject, "TitlePanel" ); }
	}

	/// <summary>
	/// FrontView用パネル
	/// </summary>
	protected virtual GameObject FrontPanel{
		get{ return CustomGameObject.FindChild( gameObject, "FrontPanel" ); }
	}

	/// <summary>
	/// 表示を設定するオブジェクト
	/// </summary>
	protected virtual GameObject Objects{
		get{ return CustomGameObject.FindChild( ScrollPanel, "Objects" ); }
	}

	/// <summary>
	/// コンテンツの開始地点
	/// </summary>
	/// <value>The start position.</value>
	protected virtual GameObject StartPos{
		get{ return CustomGameObject.FindChild( ScrollPanel, "StartPos" ); }
	}

	/// <summary>
	/// コンテンツの終了地点
	/// 終了地点は任意で設定可
	/// </summary>
	/// <value>The end position.</value>
	protected virtual GameObject EndPos{
		get{ return CustomGameObject.FindChild( ScrollPanel, "EndPos" ); }
	}

	/// <summary>
	/// CommonListの初期化
	/// </summary>
	public void Init(){
		//デプスの初期化
		SettingDepth();

		//タイトルボタンの設定
		SettingTitleButton();

		InitScroll();
	}

	/// <summary>
	/// スクロールの初期化
	/// </summary>
	public void InitScroll(){
		//スクロールの開始、終了地点を初期化
		startPosY = ( int )StartPos.transform.localPosition.y;
		// The list starts empty: EndPos is moved onto StartPos, and later AddEndY calls extend it
		// downward.
		endPosY = startPosY;

		CustomGameObject.SetPositionY( EndPos, endPosY );
	}

	/// <summary>
	/// スクロールの設定
	/// </summary>
	public void AddEndY( int y ){
		// Each call lowers both the stored end and the EndPos object by y. From StartPos at 480,
		// calling AddEndY(100) twice leaves endPosY and EndPos at 280.
		endPosY -= y;
		CustomGameObject.AddPosition( EndPos, 0, -y, 0 );
	}

	/// <summary>
	/// スクロールの設定
	/// </summary>
	public void SetEndY( int y ){
		endPosY -= y;
		CustomGameObject.SetPosition( EndPos, 0, -y, 0 );
	}

	//スクロールの設定
	public void SettingScroll( float rate = -1 ){
		// Any negative rate, the default -1 included, resets to the start. Otherwise rate is the
		// vertical drag amount, with x held at 0 and scroll bars updated.
		if( rate < 0 ){
			//スクロールの位置を初期化
			ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
		}else{
			//一番賢いやり方
			ScrollPanel.GetComponent<UIScrollView>().SetDragAmount( 0 , rate , true );
		}
	}

	/// <summary>
	/// デプスの初期化
	/// </summary>
	public void SettingDepth( int addDepth = 0 ){
		// Init's parameterless SettingDepth() call binds here, not to CommonAction.SettingDepth(),
		// because the optional argument makes this overload applicable. Example: panel depth 10
		// with addDepth 5 gives BarPanel 16, ScrollPanel 17 and TitlePanel 18.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		
		//全体のデプスを上げる
		BarPanel.GetComponent<UIPanel>().depth = panel.depth + 1 + addDepth;
		ScrollPanel.GetComponent<UIPanel>().depth = panel.depth + 2 + addDepth;
		TitlePanel.GetComponent<UIPanel>().depth = panel.depth + 3 + addDepth;
	}

	public void SettingTitle( string text ){
		//TitleLabelの初期化
		CustomGameObject.FindChild( TitlePanel, "Center/Text" ).GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// タイトルボタンの初期化
	/// </summary>
	public void SettingTitleButton(){
		//タイトルの初期化
		GameView.UpdateButtonAction( CustomGameObject.FindChild( TitlePanel, "Center" ), new GameCore.Callback( PushCenterButton ), 1 );
		// The buttons read the callback fields at press time, so subclasses may assign them before
		// or after Init.
		GameView.UpdateButtonAction( CustomGameObject.FindChild( TitlePanel, "Back" ), new GameCore.Callback( PushBackButton ), 1 );
	}

	//Backボタンを押した時に呼ばれる
	public void PushBackButton(){
		if( callbackBackButton != null ){
			// The coroutine runs on GameCore.instance, so it outlives this list if the callback
			// closes it.
			GameCore.instance.StartCoroutine( callbackBackButton() );
		}
	}

	//Centerボタンを押した時に呼ばれる
	public void PushCenterButton(){
		if( callbackCenterButton != null ){
			GameCore.instance.StartCoroutine( callbackCenterButton() );
		}
	}

}
