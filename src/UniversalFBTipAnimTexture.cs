/*
 * Plays a texture sequence on a UITexture once StartAnim has cached the component and shown frame
 * 0; type 1 instead spins the texture. Update advances one frame every FreshTime seconds. At the
 * end it loops, stops and clears when EndHide is set, or holds the last frame. Types 1 and 2 also
 * start sibling animations held by mFBStatistics.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniversalFBTipAnimTexture : MonoBehaviour
{
	public UniversalFBTipNext mFBStatistics;
	private UITexture mTexture;

    // 要循环播放的帧图片集（按顺序）
    public List<Texture> AllTexture = new List<Texture>();

    public int CurIndex = -1;

    // 图片切换的时间间隔
    public float FreshTime = 0.1f;
    private float mTime = 0.0f;

    // 第一类动画
    public int AnimType = 0;

    // 动画是否循环
    public bool Loop = false;
    public bool EndHide = false;

    //仅调试用
    public bool RePlay = false;

    // 动画开始
    private bool IsStart;

    void Update()
    {
        if (Loop) EndHide = false;
        if (mTexture != null && IsStart)
        {
            // 尾巴动画，无采样
            if (AnimType == 1)
            {
                // Restarts Anim2 once per remaining AnimCount, so the default of 1 restarts it
                // once.
                if(mFBStatistics.AnimCount > 0)
                {
                   mFBStatistics.Anim2.StartAnim();
                   mFBStatistics.AnimCount--;
                }
		        // Turns 0.5 degrees every frame, so the spin speed follows the frame rate.
		        mTexture.transform.Rotate(new Vector3(0.0f, 0.0f, -0.5f));
            }
            else
            {
                mTime = mTime + Time.deltaTime;
                // The strict comparison and the reset to 0 drop leftover time, so each frame lasts
                // slightly more than FreshTime.
                if (mTime > FreshTime)
                {
					mTime = 0.0f;
					CurIndex++;
					// Reached three ticks after StartAnim, which begins at index 0.
					if (AnimType == 2 && CurIndex == 3)
					{
						mFBStatistics.Anim3.StartAnim();
					}
					// 序列帧动画，采样切换图片
					if (CurIndex > AllTexture.Count - 1)
					{
						if (Loop)
						{
							CurIndex = 0;
						}
						else
						{
							if (EndHide)
							{
								IsStart = false;
								CurIndex = -1;
								mTexture.mainTexture = null;
								return;
							}
							else
							{
								CurIndex = AllTexture.Count - 1;
							}
						}
					}
					if (AllTexture[CurIndex] != null)
					{
						mTexture.mainTexture = AllTexture[CurIndex];
                        mTexture.MakePixelPerfect();
					}
					// Type 2 gets its 2.5-to-1 tween only from StartAnim. Types 1 and 3 have their
					// scale set again on every tick.
					if (AnimType != 2)
					{
						SetScale();
					}
                }
            }
        }
        // Restarts from frame 0, and only for a non-looping animation.
        if (RePlay)
        {
            RePlay = false;
            if(!Loop)
            {
                IsStart = false;
                StartAnim();
            }
        }
    }
    public void StartAnim()
    {
		mTexture = GetComponent<UITexture>();
		CurIndex = 0;
		if (AllTexture.Count > 0 && AllTexture[CurIndex] != null) { 
			mTexture.mainTexture = AllTexture[CurIndex]; mTexture.MakePixelPerfect();
		}
        SetScale();
        IsStart = true;
    }

    private void SetScale()
    {
        switch (AnimType)
        {
            case 1: mTexture.transform.localScale = new Vector3(1.5f, 1.5f, 1f); break;
            case 2:
                mTexture.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                iTween.ScaleTo(mTexture.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
                break;
            case 3: mTexture.transform.localScale = new Vector3(1.25f, 1.25f, 1f); break;
        }
    }
}
