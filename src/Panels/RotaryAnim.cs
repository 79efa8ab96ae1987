using UnityEngine;

// 快捷盘换组的动画：当前组绕中心转出并淡出，结束后转回原位、调用 completed；autoDisable 时动画完停用本组件
public class RotaryAnim : MonoBehaviour
{
	[HideInInspector]
	public bool autoDisable;
	[HideInInspector]
	public System.Action completed;

	private const float DURATION = 0.3f;	// 同快捷盘其他动画的时长
	private const float ANGLE = 120f;		// 三组各占三分之一圈

	private float mTime;
	private Vector3 mStartAngles;
	private UIWidget mWidget;
	private float mStartAlpha = 1f;
	private bool mDone;

	void OnEnable()
	{
		mTime = 0f;
		mDone = false;
		mStartAngles = transform.localEulerAngles;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null)
		{
			mStartAlpha = mWidget.alpha;
		}
	}

	void Update()
	{
		if (mDone)
		{
			return;
		}
		mTime += Time.deltaTime / Time.timeScale;
		float t = Mathf.Clamp01(mTime / DURATION);
		transform.localEulerAngles = mStartAngles + new Vector3(0f, 0f, -ANGLE * t);
		if (mWidget != null)
		{
			mWidget.alpha = mStartAlpha * (1f - t);
		}
		if (t < 1f)
		{
			return;
		}
		transform.localEulerAngles = mStartAngles;
		mDone = true;
		if (autoDisable)
		{
			enabled = false;
		}
		if (completed != null)
		{
			completed();
		}
	}
}
