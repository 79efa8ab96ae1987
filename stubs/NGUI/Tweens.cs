// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenRotation): each moves its value
// linearly from `from` to `to` over `duration` seconds of the game clock, after `delay`, as frames run; Once stops at
// the end and runs onFinished, Loop starts over.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private int mDirection = 1;
	private bool mStarted;
	private float mWait;
	private float mLastReal = -1f;

	protected abstract void OnUpdate(float factor);

	void OnEnable()
	{
		mLastReal = -1f;
	}

	void Update()
	{
		// ignoreTimeScale: the unscaled clock's step since the last frame this tween ran.
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale && mLastReal >= 0f ? now - mLastReal : Time.deltaTime;
		mLastReal = now;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			return;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			mFactor -= (float)Math.Floor(mFactor);
			OnUpdate(mFactor);
			return;
		}
		if (mFactor > 0f && mFactor < 1f)
		{
			OnUpdate(mFactor);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void PlayForward()
	{
		Play(1);
	}

	public void PlayReverse()
	{
		Play(-1);
	}

	private void Play(int direction)
	{
		mDirection = direction;
		enabled = true;
	}

	// Back to the start of the current direction, delay included.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0f : 1f;
		OnUpdate(mFactor);
	}

	// Starts (or restarts) the object's tween of type T, forward, once, over duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.Own<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected static float Lerp(float a, float b, float f)
	{
		return a + (b - a) * f;
	}
}

// Fades the widget or panel on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private float value
	{
		get
		{
			UIWidget w = NGUITools.Own<UIWidget>(gameObject);
			if (w != null) return w.alpha;
			UIPanel p = NGUITools.Own<UIPanel>(gameObject);
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = NGUITools.Own<UIWidget>(gameObject);
			if (w != null) w.alpha = value;
			UIPanel p = NGUITools.Own<UIPanel>(gameObject);
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

// Moves its object (local position).
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

// Scales its object (local scale).
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// Turns its object (local Euler angles).
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localEulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}
