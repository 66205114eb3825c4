/*
 * Runs the home screen panel. Create builds it, stores the component in the static instance and
 * calls Init, which layers the banner and front panels, fills the banner carousel and schedules
 * its layout. Every frame, Update turns flick input into a rotation of four party units between
 * four slots, restacks and tints each unit by its height, and advances the carousel every three
 * seconds. The counters count and unitp are shared by the rotation code and the unit info box.
 * UpdateUI refreshes units, menu buttons, header and footer, and the button handlers open other
 * screens through GameCore controllers, ignoring taps while tutorialPoint is nonzero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeMainAction : CommonAction
{
	public static HomeMainAction instance = null;
	/// <summary>
	/// Builds the Home/Main panel at the given depth and sets the static instance to its component
	/// before Init runs.
	/// </summary>
	public static GameObject Create (GameObject parent, int depth, float time = 0.3f)
	{
		DestroyImmediate(instance);
		GameObject obj = GameView.CreatePanel ("Home/Main", parent, depth);
		
		instance = obj.GetComponent<HomeMainAction>();

		obj.GetComponent<HomeMainAction>().Init();
		return obj;
	}

	/// <summary>
	/// Each of these lookups searches the hierarchy again on every access and caches nothing.
	/// Units, TopAnchor and BottomAnchor sit under Front, and Mail, Info, Banners and
	/// BannerPointers sit under TopAnchor.
	/// </summary>
	private GameObject Front {
		get {
			return CustomGameObject.FindChild(gameObject, "Front");
		}
	}

	private GameObject Mail {
		get {
			return CustomGameObject.FindChild(TopAnchor, "Mail");
		}
	}
	private GameObject Info {
		get {
			return CustomGameObject.FindChild(TopAnchor, "Info");
		}
	}

	private GameObject Buttons {
		get {
			return CustomGameObject.FindChild(BottomAnchor, "Buttons");
		}
	}

	private GameObject Units {
		get {
			return CustomGameObject.FindChild(Front, "Units");
		}
	}

	private GameObject Banners {
		get {
			return CustomGameObject.FindChild(TopAnchor, "Banners");
		}
	}
	private GameObject Grid {
		get {
			return CustomGameObject.FindChild(Banners, "Grid");
		}
	}

	private GameObject Pointers {
		get {
			return CustomGameObject.FindChild(TopAnchor, "BannerPointers");
		}
	}
	/// <summary>
	/// GridP holds one pointer object per banner, created in step with the banners in Init.
	/// </summary>
	private GameObject GridP {
		get {
			return CustomGameObject.FindChild(Pointers, "Grid");
		}
	}

	protected override GameObject TopAnchor {
		get {
			return CustomGameObject.FindChild(Front, "TopAnchor");
		}
	}
	
	protected override GameObject BottomAnchor {
		get {
			return CustomGameObject.FindChild(Front, "BottomAnchor");
		}
	}

	/// <summary>
	/// Runs every frame, so unit depths and tints follow the units while their tweens move them,
	/// and the banner timer keeps counting.
	/// </summary>
	public void Update()
	{
		FlickAction ();
		UpdateUnitsDepth ();
		UpdateHomeBanner ();
	}

	public void Init()
	{
		// Banners draw three above this panel's depth and Front draws five above it, so units and
		// anchors stay over the carousel.
		Banners.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 3;
		Front.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 5;
		
		// count is the banner's index in the sorted list. Each banner stores its own pointer so
		// that FinishedForBanner can later switch it through ActivePointer.
		int count = 0;
		foreach (InfoHomeBannerModel model in banners) {
			GameObject obj = HomeBannerAction.Generate(Grid, model, count);
			obj.GetComponent<HomeBannerAction>().Pointer = HomeBannerAction.GenerateForPointer(GridP);
			count++;
		}
		
		// Layout is deferred to a coroutine that spreads its steps over the next two frames.
		StartCoroutine (SettingScrollForBanners ());
	}
	/// <summary>
	/// Seconds since the carousel last moved. The auto-advance and FinishedForBanner both reset it
	/// to zero.
	/// </summary>
	float time = 0.0f;
	private void UpdateHomeBanner()
	{
		// With zero or one banner there is nothing to rotate to, so the timer never advances.
		if(banners.Count < 2) {
			return;	
		}
		
		time += RealTime.deltaTime;
		if (time >= 3f) {
			time = 0.0f;
			// Finds the index of the centered child and steps to the next one, wrapping around.
			// With three banners and index 2 centered, pos + 1 = 3 reaches childCount, so index 0
			// is centered next.
			int pos = 0;
			for(int i = 0 ; i < Grid.transform.childCount ; i++) {
				Transform trans = Grid.transform.GetChild(i);
				if(trans == Grid.GetComponent<UICenterOnChildCustom>().centeredObject.transform) {
					pos = i;
					break;
				}
			}
			pos = (pos + 1 >= Grid.transform.childCount) ? 0 : pos + 1;
			Grid.GetComponent<UICenterOnChildCustom>().CenterOn(Grid.transform.GetChild(pos));
		}
	}

	IEnumerator SettingScrollForBanners()
	{
		// Registers FinishedForBanner as the centering start callback. After one frame it lays out
		// the pointer grid and the banner grid and recenters; after a second frame it resets the
		// scroll view.
		Grid.GetComponent<UICenterOnChildCustom>().onStart = new UICenterOnChildCustom.OnStart (FinishedForBanner);
		yield return null;
		GridP.GetComponent<UIGrid>().Reposition ();
		Grid.GetComponent<UIGrid>().Reposition ();
		Grid.GetComponent<UICenterOnChildCustom>().Recenter ();
		yield return null;
		Banners.GetComponent<UIScrollView>().ResetPosition ();
	}

	/// <summary>
	/// Restarts the three-second wait whenever centering starts, and turns on only the pointer of
	/// the centered banner; all other pointers are turned off.
	/// </summary>
	void FinishedForBanner()
	{
		time = 0.0f;
		for(int i = 0 ; i < Grid.transform.childCount ; i++) {
			Transform trans = Grid.transform.GetChild(i);
			trans.gameObject.GetComponent<HomeBannerAction>().ActivePointer(trans == Grid.GetComponent<UICenterOnChildCustom>().centeredObject.transform);
		}
	}

	/// <summary>
	/// The list is loaded once from InfoHomeBannerModel.Opens but re-sorted by ascending priority
	/// on every access. Priorities 3, 1, 2 come back as 1, 2, 3, so Init's banner 0 has the lowest
	/// priority value.
	/// </summary>
	List<InfoHomeBannerModel> banners_;
	List<InfoHomeBannerModel> banners {
		get {
			if(banners_ == null) {
				banners_ = InfoHomeBannerModel.Opens ();
			}
			banners_.Sort (delegate(InfoHomeBannerModel x, InfoHomeBannerModel y) {
				return x.priority - y.priority;	
			});
			return banners_;
		}
	}
	
	/// <summary>
	/// Units are refreshed first, then menu buttons, header and footer.
	/// </summary>
	public void UpdateUI()
	{
		UpdateUnits ();
		UpdateMenuButton ();
		UpdateHeader ();
		UpdateFooter ();
	}

	public override void UpdateHeader ()
	{
		CustomGameObject.FindChild (Header, "PlayerName").GetComponent<UILabel> ().text = UserModel.myUser.displayName;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Header, "PlayerName"), ActionUserInfo, 1);
		// Adding string.Empty turns the numbers into label text.
		CustomGameObject.FindChild (Header, "Rank/Value").GetComponent<UILabel> ().text = string.Empty + UserModel.myUser.level + string.Empty;
		CustomGameObject.FindChild (Header, "Stone/Num").GetComponent<UILabel> ().text = string.Empty + UserModel.myUser.gameCoin + string.Empty;
		CustomGameObject.FindChild (Header, "Gold/Num").GetComponent<UILabel> ().text = string.Empty + UserModel.myUser.gameMoney + string.Empty;
		// The experience bar is filled from exp against needExp.
		GameView.UpdateSlider (CustomGameObject.FindChild (Header, "ExpBase"), UserModel.myUser.exp, UserModel.myUser.needExp);
	}

	public void UpdateUnits()
	{
		// Without a selected party the whole unit area is hidden. UpdateUnitInfo still runs and
		// hides the info box, because it finds no party either.
		if (UserPartyModel.GetNowSelect () == null) {
			Units.SetActive(false);
		} else {
			// Slots Unit1 to Unit4 show party members 1 to 4. The component is added only when
			// missing, so repeated calls reuse it, and each tap passes that member to ActionUnit.
			for(int i = 1 ; i <= 4 ; i++) {
				if(CustomGameObject.FindChild(Units, "Unit" + i).GetComponent<BattleUnitAction>() == null) {
					CustomGameObject.FindChild(Units, "Unit" + i).AddComponent<BattleUnitAction>();
				}
				CustomGameObject.FindChild(Units, "Unit" + i).GetComponent<BattleUnitAction>().SettingHomeForUserUnit(UserPartyModel.GetNowSelect().GetMemeber(i));
				GameView.UpdateButtonAction(CustomGameObject.FindChild(CustomGameObject.FindChild(Units, "Unit" + i), "Unit"), ActionUnit, UserPartyModel.GetNowSelect().GetMemeber(i), 1);
			}
		}
		UpdateUnitInfo ();
	}
	
	public void UpdateUnitInfo()
	{
		GameObject UnitInfo = CustomGameObject.FindChild(Units, "UnitInfo");

		// unitp % 4 + 1 is the member in the front slot. At the start value 8 it is member 1;
		// after one right flick (9) it is member 2; after one left flick (7) it is member 4.
		int point = unitp % 4 + 1;
		UserUnitModel unit = UserPartyModel.GetNowSelect () != null ? UserPartyModel.GetNowSelect().GetMemeber (point) : null;

		if (unit == null) {
			UnitInfo.SetActive(false);
		} else {
			UnitInfo.SetActive(true);
			CustomGameObject.FindChild(UnitInfo, "Name").GetComponent<UILabel>().text = unit.name;
			CustomGameObject.FindChild(UnitInfo, "Rank").GetComponent<UISprite>().spriteName = unit.rankSpriteName();
			CustomGameObject.FindChild(UnitInfo, "Element").GetComponent<UISprite>().spriteName = unit.elementSpriteName();
			CustomGameObject.FindChild(UnitInfo, "Lv").GetComponent<UILabel>().text = "Lv." + unit.lv;
			// Uses NGUI colour markup. A totalAdd of 5 shows as a green +5, and zero or less
			// leaves the label empty.
			CustomGameObject.FindChild(UnitInfo, "Plus").GetComponent<UILabel>().text = unit.totalAdd > 0 ? "[00FF00]+" + unit.totalAdd + "[-]" : string.Empty;
			
			// The power-up badge appears only for a positive count, which it displays.
			if (unit.powerUpCount > 0) {
				CustomGameObject.FindChild(UnitInfo, "powerUp").SetActive(true);
				CustomGameObject.FindChild(UnitInfo, "powerUp/Label").GetComponent<UILabel>().text = unit.powerUpCount.ToString();
			} else {
				CustomGameObject.FindChild(UnitInfo, "powerUp").SetActive(false);
			}
			
			GameObject EquipInfo = CustomGameObject.FindChild(UnitInfo, "EquipInfo");
			
			// Each of the five equipment rows shows the item name, or grey placeholder text when
			// that slot is empty.
			CustomGameObject.FindChild(EquipInfo, "E1/Val1").GetComponent<UILabel>().text = unit.equip_1 == null ? "[666666]装備なし[-]" : unit.equip_1.name;
			CustomGameObject.FindChild(EquipInfo, "E2/Val1").GetComponent<UILabel>().text = unit.equip_2 == null ? "[666666]装備なし[-]" : unit.equip_2.name;
			CustomGameObject.FindChild(EquipInfo, "E3/Val1").GetComponent<UILabel>().text = unit.equip_3 == null ? "[666666]装備なし[-]" : unit.equip_3.name;
			CustomGameObject.FindChild(EquipInfo, "E4/Val1").GetComponent<UILabel>().text = unit.equip_4 == null ? "[666666]装備なし[-]" : unit.equip_4.name;
			CustomGameObject.FindChild(EquipInfo, "E5/Val1").GetComponent<UILabel>().text = unit.equip_5 == null ? "[666666]装備なし[-]" : unit.equip_5.name;

			// The equip button carries the displayed unit as its parameter.
			GameView.UpdateButtonAction (CustomGameObject.FindChild(EquipInfo, "EquipButton"), ActionEquip, unit, 1);
		}
	}

	/// <summary>
	/// Opens the equipment screen for the unit in param. Nothing happens while tutorialPoint is
	/// nonzero.
	/// </summary>
	private void ActionEquip(object param)
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		// param is cast with as, so a value that is not a UserUnitModel reaches Unit as null.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EquipController> ().Unit (param as UserUnitModel));
	}

	/// <summary>
	/// Rotation counters updated together by UnitRight and UnitLeft. Unit k sits in slot (k - 1 +
	/// count) % 4 + 1. Both counters start at 8 and return to 8 on reaching a multiple of 4, which
	/// keeps them between 5 and 11 without changing their remainder mod 4.
	/// </summary>
	int count = 8;
	int unitp = 8;

	/// <summary>
	/// All four units are updated every frame from their current positions.
	/// </summary>
	void UpdateUnitsDepth()
	{
		UpdateUnitDepth (CustomGameObject.FindChild (Units, "Unit1"));
		UpdateUnitDepth (CustomGameObject.FindChild (Units, "Unit2"));
		UpdateUnitDepth (CustomGameObject.FindChild (Units, "Unit3"));
		UpdateUnitDepth (CustomGameObject.FindChild (Units, "Unit4"));
	}

	/// <summary>
	/// A unit below y -90 is drawn in front (Unit -4, Shadow -5), a unit above it behind (-8, -9),
	/// and a unit at exactly -90 in between (-6, -7). The shadow is always one depth below its
	/// unit.
	/// </summary>
	void UpdateUnitDepth(GameObject Unit)
	{
		int basePoint = -10;
		if (CustomGameObject.LocalPosition (Unit).y < -90) {
			CustomGameObject.FindChild (Unit, "Unit").GetComponent<UISprite> ().depth = 6 + basePoint;
			CustomGameObject.FindChild (Unit, "Shadow").GetComponent<UISprite> ().depth = 5 + basePoint;
		} else if (CustomGameObject.LocalPosition (Unit).y > -90) {
			CustomGameObject.FindChild (Unit, "Unit").GetComponent<UISprite> ().depth = 2 + basePoint;
			CustomGameObject.FindChild (Unit, "Shadow").GetComponent<UISprite> ().depth = 1 + basePoint;;
		} else {
			GameView.UpdateAllColor (CustomGameObject.FindChild (Unit, "Unit"), new Color(0.7f, 0.7f, 0.7f, 1.0f));
			CustomGameObject.FindChild (Unit, "Unit").GetComponent<UISprite> ().depth = 4 + basePoint;
			CustomGameObject.FindChild (Unit, "Shadow").GetComponent<UISprite> ().depth = 3 + basePoint;;
		}
		// Brightness grows with distance from y 0. At y -180, plus is 0.5 and the unit is drawn
		// pure white; at y 0 it is drawn at half grey.
		float plus = 0.5f * Mathf.Abs(CustomGameObject.LocalPosition (Unit).y) / 180f;
		GameView.UpdateAllColor (CustomGameObject.FindChild (Unit, "Unit"), new Color(0.5f + plus, 0.5f + plus, 0.5f + plus, 1.0f));
	}

	/// <summary>
	/// Rotates the units on a finished flick. Nothing happens during the tutorial, when either
	/// isHeightArea check fails, or while the press is still held. A right flick calls UnitRight
	/// and a left flick calls UnitLeft.
	/// </summary>
	void FlickAction ()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		if (!GameCore.clickManager.isHeightArea (0.4f)) {
			return;
		}
		
		if (!GameCore.clickManager.isHeightArea (0.3f, true)) {
			return;
		}
		
		if (GameCore.clickManager.isPress) {
			return;
		}
		
		if (GameCore.clickManager.isFlickForRight) {
			UnitRight ();
		} else if (GameCore.clickManager.isFlickForLeft) {
			UnitLeft();
		} else if (GameCore.clickManager.isRelease) {
		}
	}

	/// <summary>
	/// Moves every unit one slot down, with slot 1 wrapping to 4. At count 8, Unit1 goes from slot
	/// 1 to 4 and Unit2 from 2 to 1. count then falls and unitp rises, so the info box switches to
	/// member 2.
	/// </summary>
	void UnitRight()
	{
		// c is read before count changes, so all four paths are computed from the same positions.
		int c = count;
		
		MovePath (CustomGameObject.FindChild (Units, "Unit1"), (0 + c) % 4 + 1, (3 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit2"), (1 + c) % 4 + 1, (0 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit3"), (2 + c) % 4 + 1, (1 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit4"), (3 + c) % 4 + 1, (2 + c) % 4 + 1);
		count--;
		unitp++;
		if (count % 4 == 0) {
			count = 8;
		}
		if (unitp % 4 == 0) {
			unitp = 8;
		}
		
		UpdateUnitInfo ();
	}

	/// <summary>
	/// The mirror of UnitRight: each unit moves one slot up, with slot 4 wrapping to 1. At count 8,
	/// Unit4 goes from slot 4 to 1, and unitp falls to 7, so the info box shows member 4.
	/// </summary>
	void UnitLeft()
	{
		int c = count;
		
		MovePath (CustomGameObject.FindChild (Units, "Unit1"), (0 + c) % 4 + 1, (1 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit2"), (1 + c) % 4 + 1, (2 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit3"), (2 + c) % 4 + 1, (3 + c) % 4 + 1);
		MovePath (CustomGameObject.FindChild (Units, "Unit4"), (3 + c) % 4 + 1, (4 + c) % 4 + 1);
		count++;
		unitp--;
		if (count % 4 == 0) {
			count = 8;
		}
		if (unitp % 4 == 0) {
			unitp = 8;
		}

		UpdateUnitInfo ();
	}

	/// <summary>
	/// Builds a local-space path from the unit's current position, through two waypoints for the
	/// step from startPos to endPos, to the anchor Area1 to Area4 of the target slot. It then
	/// tweens position and scale together. The eight branches cover every step between neighbouring
	/// slots, which are the only steps UnitRight and UnitLeft produce.
	/// </summary>
	void MovePath(GameObject obj, int startPos, int endPos)
	{
		List<Vector3> path = new List<Vector3>();
		float scale = 0;
		Color color = Color.white;

		path.Add (CustomGameObject.LocalPosition(obj));//nowPos

		if (startPos == 1 && endPos == 2) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area3_2")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area3_1")));
			scale = 1f;
		} else if (startPos == 2 && endPos == 3) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area2_2")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area2_1")));
			scale = 0.75f;
		} else if (startPos == 3 && endPos == 4) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area1_1")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area1_2")));
			scale = 1f;
		} else if (startPos == 4 && endPos == 1) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area4_2")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area4_1")));
			// A unit arriving in slot 1 grows to 1.5, one arriving in slot 3 shrinks to 0.75, and
			// one arriving in slot 2 or 4 is scaled to 1.
			scale = 1.5f;
		} else if (startPos == 1 && endPos == 4) {
			path.Add(CustomGameObject.LocalPosition(CustomGameObject.FindChild(Units, "Area4_1")));
			path.Add(CustomGameObject.LocalPosition(CustomGameObject.FindChild(Units, "Area4_2")));
			scale = 1f;
		} else if (startPos == 4 && endPos == 3) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area1_2")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area1_1")));
			scale = 0.75f;
		} else if (startPos == 3 && endPos == 2) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area2_1")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area2_2")));
			scale = 1f;
		} else if (startPos == 2 && endPos == 1) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area3_1")));
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area3_2")));
			scale = 1.5f;
		}
		
		if (endPos == 1) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area1")));
		} else if (endPos == 2) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area2")));
		} else if (endPos == 3) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area3")));
		} else if (endPos == 4) {
			path.Add (CustomGameObject.LocalPosition (CustomGameObject.FindChild (Units, "Area4")));
		}
		
		// Both tweens last 0.1 seconds per path point, so a four-point path takes 0.4 seconds.
		iTween.MoveTo (obj, iTween.Hash ("movetopath", false, "path", path.ToArray(), "time", path.Count * 0.1f, "easetype", iTween.EaseType.linear, "islocal", true));
		iTween.ScaleTo (obj, iTween.Hash ("scale", new Vector3(scale, scale, 1), "time", path.Count * 0.1f, "easetype", iTween.EaseType.easeInOutQuad));
	}

	/// <summary>
	/// Opens the unit detail screen. Taps during the tutorial and a null member are ignored.
	/// </summary>
	public void ActionUnit(object userUnit)
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		if (userUnit == null) {
			return;
		}
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().Detail (userUnit as UserUnitModel));
	}

	public void UpdateMenuButton()
	{
		// The mail badge shows the count of new mail only when it is positive, and then the icon's
		// rotation tween also plays.
		int mailCount = UserMailModel.GetMailCountForNew ();
		CustomGameObject.FindChild (Mail, "Count").SetActive (mailCount > 0);
		CustomGameObject.FindChild (Mail, "Count/Value").GetComponent<UILabel> ().text = mailCount + "";
		if (mailCount > 0) {
			CustomGameObject.FindChild(Mail, "Icon").GetComponent<TweenRotation>().Play();
		}
		GameView.UpdateButtonAction (Mail, ActionMail, 1);
		GameView.UpdateButtonAction (Info, ActionInfo, 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild(Buttons, "Button1"), ActionQuest, 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild(Buttons, "Button2"), ActionSpecial, 1);
		// The event button's marker shows only while at least one open event world is a guerrilla
		// one.
		CustomGameObject.FindChild (Buttons, "Button2/Guerrilla").SetActive (
			MasterWorldModel.GetOpensForEvent ().FindAll (x => x.isGuerrilla && x.isOpen) != null &&
			MasterWorldModel.GetOpensForEvent ().FindAll (x => x.isGuerrilla && x.isOpen).Count > 0
		);
		GameView.UpdateButtonAction (CustomGameObject.FindChild(Buttons, "Button3"), ActionArena, 1);

		// The fire mark is hidden only at exactly zero battle points.
		if (UserModel.myUser.arenaNowBp == 0) {
			CustomGameObject.FindChild (Buttons, "Button3/Fire").SetActive (false);
		} else {
			CustomGameObject.FindChild (Buttons, "Button3/Fire").SetActive (true);
		}
		// Pip n is on when arenaNowBp exceeds n - 1. With 3 points, Bp1 to Bp3 use header_bp_on
		// and Bp4 and Bp5 use header_bp_off.
		CustomGameObject.FindChild (Buttons, "Button3/BpBase/Bp1").GetComponent<UISprite> ().spriteName = UserModel.myUser.arenaNowBp > 0 ? "header_bp_on" : "header_bp_off";
		CustomGameObject.FindChild (Buttons, "Button3/BpBase/Bp2").GetComponent<UISprite> ().spriteName = UserModel.myUser.arenaNowBp > 1 ? "header_bp_on" : "header_bp_off";
		CustomGameObject.FindChild (Buttons, "Button3/BpBase/Bp3").GetComponent<UISprite> ().spriteName = UserModel.myUser.arenaNowBp > 2 ? "header_bp_on" : "header_bp_off";
		CustomGameObject.FindChild (Buttons, "Button3/BpBase/Bp4").GetComponent<UISprite> ().spriteName = UserModel.myUser.arenaNowBp > 3 ? "header_bp_on" : "header_bp_off";
		CustomGameObject.FindChild (Buttons, "Button3/BpBase/Bp5").GetComponent<UISprite> ().spriteName = UserModel.myUser.arenaNowBp > 4 ? "header_bp_on" : "header_bp_off";
	
	}

	public void ActionMail()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MailController> ().List ());
	}

	public void ActionInfo()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}

		// Opens the news web view at the INFO_NEWS_URL master value, attached to GameCore's Main
		// object.
		WebViewWindowAction.Create (GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString("INFO_NEWS_URL"), 30000);
	}

	/// <summary>
	/// During the tutorial the quest button only advances the tutorial, and only at tutorialPoint
	/// 2. Otherwise an item overflow warning comes before a unit overflow warning, and the normal
	/// world opens only when neither applies.
	/// </summary>
	public void ActionQuest()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			if(tutorialPoint == 2) {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC <TutorialController> ().Next());
			}
			return;
		}
		
		if (UserModel.myUser.isOverItem) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController> ().WarningCount ());
		} else if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningCount ());
		} else {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().NormalWorld ());
		}
	}
	
	/// <summary>
	/// Uses the same overflow checks as ActionQuest. selectWorld is reset to 0 before the event
	/// world loads, and the tutorial is never advanced from here.
	/// </summary>
	public void ActionSpecial()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		if (UserModel.myUser.isOverItem) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController> ().WarningCount ());
		} else if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningCount ());
		} else {
			GameValue.selectWorld = 0;
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().EventWorld ());
		}
	}
	
	public void ActionArena()
	{
		// チュートリアルの制御
		if (tutorialPoint != 0) {
			return;
		}
		
		// Opens the arena top screen when no tutorial step is active.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController>().Top ());
	}
}
