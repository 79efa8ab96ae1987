/*
 * Fades the main title in on demand and, ten seconds after a fade-out request, fades it out and
 * deactivates the object, while animating its sprite frames continuously. mStatusIn and
 * mMainTitleCD are shared by the entry points. FadeIn cancels a pending countdown, and FadeOut
 * starts one only when the title is shown and no countdown is running.
 */
using UnityEngine;
using System.Collections;

public class MainPlayerTitleAnim : MonoBehaviour {
	public tk2dSprite mMainTitle;
	bool mMainTitleCD = false;
	bool mStatusIn = false;
	float mTitleTime = 0;
	int mTitleID = 0;

	public void FadeIn()
	{
		if(!mStatusIn)
		{
			mStatusIn = true; 
			if(!this.gameObject.activeSelf)
				this.gameObject.SetActive(true);
			StopCoroutine("FadeHander");
			StartCoroutine("FadeHander",true);
		}
		if(mMainTitleCD)
		{
			StopCoroutine("TitleCDHander");
			mMainTitleCD = false;
		}

	}
	public void FadeOut()
	{
		if(!mMainTitleCD && mStatusIn)
		{
			if(!this.gameObject.activeSelf)
				this.gameObject.SetActive(true);
			StartCoroutine("TitleCDHander");
		}

	}
	IEnumerator FadeHander(bool In)
	{
		bool Fadeing = true;
		// mStatusIn is read each frame, so the fade direction follows the current state. Alpha
		// moves 0.1 per frame, so a full fade takes about ten frames.
		while(Fadeing)
		{
			if(mStatusIn)
			{
				if(mMainTitle.color.a >= 1.0f)
				{
					Fadeing = false;
				}else
				{
					mMainTitle.color += new Color(0,0,0,0.1f);
				}
			}else
			{
				if(mMainTitle.color.a <= 0.0f)
				{
					if(this.gameObject.activeSelf)
						this.gameObject.SetActive(false);
					Fadeing = false;
				}else
				{
					mMainTitle.color -= new Color(0,0,0,0.1f);
				}
			}
			yield return false;
		}
		yield return false;
	}
	IEnumerator TitleCDHander()
	{
		mMainTitleCD = true;
		yield return new WaitForSeconds(10f);
		mMainTitleCD = false;
		mStatusIn = false;

		if(!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);
		StopCoroutine("FadeHander");
		StartCoroutine("FadeHander",false);
	}
	void Update(){
		// Uses unscaled time. Every 0.08 s the suffix advances 0, 1, 2, 3, 4 and wraps.
		mTitleTime += Time.deltaTime / Time.timeScale;
		if(mTitleTime >= 0.08f)
		{
			mTitleTime = 0.0f;
			mMainTitle.SetSprite("0001000"+mTitleID.ToString());
			mTitleID++;
			if(mTitleID > 4)
				mTitleID =0;
		}
	}
}
