/*
 * Runs one slot of a skill and item bar. It shows the bound skill or item icon through a per-slot
 * mask material, and on press it runs the bound action through the shared RotaryContrillers owner
 * and the Global client. OnPress and Update share DownMode and _time, so holding repeats
 * ClickHander every 0.2 unscaled seconds, and release either runs the action once more or, when
 * isDesIcon is set, clears the slot and hands the old binding to checkTrans. SetButton writes a
 * full binding: it loads the icon, resets cooldown, derives ButtonFlag and refreshes the active
 * ring through CheckActive. Slots with ButtonType 1027 listen for message 1024 and empty
 * themselves a second after the bag holds none of their item.
 */
using UnityEngine;
using InterMsg;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

public class RotaryButton : MonoBehaviour
{
    /// <summary>
    /// Icon widget for the slot. It is hidden when the slot is emptied, gets the loaded icon
    /// material in the load callbacks, and is moved back to the slot centre after every rebind or
    /// drop.
    /// </summary>
    public UITexture Maskbg;
    /// <summary>
    /// Shared owner of all slots. It supplies the shader, masks, ready effect, ring list and the
    /// other slots' flags, and SaveSet persists the layout after a slot is cleared or moved.
    /// </summary>
    public RotaryContrillers rotaryContrillers;
    public GameObject Bg;
    public int Type;
    /// <summary>
    /// Compared with UIDefine.BUTTON_TYPE_SKILL and BUTTON_TYPE_ITEM in ClickHander, and with the
    /// literal types 1283 and 1027 when loading icons and refreshing item counts.
    /// </summary>
    public int ButtonType;
    /// <summary>
    /// Skill ID for skill slots and item type ID (matched against mTypeID) for item slots. An ID of
    /// 0 together with type 0 and pos 0 is how SetButton marks an empty slot.
    /// </summary>
    public int ButtonID;
    /// <summary>
    /// Bag position of the bound item. ClickHander rewrites it when the item is found at another
    /// quickbar position.
    /// </summary>
    public int ButtonPos;
    public int ButtonIcon;
    /// <summary>
    /// Set in SetButton to one more than the highest flag among ButtonTrans entries with the same
    /// ID, so repeated bindings of one ID get distinct flags.
    /// </summary>
    public int ButtonFlag;
    /// <summary>
    /// Chooses the smaller sizes for this slot: ring scale 18.5 instead of 23, and an icon scale of
    /// 78 in SetButton.
    /// </summary>
    public bool iSpecialButton;
    /// <summary>
    /// OnClick refuses selection into this slot while the controller's ReadyFlagID is 1.
    /// </summary>
    public bool isQuickButton;
    public GameObject ringEffect;
    public GameObject ActiveRingEffect;

    /// <summary>
    /// When false, presses are ignored and the cooldown mask is not animated. It also selects the
    /// larger layout: 85-pixel icon, MaxMask and ring scale 20 at depth -30.
    /// </summary>
    public bool isRotateContriller = true;

    /// <summary>
    /// Cooldown state. While mCDBegin is true, Update advances mCurCDTime and shows the remaining
    /// fraction on mCDMask, and OnPress rejects presses with an alert.
    /// </summary>
    public bool mCDBegin;
    public float mCurCDTime;
    public float mCDTime = 10;
    public UISlider mCDMask;

    /// <summary>
    /// Set only when a press is accepted, so a release whose press was rejected (cooldown, or a
    /// non-rotary slot) does nothing.
    /// </summary>
    public bool Downing;
    /// <summary>
    /// While true, taps go to ReadyButtonSelect instead of running actions, and both the hold
    /// repeat and ClickHander do nothing.
    /// </summary>
    public bool ButtonSelecting;
    /// <summary>
    /// Unscaled seconds held since the last repeat fire.
    /// </summary>
    private float _time;
    private bool isDesIcon;
    /// <summary>
    /// Enables hold repeat in Update. It is set only for single-touch presses.
    /// </summary>
    private bool DownMode;
    /// <summary>
    /// Per-slot material, created on the first SetButton. The icon load callbacks write into it, so
    /// SetButton must run before any icon arrives.
    /// </summary>
    private Material mat;

    /// <summary>
    /// Cached in Start and used to play the sound when an item is used.
    /// </summary>
    private UIMsgReceive uiMsgReceive;

