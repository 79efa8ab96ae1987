// Stand-in for NGUI's UICamera: the UI's event camera. Nothing finds the object under a point (no raycast): Notify sends
// an event to an object as a click or touch on it would, Touch the events of a finger on an object; the static state it
// keeps (current, currentTouch, hoveredObject, ...) holds what it is set to.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	private static readonly List<UICamera> list = new List<UICamera>();
	private static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();
	private static Camera mMainCamera;

	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;
	public static Vector2 lastEventPosition;
	public static Vector3 lastWorldPosition;

	public int eventReceiverMask = -1;

	// The camera set here, else the camera of the first UICamera.
	public static Camera mainCamera
	{
		get
		{
			if (mMainCamera != null) return mMainCamera;
			UICamera first = First();
			return first != null ? NGUITools.Own<Camera>(first.gameObject) : null;
		}
		set { mMainCamera = value; }
	}

	private static UICamera First()
	{
		foreach (UICamera c in list)
			if (c != null) return c;
		return null;
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!touches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			touch.pos = lastEventPosition;
			touches[id] = touch;
		}
		return touch;
	}

	private static bool mDragStarted;

	// The finger (at pos on the screen) goes down on go, moves or lifts: the events NGUI sends the object it went down on,
	// as its touch processing does: OnPress(true); OnDragStart at the first move, OnDrag with each move; OnDragEnd after a
	// drag, OnPress(false), OnClick when it didn't drag. lastEventPosition and lastWorldPosition follow the finger.
	public static void Touch(GameObject go, TouchPhase phase, Vector2 pos)
	{
		Vector2 delta = pos - lastEventPosition;
		lastEventPosition = pos;
		hoveredObject = go;	// the object under the finger (none: the map), as long as it is there
		if (mainCamera != null) lastWorldPosition = mainCamera.ScreenToWorldPoint(pos);
		if (phase == TouchPhase.Began)
		{
			mDragStarted = false;
			Notify(go, "OnPress", true);
		}
		else if (phase == TouchPhase.Moved)
		{
			if (!mDragStarted) Notify(go, "OnDragStart", null);
			mDragStarted = true;
			Notify(go, "OnDrag", delta);
		}
		else
		{
			if (mDragStarted) Notify(go, "OnDragEnd", null);
			Notify(go, "OnPress", false);
			if (!mDragStarted) Notify(go, "OnClick", null);
		}
	}

	// Sends an NGUI event ("OnClick", "OnPress" with true/false, "OnSelect", "OnDrag" with a Vector2, "OnSubmit", ...)
	// to every component of an active object, as the pointer would; current, currentCamera, currentTouch and
	// hoveredObject describe the event while it runs.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		UICamera prevCurrent = current;
		Camera prevCamera = currentCamera;
		MouseOrTouch prevTouch = currentTouch;
		GameObject prevHovered = hoveredObject;
		if (current == null) current = First();
		if (currentCamera == null) currentCamera = mainCamera;
		currentTouch = new MouseOrTouch();
		currentTouch.pos = lastEventPosition;
		hoveredObject = go;
		try
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			current = prevCurrent;
			currentCamera = prevCamera;
			currentTouch = prevTouch;
			hoveredObject = prevHovered;
		}
	}
}
