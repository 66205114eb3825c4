/*
 * Every frame, rebuilds a label listing level, HP, MP and five stats for each battle unit whose
 * unitType equals the unitType field (3 unless changed), and does nothing while the unit list is
 * empty.
 */
using UnityEngine;

public class BattleDebugAction : MonoBehaviour
{
	private int unitType = 3;

	void Start()
	{
	}

	void Update()
	{
		if( GameBattle.units.Count == 0 ) return;

		UILabel label = CustomGameObject.FindChild(this.gameObject,"MainPanel/Label").GetComponent<UILabel>();
		label.fontSize = 20;
		// The text starts empty each frame, so the label shows only the current matching units and
		// their current values.
		string text = string.Empty;
		foreach (GameBattle.Unit unit in GameBattle.units.FindAll(IsTargetUnit))
		{
			text = text + "[b]" + unit.displayName + "[/b]\n[b]Lv[/b]:" + unit.unitLv
				+ " [b]HP[/b]:" + unit.nowHp + "/" + unit.hp
				+ " [b]MP[/b]:" + unit.nowMp + "/" + unit.mp
				+ "\n[b]攻撃[/b]:" + unit.atk
				+ " [b]防御[/b]:" + unit.def
				+ " [b]魔攻[/b]:" + unit.mat
				+ " [b]魔防[/b]:" + unit.mdf
				+ " [b]素早[/b]:" + unit.spd
				+ "\n\n";
		}
		label.text = text;
	}

	private bool IsTargetUnit(GameBattle.Unit x)
	{
		return x.unitType == unitType;
	}
}
