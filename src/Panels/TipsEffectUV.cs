using UnityEngine;

// 自动状态提示（花瓣）的帧动画：精灵名为 mHead + 帧号，帧号 1..4 轮换（同 AttributeItemTip）
public class TipsEffectUV : MonoBehaviour
{
	public UISprite mSprite;
	[HideInInspector]
	public string mHead = string.Empty;
	[HideInInspector]
	public int mEffectFrame = 1;

	private const int FRAME_COUNT = 4;
	private const float FRAME_TIME = 0.2f;
	private float mTime = 0f;

	void Update()
	{
		mTime += Time.deltaTime / Time.timeScale;
		if (mTime < FRAME_TIME)
		{
			return;
		}
		mTime = 0f;
		mEffectFrame = mEffectFrame >= FRAME_COUNT ? 1 : mEffectFrame + 1;
		if (mSprite != null && !string.IsNullOrEmpty(mHead))
		{
			mSprite.spriteName = mHead + mEffectFrame;
		}
	}
}
