/*
 * Presents one battle unit, enemy or player, from the "Battle/Enemy" prefab and keeps it in step
 * with a GameBattle.Unit. SettingUnit binds the unit, stores this component in unit.reference and
 * seeds the gauge values. Later setters such as UpdateRightNowUnit and UpdateAsyncMp only move
 * target values. Each frame Update steps the shown HP and MP toward those targets, cycles
 * status-effect icons and toggles the marker on the selected enemy. Other methods re-skin the
 * sprite, lay units out, and play the death fade and drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class BattleUnitAction : CommonAction {

	/// <summary>
	/// SettingUnit has to run before UpdateNormalEnemy, which reads the bound unit for the sprite,
	/// HP bar, shadow and dead state.
	/// </summary>
	public static GameObject Create(GameObject parent, GameBattle.Unit unit) {
		var gameObject = GameView.CreateParts("Battle/Enemy", parent);

		gameObject.AddComponent<BattleUnitAction>();

		gameObject.GetComponent<BattleUnitAction>().SettingUnit(unit);

		gameObject.GetComponent<BattleUnitAction>().UpdateNormalEnemy();

		return gameObject;
	}

	/// <summary>
	/// Performs the same steps as Create.
	/// </summary>
	public static GameObject Generate(GameObject parent, GameBattle.Unit unit) {
		var gameObject = GameView.CreateParts("Battle/Enemy", parent);

		gameObject.AddComponent<BattleUnitAction>();

		gameObject.GetComponent<BattleUnitAction>().SettingUnit(unit);

		gameObject.GetComponent<BattleUnitAction>().UpdateNormalEnemy();

		return gameObject;
	}


	private GameBattle.Unit unit;

	/// <summary>
	/// HP and MP currently drawn on the gauges.
	/// </summary>
	private int showHp;
	private int showMp;

	/// <summary>
	/// Target values that the gauges step toward in Update.
	/// </summary>
	private int setHp;
	private int setMp;

	/// <summary>
	/// Index of the next entry in unit.GetEffectsShow() to show as an icon.
	/// </summary>
	private int effectIndex;

	/// <summary>
	/// Counts frames since the last icon change. Starting at 30 lets the first effect show on the
	/// first frame that has one.
	/// </summary>
	private int count = 30;

	// Update is called once per frame
	public void Update() {
		// Nothing runs until SettingUnit binds a unit.
		if (unit == null) {return;}

		// 時間の経過で変化していくHPゲージとMPゲージの値を実装するための処理.
		if (showHp != setHp) {
			// nowHp <-- maxHp
			if (showHp > setHp) {
				// HP moves 5 per frame and clamps at the target and at 0. Example: shown 100 with
				// target 88 goes to 95, then 90, then 85, which is lifted to 88.
				showHp -= 5;

				if (showHp < setHp) {showHp = setHp;}
				if (showHp < 0) {showHp = 0;}

				if (unit.isEnemy) {
					UpdateHpForEnemy(showHp, unit.hp);
				} else {
					UpdateHpForPlayer(showHp, unit.hp);
				}

			} else if (showHp < setHp) {
				// maxHp <-- nowHp
				showHp += 5;

				if (showHp > setHp) {showHp = setHp;}
				// Rising HP is also capped at the maximum, unit.hp.
				if (showHp > unit.hp) {showHp = unit.hp;}

				if (unit.isEnemy) {
					UpdateHpForEnemy(showHp, unit.hp);
				} else {
					UpdateHpForPlayer(showHp, unit.hp);
				}
			}
		}

		if (showMp != setMp) {
			// nowMp <-- maxMp
			if (showMp > setMp) {
				// MP moves 3 per frame; an enemy's MP is tracked but not drawn.
				showMp -= 3;

				if (showMp < setMp) {showMp = setMp;}
				if (showMp < 0) {showMp = 0;}

				if (unit.isEnemy) {
				} else {
					UpdateMpForPlayer(showMp, unit.mp);
				}
			} else if (showMp < setMp) {
				// maxMp <-- nowMp
				showMp += 3;

				if (showMp > setMp) {showMp = setMp;}
				if (showMp > unit.mp) {showMp = unit.mp;}

				if (unit.isEnemy) {
				} else {
					UpdateMpForPlayer(showMp, unit.mp);
				}
			}
		}

		// With no effects, the player's level label is restored and the icon tooltip is hidden.
		if (unit.GetEffectsShow().Count == 0) {
			if (unit.isPlayer) {
				UpdateStForPlayer("Lv." + unit.unitLv);
				
			}
			
			if (Effect != null && Effect.activeSelf) {
				Effect.SetActive(false);
			}
		} else if (count == 30) {
			var index = effectIndex;
			// The index wraps to 0 once it is past the end, for example after the list shrank.
			if (unit.GetEffectsShow().Count <= index) {
				index = 0;
			}
			var effect = unit.GetEffectsShow()[index];
			
			// effect[1] holds the status id. Effects without an icon entry keep count at 30, so
			// the next frame tries the next index.
			var masterEffect = MasterEffectStatusModel.Find(x => x.id == effect[1] && x.isIcon);
			if (masterEffect == null){
				count = 30;
				effectIndex = index + 1;
			} else {
				// ツールチップ.
				if (Effect != null) {
					// Both branches give the same height: sprite height - floor(96 ×
					// enemyUnitScale) + 92. For example, height 200 at scale 1 gives 200 - 96 + 92
					// = 196.
					var y = unit.isPlayer 
						? Unit.GetComponent<UISprite>().height - Mathf.FloorToInt(96f * GameValue.enemyUnitScale) + 92
							: Unit.GetComponent<UISprite>().height - Mathf.FloorToInt(96f * GameValue.enemyUnitScale) + 92;
					
					CustomGameObject.SetPositionY(Effect, y);
					CustomGameObject.FindChild(Effect, "Icon").GetComponent<UISprite>().spriteName = masterEffect.iconName;
					Effect.SetActive(true);
				}
				index++;
				// Resetting count keeps this icon up for about 30 frames before the next effect is
				// tried.
				count = 0;

				effectIndex = index;
			}
		} else {
			count++;
		}

		if (unit.isEnemy && BattleAction.Instance != null) {
			// Only the enemy whose partyMember equals selectTargetEnemy shows the marker. The
			// activeSelf checks avoid setting the same state every frame.
			if (!Target.activeSelf && BattleAction.Instance.selectTargetEnemy == unit.partyMember) {
				Target.SetActive(true);
			} else if (Target.activeSelf && BattleAction.Instance.selectTargetEnemy != unit.partyMember) {
				Target.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Skins the sprite for a user unit at player scale without binding a battle unit. A null unit
	/// hides the object.
	/// </summary>
	public void SettingForUserUnit(UserUnitModel userUnit) {
		if(userUnit == null) {
			gameObject.SetActive(false);
			return;
		}
		UserUnitModel unit = userUnit;
	
		this.UnitName = "Unit";
		Unit.GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		Unit.GetComponent<UISprite>().spriteName = "full_" + unit.imageId;
		Unit.GetComponent<UIButton>().normalSprite = "full_" + unit.imageId;
		Unit.GetComponent<UISprite>().MakePixelPerfect();
		Unit.GetComponent<UISprite>().width = Mathf.FloorToInt(Unit.GetComponent<UISprite>().width * GameValue.playerUnitScale);
		Unit.GetComponent<UISprite>().height = Mathf.FloorToInt(Unit.GetComponent<UISprite>().height * GameValue.playerUnitScale);
	}


	/// <summary>
	/// Same as SettingForUserUnit, but at enemy scale and with the shadow taken from the base job.
	/// </summary>
	public void SettingHomeForUserUnit(UserUnitModel userUnit)
	{

		if(userUnit == null)
		{
			gameObject.SetActive(false);
			return;
		}
		UserUnitModel unit = userUnit;
		
		this.UnitName = "Unit";
		Unit.GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		Unit.GetComponent<UISprite>().spriteName = "full_" + unit.imageId;
		Unit.GetComponent<UIButton>().normalSprite = "full_" + unit.imageId;
		Unit.GetComponent<UISprite>().MakePixelPerfect();
		Unit.GetComponent<UISprite>().width = Mathf.FloorToInt(Unit.GetComponent<UISprite>().width * GameValue.enemyUnitScale);
		Unit.GetComponent<UISprite>().height = Mathf.FloorToInt(Unit.GetComponent<UISprite>().height * GameValue.enemyUnitScale);

		this.UpdateShadow(unit.baseMasterJob);
	}
	
	/// <summary>
	/// Name of the child that holds the unit sprite, read by the Unit property.
	/// </summary>
	private string UnitName = "Unit";

	public void SettingUnit(GameBattle.Unit unit)
	{
		this.unit = unit;
		if (unit == null) {return;}

		if (unit.unitType == 3)	{
			UnitName = "Unit";
		} else {
			UnitName = "Unit";
		}

		// The back-reference lets SetPositionEnemy read the other enemies' sprite widths.
		unit.reference = this.gameObject.GetComponent<BattleUnitAction>();



		// Shown and target values start equal, so binding does not animate the gauges.
		showHp = unit.nowHp;
		showMp = unit.nowMp;

		setHp = unit.nowHp;
		setMp = unit.nowMp;
	}

	public void UpdateNormalEnemy()
	{	
		// The sprite is sized first because UpdateHpBar and the null-job shadow read its width and
		// height.
		UpdateUnit();
		UpdateHpBar();
		UpdateShadow(job);

		// A unit that is already dead is hidden at once, without the fade.
		if (unit.isDead) {
			UpdateDeadEnd();
		}

		GameView.UpdateButtonAction(Unit, ActionEnemy, 1);
	}

	public void ActionEnemy() {
		// In this tutorial mode only party member 1 can be targeted.
		if (GameBattle.isTutorial2) {
			if (unit.partyMember == 1) {
				BattleAction.Instance.ActionTargetForEnemy(unit);
			}
		} else {
			BattleAction.Instance.ActionTargetForEnemy(unit);
		}
	}
	
	public void UpdateHpForPlayer(int nowHp, int maxHp) {
		// The colour depends on the fraction: 0.30 or more is white, above 0 is yellow, and
		// anything else is red, so 29/100 gives yellow. Float division keeps maxHp 0 from
		// throwing.
		var rate = (float)nowHp / (float)maxHp;

		string name = string.Empty;
		if (rate >= 0.30f) {
			name = "[FFFFFF]";
		} else if (rate > 0.0f) {
			name = "[FFFF00]";
		} else {
			name = "[FF0000]";
		}

		CustomGameObject.FindChild(gameObject, "Hp").GetComponent<UILabel>().text = name + nowHp + " / " + maxHp + "[-]";
		GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "Hp/Gage"), nowHp, maxHp);
	}


	public void UpdateHpForEnemy(int nowHp, int maxHp) {
		GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "HpBar"), setHp, maxHp);
	}

	public void UpdateMpForPlayer(int nowMp, int maxMp) {
		string name = string.Empty;

		CustomGameObject.FindChild(gameObject, "Mp").GetComponent<UILabel>().text = name + nowMp + " / " + maxMp + "[-]";
		GameView.UpdateSlider(CustomGameObject.FindChild(gameObject, "Mp/Gage"), nowMp, maxMp);
	}

	public void UpdateStForPlayer(string detail) {
		CustomGameObject.FindChild(gameObject, "LvLevel").GetComponent<UILabel>().text = detail;
	}

	public void UpdateNormalUnit() {
		var obj = gameObject;
		if (unit == null) {
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);

		var partyCount = GameBattle.GetUnitByPlayersAndHelper().Count;
		// Slots are 125 apart and shift by 62.5 for each member short of 5. With 3 members, member
		// 1 is at -250 + 125 = -125, member 2 at 0 and member 3 at 125.
		int position = unit.partyMember * 125 - 375;
		position += (int)((5 - partyCount) * 62.5f);
		CustomGameObject.SetPositionX(obj, position);

		Unit.GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		Unit.GetComponent<UISprite>().spriteName = "full_" + unit.unitImageId;
		Unit.GetComponent<UISprite>().MakePixelPerfect();
		Unit.GetComponent<UISprite>().width = Mathf.FloorToInt(Unit.GetComponent<UISprite>().width * GameValue.playerUnitScale);
		Unit.GetComponent<UISprite>().height = Mathf.FloorToInt(Unit.GetComponent<UISprite>().height * GameValue.playerUnitScale);
		
		CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>().text = unit.displayName;

		// showHp and showMp are not reset here. If they differ from the new targets, Update
		// redraws the gauges stepping from the old shown values.
		setHp = unit.nowHp;
		setMp = unit.nowMp;
		UpdateHpForPlayer(unit.nowHp, unit.hp);
		UpdateMpForPlayer(unit.nowMp, unit.mp);
		UpdateStForPlayer("Lv." + unit.unitLv.ToString());
		UpdateDeadUnit();
	}


	public void UpdateCurrent(bool active) {
		GameView.UpdateAllSprite(gameObject, active ? "states_current" :  "states");
	
		gameObject.GetComponent<UISprite>().MakePixelPerfect();

		// Unity cannot start a coroutine on an inactive object, so the tween switch is skipped
		// then.
		if (!gameObject.activeSelf) {return;}

		StartCoroutine(UpdateCurrentLate(active));
	}

	IEnumerator UpdateCurrentLate(bool active) {
		Unit.GetComponent<TweenColor>().enabled = active;

		yield return null;

		// 時間差で処理を行っているのは、TweenColorスクリプトの値が更新されるのを待つために処理を遅らせている.
		if(!active && unit.isAlive) {
			// Only living units are reset to white, so dead ones keep their tint.
			Unit.GetComponent<UISprite>().color = Color.white;
		}
	}

	public void UpdateDeadUnit() {
		UpdateDeadUnit(unit.isDead);
	}
	
	public void UpdateDamageBlink(bool value) {
		// true hides the sprite and false restores it.
		Unit.GetComponent<UISprite>().alpha = value ? 0.0f : 1.0f;
	}

	public void UpdatePosX(float position) {
		CustomGameObject.SetPositionX(Unit, position);
	}

	public void UpdateScale(float scale) {
		CustomGameObject.SetScale(Unit, scale);
	}

	public void UpdateColor(Color color) {
		Unit.GetComponent<UISprite>().color = color;
	}

	public void UpdateDeadUnit(bool isDead) {
		
		if (unit.isEnemy) {
			if (isDead) {
				// Dead enemies turn red and fade along with their shadow. When the unit's fade
				// finishes, UpdateDeadEnd deactivates the object.
				GameView.UpdateAllColor(Unit, Color.red);
				Shadow.GetComponent<TweenAlpha>().Play();
				Unit.GetComponent<TweenAlpha>().onFinished = new List<EventDelegate> {new EventDelegate(UpdateDeadEnd)};
				Unit.GetComponent<TweenAlpha>().Play();

				//ドロップが道具かユニットかGOLDか確かめる.
				var dropItem = unit.dropItem > 0;
				var dropUnit = unit.dropUnit > 0;
				var dropGold = unit.dropGold > 0;

				// ドロップの表示を行う
				if(dropItem) GameCore.instance.StartCoroutine(BattleDropAction.DropForItem(gameObject, dropUnit, dropGold));
				// The drop coroutines run on GameCore.instance, so they keep going after this
				// object is deactivated. Each one is told which other drop kinds are present.
				if(dropUnit) GameCore.instance.StartCoroutine(BattleDropAction.DropForUnit(gameObject, dropItem, dropGold));
				if(dropGold) GameCore.instance.StartCoroutine(BattleDropAction.DropForGold(gameObject, dropItem, dropUnit));
				
			} else {
				GameView.UpdateAllColor(Unit, Color.white);
				gameObject.SetActive(true);
			}
		} else {
			// Players are only greyed, never hidden.
			GameView.UpdateAllColor(Unit, isDead ? Color.gray : Color.white);
		}
	}

	public void UpdateDeadEnd() {
		gameObject.SetActive(false);
	}
	
	public void UpdateRightNowUnit(int hp, int mp, float damageRate, bool isEnemy) {
		// Enemies get only a new HP target; Update then animates toward it.
		if (isEnemy) {
			setHp = hp;
		} else {
			setHp = hp;
			setMp = mp;
		}
	}
	
	public void UpdateAsyncMp(int startValue, int endValue) {
		// Only the target is set; Update does the stepping.
		setMp = endValue;
	}

	IEnumerator AsyncMp(int startValue, int endValue) {
		if (unit.isEnemy) {yield break;}
		
		var mp = startValue;
		// Counts up by 1 per frame, up to and including endValue, so a start above the end draws
		// nothing. The foreground is hidden while the slider is at 0.
		while(mp <= endValue) {
			if (mp > endValue) {mp = endValue;}

			CustomGameObject.FindChild(gameObject, "Mp").GetComponent<UILabel>().text = mp + " / " + unit.mp;
			var sli = CustomGameObject.FindChild(gameObject, "Mp").GetComponentInChildren<UISlider>();
			sli.value = (float)mp / unit.mp;
			sli.foregroundWidget.alpha = sli.value == 0f ? 0f : 1f;
			yield return null;
			mp++;
		}
	}

	public int GetUnitWidth() {
		return Unit.GetComponent<UISprite>().width;
	}

	public void SetPositionEnemy() {
		var sum = 0;
		int offsetX = 0;
		var index = unit.partyMember;
		// Normal battles place enemies side by side by sprite width, centred on 0. partyMember is
		// 1-based, so the sum runs through this enemy's own width; every reference must be set.
		if (GameBattle.isNormalBattle) {
			for (var i = 0; i < index; i++) {
				var tempUnit = GameBattle.GetUnitByEnemies()[i];
				sum += tempUnit.reference.GetUnitWidth();
			}

			foreach (var enemy in GameBattle.GetUnitByEnemies()){
				offsetX += enemy.reference.GetUnitWidth();
			}
			// Example: widths 100,200,100 give total 400, and the second enemy sits at -200 + 300
			// - 100 = 0.
			CustomGameObject.SetPositionX(gameObject, - (offsetX / 2) + sum - (unit.reference.GetUnitWidth() / 2));
		} else {
			// Outside normal battles, enemies take fixed slots 160 apart and centred on 0, for
			// example -160, 0 and 160 for three. With more than four enemies the position is left
			// as it is.
			if (GameBattle.GetUnitByEnemies().Count == 1) {
				CustomGameObject.SetPositionX(gameObject, 0);
			} else if (GameBattle.GetUnitByEnemies().Count == 2) {
				if (index == 1) {
					CustomGameObject.SetPositionX(gameObject, -80);
				} 
				if (index == 2) {
					CustomGameObject.SetPositionX(gameObject, 80);
				}
			} else if (GameBattle.GetUnitByEnemies().Count == 3) {
				if (index == 1) {
					CustomGameObject.SetPositionX(gameObject, -160);
				} 
				if (index == 2) {
					CustomGameObject.SetPositionX(gameObject, 0);
				} 
				if (index == 3) {
					CustomGameObject.SetPositionX(gameObject, 160);
				} 
			} else if (GameBattle.GetUnitByEnemies().Count == 4) {
				if (index == 1) {
					CustomGameObject.SetPositionX(gameObject, -240);
				} 
				if (index == 2) {
						CustomGameObject.SetPositionX(gameObject, -80);
				} 
				if (index == 3) {
					CustomGameObject.SetPositionX(gameObject, 80);
				} 
				if (index == 4) {
					CustomGameObject.SetPositionX(gameObject, 240);
				} 
			}
		}
	
	}

	public void UpdateUnit() {
		var sprite = Unit.GetComponent<UISprite>();
		sprite.atlas = unit.uiAtlasFull;
		sprite.spriteName = "full_" + unit.unitImageId;
		Unit.GetComponent<UIButton>().normalSprite = "full_" + unit.unitImageId;
		sprite.MakePixelPerfect();
		// MakePixelPerfect sets the native size, which is then scaled and floored, so 301 wide at
		// scale 0.5 gives 150.
		sprite.width = Mathf.FloorToInt(sprite.width * GameValue.enemyUnitScale);
		sprite.height = Mathf.FloorToInt(sprite.height * GameValue.enemyUnitScale);
	}

	public void UpdateShadow(MasterJobModel job) {
		var shadowSprite = Shadow.GetComponent<UISprite>();
		if (job == null) {
			// Without a job, the shadow width is 6/5 of the sprite width in integer maths (250
			// gives 300), and its other settings stay as they are.
			shadowSprite.width = Unit.GetComponent<UISprite>().width * 6 / 5;
			return;
		}

		var image = job.masterJobImage;
		shadowSprite.width = image.width;
		shadowSprite.height = image.height;
		Shadow.transform.localPosition = new Vector3(image.x, image.y);
		// The job image gives the size and offset, and show picks alpha 0.6 or 0.
		shadowSprite.alpha = image.show ? 0.6f : 0.0f;
	}

	public void UpdateHpBar() {
		var bar = hpBar;
		// damageRate is read as a percent, so 25 gives 0.75. The foreground is hidden only at
		// exactly 0.
		bar.value = 1.0f - unit.damageRate / 100.0f;
		bar.foregroundWidget.alpha = bar.value == 0.0f ? 0.0f : 1.0f;

		var unitSprite = Unit.GetComponent<UISprite>();
		// The bar sits 20 above the sprite height and is 80% of the sprite width in integer maths.
		// A width of 250 gives 200, and the inner Bar and Back become 198.
		CustomGameObject.SetPositionY(bar.gameObject, 20 + unitSprite.height);

		var barWidth = unitSprite.width * 8 / 10;
		bar.GetComponent<UISprite>().width = barWidth;
		CustomGameObject.FindChild(bar.gameObject, "Bar").GetComponent<UISprite>().width = barWidth - 2;
		CustomGameObject.FindChild(bar.gameObject, "Back").GetComponent<UISprite>().width = barWidth - 2;
	}

	public void Delete() {
		Destroy(gameObject);
	}


	/// <summary>
	/// These properties search the children or MasterJobModel on every access.
	/// </summary>
	private UISlider hpBar { get { return CustomGameObject.FindChild(gameObject, "HpBar").GetComponent<UISlider>(); } }
	private MasterJobModel job { get { return MasterJobModel.Find(x => x.id == unit.jobId); } }
	
	public GameObject Unit { get { return CustomGameObject.FindChild(gameObject, UnitName); } }
	private GameObject Shadow { get { return CustomGameObject.FindChild(gameObject, "Shadow"); } }
	/// <summary>
	/// The same child name is used for players and enemies.
	/// </summary>
	private GameObject Effect { get { return CustomGameObject.FindChild(gameObject, unit.isPlayer ? "Effect" : "Effect" ); } }
	private GameObject Target { get { return CustomGameObject.FindChild(gameObject, "Target"); } }
}
