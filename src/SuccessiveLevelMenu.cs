/*
 * One difficulty tab. It starts locked in Awake, and IsLock switches the name color and whether
 * clicks are accepted. Clicking a locked tab with index 2 to 4 shows an alert. Clicking an
 * unlocked tab calls the callback from AddUIEvent with the tab's index, then requests that index's
 * level info from SuccessiveLevelsManager. Select and UnSelect swap the highlight sprite.
 */
using UnityEngine;
using System;

public class SuccessiveLevelMenu : MonoBehaviour
{
    //点击
    public UISprite ButtonClick;
    //选中
    public UISprite SelectSprite;
    //名字
    public UILabel Name;

    //序号
    int Index;
    //事件
    Action<int> ClickRuneEvent;
    //解锁颜色
    public Color UnLockColor;
    //未解锁颜色
    public Color LockColor;
    //是否可点击
    bool CanClick;

    void Awake()
    {
        // If IsLock(false) is called before Awake runs, for example while the object is inactive,
        // this call locks the tab again once Awake runs.
        IsLock(true);
    }

    #region Unity main
    void Start()
    {
        UIEventListener.Get(ButtonClick.gameObject).onClick = ButtonClickHandle;
    }
    #endregion

    #region 添加事件
    public void AddUIEvent(Action<int> clickRuneEvent, int index)
    {
        if (ClickRuneEvent != null)
        {
            ClickRuneEvent = null;
        }
        ClickRuneEvent = clickRuneEvent;
        Index = index;
    }
    #endregion

    #region 点击
    void ButtonClickHandle(GameObject obj)
    {
        if (CanClick == false)
        {
            // Locked tabs with an index that has no case here, such as 1, ignore the click without
            // an alert.
            switch (Index)
            {
                case 2:
                    Global.Alert("通关普通难度的所有关卡才能挑战困难难度的关卡");
                    break;
                case 3:
                    Global.Alert("通关困难难度的所有关卡才能挑战噩梦难度的关卡");
                    break;
                case 4:
                    Global.Alert("通关噩梦难度的所有关卡才能挑战地狱难度的关卡");
                    break;
            }
            return;
        }
        if (ClickRuneEvent != null)
        {
            ClickRuneEvent(Index);
        }
        // The info request is sent even when no callback was registered.
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsInfo(Index);
    }
    #endregion

    #region 判断是否解锁
    public void IsLock(bool islock)
    {
        if (islock == true)
        {
            Name.color = LockColor;
            CanClick = false;
        }
        else
        {
            Name.color = UnLockColor;
            CanClick = true;
        }
    }
    #endregion

    #region 是否选中
    public void Select()
    {
        SelectSprite.spriteName = "zuoan_hong";
    }

    public void UnSelect()
    {
        SelectSprite.spriteName = "zuoan_hei";
    }
    #endregion
}
