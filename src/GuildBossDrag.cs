/*
 * Turns a horizontal drag on mBOSS's paged panel into a page change and eases the panel to that
 * page. OnDrag stores the direction of a touch, and OnPress applies it to CurPage, updates the
 * arrows and clip width, and clears the flags. Update then slides BossTran toward the current
 * page.
 */
using UnityEngine;

/// <summary>
///     拖动推翻panel项
/// </summary>
public class GuildBossDrag : MonoBehaviour
{
    public GuildBoss mBOSS;
    public bool isTouch;
    public bool isOnDrag;
    public bool isLeft;
    public bool isRight;
    
    private void OnDrag(Vector2 delta)
    {
        // Only the first drag event of a touch is read; if its delta is within ±0.5 it sets no
        // direction, yet it still locks out the rest of that gesture.
        if (!isTouch)
        {
            if (delta.x > 0.5)
            {
                isRight = true;
                isOnDrag = true;
            }

            if (delta.x < -0.5)
            {
                isLeft = true;
                isOnDrag = true;
            }

            isTouch = true;
        }
    }

    private void OnPress()
    {
        // A left drag moves to the next page and a right drag to the previous one, and CurPage
        // stays within 0 to Page-1.
        if (mBOSS.CurPage < mBOSS.Page - 1 && isLeft)
        {
            mBOSS.CurPage++;
        }

        if (mBOSS.CurPage > 0 && isRight)
        {
            mBOSS.CurPage--;
        }

        if (mBOSS.Page > 1)
        {
            // Middle pages match neither branch, so the arrows and the clip width stay as they
            // were.
            if (mBOSS.CurPage == 0)
            {
                mBOSS.RightArrow.SetActive(false);
                mBOSS.LeftArrow.SetActive(true);
                iTween.Stop(mBOSS.RightArrow);
                mBOSS.LeftArrowAnim();
                mBOSS.BossTran.baseClipRegion = new Vector4(389f, -24f, 900f, 178f);
            }
            else if (mBOSS.CurPage == mBOSS.Page - 1)
            {
                mBOSS.LeftArrow.SetActive(false);
                mBOSS.RightArrow.SetActive(true);
                mBOSS.RightArrowAnim();
                iTween.Stop(mBOSS.LeftArrow);
                mBOSS.BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
            }
        }
        else
        {
            mBOSS.LeftArrow.SetActive(false);
            mBOSS.RightArrow.SetActive(false);
            iTween.Stop(mBOSS.LeftArrow);
            iTween.Stop(mBOSS.RightArrow);
            mBOSS.BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
        }

        isTouch = false;
        isLeft = false;
        isRight = false;
    }

    private void Update()
    {
        //移动panel缓冲
        mBOSS.BossTran.transform.localPosition = Vector3.Lerp(mBOSS.BossTran.transform.localPosition,
            new Vector3(-(mBOSS.CurPage * (mBOSS.BossTran.baseClipRegion.z + mBOSS.BossTran.clipSoftness.x * 2) + 385f),
                25f, 0f), Time.deltaTime * 3f);

        // Position and clip offset shift by the same page step, the width plus twice the softness,
        // but in opposite directions. With width 910 and no softness, page 1 targets x -1295 and
        // offset 905. Each frame closes deltaTime×3 of the gap.
        mBOSS.BossTran.clipOffset = Vector2.Lerp(mBOSS.BossTran.clipOffset,
            new Vector2(
                mBOSS.CurPage * (mBOSS.BossTran.baseClipRegion.z + mBOSS.BossTran.clipSoftness.x * 2) - 5f, 0), Time.deltaTime * 3f);
    }

    private void OnClick()
    {
        if (isOnDrag)
        {
            isOnDrag = false;
        }
    }
}
