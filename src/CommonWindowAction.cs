/*
 * Base for popup windows built from MainPanel/Window/Buttons. Init raises MainPanel above this
 * panel, fills the title, detail and both button labels from virtual properties, and binds
 * ButtonOK and ButtonNG to ActionOK and ActionNG. A subclass customises a dialog by overriding
 * those members; the NG path closes it by destroying this object. Opening animations play the
 * window's TweenScale and call ActionOpenWindow when it finishes. UpdateParty draws a four-slot
 * party strip from UserPartyModel and GameValue selection state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 共通Windowクラス
/// Windowはアンカーの関係で判定が大きくなる可能性があるため、一律でManagerで処理を回収し
/// 深掘りできないように問題回避
/// </summary>
public class CommonWindowAction : CommonAction {

	/* ==============
	 * 子から設定するためにプロパティへ移動
	 * =============== */

	protected virtual GameObject Party{
		get{
			return CustomGameObject.FindChild( Window , "Party" );
		}
	}

	/// <summary>
	/// 画面上のUI部分を格納するビュー
	/// </summary>
	public new GameObject MainPanel{
		// Uses new rather than override, so base members that read the virtual MainPanel still get
		// CommonAction's version. Both look up the same MainPanel child of this object.
		get{ return CustomGameObject.FindChild( gameObject, "MainPanel" ); }
	}

	/// <summary>
	/// Window部分を格納するビュー
	/// </summary>
	public GameObject Window{
		get{ return CustomGameObject.FindChild( MainPanel, "Window" ); }
	}
	
	/// <summary>
	/// 各ボタンの値を持つビュー
	/// </summary>
	public GameObject Buttons{
		get{ return CustomGameObject.FindChild( Window, "Buttons" ); }
	}

	/// <summary>
	/// タイトルの文字列
	/// </summary>
	protected virtual string title{
		// Placeholder texts used when a subclass does not override them; Init writes them into the
		// labels.
		get{ return "タイトル"; }
	}

	/// <summary>
	/// メッセージ文の文字列
	/// </summary>
	protected virtual string detail{
		get{ return "説明文"; }
	}

	/// <summary>
	/// 可のボタンラベルの文字列
	/// </summary>
	protected virtual string buttonTextOK{
		get{ return "はい"; }
	}

	/// <summary>
	/// 否のボタンラベルの文字列
	/// </summary>
	protected virtual string buttonTextNG{
		get{ return "いいえ"; }
	}
	
	/// <summary>
	/// ボタンを押した際の実行挙動の実体
	/// </summary>
	protected GameCore.Callback callbackOK;
	protected GameCore.Callback callbackNG;

	/// <summary>
	/// 表示を反映するユニット情報
	/// </summary>
	protected UserUnitModel uw;

	/// <summary>
	/// Windowのデプスを取る
	/// </summary>
	/// <value>The depth.</value>
	protected int depth{
		// Read from this object's UIPanel each time; Init and SettingDepth put MainPanel one above
		// it.
		get{ return gameObject.GetComponent<UIPanel>().depth; }
	}

	/// <summary>
	/// WindowViewの初期化
	/// </summary>
	public virtual void Init(){

		//デプスを変更
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		//タイトル、ディテールを設定
		CustomGameObject.FindChild( Window , "Title" ).GetComponent<UILabel>().text = title;
		CustomGameObject.FindChild( Window , "Detail" ).GetComponent<UILabel>().text = detail;
		
		//ボタンラベルを設定
		CustomGameObject.FindChild( Buttons , "ButtonOK/Label" ).GetComponent<UILabel>().text = buttonTextOK;
		CustomGameObject.FindChild( Buttons , "ButtonNG/Label" ).GetComponent<UILabel>().text = buttonTextNG;
		
		//ボタンに挙動を設定
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Buttons, "ButtonOK" ), new GameCore.Callback( ActionOK ), 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Buttons, "ButtonNG" ), new GameCore.Callback( ActionNG ), 1 );
	}

	/// <summary>
	/// シングルモードにする
	/// </summary>
	public virtual void SingleMode(){
		// With OK hidden, the NG button moves to x = 0 so the single remaining button is centred.
		CustomGameObject.FindChild( Buttons, "ButtonOK" ).SetActive( false );
		CustomGameObject.SetPositionX( CustomGameObject.FindChild( Buttons, "ButtonNG" ), 0 );

	}

	/// <summary>
	/// ボタンを押した際の挙動の実行を動的に設定して行う
	/// </summary>
	public virtual void ActionOK(){
	}

	public virtual void ActionNG(){
		// By default NG closes the window, while ActionOK does nothing until a subclass overrides
		// it.
		ActionClose();
	}

	/// <summary>
	/// WindowPopの際の演出を入れる
	/// </summary>
	public virtual void PlayWindow(){
		//Windowのトゥイーンを探す
		if( Window.GetComponent<TweenScale>() != null ){
			//表示したいサイズよりも小さく設定
			CustomGameObject.SetScale( Window , 0.0001f );
			
			//終了時に実行する機能を設定
			Window.GetComponent<TweenScale>().AddOnFinished( new EventDelegate( ActionOpenWindow ) );
			
			//演出を開始
			Window.GetComponent<TweenScale>().Play();
		}
	}

	/// <summary>
	/// アンカーの座標更新は一フレーム遅れるらしいので画面が表示された内容を見てから表示する
	/// </summary>
	/// <returns>The play window.</returns>
	public virtual IEnumerator _PlayWindow(){

		//画面が始終するまで少し待つ
		yield return null;
		// Two frames pass before the tween starts. Unlike PlayWindow, there is no TweenScale check
		// and no shrink first, so Window must already carry a TweenScale.
		yield return null;

		//終了時に実行する機能を設定
		Window.GetComponent<TweenScale>().AddOnFinished( new EventDelegate( ActionOpenWindow ) );
		
		//演出を開始
		Window.GetComponent<TweenScale>().Play();
	}

	/// <summary>
	/// Windowを開いた動作後になることを行いたい場合、こちらをオーバーライドする
	/// </summary>
	public virtual void ActionOpenWindow(){
	}

	/// <summary>
	/// Windowを閉じる
	/// </summary>
	public virtual void ActionClose(){
		// Unity removes the object at the end of the current frame, together with its child panels
		// and any coroutines running on it.
		UnityEngine.GameObject.Destroy( gameObject );
	}

	/// <summary>
	/// パーティを更新する
	/// </summary>
	public virtual void UpdateParty(){
		// Slots are numbered 1 to 4. An empty slot, or no selected party, passes -1 as the unit id
		// to the doll.
		for( int i = 1; i <= 4; i++ ){
			UserUnitModel u = UserPartyModel.GetNowSelect () != null ? UserPartyModel.GetNowSelect ().GetMemeber (i) : null;
			int memberUnitId = u != null ? u.id : -1;
			
			GameObject obj = CustomGameObject.FindChild( Party, "Unit" + i );
			
			if( obj == null ){
				// The value computed for slot i steps by 120 from -180, giving -180, -60, 60 and
				// 180. Naming the dolls Unit1 to Unit4 lets later calls find and reload them
				// instead of creating duplicates, and the slot number is bound as the tap
				// parameter.
				obj = PartyDollAction.Create( Party , memberUnitId , -180+( i - 1 ) * 120 , 9 );

				obj.name = "Unit" + i;
				GameView.UpdateButtonAction( obj , new GameCore.CallbackAndParam( ActionPartySelect ) , i , 1 );
			}else{
				obj.GetComponent<PartyDollAction>().Load( memberUnitId );
			}

			// Only the slot equal to GameValue.selectValue is highlighted.
			obj.GetComponent<PartyDollAction>().ActiveSelect( GameValue.selectValue == i );
		}
		CustomGameObject.FindChild( Party, "Count/Select" ).GetComponent<UILabel>().text = GameValue.selectParty.ToString();
		// The arrows pass +1 and -1 to ActionParty, which shifts GameValue.selectParty and redraws
		// the strip.
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Party, "ArrowR" ), new GameCore.CallbackAndParam( ActionParty ), 1, 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Party, "ArrowL"  ), new GameCore.CallbackAndParam( ActionParty ), -1, 1 );
	}

	/// <summary>
	/// パーティを更新する
	/// </summary>
	/// <param name="param">増加、減少の数値</param>
	public virtual void ActionParty( object param ){
		// param must be a boxed int; any other type makes this unboxing cast throw.
		int act = (int)param;
		
		GameValue.selectParty+=act;
		UpdateParty();
	}

	public virtual void ActionPartySelect( object param ){

	}

	/// <summary>
	/// デプスの初期化
	/// </summary>
	public void SettingDepth(){
		//デプスの初期化
		int depth = gameObject.GetComponent<UIPanel>().depth;
		// Same depth step that Init performs, without touching labels or buttons.
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;
	}

	/// <summary>
	/// タイトルを変更する
	/// </summary>
	public void SettingTitle( string text ){
		CustomGameObject.FindChild( Window , "Title" ).GetComponent<UILabel>().text = text;
	}


	/// <summary>
	/// ディテールを変更する
	/// </summary>
	public void SettingDetail( string text ){
		CustomGameObject.FindChild( Window , "Detail" ).GetComponent<UILabel>().text = text;
	}
	
	


	//確認ボタンの挙動を設定する
	public void UpdateConfirmButton(){
		// Rebinds both buttons to callbackOK and callbackNG, replacing the ActionOK/ActionNG
		// bindings Init made, so assign the fields before calling.
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Buttons , "ButtonOK"),callbackOK, 1 );
		GameView.UpdateButtonAction( CustomGameObject.FindChild( Buttons , "ButtonNG" ),callbackNG, 1 );
	}

	//中の文章を書き換える
	public void UpdateLabelButtonOK( string text ){
		CustomGameObject.FindChild( Buttons, "ButtonOK/Label" ).GetComponent<UILabel>().text = text;
	}
	public void UpdateLabelButtonNG( string text ){
		CustomGameObject.FindChild( Buttons, "ButtonNG/Label" ).GetComponent<UILabel>().text = text;
	}
}
