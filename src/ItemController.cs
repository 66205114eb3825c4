/*
 * Shows a warning that the item limit has been exceeded, with clicks off while the window opens.
 */
using UnityEngine;
using System.Collections;

public class ItemController : CommonController {

	// 所持上限エラー
	public IEnumerator WarningCount() {
		GameCore.instance.ActiveClick(false);

		yield return null;
		
		WarningAction.Create("道具が一杯です", "最大所持数を超えています！\n道具を売却するなど、所持数を減らしてください。", 50000);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}

}
