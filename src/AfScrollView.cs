/*
 * Scrolls an NGUI panel sideways by following the pointer across a plane that faces the view.
 * Press records the touch point and rebuilds the plane through it. Each Drag then raycasts the
 * current touch onto that plane and keeps only the local x part of the movement. The result passes
 * through MoveAbsolute to MoveRelative, which moves the transform and shifts the panel clip offset
 * the other way. Press must run before Drag so that the last position belongs to the current
 * gesture.
 */
using UnityEngine;

public class AfScrollView : MonoBehaviour
{
	protected Vector3 mLastPos;

	protected Plane mPlane;

	protected Transform mTrans;

	protected UIPanel mPanel;

	private void Start()
	{
		this.mLastPos = UICamera.lastWorldPosition;
		this.mTrans = base.transform;
		this.mPlane = new Plane(this.mTrans.rotation * Vector3.back, this.mLastPos);
		this.mPanel = base.GetComponent<UIPanel>();
	}

	public void UpdateOffset(int xoffset)
	{
		base.transform.localPosition = new Vector3(base.transform.localPosition.x + (float)xoffset, base.transform.localPosition.y, 0f);
	}

	public void Press(bool press)
	{
		if (press)
		{
			this.mLastPos = UICamera.lastWorldPosition;
			this.mPlane = new Plane(this.mTrans.rotation * Vector3.back, this.mLastPos);
			return;
		}
	}

	public void Drag()
	{
		// Delta-based click notification lets NGUI withhold the click when the touch has moved, so
		// a drag does not also click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
		float enter = 0f;
		if (this.mPlane.Raycast(ray, out enter))
		{
			Vector3 point = ray.GetPoint(enter);
			Vector3 vector = point - this.mLastPos;
			this.mLastPos = point;
			if (vector.x != 0f || vector.y != 0f || vector.z != 0f)
			{
				// Zeroing y and z in local space locks scrolling to the view's own x axis; for
				// example, an unrotated world move of (3,2,0) becomes (3,0,0).
				vector = this.mTrans.InverseTransformDirection(vector);
				vector.y = 0f;
				vector.z = 0f;
				vector = this.mTrans.TransformDirection(vector);
			}
			this.MoveAbsolute(vector);
		}
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = this.mTrans.InverseTransformPoint(absolute);
		// Subtracting the mapped origin turns the world displacement into a local-space offset
		// rather than a position.
		Vector3 b = this.mTrans.InverseTransformPoint(Vector3.zero);
		this.MoveRelative(a - b);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		this.mTrans.localPosition += relative;
		Vector2 clipOffset = this.mPanel.clipOffset;
		// The clip offset moves opposite to the content, so the visible clip window stays in place
		// on screen while the content slides.
		clipOffset.x -= relative.x;
		clipOffset.y -= relative.y;
		this.mPanel.clipOffset = clipOffset;
	}
}
