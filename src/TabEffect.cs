/*
 * Plays one flash on a child quad. PlayEffect activates the object, zeroes the alpha of _MainColor
 * and sets the scale. Update then raises the alpha in 0.1 steps, lowers it again, and deactivates
 * the object once mCount reaches 0.
 */
using UnityEngine;

public class TabEffect:MonoBehaviour{
	enum EffectStatus{
		FadeIn,
		FadeOut
	}

	EffectStatus mEffectStatus;
	public  GameObject childQuad;
	Material effectMateral;
	Color startColor;
	int mCount;
	Transform mMyTransform;
	float mFadeInTime;
	float mFadeOutTime;
	float mFadeOutSp = 0.03f;
	float mFadeInSp = 0.01f;
	float mFadeInSize = 0.1f;

	void Awake(){
		// Renderer.material gives this instance its own material copy, so fading does not touch
		// other quads.
		effectMateral = childQuad.GetComponent<Renderer>().material;
	}

	public void PlayEffect(){
		gameObject.SetActive(true);
		if (mMyTransform == null)
		{
			mMyTransform = transform;
		}
		mFadeInTime =0;
		mFadeOutTime =0;
		startColor = new Color(1f,1f,1f,0);
		effectMateral.SetColor("_MainColor",startColor);
		mMyTransform.localScale =  new Vector3(117f, 117f, 1.0f);
		// Restarting during a fade-out switches back to fade-in, so the flash always begins from
		// transparent.
		if(mEffectStatus == EffectStatus.FadeOut)
		{
			mEffectStatus = EffectStatus.FadeIn;
		}
		// One means a single in-and-out cycle before the object hides itself.
		mCount = 1;
	}

	void Update () {
		if(mCount<=0){
			return;
		}
		switch(mEffectStatus){
		case EffectStatus.FadeIn:
			// Dividing by timeScale keeps the timer in unscaled time. The timer is reset after
			// each step, so alpha moves by at most 0.1 per frame. At 60 fps the fade-in takes
			// about ten frames.
			mFadeInTime += Time.deltaTime/Time.timeScale;
			if(mFadeInTime > mFadeInSp)
			{
				mFadeInTime = 0;
				startColor+= new Color(0,0,0,mFadeInSize);
				if(startColor.a>=1){
					// Writing plain white hides any float overshoot above an alpha of 1.
					effectMateral.SetColor("_MainColor",Color.white);
					mEffectStatus = EffectStatus.FadeOut;
				}else{
					effectMateral.SetColor("_MainColor",startColor);
				}
			}
			break;
		case EffectStatus.FadeOut:
			mFadeOutTime += Time.deltaTime/Time.timeScale;
			if(mFadeOutTime > mFadeOutSp)
			{
				mFadeOutTime = 0;
				// The fade-out uses the same 0.1 step but waits 0.03 s between steps, so it lasts
				// about three times as long as the fade-in.
				startColor-= new Color(0,0,0,mFadeInSize);
				if(startColor.a<=0)
				{
					effectMateral.SetColor("_MainColor",new Color(1f,1f,1f,0));
					mEffectStatus = EffectStatus.FadeIn;
					mCount--;
					if(mCount<=0){
						gameObject.SetActive(false);
					}
				}else{
					effectMateral.SetColor("_MainColor",startColor);
				}
			}
			break;
		}
	}
}
