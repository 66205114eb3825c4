/*
 * Shows a floating damage or heal popup. A caller creates it from a prefab, fills in the amount
 * and flags with Setting and optionally SettingElement, then calls Play. Play runs Init, which
 * picks the background sprite, caption, digit visibility, colours and sort depths from those
 * fields, so they must be set first. The static depthPri is copied into each new instance's depth
 * at creation, and Init reads it again for sort ordering. End then removes the popup after a short
 * delay.
 */
using UnityEngine;
using System.Collections;

public class DamageAction : CommonAction
{
	/// <summary>
	/// Shared by all popups. Create copies it into depth for vertical stacking, while Init reads
	/// the static value directly for widget sort depths. Changing it between Create and Play
	/// therefore changes layering but not position.
	/// </summary>
	public static int depthPri = 0;
	public new static DamageAction Create(GameObject parent)
	{
		GameObject go = GameView.CreateParts("Effect/Damage", parent);
		go.GetComponent<DamageAction> ().depth = depthPri;
		return go.GetComponent<DamageAction> ();
	}

	/// <summary>
	/// Stack slot for this popup: Init places it at y = 75 * (depth + 1), so slot 0 sits at 75 and
	/// slot 2 at 225.
	/// </summary>
	public int depth;

	/// <summary>
	/// Each child accessor searches the hierarchy on every access, so repeated use in Init repeats
	/// the lookup.
	/// </summary>
	private GameObject Num{
		get{ return base.gameObject.FindChild("Num"); }
	}

	private GameObject Label{
		get{ return base.gameObject.FindChild("Label"); }
	}
	private GameObject Text{
		get{ return base.gameObject.FindChild("Text"); }
	}
	private GameObject Value{
		get{ return base.gameObject.FindChild("Value"); }
	}
	private GameObject Bg{
		get{ return base.gameObject.FindChild("Bg"); }
	}

	/// <summary>
	/// Caption sprite by priority: critical wins over guard, and guard over weak. With none of the
	/// three set it yields an empty name.
	/// </summary>
	private string spriteName{
		get{ 
			if(isCritical) return "text_critical";
			if(isGuard) return "text_defense";
			if(isWeak) return "text_weak";
			return string.Empty;
		}
	}

	/// <summary>
	/// Background sprite with the same priority as spriteName, then heal, then a miss frame when
	/// damage is below 1. For example, damage 0 with no flags gives d_miss. An empty result makes
	/// Init hide Bg.
	/// </summary>
	private string backSpriteName{
		get{ 
			if(isCritical) return "d_critical";
			if(isGuard) return "d_tolerance";
			if(isWeak) return "d_weak";
			if(isHeal) return "d_recovery";
			if(damage<1) return "d_miss";
			return string.Empty;
		}
	}

	public int damage;
	public bool isCritical;
	public bool isWeak;
	public bool isGuard;
	public bool isHeal;
	/// <summary>
	/// Picks the layout in Init: 1 uses the four per-digit labels under Num, and 2 uses the single
	/// Value label.
	/// </summary>
	private int type = 1;//1:normal, 2:char
	private int element = 1;//0:none, 1:none, 2:fire, 3:water, 4:wind, 5:earth, 6:light
	private float time;

	public void Start()
	{
	}

	public void Play()
	{
		Init ();
		// The coroutine runs on GameCore's behaviour rather than this one, so GameCore owns its
		// lifetime, and End's Destroy call is what removes the popup.
		GameCore.instance.StartCoroutine(End());
	}

	/// <summary>
	/// Only stores values; nothing is redrawn until Play calls Init, so call this first.
	/// </summary>
	public void Setting(int damage, bool isCritical, bool isWeak, bool isGuard, bool isHeal)
	{
		this.damage = damage;
		this.isCritical = isCritical;
		this.isWeak = isWeak;
		this.isGuard = isGuard;
		this.isHeal = isHeal;
	}

	/// <summary>
	/// Values other than 2 to 6 fall through to the gray gradient in Init and UpdateValue.
	/// </summary>
	public void SettingElement(int element)
	{//0:none, 1:none, 2:fire, 3:water, 4:wind, 5:earth, 6:light
		this.element = element;
	}

