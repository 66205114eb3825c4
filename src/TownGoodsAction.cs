/*
 * Drives one buy-button row in a town shop list. Generate builds it from "Town/GoodsButton",
 * Setting stores the goods and row index, and UpdateUI positions the row and fills its labels; a
 * tap hands the goods to TownController.ShopConfirm.
 */
using UnityEngine;

public class TownGoodsAction : CommonObjectAction {


	MasterTownGoodsModel goods;
	
	public override int endPos{
		get{
			return base.endPos - 100;
		}
	}
	
	public override int topHideY{
		get{
			return 768;
		}
	}
	
	public static GameObject Generate(GameObject parent, MasterTownGoodsModel goods, int line){
		GameObject game = GameView.CreateParts("Town/GoodsButton", parent);
		game.AddComponent<TownGoodsAction>();
		game.GetComponent<TownGoodsAction>().Setting(goods, line);
		game.GetComponent<TownGoodsAction>().uiPanel = CustomGameObject.Parent(parent).GetComponent<UIPanel>();
		game.GetComponent<TownGoodsAction>().UpdateUI();
		return game;
	}
	
	public void Setting(MasterTownGoodsModel goods, int line){
		this.goods = goods;
		this.uu = line;
	}
	
	int rank {
		get{
			return UserModel.myUser.arenaBattleRank;
		}
	}
	
	public void UpdateUI(){
		// Rows stack downward by index with a 10-unit gap: if height were 120, row 2 would sit 260
		// below startPos.
		CustomGameObject.SetPositionY(gameObject, startPos - uu * (height + 10));
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = goods.masterItem.name;
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = goods.masterItem.shortDisplayDetail;
		CustomGameObject.FindChild(gameObject, "Icon").GetComponent<UISprite>().spriteName = "item_icon_" + goods.masterItem.type.ToString("D2");
		// The price is wrapped in red NGUI color markup when the player's gameMoney is below the
		// sell price.
		CustomGameObject.FindChild(gameObject, "Gold").GetComponent<UILabel>().text = UserModel.myUser.gameMoney >= goods.sell ? goods.sell.ToString() : "[FF0000]" + goods.sell.ToString() + "[-]";
		CustomGameObject.FindChild(gameObject, "Count").GetComponent<UILabel>().text = "(所持数 " + goods.masterItem.haveCount + ")";
		
		GameView.UpdateButtonAction(gameObject, Action);
	}
	
	public void Action(){
		// The coroutine runs on GameCore rather than on this row, so destroying the row does not
		// stop it.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods));
	}
}
