/*
 * A button for one level on the successive-levels map. UpdateInfo sets the level number and icon,
 * then uses the level's state and the main character's reborn level and level to decide whether
 * the level can be challenged. From the same checks it sets the lock sprite, the kill marker, and
 * either a red requirement text or a yellow recommended-power text. A click invokes the callback
 * given to Init with the stored level data and the CanChallenge flag. Both Init and UpdateInfo
 * must run before a click carries meaningful data.
 */
using UnityEngine;
using System;

public class SuccessiveLevelItem : MonoBehaviour
{
    public UISprite ClickButton;
    public UILabel LevelNum;
    public UILabel Power;
    public UISprite BeKill;
    public UISprite HeadIcon;
    public UISprite LockSprite;
    SuccessiveLevelsItem currentInfo;
    Action<object, bool> ClickAction;
    /// <summary>
    /// This keeps the value from the last UpdateInfo. A state not handled by the switch leaves it
    /// unchanged.
    /// </summary>
    bool CanChallenge = false;

    void Start()
    {
        UIEventListener.Get(ClickButton.gameObject).onClick = ClickButtonHandle;
    }
    public void ClickButtonHandle(GameObject obj)
    {
        if (ClickAction != null)
        {
            ClickAction(currentInfo, CanChallenge);
        }
    }

    public void Init(Action<object, bool> clickAction)
    {
        if (ClickAction != null)
        {
            ClickAction = null;
        }
        // Init replaces the callback rather than adding to it, so there is only one listener.
        ClickAction = clickAction;
    }

