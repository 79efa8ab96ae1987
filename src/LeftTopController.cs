/*
 * Drives the top-left HUD. It shows the main character's level, portrait, combat-power digits,
 * money, HP/MP bars and VIP badge from Global.mInterClient.mMainCharacter, and turns UI clicks
 * into popup messages or attack-mode changes. Setup runs through start, which launches the wait
 * coroutine that fills most displays half a second later, while Update refreshes the VIP badge
 * about once a second. ShowModePanel spawns a LeftTopOther panel whose LeftTopSendMsg buttons
 * target this object; mouse events or HideRolePanel destroy it again and clear ModePanelOver. Two
 * coroutines, both started by name, fade the peace-mode sprite and the background decoration.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;

public class LeftTopController : MonoBehaviour
{
    /// <summary>
    /// Change code on which OnMouseEvent first arms and then performs the close of the mode panel.
    /// </summary>
    private const int MOUSE_MOVE_CHANGE = 11;

    public UIMsgReceive _UIMsgReceive;
    public UILabel Level;
    public List<UISprite> powerSpriteList;
    public UISprite PeaceMode;
    public UISprite Portrait;
    public UISprite VipButtonBg;
    public UISprite mLeftTopBG; //左上背景
    public UISprite mLeftTopBG2; //左上背景装饰部分
    /// <summary>
    /// Mode panel instance from ShowModePanel; once destroyed it compares equal to null, so
    /// ShowModePanel can create a fresh one.
    /// </summary>
    GameObject ModePanel;
    public UILabel Label_Coin;
    public UILabel Label_GameMoney;
    /// <summary>
    /// Seconds accumulated by Update; reset to 0 each time it passes 1.
    /// </summary>
    private float mUpdateTime;
    private int VipStatus = 0;
    /// <summary>
    /// True once one MOUSE_MOVE_CHANGE event has arrived while the mode panel is open; the next
    /// such event closes the panel.
    /// </summary>
    private bool ModePanelOver = false;
		
	public GameObject TsakButton;
    public GameObject BuffButton;
    public UISprite VipButtonEffect;
    public GameObject VipButtonEffecObj;
    public GameObject VipButtonEffectT;
    public GameObject RolePanel;
    

    /// <summary>
    /// Portrait sprite names keyed by job code; SetPortrait picks the table by gender, and a job
    /// missing from it throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> boyJobHeadDic = new Dictionary<int, string>()
        {{100, "MalePriests"}, {101, "MaleMaster"}, {102, "MaleSoldiers"}};

    private Dictionary<int, string> girlJobHeadDic = new Dictionary<int, string>()
        {{100, "FemalePriests"}, {101, "FemaleMaster"}, {102, "FemaleSoldiers"}};

    //清空暴击跳字
    public void ClearCritText()
    {
        // GetComponentsInChildren skips inactive objects by default, so only active RisingText
        // objects are found; each one's whole GameObject is destroyed.
        RisingText[] critObjs = transform.GetComponentsInChildren<RisingText>();
        foreach (RisingText critObj in critObjs)
        {
            Destroy(critObj.gameObject);
        }
    }

    // 打开充值界面
    public void OpenChongzhiJiemian()
    {
        Global.OpenCloseSound();
        // The popup request goes to Global.mUIReceive as a uiToui message, with the window message
        // as its payload.
        FullShieldWindowMsg sm = new FullShieldWindowMsg("充值", null, null);
        InterSource.Msgparam param = new InterSource.Msgparam(InterDefine.POPUP_WINDOW, 0, sm);
        Global.mUIReceive.SendMessage("uiToui", param);
    }

	//更新银币元宝
	public void UpdateYuanbaoJinbi(){
		UpdateMoney ();	
	}
	
	/// <summary>
	/// Seconds left in the peace-mode blink; AttackModePrompt sets it to 3 and
	/// AttackModePromptUpdate counts it down, so a value above 0 means the blink coroutine is
	/// running.
	/// </summary>
	private float AttackModePromptTime;
    
    
    public UILabel mEmailNumLab;
    public GameObject mEmailGo;
    
    public GameObject mEveryDayButton;//每日活动
    public GameObject mTransactionButton;//交易按钮
    public GameObject mActivityButton;//活动按钮
    public UIGrid mActivityButtonList;
    public UIAnchor mActivityButtonListAnchor;//活动截至的锚点
    public UILabel mActivityMsg_Label;
    
    //血蓝
    public UISprite mpSprite;
    public UISprite hpSprite;
    public UILabel lblMp;
    public UILabel lblHp;
    
    public UILabel lblYuanbao;
    public UILabel lblJinbi;
    
	void UpdateMoney(){
        // With no client or no character, the Label_Coin and Label_GameMoney pair reads 0 and
        // nothing else is touched.
        if(Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            Label_GameMoney.text = Label_Coin.text = "0";
            return;
        }
		// Both amounts pass through Global.GetShortNum before display.
		int v_GameMoney = Global.mInterClient.mMainCharacter.mGameMoney;
		//银币
        lblJinbi.text = Global.GetShortNum(v_GameMoney);
		
		int v_Coin = Global.mInterClient.mMainCharacter.mVCoin;
		//元宝
        lblYuanbao.text = Global.GetShortNum(v_Coin);
	}

    /// <summary>
    /// Stopping by name only affects coroutines started by name, which is how AttackModePrompt
    /// starts the blink; alpha 1 restores a sprite that a stopped blink may have left faded.
    /// </summary>
    public void start()
    {
		this.UpdateMoney();
        StartCoroutine(wait()); 
        StopCoroutine("AttackModePromptUpdate");
        AttackModePromptTime = 0;
        PeaceMode.alpha = 1;
        mTransactionButton.SetActive(false);
        mActivityButton.SetActive(false);
    }

    IEnumerator wait()
    {
        // The half-second wait delays every read of mMainCharacter below, so these displays fill
        // after start has returned.
        yield return new WaitForSeconds(0.5f);

        VipStatusChange();

        //头像
        SetPortrait();

        modeButton("PeaceButton");

        UpdatePower();
       
        // Example: reborn level 2 and level 45 give "[2转] Lv.45".
        Level.text = "[" + Global.mInterClient.mMainCharacter.mRebornLevel.ToString() + "转] Lv." + Global.mInterClient.mMainCharacter.mLevel.ToString();

        //名字
        string temp = Global.mInterClient.mMainCharacter.mName;
        if (temp != null && temp != string.Empty)
        {
            // The first text matching the bracketed pattern is removed from the copy of the name
            // held in temp.
            Regex regex = new Regex("【(.*?)区】");
            Match match = regex.Match(temp);
            if (regex != null && !string.IsNullOrEmpty(match.Value)) {
                temp = temp.Replace(match.Value, string.Empty);
            }
        }
    }

    /// <summary>
    /// 更新战力
    /// </summary>
    public void UpdatePower()
    {
        // Each decimal digit of mAllce becomes one sprite named by that digit. For example, 4072
        // sets sprites 0–3 to "4", "0", "7", "2" and hides the rest. powerSpriteList must hold at
        // least as many sprites as there are digits, or indexing throws.
        string Allce_String = Global.mInterClient.mMainCharacter.mAllce.ToString();
        
        int abs = Allce_String.Length;//实际长度
        int len = powerSpriteList.Count;
        for (int i = 0; i < abs; i ++)
        {
            string v_Temp = Allce_String.Substring(i, 1);
            
            powerSpriteList[i].spriteName = v_Temp;
            powerSpriteList[i].gameObject.SetActive(true);
        }

        // Sprites beyond the digit count are hidden, so a shorter number leaves no stale digits.
        for (int i = abs; i < len; i++)
        {
            powerSpriteList[i].gameObject.SetActive(false);
        }
    }
    // 注册鼠标消息
    void OnEnable()
    {
        // The handler is registered only while the object is enabled; OnDisable removes the same
        // handler.
        AFEngine.MsgDispatch.AddListener("ui" + InterDefine.OP_OBJECT_CHANGE, OnMouseEvent);
        
    }

    // 卸载鼠标消息
    void OnDisable()
    {
        AFEngine.MsgDispatch.RemoveListener("ui" + InterDefine.OP_OBJECT_CHANGE, OnMouseEvent);
    }


    /// <summary>
    /// Two-step close. With the panel open, a first MOUSE_MOVE_CHANGE sets ModePanelOver, and a
    /// second one destroys the panel and clears the flag. Any other code keeps the flag false while
    /// it is not armed and is ignored once it is armed. The payload must be a boxed int, or the
    /// cast throws.
    /// </summary>
    private void OnMouseEvent(object param)
    {
        int change = (int)param;
        if (ModePanel != null)
        {
            if (change == MOUSE_MOVE_CHANGE && ModePanelOver)
            {
                Destroy(ModePanel);
                ModePanelOver = false;
            }
            else if (!ModePanelOver)
            {
                ModePanelOver = change == MOUSE_MOVE_CHANGE;
            }
        }
    }
	

    void Update()
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }
        // Dividing by timeScale counts real seconds at any game speed; for example, at timeScale
        // 0.5 a deltaTime of 0.01 adds 0.02.
        mUpdateTime += Time.deltaTime / Time.timeScale;
        if (mUpdateTime > 1)
        {
            mUpdateTime = 0;
            // VIP state is polled from UIMsgReceive.VIPTIME rather than pushed to this class.
            VipStatus = (UIMsgReceive.VIPTIME > 0)?1:0;
            VipStatusChange();
        }
    }
    
    //检查VIP用户
    private void VipStatusChange()
    {
        VipStatus = (UIMsgReceive.VIPTIME > 0)?1:0;
        switch (VipStatus)
        {
            case 0:
                // The sprite name is assigned only when it differs, so the once-a-second poll
                // leaves an unchanged badge alone.
                if (VipButtonBg.spriteName != "vip_h")
                {
                    VipButtonBg.spriteName = "vip_h";
                }
                break;
            case 1:
                if (VipButtonBg.spriteName != "VIP_c")
                {
                    VipButtonBg.spriteName = "VIP_c";

                }
                
                break;
        }
    }

    /// <summary>
    /// Matches fixed button names to attack-mode codes 100–105, the same codes LeftTopOther.Init
    /// reads back from mAttackMode; an unmatched string changes nothing.
    /// </summary>
    public void modeButton(string str)
    {
        switch (str)
        {
            case "5.AllButton":
                Global.mInterClient.ChangeAttackMode(100);
                break;
            case "2.CampButton":
                Global.mInterClient.ChangeAttackMode(105);
                break;
            case "1.EvilButton":
                Global.mInterClient.ChangeAttackMode(104);
                break;
            case "3.GuildButton":
                Global.mInterClient.ChangeAttackMode(103);
                break;
            case "0.PeaceButton":
                Global.mInterClient.ChangeAttackMode(101);
                break;
            case "4.TeamButton":
                Global.mInterClient.ChangeAttackMode(102);
                break;

        }
    }

    //组队
    public void TeamClick()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        // Toggles the window: closes it when Team reports it showing, otherwise opens it.
        if (Team.IsShowingTeam())
            param.msgType = InterDefine.POPUP_CLOSE_WINDOW_TEAM_TASK;
        else
            param.msgType = InterDefine.POPUP_OPEN_WINDOW_TEAM_TASK;
        _UIMsgReceive.uiToui(param);
    }

    //小助手
    public void SmallAssistantClick()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = InterDefine.POPUP_WINDOW_ACTIVITY_VIDEO;
        _UIMsgReceive.uiToui(param);
    }

    //和平模式变红
    public void AttackModePrompt(int SkillID)
    {
        // Returns quietly when there is no character, no map target or no attack target.
        if (Global.mInterClient.mMainCharacter == null || DisplayMap.mTarget == null || DisplayMap.mTarget.AttackTarget == null)
            return;
        if (Global.mInterClient.mMainCharacter.mAttackMode == InterDefine.PK_MODE_PEACE)
        {
            if (DisplayMap.mTarget.AttackTarget.mObjectType == InterMsg.InterDefine.OBJECT_TYPE_ENEMY && !AllTarget(SkillID))
            {
                // A running blink is only extended back to 3 s, so repeated attacks never start a
                // second coroutine.
                if (AttackModePromptTime <= 0)
                {
                    AttackModePromptTime = 3.0f;
                    StartCoroutine("AttackModePromptUpdate");
                }
                else
                {
                    AttackModePromptTime = 3.0f;
                }
            }
        }
    }

    /// <summary>
    /// Fades alpha between 0.05 and 0.95 in steps of 0.05. When the timer runs out, the loop ends
    /// only after alpha climbs back to at least 0.95 while less than 0.2 s remains, and alpha is
    /// then snapped to 1.
    /// </summary>
    IEnumerator AttackModePromptUpdate()
    {
        bool alphaUp = false;
        while (AttackModePromptTime > 0)
        {
            AttackModePromptTime -= Time.deltaTime / Time.timeScale;
            if (alphaUp)
            {
                PeaceMode.alpha += 0.05f;
            }
            else
            {
                PeaceMode.alpha -= 0.05f;
            }

            if (PeaceMode.alpha <= 0.05f)
            {
                alphaUp = true;
            }
            else if (PeaceMode.alpha >= 0.95f)
            {
                if (AttackModePromptTime < 0.2)
                {
                    AttackModePromptTime = 0;
                    PeaceMode.alpha = 1;
                }
                else
                {
                    alphaUp = false;
                }
            }

            if (AttackModePromptTime <= 0 && PeaceMode.alpha != 1)
            {
                // If time ran out mid-fade, the timer is refilled with the frames needed to climb
                // back to 1. For example, alpha 0.5 with deltaTime 0.02 gives 10 frames, or 0.2 s.
                // When fading down, 20 more frames (0.4 s) are added to cover the descent and
                // return.
                AttackModePromptTime = (1 - PeaceMode.alpha) / 0.05f * Time.deltaTime;
                if (!alphaUp)
                {
                    AttackModePromptTime += 1.0f * 20.0f * Time.deltaTime;
                }
            }

            // Yielding a plain value waits one frame, so alpha moves 0.05 per frame.
            yield return false;
        }
        yield return false;
    }

    /// <summary>
    /// 转生等级提升
    /// </summary>
    public void RebornlevelUp()
    {
        // Skipped when the decoration is already fully opaque.
        if (mLeftTopBG2.alpha < 1)
        {
            StartCoroutine("RebornlevelUpUpdate");
        }
    }

    IEnumerator RebornlevelUpUpdate()
    {
        yield return new WaitForSeconds(3);

        bool alphaUp = true;
        while (alphaUp)
        {
            // After the 3 s delay, alpha rises 0.025 per frame, so from 0 it reaches 1 in 40
            // frames and is clamped there.
            mLeftTopBG2.alpha += 0.025f;
            if (mLeftTopBG2.alpha >= 1)
            {
                alphaUp = false;
                mLeftTopBG2.alpha = 1;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Returns false for every skill as written.
    /// </summary>
    public bool AllTarget(int SkillID)
    {
        return false;
    }

    //隐藏角色信息面板
    public void HideRolePanel(bool Hide)
    {
        if (Hide)
        {
            // The mode panel is destroyed and ModePanelOver cleared first, so a later mouse event
            // cannot act on a stale armed state.
            if (ModePanel != null)
            {
                Destroy(ModePanel);
                ModePanelOver = false;
            }
            // Hiding slides RolePanel to local y 530 over 0.7 s and BuffButton to local x 64 over
            // 0.5 s; showing returns only RolePanel to y 0, and the other axes are kept.
            iTween.MoveTo(RolePanel, iTween.Hash("position", new Vector3(RolePanel.transform.localPosition.x, 530, RolePanel.transform.localPosition.z),
                                                   "time", 0.7f,
                                                  "EaseType", iTween.EaseType.easeOutBack,
                                                  "islocal", true));

            iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z),
                                                   "time", 0.5f,
                                                  "EaseType", iTween.EaseType.easeInOutBack,
                                                  "islocal", true));
        }
        else
        {
            iTween.MoveTo(RolePanel, iTween.Hash("position", new Vector3(RolePanel.transform.localPosition.x, 0, RolePanel.transform.localPosition.z),
                                                   "time", 0.4f,
                                                  "EaseType", iTween.EaseType.linear,
                                                  "islocal", true));
        }
    }

    //头像
    private void SetPortrait()
    {
        int gender = Global.mInterClient.mMainCharacter.mGender;
        int job = Global.mInterClient.mMainCharacter.mJob;

        // A gender other than these two codes leaves the current portrait unchanged.
        if (gender == InterDefine.GENDER_BOY)
        {
            Portrait.spriteName = boyJobHeadDic[job];
        }
        else if (gender == InterDefine.GENDER_GIRL)
        {
            Portrait.spriteName = girlJobHeadDic[job];
        }
    }

    //角色属性
    public void OpenAttribute()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = InterDefine.POPUP_WINDOW_ATTRIBUTE;
        param.msgDirection = InterDefine.ATTRIBUTE;
        // Unlike TeamClick, the request goes through Unity SendMessage on _UIMsgReceive, and it
        // also sets the direction to ATTRIBUTE.
        _UIMsgReceive.SendMessage("uiToui", param);
    }
    //打开VIP
    public void OpenVIP()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = InterDefine.POPUP_WINDOW_VIP;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    
    
    //左击显示
    public void ShowModePanel()
    {
        // The panel is created only when none exists. It is parented under this HUD at a fixed
        // local offset and unit scale.
        if (ModePanel == null)
        {
            ModePanel = (GameObject)Instantiate(Resources.Load("GameController/Prefab/LeftTop/Prefab/OtherPanel"));
            ModePanel.transform.parent = transform;
            ModePanel.transform.localPosition = new Vector3(305, -118, -40);
            ModePanel.transform.localScale = Vector3.one;
            LeftTopOther other = ModePanel.GetComponent<LeftTopOther>();
            // leftTop_Panel must be set before Init, because Init copies it into each button's
            // Target so that their clicks reach this controller.
            other.leftTop_Panel = gameObject;
            other.Init();
        }
    }
    
    //按钮
    public void ClickSound(){
        Global.OpenCloseSound();
    }
    
    /**
	 * 更新HpMp值
	 */
	public void HpMpUpdate(){
		// The rates are computed before the zero checks; a zero maximum yields Infinity or NaN in
		// float division, which the checks then replace with 0.
		float mMpRate = (float)Global.mInterClient.mMainCharacter.mMp / (float)Global.mInterClient.mMainCharacter.mMaxMp;
        float mHpRate = (float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp;
        if (Global.mInterClient.mMainCharacter.mMaxMp == 0)
        {
            mMpRate = 0;
        }
        if (Global.mInterClient.mMainCharacter.mMaxHp == 0)
        {
            mHpRate = 0;
        }
        // Full bars fill only 0.346 (MP) and 0.364 (HP) of their sprites. For example, 500 of 1000
        // HP gives fill 0.182 and the label "50%". The int cast truncates, so 99.9% shows as 99%.
        mpSprite.fillAmount = mMpRate * 0.346f;
        hpSprite.fillAmount = mHpRate * 0.364f;

        lblHp.text = ((int)(mHpRate * 100)).ToString() + "%";
        lblMp.text = ((int)(mMpRate * 100)).ToString() + "%";
	}
}