    void Start()
    {
        uiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    // Subscribe
    void OnEnable()
    {
        // OnItemChange is registered on each enable and removed on each disable, so the slot only
        // reacts to message 1024 while it is active.
        MsgDispatch.AddListener(1024, OnItemChange);
    }
    // Unsubscribe
    void OnDisable()
    {
        MsgDispatch.RemoveListener(1024, OnItemChange);
    }
    // Receive msg
    void OnItemChange(object param)
    {
        // RefreshItemNumber returns at once for slots whose type is not 1027.
        RefreshItemNumber();
    }

    void Update()
    {
        // Hold-to-repeat. It is paused while the bar is in selection mode.
        if (DownMode && !ButtonSelecting)
        {
            // Dividing by timeScale cancels the game's time scaling. For example, at timeScale 0.5
            // a scaled delta of 0.01 counts as 0.02 seconds.
            _time += Time.deltaTime / Time.timeScale;
            // Holding for one second fires about five times, and the release then runs the action
            // once more.
            if (_time >= 0.2f)
            {
                // The timer is reset to zero rather than reduced by 0.2, so any overshoot past 0.2
                // is dropped each cycle.
                _time = 0;
                ClickHander();
            }
        }

        if (isRotateContriller && mCDBegin)
        {
            mCurCDTime += Time.deltaTime / Time.timeScale;
            // Remaining fraction of the cooldown. With mCDTime 10 and 2.5 seconds elapsed, the
            // value is 7.5 / 10 = 0.75.
            mCDMask.value = (mCDTime - mCurCDTime) / mCDTime;
            // Once time runs out the mask is clamped to zero and the cooldown ends, which lets
            // OnPress accept presses again.
            if (mCDMask.value <= 0)
            {
                mCDMask.value = 0;
                mCDBegin = false;
            }
        }
    }

    public void OnClick()
    {
        // Only selection mode is handled here. In normal play the action runs from the OnPress
        // release instead.
        if (ButtonSelecting)
        {
            // A pending selection with ReadyFlagID 1 cannot be placed in a quick slot. The user
            // gets an alert and the selection stays pending.
            if (isQuickButton && rotaryContrillers.ReadyFlagID == 1)
            {
                Global.Alert("该快捷栏只能放物品");
                return;
            }
            rotaryContrillers.ReadyButtonSelect(this);
        }
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (!isRotateContriller)
                return;
            // Rejecting here leaves Downing false, so the matching release is ignored as well.
            if (mCDBegin)
            {
                Global.Alert("技能冷却中");
                return;
            }
            Downing = true;
            // With two or more touches Downing is still set but DownMode is not. There is no hold
            // repeat, but the release still runs the action once.
            if (Input.touchCount <= 1)
            {
                DownMode = true;
                _time = 0;
            }
        }
        else
        {
            if (!isRotateContriller || !Downing)
                return;
            Downing = false;
            DownMode = false;

            if (isDesIcon)
            {
                // The old binding is captured first because SetButton overwrites ButtonID,
                // ButtonType and ButtonPos with zeros.
                int id = ButtonID;
                int type = ButtonType;
                int pos = ButtonPos;

                // The world position where the icon sits is read before the icon is moved back to
                // the centre below.
                Vector3 _transform = Maskbg.transform.position;
                SetButton(0, 0, 0, 0,-1,false);
                // checkTrans gets the drop position and the old binding, and SaveSet then persists
                // the resulting layout.
                rotaryContrillers.checkTrans(_transform, id, type, pos);
                rotaryContrillers.SaveSet();
                Maskbg.transform.localPosition = Vector3.zero;
            }
            else
            {
                ClickHander();
            }
            // Clears the release state. The ring is rechecked half a second later so that skill
            // state changed by the action can be shown.
            isDesIcon = false;
            _time = 0;
            StartCoroutine(WaitCheckActive());
        }

    }


