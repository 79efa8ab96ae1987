/*
 * Fills one mail list row. SetData stores the fields, shows the title, toggles the gift marker and
 * sets the title width limit, then shows the Unix-seconds time as a local year/month/day date.
 * MoveOver restarts a three-second timer that calls MoveTitle, which puts the title back at the
 * origin when it is wider than that limit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EmailItem : MonoBehaviour
{
    public UILabel mTitleLab;
    public string mTitle = string.Empty;
    public UILabel mTimeLab;
    public GameObject mGiftState;

    public List<UISprite> mItemBgSpList;

    public GameObject mTextTitlePanel;

    public bool mIsSelected = false;

    public int mTime = 0;  
    public int mIndex = 0; 
    public int mState = 0; 
    public int mType = 0;  


    private int mTextLimitLength;

    public void SetData(int time, string title, int index, int type, int state, bool is_selected = false)
    {
        mTitle = title;
        mTime = time ; 
        mIndex = index; 
        mState = state; 
        mType = type; 
        mTitleLab.text = title;
        Vector3 pos = mGiftState.transform.localPosition;
        pos.y = -5;
        mGiftState.transform.localPosition = pos;
        // The gift marker shows only for type 1 with a state other than 2. Hiding it gives the
        // title 54 more units, so the limit goes from 430 to 484.
        if (type == 1 && state!=2)
        {
            mGiftState.SetActive(true);
            mTextLimitLength = 430;
        }
        else
        {
            mGiftState.SetActive(false);
            mTextLimitLength = 430 + 54;
        }
        SetItemBg();

        mIsSelected = is_selected;
        // The epoch is converted to local time before the seconds are added. For example, 86400 in
        // a UTC zone shows 1970/1/2, without zero padding.
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
        DateTime now = start.AddSeconds(mTime);
        mTimeLab.text = now.Year + "/" + now.Month + "/" + now.Day;
        
    }

    public void SetItemBg()
    {

    }


    void MoveTitle()
    {
        UIFont uiFont = mTitleLab.bitmapFont;
        if (uiFont == null)
        {
            uiFont = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        }
        if (uiFont != null)
        {
            int w = mTitleLab.width;

            if (w > mTextLimitLength)
            {
                mTitleLab.transform.localPosition = Vector3.zero;
            }

        }
    }


    void MoveOver()
    {
        // Cancelling first means repeated calls leave only one pending MoveTitle.
        CancelInvoke("MoveTitle");
        Invoke("MoveTitle", 3.0f);
    }

    #region UIDragPanelContents
    public void SetUIDragPanel()
    {
    }
    #endregion

}
