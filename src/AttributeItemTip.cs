/*
 * Cycles mItemTip through sprite frames "0001" to "0004" every 0.2 s; mFrame starts at 0.2, so the
 * first frame shows at once.
 */
using UnityEngine;

public class AttributeItemTip : MonoBehaviour {
	public UISprite mItemTip;
	private int mItemTipFrame = 1;
	
	private float mFrame = 0.2f;	
	
	void Update () {
		this.mFrame += Time.deltaTime/Time.timeScale;
		if(this.mFrame >= 0.2f)
		{
			this.mItemTip.spriteName = "000" + this.mItemTipFrame;
			this.mFrame = 0f;
			this.mItemTipFrame++;
			this.mItemTipFrame = (this.mItemTipFrame>=5?1:this.mItemTipFrame);
		}
	}
}