    /// <summary>
    /// Runs the action bound to the slot. Skill presses do nothing while the attack target is an
    /// NPC or collect object, while collecting, or in selection mode. Item presses still go through
    /// in those cases because those guards require a skill type.
    /// </summary>
    public void ClickHander()
    {
        if (DisplayMap.mTarget.AttackTarget != null && DisplayMap.mTarget.AttackTarget.mObjectType == (int)OBJECT_TYPE.OBJECT_TYPE_NPC && ButtonType == UIDefine.BUTTON_TYPE_SKILL)
        { }
        else if (DisplayMap.mTarget.AttackTarget != null && DisplayMap.mTarget.AttackTarget.mObjectType == (int)OBJECT_TYPE.OBJECT_TYPE_COLLECT && ButtonType == UIDefine.BUTTON_TYPE_SKILL)
        { }
        else if (DisplayMap.mIsCollecting && ButtonType == UIDefine.BUTTON_TYPE_SKILL)
        { }
        else if (ButtonSelecting)
        { }
        else
        {
            // Cleared on every action that passes the guards, before any type-specific work.
            XmlDataParse.PointerStatus = false;
            // The mana check applies only when the skill is both described and learned. For any
            // other ID the checks below run without it.
            if (ButtonType == UIDefine.BUTTON_TYPE_SKILL && ButtonID != SkillDataManager.BUTTON_3_401 &&
                  Global.mInterClient.mSkillDesp.ContainsKey(ButtonID) && Global.mInterClient.mMainCharacter.mSkills.ContainsKey(ButtonID))
            {
                InterSkillDef mInterSkillDef = Global.mInterClient.mSkillDesp[ButtonID] as InterSkillDef;
                InterSkill mInterSkill = Global.mInterClient.mMainCharacter.mSkills[ButtonID] as InterSkill;
                // Required mana is spell_def + spell * (level + 1) / 4. For example, spell_def 10,
                // spell 8 and level 3 give 10 + 8 * 4 / 4 = 18. Normal attack and SHIDAN_ATTACK
                // skip the check.
                if (ButtonID != SkillDataManager.NORMAL_ATTACK && ButtonID != SkillDataManager.SHIDAN_ATTACK && Global.mInterClient.mMainCharacter.mMp < mInterSkillDef.spell_def + mInterSkillDef.spell * (mInterSkill.mLevel + 1) / 4)
                {
                    Global.Alert("您的魔法值不足。");
                    // Returns before the switch, so no skill is used and the 406 cooldown message
                    // is not sent.
                    isDesIcon = false;
                    _time = 0;
                    return;
                }
            }

            switch (ButtonType)
            {
                case UIDefine.BUTTON_TYPE_SKILL:
                    if (DisplayMap.mPlantLoading != null && DisplayMap.mPlantLoading.mShowLoading)
                    {
                        DisplayMap.mPlantLoading.StopLoading();
                    }

                    // Cleared for every skill press. Only the BUTTON_3_800 branch sets it again.
                    XmlDataParse.BeginPickUp = false;
                    if (ButtonID == SkillDataManager.BUTTON_3_800)
                    {
                        int mItemCount = 0;

                        // The bag is counted under the same lock that the other readers of mItems
                        // take.
                        lock (Global.mInterClient.mMainCharacter.mItems)
                        {
                            foreach (InterMsg.InterItem _interItem in Global.mInterClient.mMainCharacter.mItems.Values)
                            {
                                if (InterMsg.InterItemDef.IsPosInBag(_interItem.mPosition))
                                {
                                    mItemCount++;
                                }
                            }
                        }

                        // There is room when the bag holds fewer items than BagSize. Movement, the
                        // attack target and the last search are cleared first so the pickup does
                        // not compete with them.
                        if (mItemCount < InterMsg.InterItemDef.BagSize())
                        {
                            DisplayMap.mTarget.StopMove();
                            DisplayMap.mTarget.AttackTarget = null;
                            DisplayMap.mLastFindTargetID = 0;
                            DisplayMap.mLastFindTargetName = string.Empty;

                            XmlDataParse.BeginPickUp = true;
                            DisplayMap.mIsPickUpItem = 0;
                        }
                        else
                        {
                            Global.Alert("包裹已满，不能拾取");
                        }
                    }
                    else if ((ButtonID == SkillDataManager.BUTTON_3_105 || ButtonID == SkillDataManager.BUTTON_3_503) && DisplayMap.mTarget.AttackTarget != null)
                    {
                        int paramX = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                        int paramY = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                        uint paramID = DisplayMap.mTarget.AttackTarget.mParam;
                        // In auto fight the skill is only queued in mOneSkill with the object
                        // state for the fight loop. Otherwise it is sent now.
                        if (DisplayMap.mStartAutoFight == true)
                        {
                            DisplayMap.mOneSkill = ButtonID;
                            DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_OBJ;
                        }
                        else
                        {
                            rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                            if(ButtonID == SkillDataManager.BUTTON_3_105)
                            {
                                // BUTTON_3_106 is sent before BUTTON_3_105, both at the same
                                // target.
                                Global.mInterClient.UseSkill(SkillDataManager.BUTTON_3_106, paramX, paramY, paramID, 0);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                            else
                            {
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                    }
                    else if (ButtonID == SkillDataManager.BUTTON_3_101 || ButtonID == SkillDataManager.BUTTON_3_105 || ButtonID == SkillDataManager.BUTTON_3_505 || ButtonID == SkillDataManager.BUTTON_7_412 || ButtonID == SkillDataManager.BUTTON_7_411 || ButtonID == SkillDataManager.BUTTON_7_406 || ButtonID == SkillDataManager.BUTTON_7_402 || ButtonID == SkillDataManager.BUTTON_3_506 || ButtonID == SkillDataManager.BUTTON_3_501 || ButtonID == SkillDataManager.BUTTON_3_508 || ButtonID == SkillDataManager.BUTTON_3_509 || ButtonID == SkillDataManager.BUTTON_3_507 || ButtonID == SkillDataManager.BUTTON_3_512)
                    {
                        // These skills aim at the target only when it is a monster. For other
                        // targets, or no target, they aim at the player's own position with the
                        // PIO state.
                        if (ButtonID == SkillDataManager.BUTTON_3_501 || ButtonID == SkillDataManager.BUTTON_3_508 || ButtonID == SkillDataManager.BUTTON_3_509 || ButtonID == SkillDataManager.BUTTON_3_507 || ButtonID == SkillDataManager.BUTTON_3_512)
                        {
                            if (DisplayMap.mTarget.AttackTarget != null)
                            {
                                DisplayObjectPlayer mDisplayObjectPlayer = (DisplayObjectPlayer)(object)DisplayMap.mTarget.AttackTarget;
                                if (mDisplayObjectPlayer != null && mDisplayObjectPlayer.mObjectType == (int)OBJECT_TYPE.OBJECT_TYPE_MONSTER)
                                {
                                    int paramX = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                                    int paramY = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                                    uint paramID = DisplayMap.mTarget.AttackTarget.mParam;
                                    if (DisplayMap.mStartAutoFight == true)
                                    {
                                        DisplayMap.mOneSkill = ButtonID;
                                        DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_OBJ;
                                    }
                                    else
                                    {
                                        rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                        Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                    }
                                }
                                else
                                {
                                    int paramX = DisplayMap.mTarget.mLogicPositionX;
                                    int paramY = DisplayMap.mTarget.mLogicPositionY;
                                    uint paramID = DisplayMap.mTarget.mParam;
                                    if (DisplayMap.mStartAutoFight == true)
                                    {
                                        DisplayMap.mOneSkill = ButtonID;
                                        DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                                    }
                                    else
                                    {
                                        rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                        Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                    }
                                }
                            }
                            else
                            {
                                int paramX = DisplayMap.mTarget.mLogicPositionX;
                                int paramY = DisplayMap.mTarget.mLogicPositionY;
                                uint paramID = DisplayMap.mTarget.mParam;
                                if (DisplayMap.mStartAutoFight == true)
                                {
                                    DisplayMap.mOneSkill = ButtonID;
                                    DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                                }
                                else
                                {
                                    rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                    Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                }
                            }
                        }
                        else
                        {
                            // The remaining listed skills always aim at the player's own position.
                            int paramX = DisplayMap.mTarget.mLogicPositionX;
                            int paramY = DisplayMap.mTarget.mLogicPositionY;
                            uint paramID = DisplayMap.mTarget.mParam;
                            if (DisplayMap.mStartAutoFight == true)
                            {
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                            }
                            else
                            {
                                rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                    }
                    else if (Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mJob == Global.JieJiao && ButtonID != SkillDataManager.BUTTON_3_100 && ButtonID != SkillDataManager.BUTTON_3_104)
                    {
                        if (ButtonID == SkillDataManager.BUTTON_3_104 || ButtonID == SkillDataManager.BUTTON_3_103)
                        {
                            int paramX = DisplayMap.mTarget.mLogicPositionX;
                            int paramY = DisplayMap.mTarget.mLogicPositionY;
                            uint paramID = DisplayMap.mTarget.mParam;
                            if (DisplayMap.mStartAutoFight == true)
                            {
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                            }
                            else
                            {
                                rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                        else if (DisplayMap.mTarget.AttackTarget != null)
                        {
                            int paramX = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                            int paramY = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                            uint paramID = DisplayMap.mTarget.AttackTarget.mParam;
                            if (DisplayMap.mStartAutoFight == true)
                            {
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_OBJ;
                            }
                            else
                            {
                                rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                        else
                        {
                            int paramX = DisplayMap.mTarget.mLogicPositionX;
                            int paramY = DisplayMap.mTarget.mLogicPositionY;
                            uint paramID = DisplayMap.mTarget.mParam;
                            if (DisplayMap.mStartAutoFight == true)
                            {
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                            }
                            else
                            {
                                rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                    }
                    else if (DisplayMap.mTarget.AttackTarget != null && ButtonID != SkillDataManager.BUTTON_3_507 && ButtonID != SkillDataManager.BUTTON_3_508 && ButtonID != SkillDataManager.BUTTON_3_509 && ButtonID != SkillDataManager.BUTTON_3_512)
                    {
                        // For BUTTON_3_409 the auto-fight state depends on CheckMapSet: the object
                        // state when it is true, the DIS state otherwise. Outside auto fight the
                        // skill is sent at the target either way.
                        if (ButtonID == SkillDataManager.BUTTON_3_409)
                        {
                            int paramX = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                            int paramY = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                            uint paramID = DisplayMap.mTarget.AttackTarget.mParam;
                            if (CheckMapSet() == true)
                            {
                                if (DisplayMap.mStartAutoFight == true)
                                {
                                    DisplayMap.mOneSkill = ButtonID;
                                    DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_OBJ;
                                }
                                else
                                {
                                    rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                    Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                }
                            }
                            else if (DisplayMap.mStartAutoFight == true)
                            {
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_DIS;
                            }
                            else
                            {
                                rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                            }
                        }
                        else
                        {
                            // Other skills hand the attack to the target's autoAttack as a one-off
                            // attack with this skill.
                            DisplayMap.mOneSkill = ButtonID;
                            DisplayMap.mOneAttack = true;
                            DisplayMap.mTarget.autoAttack(ButtonID);
                        }
                    }
                    else if (!IsSelectGroundSkill())
                    {
                        if (DisplayMap.mTarget != null)
                        {
                            DisplayObjectPlayer mMonster = DisplayMap.mTarget.FindNearestMonster();
                            if (mMonster != null)
                            {
                                DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(mMonster.mParam);
                                DisplayMap.mOneSkill = ButtonID;
                                DisplayMap.mOneAttack = true;
                                DisplayMap.mStartFindTarget = true;
                            }
                            else
                            {
                                int paramX = DisplayMap.mTarget.mLogicPositionX;
                                int paramY = DisplayMap.mTarget.mLogicPositionY;
                                uint paramID = DisplayMap.mTarget.mParam;
                                DisplayMap.mOneAttack = true;
                                if (DisplayMap.mStartAutoFight == true)
                                {
                                    DisplayMap.mOneSkill = ButtonID;
                                    DisplayMap.mSkillState = DisplayMap.SKILL_TYPE_PIO;
                                }
                                else
                                {
                                    rotaryContrillers._LeftTopController.AttackModePrompt(ButtonID);
                                    Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                }
                            }
                        }
                    }
                    else
                    {
                        RotaryContrillers.isAllTargetReady = true;
                        rotaryContrillers.ReadyEffect.transform.parent = gameObject.transform;
                        rotaryContrillers.ReadyButtonID = ButtonID;
                        if (isRotateContriller)
                        {
                            if (iSpecialButton)
                            {
                                rotaryContrillers.ReadyEffectSprite.width = 89;
                                rotaryContrillers.ReadyEffectSprite.height = 89;
                            }
                            else
                            {
                                rotaryContrillers.ReadyEffectSprite.width = 101;
                                rotaryContrillers.ReadyEffectSprite.height = 101;
                            }
                        }
                        else
                        {
                            rotaryContrillers.ReadyEffectSprite.width = 167;
                            rotaryContrillers.ReadyEffectSprite.height = 167;
                        }
                        rotaryContrillers.ReadyEffect.transform.localPosition = new Vector3(0f, 0f, -2f);
                        rotaryContrillers.ReadyEffect.transform.localScale = Vector3.one;
                        rotaryContrillers.ReadyEffect.SetActive(true);
                    }
                    break;
                // The first pass looks for the item at exactly ButtonPos. The second pass accepts
                // any quickbar position below BUTTON_3_NUMBER with the same type and rebinds
                // ButtonPos to it. Only one item is used per press.
                case UIDefine.BUTTON_TYPE_ITEM:
                    lock (Global.mInterClient.mMainCharacter.mItems)
                    {
                        foreach (InterItem mInterItem in Global.mInterClient.mMainCharacter.mItems.Values)
                        {
                            if (mInterItem.mPosition >= 0 && mInterItem.mPosition < UIDefine.BUTTON_3_NUMBER && mInterItem.mPosition == ButtonPos && mInterItem.mTypeID == ButtonID)
                            {
                                // Subtypes 1, 2, 4, 5, 7 and 8 play sound 1003 before use. Other
                                // subtypes are used silently.
                                if (mInterItem.mSubType == 1 || mInterItem.mSubType == 2 || mInterItem.mSubType == 4 || mInterItem.mSubType == 5
                                    || mInterItem.mSubType == 7 || mInterItem.mSubType == 8)
                                {
                                    uiMsgReceive._UseItemSound.PlaySound(1003);
                                }
                                Global.mInterClient.BagUseItem(ButtonPos, ButtonID, 1);
                                return;
                            }
                        }
                        foreach (InterItem mInterItem in Global.mInterClient.mMainCharacter.mItems.Values)
                        {
                            if (mInterItem.mPosition >= 0 && mInterItem.mPosition < UIDefine.BUTTON_3_NUMBER && mInterItem.mTypeID == ButtonID)
                            {
                                ButtonPos = mInterItem.mPosition;
                                if (mInterItem.mSubType == 1 || mInterItem.mSubType == 2 || mInterItem.mSubType == 4 || mInterItem.mSubType == 5
                                    || mInterItem.mSubType == 7 || mInterItem.mSubType == 8)
                                {
                                    uiMsgReceive._UseItemSound.PlaySound(1003);
                                }
                                Global.mInterClient.BagUseItem(ButtonPos, ButtonID, 1);
                                return;
                            }
                        }
                        // Neither pass found the item, so the slot is emptied and the layout
                        // saved. ButtonID is then 0, which also skips the 406 message below.
                        SetButton(0, 0, 0, 0,-1,false);
                        rotaryContrillers.SaveSet();
                        Maskbg.transform.localPosition = Vector3.zero;
                    }
                    break;
            }

            // Reached after skill actions that did not return early. For skill 406 a cooldown
            // message is sent, which the item paths never reach because they return or zero the
            // ID.
            if (ButtonID == 406)
            {
                DisplayEffectFactory.SendSkillCDMsg(406);
            }
        }
    }
    private bool CheckMapSet()
    {
        if (Global.mInterClient != null && Global.mInterClient.mMap != null)
        {
            return true;
        }
        if (rotaryContrillers.MapData.ContainsKey(Global.mInterClient.mMap.mName))
        {
            return true;
        }

        return false;
    }

    IEnumerator SkillWait(int _SkillID, int paramX, int paramY, uint paramID, int auto)
    {
        yield return new WaitForSeconds(0.3f);
        Global.mInterClient.UseSkill(_SkillID, paramX, paramY, paramID, auto);
        if (DisplayMap.mAutoFightState != 0)
        {
            DisplayMap.mStartAutoFight = true;
        }
    }
    //是否为选地面类技能
    bool IsSelectGroundSkill()
    {
        return false;
    }

    /// <summary>
    /// Rebinds the slot. An ID, type and pos of all zero empties it, and any other combination
    /// loads an icon for the given type. A flag of -1 asks for a derived flag.
    /// </summary>
    public void SetButton(int _id, int type, int pos,int IconID,int flag=-1,bool fadeIn=false)
    {
        if (mat == null)
        {
            mat = new Material(rotaryContrillers.button_shader);
        }
        // Compares the ready ID with the slot's ID before it is overwritten below, so a slot that
        // held the armed skill drops the ready state and hides the effect.
        if (rotaryContrillers.ReadyButtonID == ButtonID)
        {
            RotaryContrillers.isAllTargetReady = false;
            rotaryContrillers.ReadyEffect.SetActive(false);
        }
        // Only the ID, type and pos decide emptiness. IconID and flag are ignored here.
        if (_id == 0 && type == 0 && pos == 0)
        {
            Maskbg.gameObject.SetActive(false);
        }
        else
        {
            SetRotaryButtonIcon(type, _id, IconID);
            if (isRotateContriller)
            {
                Maskbg.width = 104;
                Maskbg.height = 104;
                if (iSpecialButton)
                {
                    Maskbg.transform.localScale = new Vector3(78f, 78f, 0f);
                }
            }
            else
            {
                Maskbg.width = 85;
                Maskbg.height = 85;
            }
        }
        //--cd 相关
        mCDMask.value = 0;
        mCDBegin = false;
        // The collider is re-enabled so the slot can take presses after any rebind.
        GetComponent<Collider>().enabled = true;

        Maskbg.transform.localPosition = Vector3.zero;
        this.ButtonType = type;
        this.ButtonID = _id;
        this.ButtonPos = pos;
        this.ButtonIcon = IconID;
        // Two other slots with this ID and flags 0 and 2 give 0 <= 0 so 1, then 1 <= 2 so 3, i.e.
        // max + 1 in any order. An empty binding keeps -1. Because ButtonID is already updated,
        // this slot's own entry counts if it is in ButtonTrans.
        if (flag == -1 && _id != 0)
        {
            flag = 0;
            for (int i = 0; i < rotaryContrillers.ButtonTrans.Count; i++)
            {
                if (rotaryContrillers.ButtonTrans[i].ButtonID == _id && flag <= rotaryContrillers.ButtonTrans[i].ButtonFlag)
                {
                    flag = rotaryContrillers.ButtonTrans[i].ButtonFlag + 1;
                }
            }
        }

        ButtonFlag = flag;
        // The ring is refreshed for the new ID, so rebinding onto an inactive skill removes an old
        // ring.
        CheckActive();

        // 救死扶伤，普通协同攻击首次操作进游戏
        if (ButtonID == 103 || ButtonID == 104)
        {
            if(DisplayMap.mTarget != null)
            {
                // When the learned skill has mParam1 0 it is cast at the player's own position
                // straight away. In auto fight without cross auto it is only queued as a one-off
                // with state 2.
                lock (Global.mInterClient.mMainCharacter.mSkills)
                {
                    if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(this.ButtonID))
                    {
                        InterSkill mInterSkill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[this.ButtonID];
                        if (mInterSkill != null)
                        {
                            if (mInterSkill.mParam1 == 0)
                            {
                                int paramX = DisplayMap.mTarget.mLogicPositionX;
                                int paramY = DisplayMap.mTarget.mLogicPositionY;
                                uint paramID = DisplayMap.mTarget.mParam;

                                if (DisplayMap.mStartAutoFight == true && !DisplayMap.mIsCrossAuto)
                                {
                                    DisplayMap.mOneAttack = true;
                                    DisplayMap.mOneSkill = ButtonID;
                                    DisplayMap.mSkillState = 2;
                                }
                                else
                                {
                                    Global.mInterClient.UseSkill(ButtonID, paramX, paramY, paramID, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Icon paths depend on the type: 1283 builds the path from the skill ID and 1027 from the
    /// converted IconID. Any other type starts no load, so the icon keeps its previous material.
    /// </summary>
    public void SetRotaryButtonIcon(int type, int _id, int IconID)
    {
        string path = string.Empty;
        switch (type)
        {
            case 1283:
                path = "data/s/skill" + _id + ".jpg";
                Global.netload.LoadData(path, LoadDone, null);
                break;
            case 1027:
                path = "data/i/" + ToolsID2String.tran(IconID) + ".png";
                Global.netload.LoadData(path, LoadDone1, null);
                break;
        }
    }
    /// <summary>
    /// Load callback for skill icons. Null bytes or a texture that fails to convert leave the icon
    /// unchanged. The mask follows isRotateContriller, and the widget is deactivated and
    /// reactivated around the material change.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        if (bytes != null)
        {
            Texture2D _tex = Global.byte2texture(bytes);
            if (_tex != null)
            {
                // The material is shared by both callbacks and every later load, so whichever load
                // finishes last sets the icon.
                mat.SetTexture("_MainTex", _tex);
                if (isRotateContriller)
                    mat.SetTexture("_Mask", rotaryContrillers.MinMask);
                else
                    mat.SetTexture("_Mask", rotaryContrillers.MaxMask);
                Maskbg.gameObject.SetActive(false);
                Maskbg.material =
                mat;
                Maskbg.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Load callback for item icons. It matches LoadDone except that the material is assigned
    /// before the off-and-on toggle.
    /// </summary>
    void LoadDone1(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        if (bytes != null)
        {
            Texture2D _tex = Global.byte2texture(bytes);
            if (_tex != null)
            {
                mat.SetTexture("_MainTex", _tex);
                if (isRotateContriller)
                    mat.SetTexture("_Mask", rotaryContrillers.MinMask);
                else
                    mat.SetTexture("_Mask", rotaryContrillers.MaxMask);
                Maskbg.material = mat;
                Maskbg.gameObject.SetActive(false);
                Maskbg.gameObject.SetActive(true);
            }
        }
    }

    void Drag()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.GetTouch(0).pos);
        Vector3 pos = ray.origin;
        pos.z = -1f;
        Maskbg.gameObject.transform.position = pos;
    }

    /// <summary>
    /// Delay used after a release so CheckActive reads the skill state about half a second after
    /// the action.
    /// </summary>
    IEnumerator WaitCheckActive()
    {
        yield return new WaitForSeconds(0.5f);
        CheckActive();
    }

    /// <summary>
    /// Shows a ring while the first skill whose mTypeID equals ButtonID has a nonzero mParam1, and
    /// removes it when mParam1 is 0 or no skill matches. Each ring is also added to or removed from
    /// the controller's mButtonRingList.
    /// </summary>
    public void CheckActive()
    {
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (InterSkill mSkill in Global.mInterClient.mMainCharacter.mSkills.Values)
            {
                if (mSkill.mTypeID == ButtonID)
                {
                    if (mSkill.mParam1 == 0)
                    {
                        if (ActiveRingEffect != null)
                        {
                            rotaryContrillers.mButtonRingList.Remove(ActiveRingEffect.GetComponent<RotaryButtonRing>());
                            Destroy(ActiveRingEffect);
                        }
                    }
                    else
                    {
                        // A ring is never duplicated, and none is created while the parent widget
                        // is faded. It only appears on a later check once the bar is fully opaque.
                        if (ActiveRingEffect == null && IsThisButtonVisible())
                        {
                            ActiveRingEffect = Instantiate(ringEffect) as GameObject;
                            ActiveRingEffect.transform.parent = gameObject.transform;
                            rotaryContrillers.mButtonRingList.Add(ActiveRingEffect.GetComponent<RotaryButtonRing>());
                            if (isRotateContriller)
                            {
                                if (iSpecialButton)
                                {
                                    ActiveRingEffect.transform.localScale = new Vector3(18.5f, 18.5f, 18.5f);
                                }
                                else
                                {
                                    ActiveRingEffect.transform.localScale = new Vector3(23f, 23f, 23f);
                                }
                                ActiveRingEffect.transform.localPosition = new Vector3(0f, 0f, -10f);
                            }
                            else
                            {
                                ActiveRingEffect.transform.localScale = new Vector3(20f, 20f, 20f);
                                ActiveRingEffect.transform.localPosition = new Vector3(0f, 0f, -30f);
                            }
                        }
                    }
                    // Only the first matching skill is considered.
                    return;
                }
            }
            // No learned skill matched, which includes item slots whose type ID is not a skill ID,
            // so any leftover ring is removed.
            if (ActiveRingEffect != null)
            {
                rotaryContrillers.mButtonRingList.Remove(ActiveRingEffect.GetComponent<RotaryButtonRing>());
                Destroy(ActiveRingEffect);
            }
        }
    }

    IEnumerator fade_in()
    {
        Maskbg.transform.localScale = Vector3.zero;
        bool fade = true;
        Vector3 v3 = new Vector3(0.08f, 0.08f, 0.08f);
        while (fade)
        {
            Maskbg.transform.localScale += v3;
            if (Maskbg.transform.localScale.x >= 1f)
            {
                Maskbg.transform.localScale = Vector3.one;
                fade = false;
            }
            yield return null;
        }

    }

    /// <summary>
    /// A parent with no UIWidget counts as visible. Otherwise the parent's alpha must be exactly 1,
    /// so a bar midway through a fade counts as hidden.
    /// </summary>
    bool IsThisButtonVisible()
    {
        UIWidget mWidget = base.transform.parent.GetComponent<UIWidget>();
        if (mWidget == null)
        {
            return true;
        }
        else
        {
            return mWidget.alpha == 1f;
        }
    }

    void RefreshItemNumber()
    {
        if (ButtonType != 1027)
        {
            return;
        }
        // The coroutine is stopped and started by name because StopCoroutine with a string only
        // stops coroutines started by that name. A burst of item messages therefore collapses into
        // one check a second after the last message.
        StopCoroutine("DelayToRefreshItem");
        StartCoroutine("DelayToRefreshItem");
    }

    IEnumerator DelayToRefreshItem()
    {
        yield return new WaitForSeconds(1.0f);
        // Once the bag holds none of the item, the slot is emptied, recentred and the layout
        // saved.
        if (CountItemNumber() == 0)
        {
            SetButton(0, 0, 0, 0,-1,false);
            Maskbg.transform.localPosition = Vector3.zero;
            rotaryContrillers.SaveSet();
        }
    }

    /// <summary>
    /// Sums mZipNum over bag keys 0 through 48 whose item type equals ButtonID. Keys outside that
    /// range are not counted, and a missing key adds nothing.
    /// </summary>
    int CountItemNumber()
    {
        int tempNumber = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int j = 0; j < 49; j++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(j))
                {
                    InterItem mInterItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[j];
                    if (mInterItem.mTypeID == ButtonID)
                    {
                        tempNumber += mInterItem.mZipNum;
                    }
                }
            }
        }
        return tempNumber;
    }
}
