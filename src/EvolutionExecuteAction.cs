/*
 * Plays the evolution animation for one master unit: the unit's full sprite, its material item
 * icons, particles and a white fade that hides the swap to the evolved unit's sprite. Create or
 * CreateForDebug builds the prefab, replaces the static instance, then runs Init or InitForDebug
 * before UpdateUI, because UpdateUI reads the materials list the init step builds. Play starts
 * Execute, which ends by calling CallBackExecute to load the next screen. Tapping the background
 * calls the same method through Action, and the isLoad flag makes the first of these two paths the
 * only one that loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionExecuteAction : CommonAction {

	public static EvolutionExecuteAction instance = null;

	bool isDebug;
	/// <summary>
	/// Master unit id that drives both the evol lookup and the starting sprite; InitForDebug never
	/// assigns it, so the debug path keeps this initializer value.
	/// </summary>
	int material = 1004;
	/// <summary>
	/// Item type numbers of the required materials in slot order; entry i is drawn on the child
	/// named "Item" + (i + 1).
	/// </summary>
	List<int> materials = new List<int>();

	int playIndex;
	/// <summary>
	/// When true the white fade in Execute takes 0.2 s instead of 1.0 s.
	/// </summary>
	bool isSkip;
	/// <summary>
	/// Set by the first CallBackExecute call so that later calls return early.
	/// </summary>
	bool isLoad;

	// 作成
	public static GameObject Create(GameObject parent , int depth , int material) {
		// The component held by the old static reference is destroyed before the reference is
		// replaced, so only the newest screen is reachable through instance.
		DestroyImmediate(instance);
		GameObject g = GameView.CreateUI("Evolution/Execute" , parent);
		instance = g.AddComponent<EvolutionExecuteAction>();
		g.GetComponent<EvolutionExecuteAction>().Init(depth , material);
		g.GetComponent<EvolutionExecuteAction>().UpdateUI();
		return g;
	}
	public static GameObject CreateForDebug(GameObject parent , int depth) {
		DestroyImmediate(instance);
		GameObject g = GameView.CreateUI("Evolution/Execute" , parent);
		instance = g.AddComponent<EvolutionExecuteAction>();
		g.GetComponent<EvolutionExecuteAction>().InitForDebug(depth);
		g.GetComponent<EvolutionExecuteAction>().UpdateUI();
		return g;
	}
	// 背景
	GameObject BackPanel { get { return CustomGameObject.FindChild(gameObject,"BackPanel"); } }
	// メインパネル
	GameObject MainPanel { get { return CustomGameObject.FindChild(gameObject,"MainPanel"); } }
	// ユニット
	GameObject Unit { get { return CustomGameObject.FindChild(MainPanel,"Unit"); } }
	// エフェクト
	GameObject Effects { get { return CustomGameObject.FindChild(MainPanel,"Effects"); } }
	// エフェクトQ
	int BackQ { get { return 3002; } }
	int FrontQ { get { return 3500; } }
	// 進化情報
	MasterUnitEvolutionModel evol { get { return MasterUnitEvolutionModel.Find(x => x.masterUnitId == material); } }

	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 初期化
	// UI用
	public void Init(int depth , int material )
	{
		this.material = material;
		materials = new List<int>();
		// A slot counts only when both its item id and count are positive and the item exists, so
		// empty slots close up: if slot 2 is empty, slot 3's type lands at index 1 and is shown in
		// Item2.
		if ( evol.item_id_1 > 0 && evol.item_count_1 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_1 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_2 > 0 && evol.item_count_2 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_2 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_3 > 0 && evol.item_count_3 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_3 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_4 > 0 && evol.item_count_4 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_4 );
			if ( item != null ) materials.Add(item.type);
		}

		isDebug = false;
		playIndex = 0;

		// Binds the background so a tap jumps straight to the next screen, skipping the rest of
		// the animation.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), new GameCore.Callback(Action),0);
	}
	// デモ用
	public void InitForDebug(int depth )
	{
		// The main panel sits 30 depth units above the back panel so the unit and items draw over
		// the background.
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth+30;

		materials = new List<int>();
		if ( evol.item_id_1 > 0 && evol.item_count_1 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_1 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_2 > 0 && evol.item_count_2 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_2 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_3 > 0 && evol.item_count_3 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_3 );
			if ( item != null ) materials.Add(item.type);
		}
		if ( evol.item_id_4 > 0 && evol.item_count_4 > 0 ) {
			MasterItemModel item = MasterItemModel.Find(x => x.id == evol.item_id_4 );
			if ( item != null ) materials.Add(item.type);
		}
		 
		isDebug = true;
		playIndex = 0;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), new GameCore.Callback(Action),0);
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 表示処理
	// 全開示
	public void UpdateUI() {
		MasterUnitModel unit = MasterUnitModel.Find(x => x.id == material);

		// The sprite comes from the unit's job: its full-size atlas and the name "full_" plus the
		// job image name, then it is sized to pixels and scaled by 3.
		Unit.GetComponent<UISprite>().atlas = unit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>();
		Unit.GetComponent<UISprite>().spriteName = "full_"+unit.masterJob.GetImageJob();
		Unit.GetComponent<UISprite>().MakePixelPerfect();

		CustomGameObject.SetScale(Unit,3f);

		// The prefab has four fixed item slots; UpdateItem hides the slots past materials.Count.
		for ( int i = 0 ; i < 4 ; i ++ ) {
			UpdateItem(i);
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 操作処理
	// プレイ
	public void Play() {
		StartCoroutine(Execute());
	}
	void CallBackExecute() {
		// Both the end of Execute and a background tap arrive here; without this guard the next
		// screen would be loaded twice.
		if ( isLoad ) return;
		isLoad = true;

		GameCore.instance.FadeDelete();

		// The debug flow returns to home; the normal flow returns to the evolution base screen.
		if ( isDebug ) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Base());
		}
	}
	// 成長アニメーション
	IEnumerator Execute() {
		yield return null;
		GameCore.instance.ActiveClick(true);

		GameObject Effect1 = GameView.CreateParticle("Unit/shinka/03_snow" , Effects , BackQ);
		yield return null;

		GameObject Effect2 = GameView.CreateParticle("Unit/shinka/01_bg" , Effects , BackQ-1);
		yield return null;
		
		// Item animations are started without waiting for each to finish, 0.2 s apart; with three
		// materials they start at 0, 0.2 and 0.4 s, followed by a further 0.3 s pause.
		for ( int i = 0 ; i < materials.Count ; i ++ ) {
			StartCoroutine(PlayItem(i));
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.3f);

		// The white fade is placed 200 above the main panel so it covers the unit and effects, and
		// is waited on until it finishes.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(MainPanel.GetComponent<UIPanel>().depth+200, isSkip ? 0.2f : 1.0f));
		yield return new WaitForSeconds(1.0f);

		// Only the background effect is removed while the screen is white; the snow effect keeps
		// running.
		Destroy(Effect2);

		// The sprite is swapped to the evolved unit while the white fade hides it, using the same
		// atlas, name and scale rules as UpdateUI.
		Unit.GetComponent<UISprite>().atlas = evol.evolutionUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>();
		Unit.GetComponent<UISprite>().spriteName = "full_"+evol.evolutionUnit.masterJob.GetImageJob();
		Unit.GetComponent<UISprite>().MakePixelPerfect();

		CustomGameObject.SetScale(Unit,3f);

		GameObject Effect3 = GameView.CreateParticle("Unit/shinka/03_light01" , Effects , BackQ);
		GameObject Effect4 = GameView.CreateParticle("Unit/shinka/03_light02" , Effects , BackQ-2);

		// Removing the fade reveals the evolved unit with the two light effects already running.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// The result stays on screen for 5 s unless a tap ends it sooner.
		yield return new WaitForSeconds(5.0f);
		CallBackExecute();
	}
	// アイテム更新
	public void UpdateItem(int index ) {
		GameObject obj = CustomGameObject.FindChild(MainPanel , "Item"+(index+1));
		if ( materials.Count > index ) {
			// "D2" pads the type to two digits, so type 5 gives "item_icon_05".
			obj.GetComponent<UISprite>().spriteName = "item_icon_"+materials[index].ToString("D2");
		} else {
			obj.SetActive(false);
		}
	}
	// アイテム再生
	IEnumerator PlayItem(int index) {
		GameObject Item = CustomGameObject.FindChild(MainPanel , "Item"+(index+1));
		yield return null;
		// Scale, position and alpha tweens on the slot play together; the sound follows 0.4 s
		// after they start.
		Item.GetComponent<TweenScale>().Play();
		Item.GetComponent<TweenPosition>().Play();
		Item.GetComponent<TweenAlpha>().Play();
		yield return null;
		yield return new WaitForSeconds(0.4f);
		GameCore.instance.PlaySE(68);

		yield return new WaitForSeconds(0.3f);
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// ボタン操作処理
	// プレイスキップ処理
	public void Action() {
		CallBackExecute();
	}
}
