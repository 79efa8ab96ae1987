using UnityEngine;

// 跳字（如左上角的暴击数字）：出现后向上飘并渐隐，时间到了自己销毁；
// LeftTopController.ClearCritText 会提前清掉所有跳字
public class RisingText : MonoBehaviour
{
	public float mSpeed = 60f;		// 每秒上升的距离
	public float mDuration = 1f;	// 显示的时间（秒）

	private UIWidget mWidget;
	private float mTime;

	void Awake()
	{
		mWidget = GetComponent<UIWidget>();
	}

	void Update()
	{
		mTime += Time.deltaTime;
		transform.localPosition += new Vector3(0f, mSpeed * Time.deltaTime, 0f);
		if (mWidget != null)
			mWidget.alpha = Mathf.Clamp01(1f - mTime / mDuration);
		if (mTime >= mDuration)
			Destroy(gameObject);
	}
}
