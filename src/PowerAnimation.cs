/*
 * Animates a change in power from an old value to a new one. Init resets any running timers and
 * works out the difference. It then repeats UpAnim or DownAnim, each of which raises the shown
 * count until it passes the absolute difference, clamps it, and schedules AlphaDown. AlphaDown
 * fades the panel out and then destroys the object. SetPos keeps the arrow to the right of the
 * label text as the number grows.
 */
using UnityEngine;

public class PowerAnimation : MonoBehaviour
{
    public UIPanel mMyPanel;
    public UILabel mPowerLabel;
    public UISprite mArrowSprite;
    private int mOldAllce = 0; //加载之前战力
    private int mNewAllce = 0;  //现有战力
    private int mDifference = 0; //差值
    private int mDifferenceMathf = 0; //差值绝对数

    private int mChangeDif = 1; //动态修改差值数

    private int temp = 0;
    void Awake()
    {
        mArrowSprite.gameObject.SetActive(false);
    }



    public void Init(int oldAllce, int newAllce)
    {
        ReSetAll();


        mOldAllce = oldAllce;
        mNewAllce = newAllce;
        mDifference = newAllce - oldAllce;

        float time = 0f;

        mDifferenceMathf = Mathf.Abs(mDifference);
        // Large changes step by a hundredth of the difference every 0.01 s. For example, 750
        // counts by 7 and stops on tick 108, when the count reaches 756 and is clamped to 750.
        // Changes of 200 or less count by 1 every 0.02 s.
        if (mDifferenceMathf > 200)
        {
            time = 0.01f;
            mChangeDif = mDifferenceMathf / 100;
        }
        else
        {
            time = 0.02f;
            mChangeDif = 1;
        }
        temp = 0;

        // A zero difference takes the down branch, and the label ends up showing "-0".
        if (mDifference > 0)
        {
            mArrowSprite.spriteName = "tisheng";
            CancelInvoke("UpAnim");
            InvokeRepeating("UpAnim", 0f, time);

        }
        else
        {
            mArrowSprite.spriteName = "xiajiang";
            CancelInvoke("DownAnim");
            InvokeRepeating("DownAnim", 0f, time);
        }

        mArrowSprite.gameObject.SetActive(true);
    }

    private void UpAnim()
    {
        temp += mChangeDif;
        if (temp > mDifferenceMathf)
        {
            CancelInvoke("UpAnim");
            temp = mDifferenceMathf;
            CancelInvoke("AlphaDown");
            // Fading starts 1 s after the count ends. Taking 0.05 off the alpha every 0.01 s
            // reaches zero in about 20 ticks.
            InvokeRepeating("AlphaDown", 1.0f, 0.01f);
        }

        mPowerLabel.text = "+" + temp.ToString();
        SetPos();
    }

    private void DownAnim()
    {
        temp += mChangeDif;

        if (temp > mDifferenceMathf)
        {
            CancelInvoke("DownAnim");
            temp = mDifferenceMathf;
            CancelInvoke("AlphaDown");
            InvokeRepeating("AlphaDown", 1.0f, 0.01f);
        }
        mPowerLabel.text = "-" + temp.ToString();
        SetPos();
    }


    private void AlphaDown()
    {
        mMyPanel.alpha -= 0.05f;
        if (mMyPanel.alpha <= 0)
        {
            mMyPanel.alpha = 0.0f;
            CancelInvoke("AlphaDown");
            Destroy(gameObject);
            
        }
    }

    private void SetPos()
    {
        if (mPowerLabel.bitmapFont == null)
        {
            return;
        }

        // The arrow goes 20 units past the right edge of the printed text, and it only ever moves
        // right, never back left.
        float laebelsize = mPowerLabel.transform.localPosition.x + mPowerLabel.printedSize.x + 20;
        if (laebelsize > mArrowSprite.transform.localPosition.x)
        {
            TransformUtil.SetX(mArrowSprite.transform, laebelsize);
        }
    }

    private void ReSetAll()
    {
        // Cancelling all three timers first lets Init run again mid-animation without two timers
        // driving the label at once.
        CancelInvoke("UpAnim");
        CancelInvoke("DownAnim");
        CancelInvoke("AlphaDown");
        mOldAllce = mNewAllce = mDifference = 0;
        mPowerLabel.text = string.Empty;
        mMyPanel.alpha = 1.0f;
    }
}