	private void Init()
	{
		gameObject.GetComponent<TweenScale>().Play();
		base.gameObject.SetPositionY ((75 * (depth + 1)));

		Bg.GetComponent<UISprite>().spriteName = backSpriteName;
		// An empty background name hides Bg by zero alpha rather than by deactivating it.
		// Otherwise the sprite is resized to its native pixel size.
		if(Bg.GetComponent<UISprite>().spriteName==string.Empty) Bg.GetComponent<UISprite>().alpha = 0.0f;
		else Bg.GetComponent<UISprite>().MakePixelPerfect();
		// Sort depths inside one popup are spaced from a base of (depthPri + 1) * 100: Bg +1,
		// digits +2 to +5, Text +6, Label +10. With depthPri 0 that gives 101, 102-105, 106 and
		// 110, and a higher depthPri lifts the whole popup above one drawn with a lower value.
		Bg.GetComponent<UISprite>().depth = (depthPri + 1) * 100 + 1;

		Label.GetComponent<UISprite>().depth = (depthPri + 1) * 100 + 10;
		Text.GetComponent<UILabel>().depth = (depthPri + 1) * 100 + 6;
		Num.FindChild("1000").GetComponent<UILabel>().depth = (depthPri + 1) * 100 + 2;
		Num.FindChild("100").GetComponent<UILabel>().depth = (depthPri + 1) * 100 + 3;
		Num.FindChild("10").GetComponent<UILabel>().depth = (depthPri + 1) * 100 + 4;
		Num.FindChild("1").GetComponent<UILabel>().depth = (depthPri + 1) * 100 + 5;
		if (type == 1) {
			Value.SetActive (false);
			// Leading digits are hidden by magnitude. Damage 45 shows only the tens and ones
			// labels, and damage 0 hides all four, leaving the miss background.
			Num.FindChild("1000").SetActive((damage>999));
			Num.FindChild("100").SetActive((damage>99));
			Num.FindChild("10").SetActive((damage>9));
			Num.FindChild("1").SetActive((damage>0));
			// Each label gets one decimal digit. Amounts above 9999 keep only their last four
			// digits, so 12345 displays as 2345.
			Num.FindChild("1000").GetComponent<UILabel>().text = string.Empty + ((damage / 1000) % 10);
			Num.FindChild("100").GetComponent<UILabel>().text = string.Empty + ((damage / 100) % 10);
			Num.FindChild("10").GetComponent<UILabel>().text = string.Empty + ((damage / 10) % 10);
			Num.FindChild("1").GetComponent<UILabel>().text = string.Empty + ((damage / 1) % 10);
			UpdateValue (Num.FindChild ("1000"));
			UpdateValue (Num.FindChild ("100"));
			UpdateValue (Num.FindChild ("10"));
			UpdateValue (Num.FindChild ("1"));
			UpdateText ();
			// Shifts Num left 12 units per hidden leading digit. The checks are not exclusive, so
			// the last matching one wins: damage 45 is moved to -12 and then to -24.
			if(damage<1000){
                Num.SetPosition(-12.0f, 0.0f, 0.0f);
            }
			if(damage<100){
				Num.SetPosition(-(12.0f * 2), 0.0f, 0.0f);
			}
			if(damage<10){
				Num.SetPosition(-(12.0f * 3), 0.0f, 0.0f);
			}
		} else if (type == 2) {
			// Alternate layout: a single bold label holds the whole amount and is hidden when
			// damage is 0 or less.
			Num.SetActive (false);
			Value.SetActive((damage>0));
			Value.GetComponent<UILabel> ().text = "[b]" + damage.ToString() + "[/b]";
			// The gradient choice here matches UpdateValue: heal first, then element.
			if (isHeal == true) {
				Color top = Color.white;
				Color bottom = new Color (0.2509804f, 1f, 0.2509804f, 1f);
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else {
				if (element == 2) {//fire
					Color top = Color.white;
					Color bottom = Color.red;
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				} else if (element == 3) {//water
					Color top = Color.white;
					Color bottom = Color.blue;
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				} else if (element == 4) {//wind
					Color top = Color.white;
					Color bottom = Color.green;
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				} else if (element == 5) {//soil
					Color top = Color.white;
					Color bottom = Color.yellow;
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				} else if (element == 6) {//holy&dark
					Color top = Color.white;
					Color bottom = new Color (1f, 0f, 1f, 1f);
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				} else {//none
					Color top = Color.white;
					Color bottom = new Color (0.78431374f, 0.78431374f, 0.78431374f, 1f);
					Value.GetComponent<UILabel> ().gradientTop = top;
					Value.GetComponent<UILabel> ().gradientBottom = bottom;
				}
			}
		}
	}

	/// <summary>
	/// Caption priority is heal, then critical, guard, weak. When none applies, the label's text
	/// and colours are left as they were.
	/// </summary>
	public void UpdateText()
	{
		if (isHeal == true) {
			Color top = Color.white;
			Color bottom = Color.green;
			Color effect = new Color(0f, 0.28627452f, 0f, 1f);
			Text.GetComponent<UILabel> ().gradientTop = top;
			Text.GetComponent<UILabel> ().gradientBottom = bottom;
			Text.GetComponent<UILabel> ().effectColor = effect;
			Text.GetComponent<UILabel>().text = "RECOVER";
		} else {
			if (isCritical == true) {
				Color top = Color.white;
				Color bottom = Color.yellow;
				Color effect = new Color (0.28627452f, 0.28627452f, 0f, 1f);
				Text.GetComponent<UILabel> ().gradientTop = top;
				Text.GetComponent<UILabel> ().gradientBottom = bottom;
				Text.GetComponent<UILabel> ().effectColor = effect;
				Text.GetComponent<UILabel>().text = "CRITICAL!";
			} else if (isGuard == true) {
				Color top = Color.white;
				Color bottom = new Color (0.78431374f, 0.78431374f, 0.78431374f, 1f);
				Color effect = new Color (0.28627452f, 0.28627452f, 0.28627452f, 1f);
				Text.GetComponent<UILabel> ().gradientTop = top;
				Text.GetComponent<UILabel> ().gradientBottom = bottom;
				Text.GetComponent<UILabel> ().effectColor = effect;
				Text.GetComponent<UILabel>().text = "DEFENCE!";
			} else if (isWeak == true) {
				Color top = Color.white;
				Color bottom = Color.red;
				Color effect = new Color (0.28627452f, 0f, 0f, 1f);
				Text.GetComponent<UILabel> ().gradientTop = top;
				Text.GetComponent<UILabel> ().gradientBottom = bottom;
				Text.GetComponent<UILabel> ().effectColor = effect;
				Text.GetComponent<UILabel>().text = "WEAK!";
			}
		}
	}

	/// <summary>
	/// The parameter shadows the Value property, so colours go to the passed label. Heal overrides
	/// element, and element 0, 1 or any unlisted value gets the gray gradient.
	/// </summary>
	public void UpdateValue(GameObject Value)
	{
		if (isHeal == true) {
			Color top = Color.white;
			Color bottom = new Color (0.2509804f, 1f, 0.2509804f, 1f);
			Value.GetComponent<UILabel> ().gradientTop = top;
			Value.GetComponent<UILabel> ().gradientBottom = bottom;
		} else {
			if (element == 2) {//fire
				Color top = Color.white;
				Color bottom = Color.red;
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else if (element == 3) {//water
				Color top = Color.white;
				Color bottom = Color.blue;
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else if (element == 4) {//wind
				Color top = Color.white;
				Color bottom = Color.green;
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else if (element == 5) {//soil
				Color top = Color.white;
				Color bottom = Color.yellow;
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else if (element == 6) {//holy&dark
				Color top = Color.white;
				Color bottom = new Color (1f, 0f, 1f, 1f);
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			} else {//none
				Color top = Color.white;
				Color bottom = new Color (0.78431374f, 0.78431374f, 0.78431374f, 1f);
				Value.GetComponent<UILabel> ().gradientTop = top;
				Value.GetComponent<UILabel> ().gradientBottom = bottom;
			}
		}
	}

	//通常
	//fire火属性
	//water水属性
	//wind風属性
	//soil土属性
	//dark闇属性
	//light光属性

	//クリティカル critical
	//防御 tolerance
	//弱点 weak
	//回復 recovery

	public IEnumerator End()
    {
        //エフェクト終了まで待機
        yield return null;
		// Fixed 0.8 second lifetime after one frame; Destroy removes the whole popup object.
		yield return new WaitForSeconds (0.8f);
		Destroy (base.gameObject);
	}

}
