/*
 * Plays a numeric countdown badge. setData slides the object in three iTween moves (to x -80, then
 * to 80, then past the right anchor), and only the last move's onAnimationEnd starts the timer.
 * Each real second, Update shows the remaining count as a sprite named by the number, zooming from
 * 10x down to 1x. At 0 it shows a fixed 126×68 sprite and slides off, and once past the limit it
 * sends CountDownEnd.
 */
using UnityEngine;
using AFEngine;
using InterMsg;

public class PKCOUNTTIME : MonoBehaviour
{

	public UISprite Tex;
    private int limittime = 0; //限制时间
    float counttime = 0; //闲置时间
    int lefttime = 0; //剩余时间
    float dealtime = 0;
    bool initflag = false;

    public UIAnchor rightAnchor;//ROOTPANEL的右边界

    public void setData(int time)
    {
        limittime = time;
        // The three moves take 2 s in total before counting begins.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(-80, 0, this.gameObject.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationHalf1", "onCompleteTarget", this.gameObject));
    }
    void OnDestroy()
    {
        // Stops pending tweens so that no onComplete callback targets this object after it is
        // gone.
        iTween.Stop(this.gameObject);
    }
    private void Update()
    {
        if (!initflag)
            return;
        float dTime = Time.deltaTime / Time.timeScale;
        counttime += dTime;
        dealtime += dTime;
        if (dealtime >= 1.0f)
        {
            dealtime = 0;
            if (limittime >= (int)counttime)
            {
                //剩余时间
                lefttime = limittime - (int)counttime;
                // At 5 remaining, the badge snaps to x 0 for the final seconds.
                if (lefttime == 5)
                {
                    this.gameObject.transform.localPosition = new Vector3(0, 0, this.gameObject.transform.localPosition.z);
                }
                // The atlas needs sprites named "0" up to the limit; MakePixelPerfect resizes the
                // badge to each sprite.
                this.Tex.spriteName = lefttime.ToString();
                this.Tex.MakePixelPerfect();
                if (this.Tex.spriteName == "0")
                {
                    this.Tex.gameObject.transform.localScale = Vector3.one;
                    this.Tex.width = 126;
                    this.Tex.height = 68;
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, this.gameObject.transform.localPosition.z), "time", 0.7f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", this.gameObject));
                }
                else
                {
                    this.gameObject.transform.localScale = new Vector3(10, 10, 1);
                    iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 1f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
            }
            else
            {
                InterSource.Msgparam param = new InterSource.Msgparam();
                param.msgType = (int)InterMsgType.CountDownEnd;
                Global.mUIReceive.SendMessage("uiToui", param);
            }
        }
    }
    private void onAnimationHalf1()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(80, 0, this.gameObject.transform.localPosition.z), "time", 1f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationHalf2", "onCompleteTarget", this.gameObject));
    }
    private void onAnimationHalf2()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, this.gameObject.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", this.gameObject));
    }
    private void onAnimationEnd()
    {
        initflag = true;
    }
}
