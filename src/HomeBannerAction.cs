/*
 * Drives one home-screen banner: Generate builds the banner part, stores its data and row, then
 * draws it and wires its tap to Action. Action dispatches on the banner's method string to open a
 * game screen through a controller coroutine, an in-game web view, or the external browser. The
 * Gacha, World and Event routes first check whether the user holds too many items or units and
 * show the matching warning instead. GenerateForPointer builds a separate pointer part whose
 * sprite ActivePointer switches through the Pointer field.
 */
using UnityEngine;

/// <summary>
/// ホーム(バナーパーツ)
/// </summary>
public class HomeBannerAction : CommonObjectAction
{

	/// <summary>
	/// Set by Setting; UpdateUI and Action read it without a null check, so Setting must run before
	/// either.
	/// </summary>
	private InfoHomeBannerModel infoHomeBanner;
	/// <summary>
	/// Row index; UpdateUI places the banner at Y = 392 * line, so row 2 sits at 784.
	/// </summary>
	private int line;

	/// <summary>
	/// 生成処理
	/// </summary>
	/// <param name="infoHomeBanner"></param>
	/// <param name="line"></param>
	static public GameObject Generate(GameObject parent, InfoHomeBannerModel infoHomeBanner, int line){
		
		// パーツ生成
		var prefab = GameView.CreateParts("Button/HomeBanner", parent);
		
		// コンポーネント追加
		prefab.AddComponent<HomeBannerAction>();
		
		// 情報設定
		prefab.GetComponent<HomeBannerAction>().Setting(infoHomeBanner, line);
		
		// 更新処理
		prefab.GetComponent<HomeBannerAction>().UpdateUI();
		
		return prefab;
	}

    /// <summary>
    /// Creates only the pointer part with no component attached; since Pointer is public, a caller
    /// must assign it for ActivePointer to have an effect.
    /// </summary>
    static public GameObject GenerateForPointer(GameObject parent){
        
        // パーツ生成
        var prefab = GameView.CreateParts("Button/BannerPointer", parent);
        
        return prefab;
    }

	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="infoHomeBanner"></param>
	/// <param name="line"></param>
	public void Setting(InfoHomeBannerModel infoHomeBanner, int line){
		this.line = line;
		this.infoHomeBanner = infoHomeBanner;
	}
	
    public GameObject Pointer;
    /// <summary>
    /// ポインタの有効化
    /// </summary>
    /// <param name="active"></param>
    public void ActivePointer(bool active){
        // Unity's bool test treats both an unassigned and a destroyed pointer as false, so the
        // call then does nothing.
        if(!Pointer){ return; }
        // Active shows the red on icon, inactive the off icon.
        Pointer.GetComponent<UISprite>().spriteName = (active) ? "slidericon_on_red" : "slidericon_off";
    }

	/// <summary>
	/// 更新処理
	/// </summary>
	public void UpdateUI()
	{
		// スプライトの更新
		gameObject.GetComponent<UISprite>().atlas = infoHomeBanner.atlas;
		// The atlas is assigned before the sprite name so the name is looked up in the banner's
		// own atlas.
		GameView.UpdateAllSprite(gameObject, infoHomeBanner.spriteName);
		
		// パーツ位置設定
		CustomGameObject.SetPositionY(gameObject, 392 * line);
		
		// ボタンアクション
		GameView.UpdateButtonAction(gameObject, Action, (int)GameDefine.SE.Select);
		
	}
	
	/// <summary>
	/// 処理
	/// </summary>
	public void Action()
	{        
        // Taps are ignored while tutorialPoint is nonzero; a method string that matches none of
        // the branches below also does nothing.
        if(tutorialPoint != 0){ return; }


		// 処理
		if(infoHomeBanner.method == "Event")
		{
            // Event banners go through GotoEvent, which applies the same overflow guards as the
            // Gacha and World routes.
            GotoEvent();
		}
		else if(infoHomeBanner.method == "Gacha")
		{
			// The item overflow check runs before the unit check, so when both are over the limit
			// only the item warning is shown.
			if(UserModel.myUser.isOverItem){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().WarningCount());
				return;
			}
			if(UserModel.myUser.isOverUnit){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
				return;
			}
			// ガチャ画面
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad((int)GachaModel.TicketKind.Gem));
		}
		else if(infoHomeBanner.method == "World")
		{
			// Same overflow guards as the Gacha route, in the same order, before resetting
			// selectWorld and opening the normal world.
			if(UserModel.myUser.isOverItem){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().WarningCount());
				return;
			}
			if(UserModel.myUser.isOverUnit){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
				return;
			}
			// メインストーリー画面
			GameValue.selectWorld = 0;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
		}
		else if(infoHomeBanner.method == "Unit")
		{
			// 編成画面
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		}
		else if(infoHomeBanner.method == "Arena")
		{
			// コロシアム画面
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
		}
		else if(infoHomeBanner.method == "ArenaInfo")
		{
			// コロシアム挑戦者一覧画面
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Infomation());
		}
		else if(infoHomeBanner.method == "Help")
		{
			// ヘルプ画面
			WebViewWindowAction.Create(
				GameCore.instance.Main
				, "ヘルプ"
				, string.Empty
				, MasterDefineModel.GetValueToString("HELP_URL")
				, (int)GameDefine.Depth.Root
			);
		}
		else if(infoHomeBanner.method == "Beginner")
		{
			// 初心者ミッション画面
			WebViewWindowAction.Create(
				GameCore.instance.Main
				, "初心者ミッション"
				, string.Empty
				, MasterDefineModel.GetValueToString("ORDER_URL") + "&type=" + infoHomeBanner.param + "&game_key=" + UserModel.myUser.gameKey
				, (int)GameDefine.Depth.Root
			);
		}
		else if(infoHomeBanner.method == "Coin")
		{
            // Coin banners open the point list screen without any overflow check.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().List());
		}
		else if(infoHomeBanner.method == "News")
		{
			// インフォメーション画面
			WebViewWindowAction.Create(
				GameCore.instance.Main
				, "インフォメーション"
				, string.Empty
				, MasterDefineModel.GetValueToString("INFO_NEWS_URL")
				, (int)GameDefine.Depth.Root
			);
		}
		else if(infoHomeBanner.method == "NewsDetail")
		{
			// インフォメーション画面
			WebViewWindowAction.Create(
				GameCore.instance.Main
				, "インフォメーション"
				, string.Empty
				, MasterDefineModel.GetValueToString("INFO_NEWS_DETAIL_URL") + infoHomeBanner.param
				, (int)GameDefine.Depth.Root
			);
		}
        else if(infoHomeBanner.method == "WebView")
        {
            // WebView banners use param as the full URL and show an empty title.
            WebViewWindowAction.Create(
                GameCore.instance.Main
                , string.Empty
                , string.Empty
                ,  infoHomeBanner.param
                , (int)GameDefine.Depth.Root
                );
        }
        else if(infoHomeBanner.method == "Browser")
        {
            // Browser banners hand param to Application.OpenURL, which opens it outside the app
            // and leaves the current screen unchanged.
            Application.OpenURL(infoHomeBanner.param);
        }
	}

    /// <summary>
    /// Resets selectWorld to 0 and opens the event world only after both overflow checks pass.
    /// </summary>
    private void GotoEvent(){
        // 貯まり過ぎアイテム確認
        if(UserModel.myUser.isOverItem){
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().WarningCount());
            return;
        }
        if(UserModel.myUser.isOverUnit){
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().WarningCount());
            return;
        }
        // イベント画面
        GameValue.selectWorld = 0;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
    }

}
