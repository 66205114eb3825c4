/*
 * Per-item behaviour for objects in a clipped scroll view. Every fifth frame it adds the negated
 * clip offset to the item's local y and tests the result against ±topHideY. Outside that band the
 * whole object is painted clear; inside it gets activeColor. nowColor remembers the last colour
 * applied, so GameView.UpdateAllColor runs only on a change.
 */
using UnityEngine;

public class CommonObjectAction : CommonAction {
	
	/// <summary>
	/// Set by SetPanel or in the inspector; while null, Update checks nothing.
	/// </summary>
	public UIPanel uiPanel;

	//透明度カウント
	protected int count = 0;
	
	//一つ前のY座標
	protected int uu = -1;

	//今の色判定
	protected Color nowColor = Color.white;
	
	//更新時に親のy座標を取るように変更
	protected int panelY_ = -1;

	//更新時に親のy座標を取るように変更
	protected int localY_ = -1;

	/// <summary>
	/// 判定を行う時間
	/// </summary>
	protected int maxCount = 4;

	/// <summary>
	/// オブジェクトの高さを返す
	/// </summary>
	public virtual int height{
		get{
			return gameObject.GetComponent<UISprite>().height;
		}
	}

	/// <summary>
	/// マージンからオブジェクトの高さを割った値，画面遷移時等の遅延判定用
	/// </summary>
	public virtual int endPos{
		get{
			// Example with y 0, height 100, baseHeight 1136 and gameHeight 960: 0 - 50 - 140 - 176
			// = -366.
			return ( int )CustomGameObject.LocalPosition( gameObject ).y - height/2 - margin - ( GameValue.baseHeight - GameValue.gameHeight );
		}
	}

	/// <summary>
	/// オブジェクトの高さを指定するマージン
	/// </summary>
	public virtual int margin{
		get{ return 140; }
	}

	/// <summary>
	/// スタート地点
	/// </summary>
	public virtual int startPos{
		get{ return 355; }
	}

	public virtual int topHideY{
		get{
			return 568;
		}
	}

	public virtual int bottomHideY{
		get{
			return -topHideY;
		}
	}

	//ビューを設定する
	public void SetPanel(GameObject obj){
		uiPanel = obj.GetComponent<UIPanel>();
	}

	//色を設定する
	public virtual Color activeColor{
		get{ return Color.white; }
	}
	
	//yを取得、実行するたび再取得
	protected int panelY{
		get{
			//viewを移動した分を加味するため移動量を取得
			//値はclipOffset.y - restrictWithinPanelで取れるので、clipOffset.yだけでおｋ
			return ( int )uiPanel.clipOffset.y;
		}
	}

	protected int localY{
		get{
			// The position is read once and cached; later moves of the item inside its parent are
			// not seen.
			if( localY_ == -1 ){
				localY_ = ( int )CustomGameObject.LocalPosition( gameObject ).y;
			}
			return localY_;
		}
	}

	public virtual void Update(){
		// count steps from 0 to 4 with an early return each time, so the visibility check runs on
		// every fifth call.
		if( count < maxCount ){
			count++;
			return;
		}else{
			count = 0;
		}
		
		//範囲内なら実行
		if( uiPanel != null ){
			//表示部分の親のY座標 - 加算する値 - 最大値 = 例 560 - ( y ) - 393 とか
			if( panelY *-1 + localY > topHideY ){
				//透明に変更
				if( nowColor != Color.clear ){
					//しょっちゅう色変更
					GameView.UpdateAllColor( gameObject , Color.clear );
					nowColor = Color.clear;
				}
			}else if( panelY *-1 + localY < bottomHideY ){//表示部分の親のY座標の終地点 + 加算する値 + 最大値 = 例 -544 - ( y ) + 393 とか
				//透明に変更
				if( nowColor != Color.clear ){
					//しょっちゅう色変更
					GameView.UpdateAllColor( gameObject , Color.clear );
					nowColor = Color.clear;
				}
			}else{
				// Inside the band the item takes activeColor. Example: localY 200 with
				// clipOffset.y -400 gives 400 + 200 = 600, above 568, so the item is clear. With
				// clipOffset.y 0 it gives 200, inside ±568, so the item is shown.
				if( nowColor != activeColor ){
					//しょっちゅう色変更
					GameView.UpdateAllColor( gameObject , activeColor );
					nowColor = activeColor;
				}
			}
		}
	}

}
