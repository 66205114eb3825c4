/*
 * Drives one shop button in the town top list. Generate builds it from "Town/ShopButton", and
 * Setting plus UpdateUI refresh it when the list reuses it. It shows the shop name, and for closed
 * shops a lock with the requirement text. Tapping an open shop opens one of two TownController
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownShopAction : CommonObjectAction {

	MasterTownModel town;
	int line = -1;
	
	public override int endPos{
		get{
			return base.endPos - 300;
		}
	}
	
	public static GameObject Generate(GameObject parent, MasterTownModel town, int line){
		GameObject game = GameView.CreateParts("Town/ShopButton", parent);
		game.AddComponent<TownShopAction>();
		game.GetComponent<TownShopAction>().Setting(town, line);
		game.GetComponent<TownShopAction>().UpdateUI();
		return game;
	}
	
	public void Setting(MasterTownModel town, int line){
		this.town = town;
		this.line = line;
	}

	public void UpdateUI(){
		CustomGameObject.FindChild(gameObject, "Label").GetComponent<UILabel>().text = town.name;
		CustomGameObject.FindChild(gameObject, "NeedRank").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.SetPositionX(gameObject, -120);
		// X is fixed at -120, and Y steps down by height plus 10 per row index.
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height + 10));
		GameView.UpdateButtonAction(gameObject, Action);
		if(town.isOpen){
			GameView.UpdateAllColor(gameObject, Color.white);
			CustomGameObject.FindChild(gameObject, "Lock").SetActive(false);
		} else {
			// The whole button is grayed first and the lock then set back to white, so the lock
			// stays in full color over the dimmed button.
			GameView.UpdateAllColor(gameObject, Color.gray);
			GameView.UpdateAllColor(CustomGameObject.FindChild(gameObject, "Lock"), Color.white);
			CustomGameObject.FindChild(gameObject, "Lock").SetActive(true);
			CustomGameObject.FindChild(gameObject, "Lock/Label").GetComponent<UILabel>().text = town.needDisplay;
		}
	}
	
	public void Action(){
		// selectValue is written before the open check, so it changes even when a closed shop is
		// tapped.
		GameValue.selectValue = town.id;
		if(town.isOpen){
			if(town.type < 4){
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().List());
			} else {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().List2());
			}
		} else {
			
		}
	}
}
