/*
 * Runs a recharge-activity window built from two talk replies passed into Init. A talkid 0 reply
 * creates a vertical list of activity buttons and clicks the first. Clicking a button sends its id
 * under "czhd" and lights only that button. A talkid 1 reply clears the old reward rows, then
 * fills the description label and a new set of rows. Two further buttons open the money shop
 * through a uiToui message and request the vcoin shop list.
 */
using UnityEngine;
using AFEngine;
using InterMsg;
using System.Collections.Generic;

///充值活动
public class RechargeActivity : CustomBehavior
{
    public UIMsgReceive uiMsgReceive;
    public Transform rechargeButtonItemTran;
    public Transform rechargeRowTran;
    public UILabel labelText;
    public UIScrollBar mScrollRightUp;
    public UIScrollBar mScrollRight;
    public UIScrollBar mScrollLeft;
    public RechargeActivityButton buttonResource;
    public RechargeRow rowResource;
    private List<RechargeActivityButton> buttonList = new List<RechargeActivityButton>();

    public override void Init(object msgP)
    {
        uiMsgReceive = UIMsgReceive.instance;
        // The caller passes a Msgparam whose param is a dictionary holding "talkid" (an int) and
        // "msg" (a string).
        InterSource.Msgparam MparamOne = (InterSource.Msgparam)msgP;
        Dictionary<object, object> h = (Dictionary<object, object>)MparamOne.param;
        HandleMsg((int)h["talkid"], (string)h["msg"]);
    }

    void Start()
    {
        mScrollLeft.Karl_IsChange = true;
        mScrollRightUp.barSize = 0.387f;
        mScrollRightUp.Karl_IsChange = true;
        mScrollRight.Karl_IsChange = true;
    }

    private void HandleMsg(int talkid, string msg)
    {
        switch (talkid)
        {
            case 0:
                HandleLeftContent(msg);
                break;
            case 1:
                // Old rows are removed before the new content is laid out, so rows never pile up
                // across activities.
                ResetPanel();
                HandleRightContent(msg);
                break;
            default:
                break;
        }
    }

    void HandleLeftContent(string msg)
    {
        string[] mainInfo = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        // A first part of exactly "$" means the server sent no data.
        if(mainInfo[0].Equals("$"))
        {
            //请求错误，服务器没有返回数据
            Debug.Log("限时活动的msg不合法：" + msg);
            return;
        }

        mainInfo = mainInfo[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Expected form is "<head>$<b1>#<b2>…"; only the '#'-separated part after '$' creates
        // buttons.
        mainInfo = mainInfo[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < mainInfo.Length; i++)
        {
            RechargeActivityButton button = (RechargeActivityButton)Instantiate(buttonResource);
            button.transform.parent = rechargeButtonItemTran;
            button.transform.localScale = Vector3.one;
            // Buttons are spaced 82 units apart going down: i=0 sits at y 247, i=1 at 165.
            button.transform.localPosition = new Vector3(-1, 247 - i * 82, 0);
            button.newInit(mainInfo[i], this);
            button.SetScrollView(rechargeButtonItemTran.GetComponent<UIScrollView>());
            buttonList.Add(button);
        }
        if(buttonList.Count > 0){
            // Selecting the first button sends its id, so the right side loads without a user
            // click.
            buttonList[0].OnClick();
        }
    }

    void ResetPanel()
    {
        // Collected before any new row is created, so the deferred destroys remove only the old
        // rows.
        RechargeRow[] dels = rechargeRowTran.GetComponentsInChildren<RechargeRow>();
        foreach (RechargeRow row in dels)
        {
            Destroy(row.gameObject);
        }
        mScrollRightUp.value = 0f;
        mScrollRight.value = 0f;
    }

    void HandleRightContent(string msg)
    {
        string[] mainInfo = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Expected form is "<labelText>$<row1>#<row2>…", using only the text before any '?'.
        mainInfo = mainInfo[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
        labelText.text = mainInfo[0];
        HandleRowContent(mainInfo[1]);
    }

    void HandleRowContent(string content)
    {
        string[] rowInfos = content.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < rowInfos.Length; i++)
        {
            RechargeRow row = (RechargeRow)Instantiate(rowResource);
            row.transform.parent = rechargeRowTran;
            row.transform.localScale = Vector3.one;
            // Rows are spaced 155 units apart: i=0 at y 40, i=1 at -115.
            row.transform.localPosition = new Vector3(-100, 40 - (i * 155), 0);
            row.Init(rowInfos[i], rechargeRowTran.GetComponent<UIScrollView>());
        }
    }

    public void OnButtonClick(int id)
    {
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("czhd", string.Empty, id.ToString());
        foreach (RechargeActivityButton button in buttonList)
        {
            // Only the button whose id matches stays lit; all others are turned off.
            bool isLight = button.GetId() == id;
            button.SetButtonLight(isLight);
        }
    }

    public void OnRechargeClick()
    {
        Global.OpenCloseSound();
        InterSource.Msgparam MparamOne = new InterSource.Msgparam(InterSource.MsgCode.MoneyShopMsg, null);
        uiMsgReceive.SendMessage("uiToui", MparamOne);
    }

    public void OnMallClick()
    {
        Global.OpenCloseSound();
        Global.mInterClient.VcoinShopList(0, 0);
    }
}
