/*
 * Drives the talisman refining panel. Start registers this component with the UI message receiver
 * and sends the opening "100" request. Server replies then arrive as '?'-delimited strings through
 * FaBaoInit, TipsData, TimeChange and CritData. FaBaoInit fills level, experience, button texts,
 * cooldown and stat labels, animates the experience bar with iTween and restarts the BeginCD
 * coroutine that counts CDTime down once a second. Button handlers send command strings back
 * through IconTalk. The tips dialog keeps the command extracted by TipsData until YesButton sends
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System;

//炼器系统
public class FaBao : MonoBehaviour
{
    private const string HELP_TEXT = "1.可选择消耗金币进行普通祭炼,或花费元宝进行高级祭炼\n2.祭炼基础经验为[ff0000] 50 [-],有一定几率出现暴击,获得多倍法宝经验\n(普通祭炼有几率出现[ff0000] 2 [-]倍暴击)\n(高级祭炼有几率出现[ff0000] 2 - 5 [-]倍暴击)\n3.每次祭炼增加一定冷却时间,当冷却时间超过[ff0000] 4 [-]小时后,才进入疲惫状态\n4.在疲惫状态时,无法祭炼,需要等待疲惫冷却时间归零后才可继续祭炼\n5.可花费元宝重置冷却时间,当日消除冷却时间需要花费的元宝随重置次数\n逐渐增加,每天最多重置[ff0000] 5 [-]次冷却时间,优先扣除绑定元宝";

    public GameObject TipsPanel; //气泡提示框
    public GameObject ExpTex; //经验进度条的进度
    public UILabel ZDL; //战斗力
    public UILabel Exp; //经验
    public UILabel CritPoint; //暴击倍数
    public UILabel TipsText; //提示内容
    public UILabel CommonJLButtonDesc; //普通祭练按钮
    public UILabel ProJLButtonDesc; //高级祭练按钮
    public UILabel mLabelCoolTime;//冷却时间
    public GameObject mLoading;//菊花
    public GameObject mFaBao;

    /// <summary>
    /// Seconds of cooldown left. FaBaoInit and TimeChange overwrite it, and BeginCD counts it down.
    /// </summary>
    int CDTime = 0; //疲惫时间
    /// <summary>
    /// mExpSave and nextExpSave hold the last shown experience and its level requirement. FaBaoInit
    /// compares them with new values to choose between a simple animation and a level-up animation.
    /// </summary>
    int mExpSave;//动作播放标记
    int nextExpSave;//动作播放标记
    float ExpPercent; //经验进度
    string ButtonMSG = string.Empty; //按钮信息
    /// <summary>
    /// While true, the next FaBaoInit sets the bar directly instead of animating it.
    /// </summary>
    bool FirstOpenFaBao = true;

    public List<UILabel> CurParam = new List<UILabel>(); //当前属性
    public List<UILabel> NextParam = new List<UILabel>(); //下一级属性
    public List<UISprite> FaBaoName = new List<UISprite>(); //法宝名称
    public List<UISprite> FaBaoTex = new List<UISprite>(); //法宝贴图
    public List<UISprite> CurLevel = new List<UISprite>(); //当前等级
    public List<UISprite> NextLevel = new List<UISprite>(); //下一级等级
    /// <summary>
    /// Indexes 0, 1 and 2 are switched on for Warrior, FaShi and Taoist respectively in
    /// CheckHasFaBao.
    /// </summary>
    public List<GameObject> JobAttack = new List<GameObject>(); //根据职业显示攻击属性

    void Start()
    {
        Global.mUIReceive.GetComponent<UIMsgReceive>().mFaBao = this;
        Global.mInterClient.IconTalk("TalismanSystem", string.Empty, "100");
        mLabelCoolTime.text = "冷却 [fcf476]00:00:00[-]";
        CheckHasFaBao();
    }

    void CheckHasFaBao()
    {
        // The equipped talisman is stored in the item dictionary under the negated equipment
        // category value.
        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-1*(int)EquipLeiBie.faBao) && (Global.mInterClient != null) && (Global.mInterClient.mMainCharacter != null))
        {
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case (int)PlayerJob.Warrior:
                    // Both entries of each sprite list get the same job-specific sprite.
                    FaBaoName[0].spriteName = FaBaoName[1].spriteName = "100_0";
                    FaBaoTex[0].spriteName = FaBaoTex[1].spriteName = "100";
                    JobAttack[0].SetActive(true);
                    JobAttack[1].SetActive(false);
                    JobAttack[2].SetActive(false);
                    break;
                case (int)PlayerJob.FaShi:
                    FaBaoName[0].spriteName = FaBaoName[1].spriteName = "101_0";
                    FaBaoTex[0].spriteName = FaBaoTex[1].spriteName = "101";
                    JobAttack[0].SetActive(false);
                    JobAttack[1].SetActive(true);
                    JobAttack[2].SetActive(false);
                    break;
                case (int)PlayerJob.Taoist:
                    FaBaoName[0].spriteName = FaBaoName[1].spriteName = "102_0";
                    FaBaoTex[0].spriteName = FaBaoTex[1].spriteName = "102";
                    JobAttack[0].SetActive(false);
                    JobAttack[1].SetActive(false);
                    JobAttack[2].SetActive(true);
                    break;
            }
            
            // Resizes the sprites to the native size of their new images. This runs even when the
            // job matches no case.
            FaBaoName[0].MakePixelPerfect();
            FaBaoName[1].MakePixelPerfect();
            FaBaoTex[0].MakePixelPerfect();
            FaBaoTex[1].MakePixelPerfect();
        }
    }

    //初始化
    public void FaBaoInit(string msg)
    {
        mLoading.SetActive(false); 
        // This exact reply is tested before mFaBao is shown, so the panel stays hidden. The later
        // error codes are alerted after the panel is already active.
        if (msg == "-1?_||")
        {
            Global.Alert("炼器系统尚未开启");
            return;
        }
        mFaBao.SetActive(true);

        #region 错误信息处理
        if (msg == "-1")
        {
            Global.Alert("无炼器或未正确穿戴炼器");
            return;
        }
        else if (msg == "-2")
        {
            Global.Alert("炼器等级出现错误");
            return;
        }
        else if (msg == "-3")
        {
            Global.Alert("无法获取炼器的属性");
            return;
        }
        else if (msg == "0")
        {
            Global.Alert("您的炼器已满级");
            return;
        }
        #endregion

        // The part before '?' is "Param#Next". Param's '_' fields are level, current exp, exp
        // needed, normal button text, advanced button text and cooldown seconds. Only the text
        // after Next's first '=' is used.
        string msg1 = msg.Split('?')[0];
        string Param = msg1.Split('#')[0];
        string NextParam = msg1.Split('#')[1];

        //设定当前和下一级炼器等级
        int nextLevel=0;
        // A failed parse leaves 0. Both levels are capped at 100, so level 100 shows 100 as the
        // current level and 100 as the next.
        int.TryParse(Param.Split('_')[0], out nextLevel);
        int nextNextLevel = nextLevel + 1;
        if (nextLevel > 100) nextLevel = 100;
        if (nextNextLevel > 100) nextNextLevel = 100;//最大等级设置为100
        FaBaoUtil.SetLevel(CurLevel, nextLevel);
        FaBaoUtil.SetLevel(NextLevel, nextNextLevel);

        //设定炼器经验进度条
        int mExp = 0;
        int mExpNext = 0;
        int.TryParse(Param.Split('_')[1], out mExp);
        int.TryParse(Param.Split('_')[2], out mExpNext);
        if (FirstOpenFaBao)
        {
            // Example: 30 of 120 exp gives 0.25, and the bar's x scale becomes 117 × 0.25 = 29.25.
            // The 0.001 floor keeps the bar from vanishing at zero exp.
            ExpPercent = (float)mExp / (float)mExpNext;
            if (ExpPercent < 0.001f)//兼容最小数字，防止特殊情况
            {
                ExpPercent = 0.001f;
            }
            ExpTex.transform.localScale = new Vector3(117 * ExpPercent, 1, 1);
            mExpSave = mExp;
            nextExpSave = mExpNext;
            FirstOpenFaBao = false;
        }
        else
        {
            // An unchanged requirement means the same level, so the bar only tweens to the new
            // fraction when exp changed. Otherwise the level went up: the bar fills to 117, and
            // onAnimationHalf then restarts it from empty.
            if (nextExpSave == mExpNext)
            {
                if (mExpSave != mExp)
                {
                    ExpPercent = (float)mExp / (float)mExpNext;
                    Hashtable ht = new Hashtable();
                    ht.Add("time", 0.8f);
                    ht.Add("scale", new Vector3(117 * ExpPercent, 1, 1));
                    ht.Add("oncompleteTarget", this.gameObject);
                    ht.Add("easeType", iTween.EaseType.linear);
                    iTween.ScaleTo(ExpTex, ht);
                    mExpSave = mExp;
                }
            }
            else
            {
                ExpPercent = (float)mExp / (float)mExpNext;
                Hashtable ht = new Hashtable();
                ht.Add("time", 0.8f - ExpPercent);
                ht.Add("scale", new Vector3(117, 1, 1));
                ht.Add("oncompleteTarget", this.gameObject);
                ht.Add("oncomplete", "onAnimationHalf");
                // The new requirement is passed to onAnimationHalf, which stores it in nextExpSave
                // only after the fill finishes.
                ht.Add("oncompleteparams", mExpNext);
                ht.Add("easeType", iTween.EaseType.linear);
                iTween.ScaleTo(ExpTex, ht);
            }
        }

        Exp.text = Param.Split('_')[1] + " / " + Param.Split('_')[2];
        CommonJLButtonDesc.text = Param.Split('_')[3];
        ProJLButtonDesc.text = Param.Split('_')[4];
        int.TryParse(Param.Split('_')[5], out CDTime);
        // Stops the coroutine by name before restarting it, so only one countdown decrements
        // CDTime.
        StopCoroutine("BeginCD");
        StartCoroutine("BeginCD");
        SetCurParam();//设置当前加成

        // Current stats come from the equipped item, while next-level stats come from the server
        // string.
        SetNextParam(NextParam.Split('=')[1]);//设置下一级参数

        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-1*(int)EquipLeiBie.faBao))
        {
            InterItem fabao = Global.mInterClient.mMainCharacter.mItems[-1*(int)EquipLeiBie.faBao];
            // Combat power is the base value from the item description table plus the item's own
            // value.
            ZDL.text = (Global.mInterClient.mItemDesp2[fabao.mTypeID].mComatEffectiveness +
                fabao.mComat_effectiveness).ToString();
        }
    }

    //获取提示数据
    public void TipsData(string msg)
    {
        TipsText.text = msg.Split('?')[0];
        // Takes the second '_' field of the text between '?' and '#'. Example: "text?a_cmd#b"
        // gives "cmd".
        ButtonMSG = msg.Split('?')[1].Split('#')[0].Split('_')[1];
        TipsPanel.SetActive(true);
    }

    //获取倒计时变化
    public void TimeChange(string msg)
    {
        // Only the first '_' field before '?' is read, as the new cooldown in seconds.
        int.TryParse(msg.Split('?')[0].Split('_')[0], out CDTime);
        StopCoroutine("BeginCD");
        StartCoroutine("BeginCD");
    }

    //获取暴击数据
    public void CritData(string msg)
    {
        // Stopping the running tween first lets a new crit restart the shrink from scale 5 to 1
        // over 0.3 s. The CancelInvoke below resets the timer, so the panel hides 3 s after the
        // last crit.
        iTween.Stop(CritPoint.transform.parent.gameObject);
        CritPoint.text = msg.Split('?')[0];
        CritPoint.transform.parent.gameObject.transform.localScale = new Vector3(5,5,1);
        CritPoint.transform.parent.gameObject.SetActive(true);
        iTween.ScaleTo(CritPoint.transform.parent.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
        CancelInvoke("HideCritPanel");
        Invoke("HideCritPanel", 3f);
    }

    void HideCritPanel()
    {
        CritPoint.transform.parent.gameObject.SetActive(false);
    }

    //动画部分 进度条
    void onAnimationHalf(int nextexp)
    {
        // Called by iTween when the level-up fill completes. The bar collapses to 0.01, then grows
        // over ExpPercent seconds: at 0.4 it takes 0.4 s to reach 46.8.
        ExpTex.transform.localScale = new Vector3(0.01f, 1, 1);
        Hashtable ht = new Hashtable();
        ht.Add("time", ExpPercent);
        ht.Add("scale", new Vector3(117 * ExpPercent, 1, 1));
        ht.Add("oncompleteTarget", this.gameObject);
        ht.Add("easeType", iTween.EaseType.linear);
        iTween.ScaleTo(ExpTex, ht);
        nextExpSave = nextexp;
    }

    //设定当前法宝属性
    void SetCurParam()
    {
        // Both the description table and the item dictionary stay locked while the labels are
        // filled. Index 0 gets HP, indexes 2 and 3 get ranges, and only one of 4 to 6 is set,
        // chosen by job.
        lock (Global.mInterClient.mItemDesp2)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-1*(int)EquipLeiBie.faBao))
                {
                    InterItem fabao = Global.mInterClient.mMainCharacter.mItems[-1*(int)EquipLeiBie.faBao];
                    CurParam[0].text = fabao.mTalisman_hp.ToString();
                    CurParam[2].text = fabao.mTalisman_ac.ToString() + "-" + fabao.mTalisman_acm.ToString();
                    CurParam[3].text = fabao.mTalisman_mac.ToString() + "-" + fabao.mTalisman_macm.ToString();
                    switch (Global.mInterClient.mMainCharacter.mJob)
                    {
                        case (int)PlayerJob.Warrior:
                            CurParam[4].text = fabao.mTalisman_dc.ToString() + "-" + fabao.mTalisman_dcm.ToString();
                            break;
                        case (int)PlayerJob.FaShi:
                            CurParam[5].text = fabao.mTalisman_mc.ToString() + "-" + fabao.mTalisman_mcm.ToString();
                            break;
                        case (int)PlayerJob.Taoist:
                            CurParam[6].text = fabao.mTalisman_sc.ToString() + "-" + fabao.mTalisman_scm.ToString();
                            break;
                    }
                }
            }
        }
    }

    //设定下一级法宝属性
    void SetNextParam(string param)
    {
        // The layout of param is: field 0, then fields 1–2 as the job-specific range, then 3–4 and
        // 5–6 for the label pairs 2 and 3.
        NextParam[0].text = param.Split('_')[0];
        NextParam[2].text = param.Split('_')[3] + "-" + param.Split('_')[4];
        NextParam[3].text = param.Split('_')[5] + "-" + param.Split('_')[6];
        switch (Global.mInterClient.mMainCharacter.mJob)
        {
            case (int)PlayerJob.Warrior:
                NextParam[4].text = param.Split('_')[1] + "-" + param.Split('_')[2];
                break;
            case (int)PlayerJob.FaShi:
                NextParam[5].text = param.Split('_')[1] + "-" + param.Split('_')[2];
                break;
            case (int)PlayerJob.Taoist:
                NextParam[6].text = param.Split('_')[1] + "-" + param.Split('_')[2];
                break;
        }
    }

    //疲惫冷却
    IEnumerator BeginCD()
    {
        while (true)
        {
            // The counter is decremented before the check, so a start value of 3 shows 2 and 1,
            // then the zero text. The loop exits at or below zero.
            CDTime--;
            if (CDTime > 0)
            {
                SetCDTime();
                yield return new WaitForSeconds(1f);
            }
            else
            {
                mLabelCoolTime.text = "冷却 [fcf476]00:00:00[-]";
                break;
            }
        }
        
    }

    //设置倒计时文本
    void SetCDTime()
    {
        // Example: 3725 seconds gives 1 h, 2 min, 5 s and displays "01:02:05". Hours above 99
        // simply show more digits.
        int mHour = CDTime / 3600;
        int mMinute = (CDTime % 3600) / 60;
        int mSecond = CDTime % 60;

        string mHourText = mHour < 10 ? "0" + mHour : mHour.ToString();
        string mMinuteText = mMinute < 10 ? "0" + mMinute : mMinute.ToString();
        string mSecondText = mSecond < 10 ? "0" + mSecond : mSecond.ToString();

        mLabelCoolTime.text = "冷却 [fcf476]" + mHourText + ":" + mMinuteText + ":" + mSecondText + "[-]";
    }

    //疲惫时间清除按钮点击
    public void CoolTimeButtonClick()
    {
        // Asks the server to reset the cooldown. The reply comes back through the message
        // receiver.
        Global.mInterClient.IconTalk("TalismanSystem", string.Empty, "restcd");
    }

    //普通祭练按钮
    public void CommonJLButtonClick()
    {
        // Normal refining and advanced refining send different command strings to the same system.
        Global.mInterClient.IconTalk("TalismanSystem", string.Empty, "nup");
    }

    //高级祭练按钮
    public void ProJLButtonClick()
    {
        Global.mInterClient.IconTalk("TalismanSystem", string.Empty, "suppre");
    }

    //祭练按钮提示窗口YES
    public void YesButton()
    {
        // Sends the command that TipsData stored from the server's confirmation prompt, then
        // closes the dialog.
        Global.mInterClient.IconTalk("TalismanSystem", string.Empty, ButtonMSG);
        TipsPanel.SetActive(false);
    }

    //祭练按钮提示窗口NO
    public void NoButton()
    {
        TipsPanel.SetActive(false);
    }

    public void HelpButtonClick()
    {
        // Opens the shared help panel, with HELP_TEXT as its body.
        Global.uiMsgReceive.HelpPanel
            .ShowHelp("炼器说明", HELP_TEXT, 99, "Default", 792, 412);
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