    #region UpdateInfo
    public void UpdateInfo(SuccessiveLevelsInfo levelsInfo, int currentLevel, SuccessiveLevelsItem info)
    {
        currentInfo = info;

        LevelNum.text = info.Num.ToString();

        HeadIcon.spriteName = info.Icon;

        switch (info.LevelState)
        {
            // A locked level always shows the power text and the lock, and clears the kill marker.
            // Only the text varies.
            case (int)SuccessiveLevelsState.Lock:    //关卡未解锁
                {
                    CanChallenge = false;
                    Power.gameObject.SetActive(true);
                    LockSprite.gameObject.SetActive(true);
                    BeKill.spriteName = string.Empty;

                    // The level requirement text appears only when the chapter is reached, the
                    // reborn levels are equal, and the character's level is below RoleLv. Every
                    // other path shows the clear-previous-level text.
                    if (levelsInfo.CurrentChapterID >= levelsInfo.ChapterID)  //如果当前已经通过章节大于我当前章节的时候，就显示挑战等级
                    {
                        if (Global.mInterClient.mMainCharacter.mRebornLevel > info.RebornLv)   //判断转职等级，如果转职等级大于关卡的转职等级，则可以通过关卡
                        {
                            Power.text = "[ff0000]挑战条件  通关前置关卡[-]";
                        }
                        else if (Global.mInterClient.mMainCharacter.mRebornLevel == info.RebornLv)  //当转职等级和关卡转职相等的时候，判断级数是否大于关卡级数
                        {
                            if (Global.mInterClient.mMainCharacter.mLevel >= info.RoleLv)   //等级大于关卡的级数则可以通过
                            {
                                Power.text = "[ff0000]挑战条件  通关前置关卡[-]";
                            }
                            else
                            {
                                // With RebornLv 2 and RoleLv 60, the text contains 2 and then 60
                                // in the reborn-and-level form. With RebornLv 0, the reborn part
                                // is left out and only 60 appears.
                                if (info.RebornLv > 0)
                                {
                                    Power.text = "[ff0000]挑战条件  等级达到" + info.RebornLv + "转" + info.RoleLv + "级[-]";
                                }
                                else
                                {
                                    Power.text = "[ff0000]挑战条件  等级达到" + info.RoleLv + "级[-]";
                                }
                            }
                        }
                        else
                        {
                            Power.text = "[ff0000]挑战条件  通关前置关卡[-]";
                        }
                    }
                    else
                    {
                        Power.text = "[ff0000]挑战条件  通关前置关卡[-]";
                    }
                }
                break;
            // An unlocked level is challengeable when the chapter is reached and the character's
            // reborn level is higher, or equal with a level of at least RoleLv. For example, with
            // RebornLv 1 and RoleLv 50: reborn 1 at level 49 stays locked with a requirement,
            // level 50 can challenge, and reborn 2 at any level can challenge.
            case (int)SuccessiveLevelsState.UnLock:  //关卡解锁
                {
                    // The kill marker is cleared first. Only the challengeable paths set it to
                    // "noPass".
                    BeKill.spriteName = string.Empty;

                    if (levelsInfo.CurrentChapterID >= levelsInfo.ChapterID)
                    {
                        if (Global.mInterClient.mMainCharacter.mRebornLevel > info.RebornLv)
                        {
                            CanChallenge = true;
                            LockSprite.gameObject.SetActive(false);
                            Power.gameObject.SetActive(true);
                            Power.text = "[ffb900]推荐战斗力 " + info.RecommendPower + "[-]";
                            BeKill.spriteName = "noPass";
                        }
                        else if (Global.mInterClient.mMainCharacter.mRebornLevel == info.RebornLv)
                        {
                            if (Global.mInterClient.mMainCharacter.mLevel >= info.RoleLv)
                            {
                                CanChallenge = true;
                                LockSprite.gameObject.SetActive(false);
                                Power.gameObject.SetActive(true);
                                Power.text = "[ffb900]推荐战斗力 " + info.RecommendPower + "[-]";
                                BeKill.spriteName = "noPass";
                            }
                            else
                            {
                                CanChallenge = false;
                                LockSprite.gameObject.SetActive(true);
                                Power.gameObject.SetActive(true);

                                if (info.RebornLv > 0)
                                {
                                    Power.text = "[ff0000]挑战条件  等级达到" + info.RebornLv + "转" + info.RoleLv + "级[-]";
                                }
                                else
                                {
                                    Power.text = "[ff0000]挑战条件  等级达到" + info.RoleLv + "级[-]";
                                }
                            }
                        }
                        else
                        {
                            // The character's reborn level is below the level's, so the lock and
                            // the level requirement are shown.
                            CanChallenge = false;
                            LockSprite.gameObject.SetActive(true);
                            Power.gameObject.SetActive(true);
                            if (info.RebornLv > 0)
                            {
                                Power.text = "[ff0000]挑战条件  等级达到" + info.RebornLv + "转" + info.RoleLv + "级[-]";
                            }
                            else
                            {
                                Power.text = "[ff0000]挑战条件  等级达到" + info.RoleLv + "级[-]";
                            }
                        }
                    }
                    else
                    {
                        // If the chapter is not reached, the requirement text is shown whatever
                        // the character's level.
                        CanChallenge = false;
                        LockSprite.gameObject.SetActive(true);
                        Power.gameObject.SetActive(true);
                        if (info.RebornLv > 0)
                        {
                            Power.text = "[ff0000]挑战条件  等级达到" + info.RebornLv + "转" + info.RoleLv + "级[-]";
                        }
                        else
                        {
                            Power.text = "[ff0000]挑战条件  等级达到" + info.RoleLv + "级[-]";
                        }
                    }
                }
                break;
            // A cleared level hides the power text and the lock and shows the kill marker. It
            // cannot be challenged again from here.
            case (int)SuccessiveLevelsState.Success:  //关卡完成
                CanChallenge = false;
                Power.gameObject.SetActive(false);
                LockSprite.gameObject.SetActive(false);
                BeKill.spriteName = "kill";
                break;
            // Other states update only the stored data, number and icon. The lock, texts and
            // CanChallenge keep their earlier values.
            default:
                break;
        }
    }
    #endregion
}
