/*
 * Plays a texture sequence or a spin on the UITexture of the same object, driven by Update once
 * StartAnim has fetched that texture and set the start flag. In frame mode it advances one texture
 * every FreshTime seconds and, at the end, loops, holds the last frame, or clears itself and
 * stops. Mode 2 also starts the owner's Anim3 on frame 3, and mode 1 spends the owner's shared
 * AnimCount to start Anim2. Setting RePlay restarts an animation that does not loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBAnimTexture : MonoBehaviour {

	public FBStatistics mFBStatistics;
	public List<Texture> AllTexture = new List<Texture>();
	public int CurIndex = -1;
	public float FreshTime = 0.10f;
	public int AnimType;//0 = frame, 1 = Rotate

	public bool Loop; 
	public bool EndHide;
	public bool RePlay;
	 
	private bool IsStart = false;
	private UITexture mTexture;
	private float mTime;

	void Update () 
	{
		// Loop wins over EndHide, so a looping animation can never hide itself at the end.
		if(Loop) EndHide = false;

		if(mTexture != null && IsStart)
		{
			if(AnimType == 1)
			{
				if(mFBStatistics.AnimCount > 0)
				{
					mFBStatistics.Anim2.StartAnim();
					mFBStatistics.AnimCount --;
				}
				mTexture.transform.Rotate(new Vector3(0, 0, -0.5f));
			}
			else
			{
				mTime += Time.deltaTime;
				if(mTime > FreshTime)
				{
					mTime = 0;
					CurIndex ++;
					if(AnimType == 2 && CurIndex == 3)
					{
						mFBStatistics.Anim3.StartAnim();
					}
					// With five textures, index 5 is the first one past the end, so this branch
					// runs one tick after the last frame is shown.
					if(CurIndex > AllTexture.Count-1)
					{
						if(Loop)
						{
							CurIndex = 0;
						}
						else
						{
							if(EndHide)
							{
								IsStart = false;
								CurIndex = -1;
								mTexture.mainTexture = null;
								return;
							}
							else
							{
								// Holding on the last frame means later ticks keep reassigning the
								// same texture.
								CurIndex = AllTexture.Count-1;
							}
						}
					}

					if(AllTexture[CurIndex]!=null)
					{
						mTexture.mainTexture = AllTexture[CurIndex];
						mTexture.MakePixelPerfect();
					}
				
					// Mode 2 sets its 2.5 scale and tween only in StartAnim, because calling
					// SetScale on every frame would restart the tween from 2.5 each time.
					if(AnimType != 2) SetScale();
				}
			}
		}
		
		if(RePlay)
		{
			RePlay = false;
			// A looping animation ignores RePlay, but the flag is still cleared.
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

		if(AllTexture.Count > 0 && AllTexture[CurIndex] != null)
		{
			mTexture.mainTexture = AllTexture[CurIndex];
			mTexture.MakePixelPerfect();
		}

		SetScale();
		IsStart = true;
	}

	//缩放
	private void SetScale()
	{
		switch(AnimType)
		{
		case 1:
			mTexture.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			break;
		case 2:
			mTexture.transform.localScale = new Vector3(2.5f, 2.5f, 1);
			iTween.ScaleTo(mTexture.gameObject, iTween.Hash("scale", Vector3.one,"time", 0.3f, "easeType",iTween.EaseType.easeOutBack,"islocal",true));
			break;
		case 3:
			mTexture.transform.localScale = new Vector3(1.25f, 1.25f, 1);
			break;
		}
	}
}
