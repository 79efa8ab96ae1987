/*
 * Polls the three mouse buttons each frame and forwards every active state as an integer code
 * through MsgDispatch under the single key "ui18432". Codes are grouped by tens: 1x is left, 2x is
 * right and 3x is middle, with units 0 for down, 1 for up and 2 for held.
 */
using UnityEngine;
using AFEngine;

public class MouseEventDispatch : UnityEngine.MonoBehaviour
{
	public const int TYPE_LEFT_DOWN = 10;

	public const int TYPE_LEFT_UP = 11;

	public const int TYPE_LEFT_PRESS = 12;

	public const int TYPE_RIGHT_DOWN = 20;

	public const int TYPE_RIGHT_UP = 21;

	public const int TYPE_RIGHT_PRESS = 22;

	public const int TYPE_MIDDLE_DOWN = 30;

	public const int TYPE_MIDDLE_UP = 31;

	public const int TYPE_MIDDLE_PRESS = 32;

	/// <summary>
	/// Runs once per frame, so the held codes are sent again on every frame for as long as a button
	/// stays pressed.
	/// </summary>
	private void Update()
	{
		this.InspectLeftKey();
		this.InspectRightKey();
		this.InspectMiddleKey();
	}

	private void InspectLeftKey()
	{
		// The down, up and held checks are independent ifs rather than else-ifs, so a single frame
		// can send more than one code for the same button.
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_LEFT_DOWN);
		}
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_LEFT_UP);
		}
		// GetMouseButton is already true on the frame the press begins, so that frame sends
		// LEFT_DOWN followed by LEFT_PRESS.
		if (UnityEngine.Input.GetMouseButton(0))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_LEFT_PRESS);
		}
	}

	private void InspectRightKey()
	{
		if (UnityEngine.Input.GetMouseButtonDown(1))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_RIGHT_DOWN);
		}
		if (UnityEngine.Input.GetMouseButtonUp(1))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_RIGHT_UP);
		}
		if (UnityEngine.Input.GetMouseButton(1))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_RIGHT_PRESS);
		}
	}

	private void InspectMiddleKey()
	{
		if (UnityEngine.Input.GetMouseButtonDown(2))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_MIDDLE_DOWN);
		}
		if (UnityEngine.Input.GetMouseButtonUp(2))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_MIDDLE_UP);
		}
		if (UnityEngine.Input.GetMouseButton(2))
		{
			this.SendMouseButtonEvent(MouseEventDispatch.TYPE_MIDDLE_PRESS);
		}
	}

	private void SendMouseButtonEvent(int type)
	{
		// Every code goes out under the same key, so the receiver must tell the events apart by
		// the type value alone.
		MsgDispatch.SendMsg("ui18432", type, false);
	}
}
