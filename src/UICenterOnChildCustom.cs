using UnityEngine;

/// <summary>
/// Contrain the scroll view's contents to be centered on the specified object when scrolling ends.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center Scroll View (Custom)")]
public class UICenterOnChildCustom : MonoBehaviour
{
	public delegate void OnStart();

	public float springStrength = 8f;
	public float nextPageThreshold = 0f;
	public OnStart onStart;
	public SpringPanel.OnFinished onFinished;
	public GameObject breakStartObject;
	public GameObject backStartBackObject;
	public GameObject breakEndObject;
	public GameObject backEndBackObject;
	
	UIScrollView mScrollView;
	GameObject mCenteredObject;

	/// <summary>
	/// Currently centered object.
	/// </summary>

	public GameObject centeredObject {
		get {
			return mCenteredObject;
		}
	}

	/// <summary>
	/// Notify the drag scroll view when dragging ends.
	/// </summary>

	void OnEnable ()
	{
		// Re-centres every time the component becomes enabled, not only after a drag.
		Recenter();
	}

	/// <summary>
	/// Recenter the draggable list on drag end.
	/// </summary>

	void OnDragFinished ()
	{
		if (enabled)
			Recenter();
	}

	void OnValidate ()
	{
		// Kept positive because Recenter compares the drag against both +threshold and -threshold.
		nextPageThreshold = Mathf.Abs(nextPageThreshold);
	}
	
	
	
	/// <summary>
	/// Clears only the two redirect pairs; the spring settings and callbacks stay as they are.
	/// </summary>
	public void Reset()
	{
		breakStartObject = null;
		backStartBackObject = null;
		breakEndObject = null;
		backEndBackObject = null;
	}

	/// <summary>
	/// Recenter the draggable list.
	/// </summary>

	public void Recenter ()
	{
		Transform myTrans = transform;
		// With no children there is nothing to centre on.
		if (myTrans.childCount == 0)
			return;

		// Create the scroll view if we don't already have one
		if (mScrollView == null) {
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

			if (mScrollView == null) {
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				enabled = false;
				return;
			} else {
				// These assignments replace any drag-finished handlers already set on the scroll
				// view and its bars.
				mScrollView.onDragFinished = OnDragFinished;
				if (mScrollView.horizontalScrollBar != null) mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
				if (mScrollView.verticalScrollBar != null) mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}

		// Ensure a valid panel is present.
		if (mScrollView.panel == null)
			return;

		// Calculate the panel's center in world coordinates
		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		// The picking point is moved against the current momentum, so a fast fling lands on a
		// child further along; momentum is then cleared so the spring alone moves the panel.
		Vector3 pickingPoint = panelCenter - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
		mScrollView.currentMomentum = Vector3.zero;

		// Offset this value by the momentum
		float min = float.MaxValue;
		Transform closest = null;

		int index = 0;

		// Determine the closest child
		for (int i = 0, imax = myTrans.childCount; i < imax; ++i) {
			Transform t = myTrans.GetChild(i);

			// Ignore invisible children
			if (!t.gameObject.activeInHierarchy) continue;

			float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);

			if (sqrDist < min) {
				min = sqrDist;
				closest = t;
				index = i;
			}
		}

		// If we have a touch event, ensure that the page only moves by 1
		if (nextPageThreshold > 0f && UICamera.currentTouch != null && mCenteredObject != null && mCenteredObject.transform == myTrans.GetChild(index)) {
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;

			float delta = 0f;

			switch (mScrollView.movement) {
				case UIScrollView.Movement.Horizontal:
					delta = totalDelta.x;
					break;
				case UIScrollView.Movement.Vertical:
					delta = totalDelta.y;
					break;
				default:
					delta = totalDelta.magnitude;
					break;
			}

			// A positive delta steps to the previous child, a negative delta to the next, and each
			// stops at the first or last child.
			if (delta > nextPageThreshold) {
				if (index > 0) {
					closest = myTrans.GetChild(index - 1);
				}
			} else if (delta < -nextPageThreshold && index < myTrans.childCount - 1) {
				closest = myTrans.GetChild(index + 1);
			}
		}
		
		// オブジェクトとゲームオブジェクトを比較しているのでtransform同士で比較すると比較できない...
		if (breakStartObject != null && backStartBackObject != null) {
			if (breakStartObject == closest.gameObject) {
				closest = backStartBackObject.transform;
			}
		}
		
		if (breakEndObject != null && backEndBackObject != null) {
			if (breakEndObject == closest.gameObject) {
				closest = backEndBackObject.transform;
			}
		}

		// Center the panel on this child
		CenterOn(closest, panelCenter);
	}

	/// <summary>
	/// Center the panel on the specified target.
	/// </summary>

	void CenterOn (Transform target, Vector3 panelCenter)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null) {
			Transform panelTrans = mScrollView.panel.cachedTransform;
			mCenteredObject = target.gameObject;

			// Figure out the difference between the chosen child and the panel's center in local coordinates
			Vector3 cp = panelTrans.InverseTransformPoint(target.position);
			Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
			Vector3 localOffset = cp - cc;

			// Offset shouldn't occur if blocked
			if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
			if (!mScrollView.canMoveVertically) localOffset.y = 0f;
			localOffset.z = 0f;

			// Spring the panel to this calculated position
			if (onStart != null)
				onStart();
			// The spring target is the current position minus the offset, so the chosen child ends
			// at the panel centre.
			SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
		} else mCenteredObject = null;
	}

	/// <summary>
	/// Center the panel on the object containing the specified game object.
	/// </summary>

	public void CenterOn (Transform target)
	{
		// Does nothing until Recenter has found the scroll view.
		if (mScrollView != null && mScrollView.panel != null) {
			Vector3[] corners = mScrollView.panel.worldCorners;
			Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
			CenterOn(target, panelCenter);
		}
	}
}
