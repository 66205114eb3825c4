/*
 * Drives one entry of the battle command strip, which shows a skill, a normal attack or an item in
 * the "Battle/SkillSelect" prefab. A static factory instantiates the prefab and attaches this
 * component. One of the UpdateFor overloads then fills its labels and icons, and SetPositionX
 * places it by line. Each frame Update makes the entry fully visible or invisible by comparing its
 * X position with the scroll's offset.
 */
using UnityEngine;

public class BattleSkillSelectAction : CommonAction {

	public static GameObject Create() {
		// Entries built here sit under the scroll's "Objects" child, so their visibility follows
		// the scroll offset through isShow.
		var objectOnHierarchy = GameView.CreateParts("Battle/SkillSelect", CustomGameObject.FindChild(BattleAction.Instance.SelectScroll, "Objects"));

		// Y軸のリセットを行う.
		CustomGameObject.SetPositionY(objectOnHierarchy, 0);

		objectOnHierarchy.AddComponent<BattleSkillSelectAction>();

		return objectOnHierarchy;
	}

	public static GameObject CreateForPage() {
		// The page variant is parented to the command window directly and keeps the prefab's Y
		// position.
		var objectOnHierarchy = GameView.CreateParts("Battle/SkillSelect", BattleAction.Instance.CommandWindow);

		objectOnHierarchy.AddComponent<BattleSkillSelectAction>();

		return objectOnHierarchy;
	}


	// UI要素の座標情報を返却する.
	public int offsetX { get { return (int)BattleAction.Instance.SelectScroll.transform.localPosition.x; } }
	/// <summary>
	/// This is the negated local X, so offsetX - x equals scroll X + entry X, the entry's place
	/// relative to the view.
	/// </summary>
	public int x { get { return -(int)gameObject.transform.localPosition.x; } }
	// 1要素のx方向の幅情報を返却する.
	public int width { get { return 195; } }

	// ビューの中心位置に描画対象のUI要素(ゲームオブジェクト)が存在するかどうかを判定する.
	public bool isShow { get { return (-width * 3 <= (offsetX - x) && !((offsetX - x) > width * 3)); } }

	// Update is called once per frame
	public void Update() {
		gameObject.GetComponent<UISprite>().alpha = isShow ? 1.0f : 0.0f;
	}

	public void UpdateForSkill(GameBattle.Unit unit) {
		GameView.UpdateAllSprite(gameObject, "battle_skill_red_btn");
		// This overload builds the normal attack entry with a fixed red frame, an MP cost of 0 and
		// no element icon.
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = "通常攻撃";
		CustomGameObject.FindChild(gameObject, "Element").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Type").GetComponent<UISprite>().spriteName = "skill_icon_special";
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = "MP";
		CustomGameObject.FindChild(gameObject, "UnLock").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = "0";
		CustomGameObject.FindChild(gameObject, "Type").SetActive(true);
		CustomGameObject.FindChild(gameObject, "Target").GetComponent<UISprite>().spriteName = "skill_icon_simple_2";
	}

	public void UpdateForSkill(GameBattle.Unit unit, GameSkillModel gameSkill) {
		GameView.UpdateAllSprite(gameObject, gameSkill.masterSkill.frameSprite);
		// The element icon is shown only when masterSkill.element is not 1.
		CustomGameObject.FindChild(gameObject, "Element").SetActive(gameSkill.masterSkill.element != 01);
		CustomGameObject.FindChild(gameObject, "Element").GetComponent<UISprite>().spriteName = gameSkill.masterSkill.zokuzeiSprite;
		CustomGameObject.FindChild(gameObject, "Type").GetComponent<UISprite>().spriteName = gameSkill.masterSkill.battleEffect.modeSprite;
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = "MP";
		CustomGameObject.FindChild(gameObject, "UnLock").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Type").SetActive(true);
		CustomGameObject.FindChild(gameObject, "Target").GetComponent<UISprite>().spriteName = gameSkill.masterSkill.battleEffect.targetSprite;

		// When current MP covers the cost the text is plain. Otherwise NGUI colour tags draw the
		// cost red and the name grey, and [-] closes each colour.
		if (unit.nowMp >= gameSkill.consume) {
			CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = gameSkill.consume.ToString();
			CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = gameSkill.masterSkill.name;
		} else {
			CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = "[FF0000]" + gameSkill.consume.ToString() + "[-]";
			CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = "[999999]" + gameSkill.masterSkill.name + "[-]";
		}
	}

	public void UpdateForItem(UserItemModel item) {
		GameView.UpdateAllSprite(gameObject, item.masterItem.frameSprite);
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = item.masterItem.name;
		CustomGameObject.FindChild(gameObject, "Element").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Type").SetActive(false);
		CustomGameObject.FindChild(gameObject, "UnLock").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = "×";
		// Shows "×" and the count GameBattle reports for this item id.
		CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = GameBattle.GetUseItemCount(item.id).ToString();
		CustomGameObject.FindChild(gameObject, "Target").GetComponent<UISprite>().spriteName = item.masterItem.battleEffect.targetSprite;
	}

	public void UpdateForItem(GameItemModel item) {
		GameView.UpdateAllSprite(gameObject, item.masterItem.frameSprite);
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = item.masterItem.name;
		CustomGameObject.FindChild(gameObject, "Element").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Type").SetActive(false);
		CustomGameObject.FindChild(gameObject, "UnLock").SetActive(false);
		CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = "";
		// Shows count over masterDungeon.item_mode, with an empty title.
		CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = item.count + "/" + GameBattle.masterDungeon.item_mode;
		CustomGameObject.FindChild(gameObject, "Target").GetComponent<UISprite>().spriteName = item.masterItem.battleEffect.targetSprite;
	}


	public void SetPositionX(int line) {
		CustomGameObject.SetPositionX(gameObject, width * (line - 2));
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(BattleAction.Instance.SelectScroll, "EndPos"), 320 + (line > 3 ? (line - 3) * width : 0f));
	}
}
