/*
 * Shows a short tip. The sprite fades in while sliding from x 25 to 50 over 0.5 s. After 1.5 s
 * CloseTips slides it to 30 and lets it fade out, and the whole GameObject is destroyed once it is
 * transparent.
 */
using UnityEngine;

public class TaskAnimation : MonoBehaviour {
	public UISprite mAnimSprite;

	public float mTaskAnimTime = 0;
	public int mTaskAnimCount = 0;
	bool mShowFlag = false;
	bool mCloseFlag = false;

	void Start () {
		mAnimSprite.alpha=0;
		mAnimSprite.transform.localPosition = new Vector3(25,0,0);
		iTween.MoveTo(mAnimSprite.gameObject,iTween.Hash("position", new Vector3(50,0,0), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear));
		Invoke("CloseTips", 1.5f);
	}

	void FixedUpdate () {
		if(mAnimSprite != null){
			// Fade-in takes priority. Fade-out runs only after mShowFlag has marked a full fade-in
			// and CloseTips has set mCloseFlag. Each branch moves alpha by deltaTime*2, so each
			// fade lasts about 0.5 s.
			if(!mShowFlag && mAnimSprite.alpha<1)
			{
				mAnimSprite.alpha+=Time.deltaTime*2;
				if(mAnimSprite.alpha >= 0.999f){
					mShowFlag = true;
				}
			}else if(mCloseFlag && mShowFlag && mAnimSprite.alpha>0)
			{
				mAnimSprite.alpha-=Time.deltaTime*2;
				if(mAnimSprite.alpha <= 0.001f){
					Destroy(gameObject);
				}
			}
		}

	}

	void CloseTips() {
		mCloseFlag = true;
		iTween.MoveTo(mAnimSprite.gameObject,iTween.Hash("position", new Vector3(30,0,0), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear));
	}

	void OnDestroy () {
		// Stops any running iTween on the sprite so no tween keeps driving a destroyed object.
		iTween.Stop(mAnimSprite.gameObject);
	}
}
