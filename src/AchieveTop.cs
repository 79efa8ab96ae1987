/*
 * A Unity UI entry showing progress toward one achievement goal. SetDate binds the goal data and
 * the owning AchieveSystem, then SetLabelSprite counts the goal's completed sub-items from the
 * main character's achievement list and updates the count label, the ring fill and the done
 * marker. While the entry is enabled it listens for message 6405 and refreshes only when the
 * changed id belongs to this goal. Awake calls Clear, so the entry stays blank until SetDate is
 * called. Clicks are handed to the owning system.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveTop : MonoBehaviour 
{
	public UILabel mName;//目标名称
	public UILabel mPoint;//个数
	public UISprite Round;//圆圈提示
	public GameObject AllDown;//是否完成，完成后圆圈直接取消
	public int mKey;

	AchieveDate mDate;
	AchieveSystem mTarget;

    void OnEnable()
    {
        // Paired with OnDisable, so hidden entries skip refreshes and no handler stays registered
        // after the object is deactivated.
        AFEngine.MsgDispatch.AddListener(6405, OnAchieveChange);
    }

    void OnDisable()
    {
        AFEngine.MsgDispatch.RemoveListener(6405, OnAchieveChange);
    }

    void Awake()
    {
        Clear();
    }

	public void SetDate(AchieveDate date, AchieveSystem target)
	{
		mDate = date;
		mTarget = target;
		mKey = date.mKey;
		mName.text = date.mTitle;

		SetLabelSprite();
	}

    void OnAchieveChange(object param)
    {
        bool Change = false;

        if (null != param)
        {
            // The cast throws if param is not a Dictionary<object, object>, and a non-int "id"
            // throws at the unboxing below.
            Dictionary<object, object> obj = (Dictionary<object, object>)param;
            if (null != obj && obj.ContainsKey("id"))
            {
                int nId = (int)obj["id"];
                if (null != mDate)
                {
                    foreach (AchieveParam info in mDate.mContent)
                    {
                        if (info.mID == nId)
                        {
                            Change = true;
                            break;
                        }
                    }
                }
            }
        }

        if (Change)
            SetLabelSprite();
    }

	void SetLabelSprite()
	{
		if (null != mDate)
		{
			//算出一共有多少
			int nCount=0;
			foreach(AchieveParam info in mDate.mContent)
			{
				nCount += GetmCount(info.mID);
			}
			
			// Goal met: the count text is hidden, the done marker is shown and the ring is full.
			if(nCount>=mDate.mCount)
			{
				mPoint.text = string.Empty;
				AllDown.SetActive(true);
				Round.spriteName = "lvyhuan";
				Round.fillAmount = 1.0f;
			}
			else
			{
				AllDown.SetActive(false);
				string _color = "[ff0000]";
				// Red while nothing is done, green once any sub-item is done.
				if(nCount > 0)
					_color = "[00ff00]";
				
				// For example, 2 of 5 done gives "[00ff00]2[-]/5" and a fill of 0.4.
				mPoint.text = _color + nCount + "[-]" + "/" + mDate.mCount;
				
				Round.spriteName = "hongyhuan";
				
				if(mDate.mCount > 0)
				{
					float nFill = (float)nCount/(float)mDate.mCount;
					if(nFill <= 0) nFill = 0.001f;  //滚动条最少显示一个点
					if(nFill > 1) nFill = 1;
					Round.fillAmount = nFill;
				}
			}
		}
	}

    /// <summary>
    /// Returns 1 when id is in mAchList with a non-negative state that passes
    /// Global.CheckBinary(state, 1), otherwise 0, so each sub-item adds at most one.
    /// </summary>
    int GetmCount(int id)
    {
        if (null != Global.mInterClient && null != Global.mInterClient.mMainCharacter)
        {
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                foreach (int mId in Global.mInterClient.mMainCharacter.mAchList.Keys)
                {
                    if (mId == id)
                    {
                        Dictionary<object, object> AchInfo = (Dictionary<object, object>)Global.mInterClient.mMainCharacter.mAchList[mId];
                        if (null != AchInfo && AchInfo.ContainsKey("state"))
                        {
                            int state = (int)AchInfo["state"];
                            if (state >= 0 && Global.CheckBinary(state, 1))
                            {
                                return 1;
                            }
                        }
						// Stops at the first matching key; a matching item that is not complete
						// counts as 0.
						break;
                    }
                }
            }
        }
        return 0;
    }

	public void Clear()
	{
		mKey = 0;
		mDate = null;
		mTarget = null;
		// With mTarget null, ClickButton does nothing until SetDate is called again.
		mName.text = mPoint.text =string.Empty;
		Round.fillAmount = 0;
		AllDown.SetActive(false);
 	}

	public void ClickButton()
	{
        if (null != mTarget)
        {
			// Passes this entry so the system knows which one was clicked.
			mTarget.TopClick( this );
        }
	}
    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
