/*
 * Static helpers that replace one or two components of a transform's local position, scale or
 * Euler rotation and keep the others. They are needed because Unity's vector properties return
 * struct copies, so a single component such as x cannot be assigned in place.
 */
using UnityEngine;

public class TransformUtil
{
	public static void SetX(UnityEngine.Transform transform, float x)
	{
		// The position is local, which means relative to the parent and not to world space.
		transform.localPosition = new UnityEngine.Vector3(x, transform.localPosition.y, transform.localPosition.z);
	}

	public static void SetY(UnityEngine.Transform transform, float y)
	{
		transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, y, transform.localPosition.z);
	}

	public static void SetZ(UnityEngine.Transform transform, float z)
	{
		transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}

	public static void SetXY(UnityEngine.Transform transform, float x, float y)
	{
		transform.localPosition = new UnityEngine.Vector3(x, y, transform.localPosition.z);
	}

	/// <summary>
	/// Sets all three axes to the same factor; for example, a scale of 2 gives (2, 2, 2).
	/// </summary>
	public static void SetScale(UnityEngine.Transform transform, float scale)
	{
		transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
	}

	public static void SetScaleX(UnityEngine.Transform transform, float x)
	{
		transform.localScale = new UnityEngine.Vector3(x, transform.localScale.y, transform.localScale.z);
	}

	/// <summary>
	/// The kept x and z are read back from the stored rotation. Unity reports angles in the 0 to
	/// 360 range, so a value set as -90 reads back as 270, which is an equivalent angle.
	/// </summary>
	public static void SetEulerAnglesY(UnityEngine.Transform transform, float y)
	{
		transform.localEulerAngles = new UnityEngine.Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
	}

	public static void SetEulerAnglesZ(UnityEngine.Transform transform, float z)
	{
		transform.localEulerAngles = new UnityEngine.Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
	}
}
