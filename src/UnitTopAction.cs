/*
 * Builds the unit menu's top screen: the party strip plus a scrolling column of buttons that lead
 * to the other unit screens. Create puts the main panel two depths above the parent and the scroll
 * panel one above it. It sets selectValue to -1 so no party slot starts highlighted. Update checks
 * for flicks every frame so a horizontal swipe changes the shown party.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitTopAction : UnitCommonAction {
	public static UnitTopAction instance = null;
	
	public static GameObject Create(GameObject parent, int depth) {
		DestroyImmediate(instance);
		GameObject panel = GameView.CreatePanel("Unit/Top", parent, depth);
		instance = panel.AddComponent<UnitTopAction>();
		instance.MainPanel.GetComponent<UIPanel>().depth = depth + 2;
		instance.ScrollPanel.GetComponent<UIPanel>().depth = depth + 1;
		GameValue.selectValue = -1;
		instance.SettingScroll();
		instance.UpdateUI();
		return panel;
	}

	/// <summary>
	/// A separate member with the same lookup as the base property, not an override; code in
	/// UnitCommonAction still goes through the virtual one.
	/// </summary>
	private GameObject Party { get { return CustomGameObject.FindChild(TopAnchor, "Party"); } }
	/// <summary>
	/// Waits one frame, then sets the drag position back to the start.
	/// </summary>
	protected override IEnumerator _SettingScroll() {
		yield return null;
		scrollView.SetDragAmount(0 ,0, false);
	}

	public void UpdateUI() {
		UpdateBackButton("Home", "MainFromNonTitle");
		UpdateFooter();
		UpdateParty();
		UpdateButtons();
	}
	
	public void UpdateButtons() {
		// Each of these buttons gets a drag scroll view, so a drag that starts on it still scrolls
		// the panel.
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button1").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button2").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button3").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button4").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button5").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/Button6").AddComponent<UIDragScrollView>().scrollView = scrollView;
		CustomGameObject.FindChild(ScrollPanel, "Objects/EditButton1").AddComponent<UIDragScrollView>().scrollView = scrollView;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button1"), "Compose", "Base");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button2"), "Evolution", "Base");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button3"), "Skill", "Base");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button4"), "Crystal", "Base");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button5"), "Unit", "List");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button6"), "UnitSell", "List");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/Button7"), "Book", "List");
		GameView.UpdateButtonAction(CustomGameObject.FindChild(ScrollPanel, "Objects/EditButton1"), "Party", "Edit");
		// EndPos follows the last button, Button7.
		CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.FindChild(ScrollPanel, "Objects/Button7").GetComponent<ButtonAction>().endPos);
	}

	public void Update() {
		FlickAction();
	}

	private void FlickAction() {
		// While pressed nothing changes. A right flick steps to the previous party and a left
		// flick to the next.
		if (GameCore.clickManager.isPress) {
		} else if (GameCore.clickManager.isFlickForRight) {
			ActionParty(-1);
		} else if (GameCore.clickManager.isFlickForLeft) {
			ActionParty(1);
		} else if (GameCore.clickManager.isRelease) {
		}
	}

	/// <summary>
	/// Empty slot or no party opens the party editor; a filled slot opens that unit's detail.
	/// </summary>
	public override void ActionPartySelect(object param) {
		UserUnitModel userUnit = UserPartyModel.GetNowSelect() != null ? UserPartyModel.GetNowSelect().GetMemeber((int)param) : null;
		if (userUnit == null) {			
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().Edit());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
		}
	}
}
