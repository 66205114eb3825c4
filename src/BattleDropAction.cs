/*
 * Spawns item, unit and gold drop icons under the battle drop panel and animates each toward its
 * matching counter under BattleAction.Instance.Gets. Each DropFor method creates its prefab and
 * tags it with type 1, 2 or 3. It places the prefab at the source object's local position and
 * shifts it sideways when other drops share that spot, then calls Set and Play. Set must run
 * before Play, because Play reads the stored target to aim the flying tween. Play starts the first
 * motion, and PlayLate later launches the flight and the fade. EndPoint plays a sound chosen by
 * type and destroys the drop.
 */
using System.Collections;
using UnityEngine;

public class BattleDropAction : CommonAction
{
	private GameObject GetObject;
	public int type = 1;

	public static GameObject Create(GameObject parent)
	{
		GameObject g = GameView.CreateParts( "Battle/ItemDrop",parent);
		return g;
	}
	public static GameObject CreateForUnit(GameObject parent)
	{
		GameObject g = GameView.CreateParts( "Battle/UnitDrop",parent);
		return g;
	}
	public static GameObject CreateForGold(GameObject parent)
	{
		GameObject g = GameView.CreateParts( "Battle/GoldDrop",parent);
		return g;
	}

	public static IEnumerator DropForItem(GameObject gameObject,bool isUnit,bool isGold)
	{
		GameObject drop = Create(BattleAction.Instance.DropPanel);
		drop.gameObject.GetComponent<BattleDropAction>().type = 1;
		drop.transform.localPosition = gameObject.transform.localPosition;
		// The item shifts right while unit and gold drops shift left, so drops from the same
		// source sit side by side instead of stacking.
		if( isUnit )CustomGameObject.AddPosition( drop, 24, 0, 0 );
		if( isGold )CustomGameObject.AddPosition( drop, 48, 0, 0 );
		drop.GetComponent<BattleDropAction>().Set( CustomGameObject.FindChild(BattleAction.Instance.Gets,"Item") );
		drop.GetComponent<BattleDropAction>().Play();
		yield return null;
	}
	public static IEnumerator DropForUnit(GameObject gameObject,bool isItem,bool isGold)
	{
		GameObject drop = CreateForUnit(BattleAction.Instance.DropPanel);
		drop.gameObject.GetComponent<BattleDropAction>().type = 2;
		drop.transform.localPosition = gameObject.transform.localPosition;
		if( isItem )CustomGameObject.AddPosition( drop, -24, 0, 0 );
		if( isGold )CustomGameObject.AddPosition( drop, -48, 0, 0 );
		drop.GetComponent<BattleDropAction>().Set( CustomGameObject.FindChild(BattleAction.Instance.Gets,"Unit") );
		drop.GetComponent<BattleDropAction>().Play();
		yield return null;
	}
	public static IEnumerator DropForGold(GameObject gameObject,bool isItem,bool isUnit)
	{
		GameObject drop = CreateForGold(BattleAction.Instance.DropPanel);
		drop.gameObject.GetComponent<BattleDropAction>().type = 3;
		drop.transform.localPosition = gameObject.transform.localPosition;
		if( isItem )CustomGameObject.AddPosition( drop, -24, 0, 0 );
		// The gold drop moves left for an item and right for a unit, which keeps it between the
		// other two icons.
		if( isUnit )CustomGameObject.AddPosition( drop, 24, 0, 0 );
		drop.GetComponent<BattleDropAction>().Set( CustomGameObject.FindChild(BattleAction.Instance.Gets,"Gold") );
		drop.GetComponent<BattleDropAction>().Play();
		yield return null;
	}

	public void Start()
	{
	}
	public void Set(GameObject GetObject)
	{
		this.GetObject = GetObject;
	}
	public void Play()
	{
		// Restores full opacity, since the icon may have been faded out by a TweenAlpha.
		CustomGameObject.FindChild(this.gameObject,"Icon").GetComponent<UISprite>().alpha = 1;
		TweenPosition[] TPs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenPosition>();
		TweenRotation[] TRs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenRotation>();
		TweenAlpha[] TAs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenAlpha>();
		Vector3 newPos = new Vector3( -1000, 1000, 0 );
		foreach (TweenPosition TP in TPs)
		{
			// Group 2 is the flight toward the counter. It is only aimed here and is started later
			// in PlayLate. Groups 0 and 1 start at once.
			if( TP.tweenGroup == 2 )
			{
				if( GetObject != null )
				{
					// Converts the target's world position into this drop's local space, so the
					// tween ends on the counter wherever the drop panel sits. If no target was
					// set, the prefab's own end point is kept.
					TP.to = gameObject.transform.InverseTransformPoint( GetObject.transform.position );
					TP.delay = 0;
				}
			}
			else if( TP.tweenGroup == 1 || TP.tweenGroup == 0 )
			{
				TP.Play();
			}
		}
		foreach (TweenRotation TR in TRs)
		{
			TR.Play();
		}
		foreach (TweenAlpha TA in TAs)
		{
			// Delays are cleared here, but the fades only start when PlayLate calls Play on them.
			TA.delay = 0;
		}
	}
	public void PlayLate()
	{
		TweenPosition[] TPs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenPosition>();
		TweenRotation[] TRs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenRotation>();
		TweenAlpha[] TAs = CustomGameObject.FindChild(this.gameObject,"Icon").GetComponentsInChildren<TweenAlpha>();
		foreach (TweenPosition TP in TPs)
		{
			if( TP.tweenGroup == 2 )
			{
				TP.Play();
			}
			else if( TP.tweenGroup == 1 || TP.tweenGroup == 0 )
			{
				TP.Play();
			}
		}
		foreach (TweenRotation TR in TRs)
		{
		}
		foreach (TweenAlpha TA in TAs)
		{
			TA.Play();
		}
	}
	public void EndPoint()
	{
		// Item and unit drops (types 1 and 2) play one sound, and gold, or any other type, plays
		// another.
		if( type == 1 || type == 2 )
			GameCore.instance.PlaySE(9);
		else
			GameCore.instance.PlaySE(11);
		Destroy(this.gameObject);
	}
}
