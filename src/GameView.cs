/*
 * Builds and configures NGUI scene objects from prefabs under Resources. The Create methods load a
 * prefab from the Eff, UI or Parts folder, instantiate it, name it after its path with slashes and
 * backslashes removed, and attach it with CustomGameObject.SetParent; CreatePartsCache can instead
 * keep an inactive template under GameCore.instance.PanelObjects and clone it. The Update methods
 * then wire callbacks into a ButtonAction component and push values, colors or sprite names into
 * UISlider, UILabel, UISprite, UITexture and UIButton components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// ==================================================================
// ==================================================================
// ==================================================================
public class GameView {
	// ボタンの効果音
	public static class ButtonType {
		/// <summary>
		/// Passed as the se argument of the UpdateButtonAction methods, whose default is 1.
		/// </summary>
		public const int NO = 0;	// 鳴らさない
	}

	// 指定したパスのオブジェクトを生成して返す（EFFパスで生成）
	public static GameObject CreateParticle(string path, GameObject parent, int queue){
		GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Eff/" + path)) as GameObject;
		// Separators are stripped from the name, so "Battle/Hit" becomes "BattleHit";
		// CreatePartsCache relies on the same rule to find its cached templates by name.
		obj.name = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
		CustomGameObject.SetParent(obj , parent);
		// Needs a renderer on the root object; the loop then gives direct children the same queue,
		// but grandchildren keep their own.
		obj.renderer.material.renderQueue = queue;
		// 子オブジェクトのすべてに対して優先表示場所を指示
		Transform transform = obj.transform;
		for( int i=0; i<transform.childCount; i++ ){
			transform.GetChild(i).gameObject.renderer.material.renderQueue = queue;
		}
		return obj;
	}
	// 指定したパスのオブジェクトを生成して返す（UIパスで生成）
	public static GameObject CreateUI(string path, GameObject parent){
		GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + path)) as GameObject;
		obj.name = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
		CustomGameObject.SetParent(obj , parent);
		return obj;
	}
	
	// 指定したパスのオブジェクトを生成して返す（Partsパスで生成キャッシュ機能有りで生成）
	private static GameObject CreatePartsCache(string path, bool isCache = true){
		// The cache is only used when GameCore.instance.PanelObjects exists and isCache is true;
		// otherwise the prefab is instantiated straight from Resources.
		GameObject cacheObj = GameCore.instance.PanelObjects;
		GameObject obj = null;
		if(cacheObj != null && isCache){
			string searchName = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
			obj = CustomGameObject.FindChild(cacheObj , searchName );
			// 一度も登録が無い場合は作る
			if( obj == null ){
				// The first request for a path stores an inactive template under the cache object,
				// so later requests skip Resources.Load and clone this template.
				obj = GameObject.Instantiate(Resources.Load<GameObject>("Parts/" + path)) as GameObject;
				obj.name = searchName;
				CustomGameObject.SetParent(obj, cacheObj);	
				obj.SetActive( false );
			}
			// Callers receive a clone, not the template, activated so it shows even though the
			// template stays inactive.
			GameObject getObj = GameObject.Instantiate(obj) as GameObject;
			getObj.SetActive( true );
			return getObj;
		}
		return GameObject.Instantiate(Resources.Load<GameObject>("Parts/" + path)) as GameObject;
	}	
	// 指定したパスのオブジェクトを生成して返す（Partsパスで生成）
	public static GameObject CreateParts(string path, GameObject parent){
		// Passes isCache false, so this always instantiates from Resources and never uses the
		// cache.
		GameObject obj = CreatePartsCache(path, false);
		obj.name = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
		CustomGameObject.SetParent(obj , parent);
		return obj;
	}
	// 指定したパスのオブジェクトを生成して返す（UIパスで生成）
	public static GameObject CreatePanel(string path, GameObject parent, int depth){
		GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + path)) as GameObject;
		obj.name = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
		// Depth is applied only when the prefab's root has a UIPanel; other prefabs are created
		// without it.
		if( obj.GetComponent<UIPanel>() ) {
			obj.GetComponent<UIPanel>().depth = depth;
		}
		CustomGameObject.SetParent(obj , parent);
		return obj;
	}
	// 指定したパスのオブジェクトを生成して返す（UIパスで生成し、非同期で生成）
	public static IEnumerator CreatePanelSync(string path, GameObject parent, int depth, GameObject gameObject){
		// Run as a coroutine: it yields each frame until the load finishes, then instantiates and
		// sets up the object as CreatePanel does.
		ResourceRequest request = Resources.LoadAsync<GameObject>("UI/" + path);
		while(!request.isDone){
			yield return null;
		}
		
		gameObject = GameObject.Instantiate(request.asset) as GameObject;
		gameObject.name = path.Replace("/" , string.Empty).Replace("\\" , string.Empty);
		if( gameObject.GetComponent<UIPanel>() ) {
			gameObject.GetComponent<UIPanel>().depth = depth;
		}
		CustomGameObject.SetParent(gameObject , parent);
		yield return null;
	}
	// コールバックの登録
	public static void UpdateButtonAction(GameObject gameObject, GameCore.Callback callback, int se = 1){
		// Each overload needs a ButtonAction on the object; a missing component makes GetComponent
		// return null and the assignment throws.
		gameObject.GetComponent<ButtonAction>().callback = callback;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}
	// コールバック+値の登録
	public static void UpdateButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback , object param , int se = 1){
		// Stores the callback with the value it should receive, in the fields separate from the
		// plain callback.
		gameObject.GetComponent<ButtonAction>().callbackParam = callback;
		gameObject.GetComponent<ButtonAction>().setParam = param;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}
	// コールバック+値の登録
	public static void UpdateButtonAction(GameObject gameObject, string targetName , string targetMethod , int se = 1){
		// Sets a target name and method name on ButtonAction instead of a delegate.
		gameObject.GetComponent<ButtonAction>().targetName = targetName;
		gameObject.GetComponent<ButtonAction>().targetMethod = targetMethod;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}
	// ロングボタンコールバック+値の登録
	public static void UpdateLongButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback , object param , int se = 1){
		// Long-press callback and value go into their own fields, so they can coexist with the
		// normal press callback.
		gameObject.GetComponent<ButtonAction>().callbackParamLong = callback;
		gameObject.GetComponent<ButtonAction>().setParamLong = param;
		gameObject.GetComponent<ButtonAction>().SE = se;
	}
	// リーブボタンコールバック+値の登録
	public static void UpdateLeaveButtonAction(GameObject gameObject, GameCore.CallbackAndParam callback , object param , int se = 1){
		// This overload sets the callback and value but does not touch SE.
		gameObject.GetComponent<ButtonAction>().callbackParamLeave = callback;
		gameObject.GetComponent<ButtonAction>().setParamLeave = param;
	}
	// スライダーの更新
	public static void UpdateSlider(GameObject gameObject, int now, int max){
		UISlider slider = gameObject.GetComponent<UISlider>();
		// A max of 0 or less gives 0 instead of dividing by zero; 3 of 12 gives 0.25.
		slider.value = max > 0 ? (float)now / (float)max : 0f;
		// The foreground bar is hidden whenever now is 0 or max is not positive, so an empty bar
		// shows no sliver.
		slider.foregroundWidget.alpha = ( max > 0 && now > 0 ) ? 1f : 0f;
	}
	// オブジェクト内の色を更新
	public static void UpdateAllColor(GameObject gameObject, Color color){
		// Walks every descendant as well as the object itself, giving labels, sprites and textures
		// one color.
		foreach(UILabel target in gameObject.GetComponentsInChildren<UILabel>() ) {
			target.color = color;
		}
		foreach (UISprite target in gameObject.GetComponentsInChildren<UISprite>() ) {
			target.color = color;
		}
		foreach (UITexture target in gameObject.GetComponentsInChildren<UITexture>() ) {
			target.color = color;
		}
		foreach (UIButton target in gameObject.GetComponentsInChildren<UIButton>() ) {
			// Button colors are reset and then default, hover and pressed all get the same color,
			// so the button no longer tints on touch.
			target.ResetDefaultColor();
			target.defaultColor = color;
			target.hover = color;
			target.pressed = color;
		}
		foreach (UIButtonColor target in gameObject.GetComponentsInChildren<UIButtonColor>() ) {
			target.defaultColor = color;
			target.hover = color;
			target.pressed = color;
		}
	}
	// オブジェクトの色を更新
	public static void UpdateColor(GameObject gameObject, Color color){
		// Only components on the object itself are changed, not children, and UIButtonColor is not
		// touched here.
		foreach(UILabel target in gameObject.GetComponents<UILabel>() ) {
			target.color = color;
		}
		foreach (UISprite target in gameObject.GetComponents<UISprite>() ) {
			target.color = color;
		}
		foreach (UITexture target in gameObject.GetComponents<UITexture>() ) {
			target.color = color;
		}
		foreach (UIButton target in gameObject.GetComponents<UIButton>() ) {
			target.ResetDefaultColor();
			target.defaultColor = color;
			target.hover = color;
			target.pressed = color;
		}
	}
	// オブジェクト内のSpriteを更新
	public static void UpdateAllSprite(GameObject gameObject, string spriteName){
		// 素材としての普通のスプライト
		if(gameObject.GetComponent<UISprite>()) {
			// Only components on the object itself are changed, not children, despite the name.
			gameObject.GetComponent<UISprite>().spriteName = spriteName;
		}
		// ボタンとしてのスプライト
		if(gameObject.GetComponent<UIButton>()) {
			// All four button states get the same sprite, so the button looks the same when
			// hovered, pressed or disabled.
			gameObject.GetComponent<UIButton>().hoverSprite = spriteName;
			gameObject.GetComponent<UIButton>().pressedSprite = spriteName;
			gameObject.GetComponent<UIButton>().normalSprite = spriteName;
			gameObject.GetComponent<UIButton>().disabledSprite = spriteName;
		}
	}
}
