/*
 * A list row used by the guild, member and applicant lists. Its click handlers forward a name
 * through SendMessage to the object given to init, so init must be called before any click. While
 * the row is enabled, it keeps buttonText reading 申请 or 已申请 for mGuildName, both when message 6406
 * arrives and by polling in Update.
 */
using UnityEngine;
using AFEngine;
using System;
using System.Collections.Generic;
using InterMsg;

public class guildData : MonoBehaviour
{
    public UILabel buttonText;
    public UILabel GUILDNAME;
    public UILabel GUILDNUMB;
    public UILabel GUILDFANRONG;
    public UILabel GUILDHUIZHANG;
    public UILabel GUILDLEVEL;

    //成员
    public UILabel MEMBERNAME;
    public UILabel MEMBERLEVEL;
    public UILabel MEMBERGONGXIAN;
    public UILabel MEMBERZHIWEI;
    public UILabel ZUIJINDENGLU;

    //请求者
    public UILabel SHENQINGREN;
    public UILabel DENGJI;
    public UILabel ZHIYE;
    public UILabel XINGBIE;

    public UISprite BG1;
    public UISprite BG2;
    public UISprite TIP;

    [HideInInspector]
    public string mGuildName = string.Empty;
    [HideInInspector]
    public int PAIMING;
    private GameObject mtarget;

    void OnClick()
    {
        otherclick();
    }

    /// <summary>
    /// Listening only while enabled pairs each AddListener with the RemoveListener in OnDisable, so
    /// disabled rows get no callbacks.
    /// </summary>
    private void OnEnable()
    {
        MsgDispatch.AddListener(6406, OnNotifyApplyGuildChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(6406, OnNotifyApplyGuildChange);
    }

    public void init(GameObject target)
    {
        mtarget = target;
    }

    private float updateTime;

    /// <summary>
    /// Polls every 0.1 s while buttonText is empty and every 0.5 s otherwise. With empty text, the
    /// first frame past 0.1 s fills the text, and later checks fall to the slower rate.
    /// </summary>
    void Update()
    {
        updateTime += Time.deltaTime;

        //过会查是否在申请其他的公会
        if(buttonText != null &&
            String.IsNullOrEmpty(buttonText.text) &&
            updateTime > 0.1f)
        {
            updateTime = 0;
            OnNotifyApplyGuildChange();
            return;
        }
        //半秒检查是否在申请工会
        if (updateTime > 0.5f)
        {
            updateTime = 0;
            OnNotifyApplyGuildChange();
        }
    }

    void OnNotifyApplyGuildChange(object param = null)
    {
        if (buttonText == null)
        {
            return;
        }

        if(GuildUtil.IsApplyingGuild(mGuildName))
        {
            buttonText.text = "已申请";
        }
        else
        {
            buttonText.text = "申请";
        }
    }

    public void SetButtonText(string text)
    {
        buttonText.text = text;
    }

    /// <summary>
    /// Unlike ReqGuildList.setData, a job other than 100, 101 or 102 leaves ZHIYE unchanged, and no
    /// reborn suffix is added.
    /// </summary>
    public void SetData(Dictionary<object, object> member)
    {
        SHENQINGREN.text = (String)member["nick_name"];
        DENGJI.text = member["level"].ToString();
        int job = (int)member["job"];
        switch (job)
        {
            case 100:
                ZHIYE.text = "[ff0000]战士[-]";
                break;
            case 101:
                ZHIYE.text = "[00ffff]法师[-]";
                break;
            case 102:
                ZHIYE.text = "[00ff00]道士[-]";
                break;
        }
        int gender = (int)member["gender"];
        XINGBIE.text = (gender == 200) ? "男" : "女";

        OnNotifyApplyGuildChange();
    }

    /// <summary>
    /// The action depends on the current label: 申请 sends JoinReq, 已申请 sends Unapply, and any other
    /// text sends nothing.
    /// </summary>
    public void JoinReqMSG()
    {
        PlaySound();
        if (buttonText.text.Equals("申请"))
            mtarget.SendMessage("JoinReq", mGuildName);
        else if (buttonText.text.Equals("已申请"))
            mtarget.SendMessage("Unapply", mGuildName);
    }

    /// <summary>
    /// For rows built by ReqGuildList, this message reaches its ReqOperate with the applicant's
    /// name.
    /// </summary>
    public void ReqOperateMSG()
    {
        PlaySound();
        mtarget.SendMessage("ReqOperate", this.SHENQINGREN.text);
    }

    public void MemberOperateMSG()
    {
        PlaySound();
        mtarget.SendMessage("MemberOperate", MEMBERNAME.text);
    }

    public void otherclick()
    {
        mtarget.SendMessage("OtherClick");
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();        
    }
}
