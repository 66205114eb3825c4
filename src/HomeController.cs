/*
 * Builds the home screen for three entry routes: coming from the title, from another screen, and
 * from the tutorial. Each route fades out, refreshes GameCore, creates HomeMainAction, plays the
 * menu music, and calls UpdateUI one frame after creating it. Each then adds its own extra step
 * before fading back in.
 */
using UnityEngine;
using System.Collections;

public class HomeController : CommonController {

	// タイトルからメインに
	public IEnumerator MainFromTitle() {
		SoundManager.Instance.StopBGM();
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1, 0.3f);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return null;
		
		title.GetComponent<HomeMainAction>().UpdateUI();

		// ログインボーナスを更新
		if (UserModel.myUser.isLoginReadSync) {
			GameApi api = new GameApi();
			api.AddParam("scene", "user/read_login_bonus");
			api.AddParam("game_key", GameValue.gameKey);
			StartCoroutine(api.Execute());
			
			GameCore.instance.ActiveNowLoad(true, "通信中...");
			while(! api.isDone) {
				yield return null;
			}
			GameCore.instance.ActiveNowLoad(false, "通信中...");
			
			if(api.isError) {
				ApiError(api.result);
				yield break;
			}
			
			JsonObject data = new JsonObject(api.result);
			if(! data.GetBool("status")) {
				ApiError(api.result);
				yield break;
			}

			GameValue.SetDataForUser(data);

			yield return null;

			// The "now_login" object is serialized back to JSON with MiniJSON and parsed again so
			// its fields can be read with GetInt.
			JsonObject c = new JsonObject(MiniJSON.Json.Serialize(data.GetObject("now_login")));
			GameLogin.reward = GameRewardModel.GetReward(c.GetInt("present_type"), c.GetInt("present_id"), c.GetInt("present_value"));
		}
		
		yield return null;
		
		if(GameLogin.isLoginInfo) {
			LoginInfoWindowAction.Create(GameCore.instance.Main, 200);
		}
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	// トップから
	public IEnumerator MainFromNonTitle() {
		GameCore.instance.ActiveClick(false);

		// 次の日になってたら再読み込み
		if(GameLogin.isNextDay) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
			yield break;
		}

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1, 0.3f);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return null;

		title.GetComponent<HomeMainAction>().UpdateUI();

		yield return null;

		// 初回導入を読む
		if(GameWorld.isFirstClear) {
			ReleaseWorldWindowAction.Create(GameCore.instance.Main, 450);
		}

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}



	// チュートリアルからメインに
	public IEnumerator MainFromTutorial() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1, 0.3f);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return null;
		
		title.GetComponent<HomeMainAction>().UpdateUI();
		
		yield return null;
		
		// The tutorial guide is created over the freshly built home screen.
		TutorialGuideAction.Create(GameCore.instance.Main, 100);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

}
