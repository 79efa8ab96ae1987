/*
 * Drives a rune swap screen. UpdateInfoOriginalInfo resets the state, shows the rune at
 * RuneStatePos on the left and stores Index as targetPos. A LOCALMSGUI_RUNE_BAG_SELECT message
 * from a Challenge-mode bag cell shows that rune on the right and stores its position as runelPos.
 * The button sends ReqChangeRune only when both positions are set. The listener added in Start is
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AFEngine;
using InterMsg;

public class RuneChangePanel : MonoBehaviour {

    public UISprite RuneChangeButton;
    public RuneChangeItem LeftInfo;
    public RuneChangeItem RightInfo;

    /// <summary>
    /// Bag position picked through the bag, and the swap target taken from Index; -1 means not
    /// chosen yet.
    /// </summary>
    private int runelPos = -1;
    private int targetPos = -1;
    private int runeType = 0;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(RuneChangeButton.gameObject).onClick = RuneChangeButtonHandle;
        AFEngine.MsgDispatch.AddListener((int)MessageType.LOCALMSGUI_RUNE_BAG_SELECT, RuneChallengeCallback);
        // The right side stays hidden until a bag rune is picked.
        RightInfo.gameObject.SetActive(false);
	}

    #region UI点击事件
    void RuneChangeButtonHandle(GameObject obj)
    {
        if (runelPos == -1 || targetPos == -1)
        {
            Global.Alert("请选择更换的符文！");
            return;
        }
        RuneSystemManager.Instance().ReqChangeRune(runelPos, targetPos);
    }
    #endregion

    public void UpdateInfoOriginalInfo(object param)
    {
        Reset();
        Dictionary<string, int> paramv = (Dictionary<string, int>)param;
        int originPos = paramv["RuneStatePos"];
        runeType = paramv["RuneType"];
        // targetPos comes from Index, not from RuneStatePos, which is only used to fill the left
        // side.
        targetPos = paramv["Index"];
        LeftInfo.UpdateInfo(originPos);
    }

    void Reset()
    {
        runeType = 0;
        runelPos = -1;
        targetPos = -1;
        RightInfo.Clear();
        RightInfo.gameObject.SetActive(false);
    }

    void RuneChallengeCallback(object param)
    {
        if (!RightInfo.gameObject.activeSelf)
        {
            RightInfo.gameObject.SetActive(true);
        }
        // The message payload must be a boxed int bag position.
        int pos = (int)param;
        UpdateInfoChangeTargetInfo(pos);
    }

    public void UpdateInfoChangeTargetInfo(int pos)
    {
        this.runelPos = pos;
        this.RightInfo.UpdateInfo(pos);
    }

    void OnDestroy()
    {
        AFEngine.MsgDispatch.RemoveListener((int)MessageType.LOCALMSGUI_RUNE_BAG_SELECT, RuneChallengeCallback);
    }

}
