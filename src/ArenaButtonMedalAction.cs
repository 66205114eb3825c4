/*
 * Creates one entry in the arena medal exchange list, either an item or a unit, and fills its
 * labels from a trade record. Generate picks the prefab, stores the trade, takes the UIPanel from
 * the parent's parent and draws the matching layout. Pressing the button opens the trade
 * confirmation only if the user holds enough arena medals.
 */
using UnityEngine;

public class ArenaButtonMedalAction : CommonObjectAction {
	
	MasterArenaTradeMedalModel trade;
	
	public static GameObject Generate(GameObject parent, MasterArenaTradeMedalModel trade)
	{
		GameObject result = null;
        if (trade.isItem)
        {
            result = GameView.CreateParts("Arena/ButtonTradeItem", parent);
        }
        // This is checked after isItem, so a trade flagged as both gets the unit layout. A trade
        // flagged as neither returns null and creates nothing.
        if (trade.isUnit)
        {
            result = GameView.CreateParts("Arena/ButtonTradeUnit", parent);
        }
        if (result == null)
        {
            return null;
        }
		result.AddComponent<ArenaButtonMedalAction>();
		// The trade must be stored before UpdateUI, which reads it.
		result.GetComponent<ArenaButtonMedalAction>().Setting(trade);
		result.GetComponent<ArenaButtonMedalAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		result.GetComponent<ArenaButtonMedalAction>().UpdateUI();
		
		return result;
	}
	
	public void Setting(MasterArenaTradeMedalModel trade)
	{
		this.trade = trade;
	}
	
	public override int margin { 
        get {
            return 20;
        }
    }
	
	public override int topHideY { 
        get {
            return 768;
        }
    }
    
    private int rank { 
		get {
			return UserModel.myUser.arenaBattleRank;
		}
	}
	
	public void UpdateUI()
	{
		if (trade.isItem) {
			UpdateItemUI();
		} else if (trade.isUnit) {
			UpdateUnitUI();
		}
	}
	
	string GetEndDateText(string end_time)
    {
        string result = string.Empty;
        
        // 2592000 seconds is 30 days. The limited-time notice shows when the end time is less than
        // 30 days away, and also after it has passed, because the difference is then negative. An
        // end date of 5/20 gives yellow text containing 5/20.
        if (XDate.GetUnixTime(end_time) - XDate.NowUnixTime < 2592000) {
            result = "[ffff00]〜"+XDate.GetDate(end_time).Month+"/"+XDate.GetDate(end_time).Day+"まで期間限定！[-]";
        }
        
        return result;
    }
    
    public void UpdateItemUI()
	{
		CustomGameObject.FindChild(this.gameObject, "Name").GetComponent<UILabel>().text = trade.masterItem.name;
		CustomGameObject.FindChild(this.gameObject, "Detail").GetComponent<UILabel>().text = string.Empty;
		// The item type is zero-padded to two digits, so type 3 selects sprite item_icon_03.
		CustomGameObject.FindChild(this.gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + trade.masterItem.type.ToString("D2");
		CustomGameObject.FindChild(this.gameObject, "Gold").GetComponent<UILabel>().text = trade.sellValue.ToString();
		CustomGameObject.FindChild(this.gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + trade.masterItem.haveCount + ")";
        
        // An empty end text means no notice applies, which hides the EndInfo block.
        if (GetEndDateText(trade.endDate) != string.Empty) {
            CustomGameObject.FindChild(this.gameObject, "EndInfo").SetActive(true);
            CustomGameObject.FindChild(this.gameObject, "EndInfo/Text").GetComponent<UILabel>().text = GetEndDateText(trade.endDate);
        } else {
            CustomGameObject.FindChild(this.gameObject, "EndInfo").SetActive(false);
        }
		
		GameView.UpdateButtonAction(this.gameObject, new GameCore.Callback(Action));
	}
	
	public void UpdateUnitUI()
	{
		// Places the unit's doll at offset (-210, 15) inside the button.
		GameObject dollObject = MasterUnitDollAction.Create(this.gameObject, trade.masterUnit, -210, 15);
		
		CustomGameObject.FindChild(this.gameObject, "Name").GetComponent<UILabel>().text = trade.masterUnit.name;
		CustomGameObject.FindChild(this.gameObject, "Rank").GetComponent<UISprite>().spriteName = trade.masterUnit.rankSpriteName();
		CustomGameObject.FindChild(this.gameObject, "St1").GetComponent<UILabel>().text = "Lv.1";
		CustomGameObject.FindChild(this.gameObject, "Detail").GetComponent<UILabel>().text = string.Empty;
		CustomGameObject.FindChild(this.gameObject, "Gold").GetComponent<UILabel>().text = trade.sellValue.ToString();
		CustomGameObject.FindChild(this.gameObject, "Count").GetComponent<UILabel>().text = string.Empty;
        
        if (GetEndDateText(trade.endDate) != string.Empty) {
            CustomGameObject.FindChild(this.gameObject, "EndInfo").SetActive(true);
            CustomGameObject.FindChild(this.gameObject, "EndInfo/Text").GetComponent<UILabel>().text = GetEndDateText(trade.endDate);
        } else {
            CustomGameObject.FindChild(this.gameObject, "EndInfo").SetActive(false);
        }
        
		GameView.UpdateButtonAction(this.gameObject, new GameCore.Callback(Action));
	}
	
	public void Action()
	{
		// With too few medals the press is silently ignored. Otherwise the arena controller's
		// confirmation coroutine runs on the GameCore instance.
		if (UserModel.myUser.arenaMedal >= trade.sellValue) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeConfirm(trade));
		} else {
			return;
		}
	}
	
}
