/*
 * Shows a countdown from a limit in seconds, refreshed every half second of unscaled time. setData
 * reads the limit and title and flags PK mode for one exact title. On some maps it repositions
 * itself or spawns a floating title label. A zero limit sends the task-button message at once and
 * never starts the timer. Update formats the remaining time, fills the slider and sends UI_FBTIME
 * through MsgDispatch; once elapsed whole seconds pass the limit, it sends the end messages
 * instead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class FBCOUNTTIME : MonoBehaviour
{
    public UILabel time;
    public UILabel title;
    public GameObject Res_Time;
    public GameObject TimeAnchor;
    public UILabel mTime;
    public UISlider mTimeProgress;

	/// <summary>
	/// Payload of UI_FBTIME: the shown time text and the remaining fraction, 1 at the start and 0
	/// at the end.
	/// </summary>
	public struct FBTimeParam
	{
		public string text;
		public float value;
	}

    int limittime = 0; //限制时间
    float counttime = 0; //闲置时间
    int lefttime = 0; //剩余时间
    int hour = 0;
    int min = 0;
    int sec = 0;
    string displayhour = "00";
    string displaymin = "00";
    string displaysec = "00";
    float dealtime = 0;
    bool initflag = false;

    bool isPKType = false;
    bool PKStart = false;

    /// <summary>
    /// data must be a Dictionary&lt;object, object&gt; with an int "limittime"; "msg" is read only
    /// when the limit is non-zero. The initflag set here is what lets Update run.
    /// </summary>
    public void setData(object data)
    {
        title.gameObject.SetActive(false);
        Dictionary<object, object> DataSource = (Dictionary<object, object>)data;
        limittime = (int)DataSource["limittime"];
        if (limittime != 0)
        {
            title.text = (string)DataSource["msg"];
            // Only an exact match of this title enables the branch that fires CountDown at
            // "00:08".
            if ((string)DataSource["msg"] == "竞猜倒计时")
            {
                isPKType = true;
            }

            counttime = 0;
            dealtime = 0;
            initflag = true;
            if (Global.mInterClient.mMap.mMapFile == "zyz")
            {
                this.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().LeftPanel.transform.parent;
                this.transform.localPosition = new Vector3(500, -50, 0);
            }
            if (Global.mInterClient.mMap.mMap_ID.Contains("ryzt"))
            {
                // The anchor is created once and reused by later calls; it pins to the top side
                // with a relative offset of -0.24.
                if (TimeAnchor == null)
                {
                    TimeAnchor = new GameObject();
                    TimeAnchor.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform;
                    TimeAnchor.transform.localScale = Vector3.one;
                    UIAnchor anchor = TimeAnchor.AddComponent<UIAnchor>();
                    anchor.uiCamera = UICamera.mainCamera;
                    anchor.side = UIAnchor.Side.Top;
                    anchor.relativeOffset = new Vector2(0, -0.24f);
                }
                string str = title.text;
                if (!string.IsNullOrEmpty(str))
                {
                    str = str.Replace("第", "D");
                    str = str.Replace("层", "L"); ;
                }
                GameObject go = Instantiate(Res_Time) as GameObject;
                go.transform.parent = TimeAnchor.transform;
                go.transform.localScale = Vector3.one;
                // Starts one screen width to the left; ShenShiZhiTaLevel.Start then moves it to x
                // 0, 200 units below the anchor.
                go.transform.localPosition = new Vector3(-Screen.width, 0, 0);
                ShenShiZhiTaLevel script = go.GetComponent<ShenShiZhiTaLevel>();
                script._Label.fontSize = 24;
                script._Label.text = str;
                script.Anchor = TimeAnchor.transform;
            }
        }
        else//没有倒计时
        {
            InterSource.Msgparam param = new InterSource.Msgparam();
            param.msgType = (int)InterMsgType.IM_TYPE_TASKTANSBTN;
            Global.mUIReceive.SendMessage("uiToui", param);
        }
    }

    void Update()
    {
        if (!initflag)
            return;
        // Dividing by timeScale keeps the count in real seconds when the game is slowed or sped
        // up.
        float dTime = Time.deltaTime / Time.timeScale;
        counttime += dTime;
        dealtime += dTime;
        if (dealtime >= 0.5f)
        {
            dealtime = 0;
            // Whole elapsed seconds are compared, so the display keeps running while counttime is
            // below limittime + 1.
            if (limittime >= (int)counttime)
            {
                //剩余时间
                lefttime = limittime - (int)counttime;
                // E.g. with limittime 3725 and counttime 0.6: lefttime is 3725, hour 1, min 125/60
                // = 2, sec 5, shown as "01:02:05". Under an hour, only "mm:ss" is shown.
                min = (lefttime % 3600) / 60;
                hour = lefttime / 3600;
                sec = lefttime % 60;
                if (hour < 10)
                    displayhour = "0" + hour.ToString();
                else
                    displayhour = hour.ToString();
                if (min < 10)
                    displaymin = "0" + min.ToString();
                else
                    displaymin = min.ToString();
                if (sec < 10)
                    displaysec = "0" + sec.ToString();
                else
                    displaysec = sec.ToString();
                if (displayhour != "00")
                {
                    time.text = displayhour + ":" + displaymin + ":" + displaysec;
                }
                else
                {
                    time.text = displaymin + ":" + displaysec;
                    // PKStart is set on each tick that shows "00:08" and is consumed at the end of
                    // the same Update.
                    if (isPKType && time.text == "00:08")
                    {
                        PKStart = true;
                    }
                }
                mTime.text = time.text;
                // This equals counttime / limittime, so the slider fills from 0 to 1. E.g. limit
                // 60 and counttime 15.2 give 0.253, while the event value is 45/60 = 0.75
                // remaining.
                mTimeProgress.value = 1f - (limittime - counttime) / (float)limittime;
				FBTimeParam param;
				param = new FBTimeParam();
				param.text = mTime.text;
				param.value = (float)lefttime / limittime;
				MsgDispatch.SendMsg(EventID.UI_FBTIME, param);
            }
            else
            {
                // Time is up: clears the auto-fight state and sends the task-button and
                // CountDownEnd messages. For maps whose ID contains "checkpointfb", it also
                // requests the fail result.
                DisplayMap.mAutoFightState = 0;
                InterSource.Msgparam param = new InterSource.Msgparam();
                param.msgType = (int)InterMsgType.IM_TYPE_TASKTANSBTN;
                Global.mUIReceive.SendMessage("uiToui", param);
                PKStart = false;
                param.msgType = (int)InterMsgType.CountDownEnd;
                Global.mUIReceive.SendMessage("uiToui", param);
                if (Global.mInterClient.mMap.mMap_ID.Contains("checkpointfb"))
                {
                    SuccessiveLevelsManager.Instance().ReqSendFailResult();
                }
            }
        }
        // Checked every frame after the tick block, so CountDown goes out in the same frame that
        // PKStart was set.
        if (PKStart)
        {
            PKStart = false;
            InterSource.Msgparam param = new InterSource.Msgparam();
            param.msgType = (int)InterMsgType.CountDown;
            Global.mUIReceive.SendMessage("uiToui", param);
        }
    }
}
