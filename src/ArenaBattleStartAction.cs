/*
 * Builds the arena battle-start panel: Create instantiates the prefab, attaches this component and
 * fills it at once through UpdateUI. UpdateUI sets the background, both sides' names and ranks,
 * and a unit doll in each of up to four slots per side. Play then starts every position, alpha and
 * scale tween under the panel.
 */
using UnityEngine;

public class ArenaBattleStartAction : CommonAction {
	
	public static GameObject Create(GameObject parent, int depth)
	{
		GameObject result = GameView.CreatePanel("Arena/BattleStart", parent, depth);
		
		result.AddComponent<ArenaBattleStartAction>();
		result.GetComponent<ArenaBattleStartAction>().UpdateUI();
		
		return result;
	}
	
	public void UpdateUI()
	{
		UpdateBg();
		
		// Keeps the main panel one depth above this panel so it draws over the background.
		MainPanel.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
		
		CustomGameObject.FindChild(MainPanel, "EnemyInfo/Name").GetComponent<UILabel>().text = UserModel.myUser.displayName;
		CustomGameObject.FindChild(MainPanel, "EnemyInfo/Rank").GetComponent<UILabel>().text = "プレイヤーランク：" + UserModel.myUser.level;
		CustomGameObject.FindChild(MainPanel, "PlayerInfo/Name").GetComponent<UILabel>().text = GameBattle.enemyDisplayName;
		CustomGameObject.FindChild(MainPanel, "PlayerInfo/Rank").GetComponent<UILabel>().text = GameBattle.enemyDisplayRank;
		
		// There are four slots per side. With two units, for example, slots 1 and 2 get dolls at
		// offset (0, 30) and slots 3 and 4 are hidden.
		for (int i = 0; i < 4; ++i)
		{
			GameObject enemyObject = CustomGameObject.FindChild(MainPanel, "Enemy/" + (i + 1));
			if (GameBattle.GetUnitByPlayers().Count > i)
			{
				BattleUnitDollAction.Create(enemyObject, GameBattle.GetUnitByPlayers()[i], 0, 30);
			}
			else
			{
				enemyObject.SetActive(false);
			}
			
			GameObject playerObject = CustomGameObject.FindChild(MainPanel, "Player/" + (i + 1));
			if (GameBattle.GetUnitByEnemies().Count > i)
			{
				BattleUnitDollAction.Create(playerObject, GameBattle.GetUnitByEnemies()[i], 0, 30);
			}
			else
			{
				playerObject.SetActive(false);
			}
		}
	}
	
	public void Play()
	{
		// GetComponentsInChildren skips inactive objects by default, so tweens inside hidden slots
		// are not played.
		TweenPosition [] tps = this.gameObject.GetComponentsInChildren<TweenPosition>();
		TweenAlpha [] tas = this.gameObject.GetComponentsInChildren<TweenAlpha>();
		TweenScale [] tss = this.gameObject.GetComponentsInChildren<TweenScale>();
		
		foreach(TweenPosition tp in tps) { tp.Play(); }
		foreach(TweenAlpha ta in tas) { ta.Play(); }
		foreach(TweenScale ts in tss) { ts.Play(); }
	}
	
	// 背景テクスチャ更新
	private void UpdateBg()
	{
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}
}
