/*
 * Holds a player reference, an effects array and a matrix. DestroyTheEnd drops both references,
 * and Render draws nothing.
 */
using UnityEngine;
using AF;

public class DisplayPartState: MonoBehaviour
{
	public object[] mEffects = null;
	public DisplayObjectPlayer mPlayer = null;
	public Matrix4x4		mMat = new Matrix4x4();
	public DisplayPartState (DisplayObjectPlayer avatar)
	{
		mPlayer = avatar;
	}

	public void DestroyTheEnd ()
	{
		mPlayer = null;
		mEffects = null;
	}

	public void Render (Texture2D dest, int sx, int sy)
	{
	}
}
