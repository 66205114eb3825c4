/*
 * Shows the arena rank-up panel with the rewards of the rank just left and the before and after
 * rank numbers. Create removes the component held in the static instance, builds a new panel and
 * fills it. Play starts the position, scale and rotation tweens. The single button first skips the
 * animation to its end layout, then on a second press returns to the arena top screen.
 */
using UnityEngine;

public class ArenaRankUpAction : CommonAction {
	
	public static ArenaRankUpAction instance = null;
	
	public static GameObject Create(GameObject parent, int depth, int type)
	{
		// Destroys only the earlier ArenaRankUpAction component, not its GameObject, before the
		// new one takes its place as instance.
		GameObject.DestroyImmediate(instance);
		
		GameObject result = GameView.CreatePanel("Arena/RankUp", parent, depth);
		
		instance = result.AddComponent<ArenaRankUpAction>();
		result.GetComponent<ArenaRankUpAction>().Init(type);
		result.GetComponent<ArenaRankUpAction>().UpdateUI();
		
		return result;
	}
	
	public void Init(int type)
	{
		InitDepth();
		InitWin();
		
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel, "Button"), new GameCore.Callback(Action));
	}
	
	/// <summary>
	/// Stays false until the first button press, then switches Action from skipping the animation
	/// to leaving the screen.
	/// </summary>
	bool isAfterSkip = false;
	
	public void Action()
	{
		if (isAfterSkip)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
		}
		else
		{
			TweenPosition [] tweenPositions = this.gameObject.GetComponentsInChildren<TweenPosition>();
			
			foreach(TweenPosition tp in tweenPositions)
			{
				// Each position tween is rewound and disabled so it cannot move the objects again
				// after they are placed by hand below.
				tp.ResetToBeginning();
				((TweenPosition)tp).enabled = false;
			}
			
			// Snaps the banners to y 379.2 and both selections to x 0 so the final layout appears
			// at once.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(MainPanel, "Lose"), 379.2f);
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(MainPanel, "Win"),  379.2f);
			
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(MainPanel, "Selection1"), 0f);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(MainPanel, "Selection2"), 0f);
			
			isAfterSkip = true;
			CustomGameObject.FindChild(MainPanel, "Button/Label").GetComponent<UILabel>().text = "戻る";
		}
	}
	
	public void InitWin()
	{
		CustomGameObject.FindChild(MainPanel, "Lose").SetActive(false);
		
		// Rewards come from the rank held before the change. Each value is wrapped in yellow color
		// tags, so a reward of 3 shows as +[FFFF00]3[-] followed by its unit text.
		CustomGameObject.FindChild(MainPanel, "Selection1/TicketValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankReward.ToString() + "[-]枚";
		CustomGameObject.FindChild(MainPanel, "Selection1/MedalValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankWinMedal.ToString() + "[-]メダル";
		CustomGameObject.FindChild(MainPanel, "Selection1/GoldValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankWinGold.ToString() + "[-]G";
		
		CustomGameObject.FindChild(MainPanel, "Selection2/Before").GetComponent<UILabel>().text = MasterArenaBattleRankModel.GetBeforeRankData().rank.ToString();
		CustomGameObject.FindChild(MainPanel, "Selection2/After").GetComponent<UILabel>().text = MasterArenaBattleRankModel.GetMyRankData().rank.ToString();
	}
	
	public void Play()
	{
		TweenPosition [] tweenPositions = this.gameObject.GetComponentsInChildren<TweenPosition>();
		
		foreach(TweenPosition tp in tweenPositions)
		{
			tp.Play();
		}
		
		TweenScale [] tweenScales = this.gameObject.GetComponentsInChildren<TweenScale>();
		
		foreach(TweenScale ts in tweenScales)
		{
			ts.Play();
		}
		
		TweenRotation [] tweenRotations = this.gameObject.GetComponentsInChildren<TweenRotation>();
		
		foreach(TweenRotation tr in tweenRotations)
		{
			tr.Play();
		}
		
	}
	
	public void UpdateUI()
	{
		UpdateBg();
	}
	
    public void UpdateBg()
    {
        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
