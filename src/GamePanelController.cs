/*
 * Drives the in-game HUD panel. Each frame, Update decides whether the low-health red border
 * should flash, animates it, and refreshes the clock label about once a second. JudgeIfCouldShine
 * sets the shine flag from the main character's HP and the full-shield state, and RedShine pulses
 * the warning panel's alpha. The two methods share shine, shineTime, mChangeFlag and lastHp. Other
 * public methods update the email, trade and JYL icons in otherGrid, the battery bar and the
 * joystick side, and the private iTween helpers slide objects to anchor positions.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;

public class GamePanelController : MonoBehaviour
{
    public Transform LeftAnchor;
    public Transform RightAnchor;
    public Transform TopAnchor;
    public Transform DownAnchor;

    public bool mIsShowTask = false;    //是否初始化时显示任务面板
    public UIAnchor JoystickAnchor;
    public GameObject Joystick;
    public UIAnchor rotaryAnchor;    
    public RotaryContrillers _rotaryContrillers;

    public UIPanel mLessLifeWarnUIPanel;    
    public UITexture mLessLifeWarnBgL;
    public UITexture mLessLifeWarnBgR;
    public UITexture mLessLifeWarnBgT;
    public UITexture mLessLifeWarnBgB;

    public ExpControl experiencePanel;
    public UILabel LocalTime;
    public UISprite batteryFull;
    public UISlider batteryBar;

    public GameObject mTransactionIcon;
    public GameObject mJYLIcon;
    public GameObject mYouJianIcon;
    public UILabel mEmailNumber;
    public UIGrid otherGrid;

    /// <summary>
    /// Direction of the alpha pulse: false means the panel is fading in, and true means it is
    /// fading out.
    /// </summary>
    private bool mChangeFlag = false;       // red shine
    private float mSpeed = 0;        // red shine
    private float timeTick = 0;
    /// <summary>
    /// HP recorded on the previous JudgeIfCouldShine call. The drop since then gates the
    /// full-shield branch.
    /// </summary>
    public int lastHp;
    /// <summary>
    /// RedShine does nothing unless this static flag is true. CloseRedShine clears it.
    /// </summary>
    public static bool couldShow = false;   // red shine
    private bool shine = false;             // red shine
    private float shineTime = 0f;           // red shine
    /// <summary>
    /// Seconds a triggered shine runs before Update asks JudgeIfCouldShine to evaluate it again.
    /// </summary>
    private float shineTimeTotal = 2f;      // red shine
    private bool isGetHurt;               // red shine

    public void UpdateEmailTips(int unreadEmailCount)
    {
        // This local hides the static couldShow. It stays false, so the icon stays hidden, when
        // FunctionLevel has no entry for this key.
        bool couldShow = false;
        if (Global.uiMsgReceive.FunctionLevel.ContainsKey("邮件提示"))
        {
            int functionLevel = Global.uiMsgReceive.FunctionLevel["邮件提示"];
            // Any reborn level unlocks the tip no matter what the level is. Otherwise the
            // character's level must reach the configured function level.
            couldShow = Global.mInterClient.mMainCharacter.mRebornLevel > 0 || (Global.mInterClient.mMainCharacter.mLevel >= functionLevel);
        }

        if (couldShow && unreadEmailCount > 0) mYouJianIcon.SetActive(true);
        else mYouJianIcon.SetActive(false);

        // The count label is set even when the icon is hidden, and the grid is repositioned so
        // visible icons close any gap.
        mEmailNumber.text = unreadEmailCount.ToString();
        otherGrid.Reposition();
    }

    public void TellGetHurt()
    {
        // Repeated hits inside the 0.2 s window neither extend it nor schedule a second reset.
        if (isGetHurt) return;
        isGetHurt = true;
        Invoke("StopHurtState", 0.2f);
    }

    private void StopHurtState()
    {
        isGetHurt = false;
    }

    public void CloseRedShine()
    {
        // Also clears shine and shineTime, so the next Update calls JudgeIfCouldShine again at
        // once.
        couldShow = false;
        shineTime = 0f;
        shine = false;

        mLessLifeWarnUIPanel.alpha = 0f;
        mChangeFlag = false;
    }

    private void RedShine()
    {
        if (!couldShow) return;

        if (shine && Global.mInterClient != null)
        {
            shineTime += Time.deltaTime;
            // Pulse speed follows the HP ratio. For example, 150 of 1000 HP gives 0.15, which
            // falls in the 0.2 band and sets speed 1.5, so one fade from 0 to 1 takes about 0.67
            // s.
            if ((float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp <= 0.1f)
                mSpeed = 2f;
            else if ((float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp <= 0.2f)
                mSpeed = 1.5f;
            else
                mSpeed = 1f;

            // The four border strips are pinned to the screen-edge anchors every frame, so they
            // follow any change in the anchors.
            mLessLifeWarnBgL.transform.localPosition = new Vector3(LeftAnchor.localPosition.x, 0, 0);
            mLessLifeWarnBgR.transform.localPosition = new Vector3(RightAnchor.localPosition.x, 0, 0);
            mLessLifeWarnBgT.transform.localPosition = new Vector3(0, TopAnchor.localPosition.y, 0);
            mLessLifeWarnBgB.transform.localPosition = new Vector3(0, DownAnchor.localPosition.y, 0);

            // The top and bottom strips span the horizontal distance between anchors plus 10. The
            // left and right strips use the vertical distance, which suggests those two strips are
            // rotated.
            mLessLifeWarnBgB.width = mLessLifeWarnBgT.width = (int)(RightAnchor.localPosition.x - LeftAnchor.localPosition.x) + 10;
            mLessLifeWarnBgL.width = mLessLifeWarnBgR.width = (int)(TopAnchor.localPosition.y - DownAnchor.localPosition.y) + 10;
           
            mLessLifeWarnBgL.height = mLessLifeWarnBgT.height = mLessLifeWarnBgR.height = mLessLifeWarnBgB.height = (int)(125 * UICamera.mainCamera.orthographicSize);

            // Alpha climbs to 1, then mChangeFlag flips and it falls to 0, and the cycle repeats
            // for as long as shine is true.
            if (!mChangeFlag && mLessLifeWarnUIPanel.alpha < 1.0f)
            {
                mLessLifeWarnUIPanel.alpha += Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha >= 1f) mChangeFlag = true;
            }
            else if (mChangeFlag && mLessLifeWarnUIPanel.alpha > 0.0f)
            {
                mLessLifeWarnUIPanel.alpha -= Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha <= 0f) mChangeFlag = false;
            }
        }
        else
        {
            // When not shining, the pulse is reset so the next shine starts fading in from alpha
            // 0.
            mChangeFlag = false;
            mLessLifeWarnUIPanel.alpha = 0f;
		}
    }
	
	void OnDisable()
	{
		// Puts back the default depth in place of the raised depth of 200 that JudgeIfCouldShine
		// sets while shining.
		mLessLifeWarnUIPanel.depth = 40;
	}

    private void JudgeIfCouldShine()
    {
        // A positive value means HP dropped since the previous check. For example, 500 before and
        // 420 now gives 80.
        int incHp = Global.mInterClient != null ? lastHp - Global.mInterClient.mMainCharacter.mHp : 0;

		// Low-health case: the character is alive and at or below 30% HP. A dead character (HP 0)
		// never triggers it.
		if (Global.mInterClient != null && Global.mInterClient.mMainCharacter.mHp > 0 && ((float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp <= 0.3f))
        {
            shineTime = 0f;
			mLessLifeWarnUIPanel.depth = 200;
            shine = true;
        }
        else if (Global.uiMsgReceive.fullShiledMgr.FullshieldShowing() && incHp > 0 && isGetHurt)
        {
            shineTime = 0f;
			mLessLifeWarnUIPanel.depth = 200;
			// Starts the flash from transparent in the full-shield case.
			mLessLifeWarnUIPanel.alpha = 0;
            shine = true;
        }
        else shine = false;

        // Updating lastHp on every call makes incHp measure only the drop since the previous
        // evaluation.
        if (Global.mInterClient != null)
            lastHp = Global.mInterClient.mMainCharacter.mHp;
        if (shine)
            mLessLifeWarnUIPanel.gameObject.SetActive(true);
        else
            mLessLifeWarnUIPanel.gameObject.SetActive(false);        
    }

    private void Update()
    {
        // While shining, re-evaluation waits until shineTime passes shineTimeTotal. shineTime only
        // advances inside RedShine, which needs couldShow to be true.
        if (shine)
        {
            if (shineTime > shineTimeTotal)
                JudgeIfCouldShine();
        }
        else JudgeIfCouldShine();
        
        RedShine();

        timeTick += Time.deltaTime;
        // Resetting timeTick to 0 discards the overshoot, so updates land slightly more than a
        // second apart.
        if (timeTick > 1.0f)
        {
            System.DateTime currentTime = System.DateTime.Now;
            // Pads single digits by hand, so 9:05 is shown as 09:05.
            string hourString = currentTime.Hour > 9 ? currentTime.Hour.ToString() : "0" + currentTime.Hour;
            string minString = currentTime.Minute > 9 ? currentTime.Minute.ToString() : "0" + currentTime.Minute;
            LocalTime.text = hourString + ":" + minString;
            timeTick = 0;
        }
    }

    public void UpdateBattery(float battery)
    {
        batteryFull.spriteName = "dianliang";
        // The value goes straight to the slider, which works on a 0 to 1 range.
        batteryBar.value = battery;
    }

    private void ChangJoystaic(bool isJoyLeft)
    {
        // Returns early if the joystick is already on the requested side, so the rotary position
        // is not mirrored twice.
        if (isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Left) return;
        if (!isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right) return;

        // tran refers to the same transform that is reassigned below, so the x value it reads is
        // the value before mirroring.
        Transform tran = _rotaryContrillers.gameObject.transform;

        switch (isJoyLeft)
        {
            case true:
                // The joystick and the rotary control always take opposite bottom corners, and the
                // joystick's local x is set to plus or minus 194 to match.
                JoystickAnchor.side = UIAnchor.Side.BottomLeft;
                rotaryAnchor.side = UIAnchor.Side.BottomRight;
                Joystick.transform.localPosition = new Vector3(194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
                break;
            case false:
                JoystickAnchor.side = UIAnchor.Side.BottomRight;
                rotaryAnchor.side = UIAnchor.Side.BottomLeft;
                Joystick.transform.localPosition = new Vector3(-194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
                break;
        }

        rotaryAnchor.enabled = true;

        // Mirrors the rotary control horizontally by negating its local x.
        _rotaryContrillers.gameObject.transform.localPosition = new Vector3(-tran.localPosition.x, tran.localPosition.y, tran.localPosition.z);
        _rotaryContrillers.ChangeJoyDir();
        Joystick.GetComponent<UIJoystick>().isAnchorTran = false;
    }    

    private void inMove(GameObject obj)
    {
        // Slides obj to local x 0 in 0.3 s at a linear pace. y and z keep their values from when
        // the tween starts.
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z)
                                           , "islocal", true
                                           , "time", 0.3f
                                           , "EaseType", iTween.EaseType.linear));
    }

    private void inMoveToLeftScreen(GameObject obj)
    {
        float XAnchor = LeftAnchor.localPosition.x;

        // Only this helper guards against a null obj.
        if (obj != null)
        {
            iTween.MoveTo(obj, iTween.Hash("position", new Vector3(XAnchor, obj.transform.localPosition.y, obj.transform.localPosition.z)
                                           , "islocal", true
                                           , "time", 0.3f
                                           , "EaseType", iTween.EaseType.linear));
        }
    }

    private void inMoveToRightScreen(GameObject obj)
    {
        float XAnchor = RightAnchor.localPosition.x;

        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(XAnchor, obj.transform.localPosition.y, obj.transform.localPosition.z)
                                            , "islocal", true
                                            , "time", 0.3f
                                            , "EaseType", iTween.EaseType.linear));
    }

    private void outMove(GameObject obj)
    {
        float XAnchor = LeftAnchor.localPosition.x;
        // Once the slide to the left anchor finishes, iTween calls startPos on this object with
        // obj, which snaps obj's y back to 0.
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(XAnchor, obj.transform.localPosition.y, obj.transform.localPosition.z)
                                          , "islocal", true
                                          , "time", 0.3f
                                          , "EaseType", iTween.EaseType.linear
                                          , "oncomplete", "startPos"
                                          , "oncompleteparams", obj
                                          , "oncompletetarget", this.gameObject));
    }

    private void outMoveToRightScreen(GameObject obj)
    {
        Debug.Log("outMoveToRightScreen");
        float XAnchor = RightAnchor.localPosition.x;

        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(XAnchor, obj.transform.localPosition.y, obj.transform.localPosition.z)
                                        , "islocal", true
                                        , "time", 0.3f
                                        , "EaseType", iTween.EaseType.linear
                                        , "oncomplete", "startPos"
                                        , "oncompleteparams", obj
                                        , "oncompletetarget", this.gameObject));
    }

    private void startPos(GameObject obj)
    {
        // Only y is reset. x stays at the anchor position where the tween ended.
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 0, obj.transform.localPosition.z);
    }

    public void ShowTransactionIcon()
    {
        mTransactionIcon.SetActive(true);
        otherGrid.Reposition();
        // Stopping the previous run before starting again restarts the 15 s timer on every call,
        // rather than letting an earlier timer close the icon early.
        StopCoroutine("DelayCloseTransactionIcon");
        StartCoroutine("DelayCloseTransactionIcon");
    }

    System.Collections.IEnumerator DelayCloseTransactionIcon()
    {
        yield return new WaitForSeconds(15f);
        mTransactionIcon.SetActive(false);
        otherGrid.Reposition();
    }

    public void OnTransactionClick()
    {
        // Clicking accepts through uiMsgReceive and hides the icon at once. The delayed-close
        // coroutine keeps running and later hides the icon again.
        Global.uiMsgReceive.OtherPlayerTradeInvite();
        mTransactionIcon.SetActive(false);
        otherGrid.Reposition();
    }

    public void ShowJYLIcon()
    {
        mJYLIcon.SetActive(true);
        otherGrid.Reposition();
        StopCoroutine("DelayCloseJYLIcon");
        StartCoroutine("DelayCloseJYLIcon");
    }

    System.Collections.IEnumerator DelayCloseJYLIcon()
    {
        yield return new WaitForSeconds(15f);
        // On timeout, a cancel link event is sent and the JYL panel parameters are cleared before
        // the icon is hidden.
        XmlDataParse.mInstance.ParseLinkText("event:clienttalk_cancel10112", string.Empty, false, 0);
        JYLPanel.ClearParam();
        mJYLIcon.SetActive(false);
        otherGrid.Reposition();
    }

    public void OnJYLIconClick()
    {
        Global.uiMsgReceive.LoadJYL();
        mJYLIcon.SetActive(false);
        otherGrid.Reposition();
    }

    public void OpenEmail()
    {
        // Opens the email window through the full-shield manager, with its menu layout read from
        // the menu_others JSON file.
        FullShieldWindowMsg msg = new FullShieldWindowMsg("邮件", null, null);
        msg.option = new FullShieldOption();
        msg.option.jsonFileName = "menu_others";
        Global.uiMsgReceive.fullShiledMgr.Show(msg);
    }
}
