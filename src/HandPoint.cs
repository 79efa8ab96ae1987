/*
 * Animates the guide hand by changing its sprite name every 0.15 unscaled seconds.
 */
using UnityEngine;

public class HandPoint : MonoBehaviour
{
    public UISprite mHandPoint; //指引手的UISprite

    private int mCount = 0;     //修改手的图集显示时的计算因子

    private float mUpdateTime = 0f; //时间计时

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (mUpdateTime < 0.15f)
        {

            mUpdateTime += Time.deltaTime/Time.timeScale;
        }
        else
        {
            mUpdateTime = 0;
            mCount++;
            // The counter goes up before it is used and is reset after 7, so names cycle from
            // sz0001 to sz0007 and sz0000 is never set.
            mHandPoint.spriteName = "sz000" + mCount;
            if (mCount >= 7)
            {
                mCount = 0;
            }
        }
    }
}
