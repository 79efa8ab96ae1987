// Stand-in for NGUI's layout pieces: UIPanel (alpha and clip region held), UIScrollView, UIDragScrollView, SpringPanel,
// UICenterOnChild, UIGrid (lays out its children) and UIAnchor (pins its object to a side of the screen).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private float mAlpha = 1f;

	public int depth;
	public int sortingOrder;
	public string sortingLayerName = "Default";
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// The clip region's height, or the screen's when the panel doesn't clip.
	public float height
	{
		get { return clipping != UIDrawCall.Clipping.None ? baseClipRegion.w : Screen.height; }
	}

	// Rebuilds the geometry of the panel's widgets: here, the colliders that follow their widgets.
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			if (w.autoResizeBoxCollider) w.ResizeCollider();
	}
}

// Sits on a clipped panel; dragging (through UIDragScrollView) moves the panel and its clip region together.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public UIProgressBar verticalScrollBar;

	private bool mPressed;
	private bool mDragging;
	private bool mHasStart;
	private Vector3 mStartPos;
	private Vector2 mStartClip;

	public bool isDragging
	{
		get { return mPressed && mDragging; }
	}

	void Start()
	{
		RememberStart();
	}

	private void RememberStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
		if (panel != null) mStartClip = panel.clipOffset;
	}

	// Scrolls back to where the view started.
	public void ResetPosition()
	{
		RememberStart();
		Vector3 pos = transform.localPosition;
		Move(new Vector2(mStartPos.x - pos.x, mStartPos.y - pos.y));
		UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = mStartClip;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	internal void Press(bool pressed)
	{
		mPressed = pressed;
		if (!pressed) mDragging = false;
	}

	internal void Drag(Vector2 delta)
	{
		if (!enabled) return;
		mDragging = true;
		Move(movement == Movement.Vertical ? new Vector2(0f, delta.y) : new Vector2(delta.x, 0f));
	}

	private void Move(Vector2 delta)
	{
		RememberStart();
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
		UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset -= delta;
	}
}

// Passes presses and drags on its object to the scroll view (the nearest one above it when none is set).
public class UIDragScrollView : MonoBehaviour
{
	[HideInInspector] public UIScrollView scrollView;

	private UIScrollView view
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return scrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && view != null) view.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && view != null) view.Drag(delta);
	}
}

// Eases its object's local position to the target as frames run, keeping a panel's clip region in place; then
// disables itself.
public class SpringPanel : MonoBehaviour
{
	private const float Strength = 10f;

	public Vector3 target = Vector3.zero;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * (1f - (float)Math.Exp(-Strength * Time.deltaTime));
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
	}
}

// Centers a child in the clipped panel above it, through a SpringPanel.
public class UICenterOnChild : MonoBehaviour
{
	public System.Action beforeCenter;

	private GameObject mCentered;

	public GameObject centeredObject
	{
		get { return mCentered; }
	}

	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (target == null || panel == null) return;
		mCentered = target.gameObject;
		if (beforeCenter != null) beforeCenter();
		Transform pt = panel.transform;
		Vector3 local = pt.InverseTransformPoint(target.position);
		Vector2 center = new Vector2(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y);
		SpringPanel sp = NGUITools.Own<SpringPanel>(panel.gameObject);
		if (sp == null) sp = panel.gameObject.AddComponent<SpringPanel>();
		sp.target = pt.localPosition - new Vector3(local.x - center.x, local.y - center.y, 0f);
		sp.enabled = true;
	}
}

// Lays its active children out in cells, row by row (Horizontal) or column by column (Vertical), maxPerLine to a
// line (0: one line), in child order or by name when sorted.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool animateSmoothly;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort(delegate (Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}
}

// Keeps its object at a side of the screen (plus relativeOffset, in screen fractions), seen by uiCamera.
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, BottomRight, Top, Center }

	[HideInInspector] public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Camera cam = uiCamera != null ? uiCamera : UICamera.mainCamera;
		if (cam == null) return;
		float vx = side == Side.BottomLeft ? 0f : side == Side.BottomRight ? 1f : 0.5f;
		float vy = side == Side.Top ? 1f : side == Side.Center ? 0.5f : 0f;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3((vx + relativeOffset.x) * Screen.width, (vy + relativeOffset.y) * Screen.height, 0f));
		transform.position = new Vector3(world.x, world.y, transform.position.z);
	}
}
