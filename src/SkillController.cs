/*
 * Drives the skill screens: Base, Material and ExtendInfo each fade out, refresh, build their
 * panel and fade in, while the Warning and Confirm methods only show messages. ExecuteExtend sends
 * the unit, material and skill ids chosen in GameValue and shows a completion dialog on success.
 * On a first visit, Base hands off to First, which reports the access to the server and then
 * starts TutorialFarst, so that chain, not Base, turns input back on.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// スキル
/// </summary>
public class SkillController : CommonController
{
	/// <summary>
	/// 育成トップ
	/// </summary>
	public IEnumerator Base()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		SkillBaseAction.Create(GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// After the fade-in, a first visit hands control to First and exits without re-enabling
		// input.
		if(UserModel.myUser.isFirstForExtend){
			StartCoroutine(First());
			yield break;
		}

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 強化初回限定アクセス
	/// </summary>
	public IEnumerator First()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "tutorial/first_access");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("type", "extend");
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		//結果取得
		JsonObject webApi = !gameApi.isError ? new JsonObject(gameApi.result) : new JsonObject();
		if(webApi.GetBool("status") == false){
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//メンテナンスチェック
		if(webApi.GetBool("maintenance")){
			MaintenaceError(0);
			yield break;
		}

		yield return null;

		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);

		yield return null;
		// The tutorial coroutine is started on GameCore rather than on this controller.
		GameCore.instance.StartCoroutine(TutorialFarst());
	}

	/// <summary>
	/// チュートリアル初回（強化）
	/// </summary>
	public IEnumerator TutorialFarst()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		
		TutorialFirstAccessAction.Create(1000, "unit_skill");

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 素材選択
	/// </summary>
	public IEnumerator Material()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		SkillMaterialAction.Create(GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 拡張の条件
	/// </summary>
	public IEnumerator ExtendInfo()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		SkillExtendInfoAction.Create(GameCore.instance.Main, 1);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// スキル拡張の警告
	/// </summary>
	public IEnumerator WarningExtend()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		WarningAction.Create("警告", "スキルが設定されていません！", 220);
		
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// スキル拡張の開始確認
	/// </summary>
	public IEnumerator ConfirmExtend()
	{
		GameCore.instance.ActiveClick(false);
		yield return null;
		WarningAction.CreateForSkillExtendConfirm();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// スキル拡張の実行
	/// </summary>
	public IEnumerator ExecuteExtend()
	{
		GameCore.instance.ActiveClick(false);

		//------------------------------
		// Web API
		//------------------------------
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "skill/extend");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_unit_id", GameValue.selectUserUnitId);
		gameApi.AddParam("material_id", GameValue.selectMaterial);
		// Each selected skill becomes its own numbered parameter; a selectList of [12, 40] adds
		// master_skill_id_0 = 12 and master_skill_id_1 = 40, and an empty list adds none.
		for(int i = 0; i < GameValue.selectList.Count; i++){
			gameApi.AddParam("master_skill_id_"+i, GameValue.selectList[i]);
		}
		StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		while(!gameApi.isDone){
			yield return null;
		}
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		if(gameApi.isError){
			ThrowError(gameApi.result);
			FatalError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		//結果取得
		JsonObject webApi = new JsonObject(gameApi.result);
		if(webApi.GetBool("status") == false){
			WarningError(0);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		//------------------------------
		// 値取得
		//------------------------------
		GameValue.SetDataForUser(webApi);
		
		yield return null;
		WarningAction.CreateForSkillExtendComplete();

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// スキル説明windowへ
	/// </summary>
	public IEnumerator WindowForUnitDetail(MasterSkillModel masterSkill)
	{
		GameCore.instance.ActiveClick(false);
		
		GameObject main = SkillWindowAction.Create(GameCore.instance.Main, 1205, masterSkill);
		// The window stays hidden while UpdateUI fills it a frame after creation, and is shown
		// only afterwards, so it first appears already filled.
		main.SetActive(false);
		yield return null;
		main.GetComponent<SkillWindowAction>().UpdateUI();
		yield return null;
		main.SetActive(true);
		
		GameCore.instance.ActiveClick(true);
	}
}
