/*
 * Hosts the rune fitting screen: a row of rune type buttons and ten slot items created at startup.
 * Picking a type highlights its button and line, swaps the background, clears every slot icon and
 * moves the slots to the positions stored for that type. It also asks RuneSystemManager for that
 * type's data. When that data arrives, UpdateServerInfo pushes one state code into each slot. Slot
 * clicks come back through ItemSelectCallback to place the selection marker, and
 * SetOpenConditionInfo fills and shows the open-condition popup.
 */
using UnityEngine;
using AFEngine;
using InterMsg;

public class RuneFittingPanel : MonoBehaviour
{
    /// <summary>
    /// Serialized per-button record. Its click handler passes the button's array position and its
    /// RuneType value to the callback given to AddUIEvent, which must be set before the first
    /// click.
    /// </summary>
    [System.Serializable]
    public class RuneTypeShow
    {
        public UISprite IconSprite;
        public UISprite Select;
        public RuneSystemManager.RuneType RuneType;

        private int Index = 0;
        private System.Action<int, int> ClickRuneEvent;
        public void AddUIEvent(System.Action<int, int> clickRuneEvent, int index)
        {
            UIEventListener.Get(IconSprite.gameObject).onClick = ClickCallback;
            if (ClickRuneEvent != null)
            {
                ClickRuneEvent = null;
            }
            ClickRuneEvent = clickRuneEvent;
            Index = index;
        }

        void ClickCallback(GameObject obj)
        {
            ClickRuneEvent(Index, (int)RuneType);
        }

        public void TypeSelect()
        {
            Select.gameObject.SetActive(true);
        }
        public void TypeUnSelect()
        {
            Select.gameObject.SetActive(false);
        }
    }

    public UILabel TitleName;
    public UITexture RuneBgTexture;

    public RuneTypeShow[] RuneTypeShows;
    public UIWidget[] RuneTypeLineShows;
    public RuneFittingItem FittingItemPrefab;
    public Transform FittingItemParent;

    public Transform ConditionPanel;
    public UISprite ConditionClose;
    public UILabel NeedRoleLv;
    public UILabel NeedWingLv;

    public Transform SelectEffect;

    /// <summary>
    /// Fixed at ten slots; UpdateServerInfo reads PosState[0] through PosState[9], and slot i gets
    /// Index i + 1.
    /// </summary>
    private RuneFittingItem[] RuneFittingItems = new RuneFittingItem[10];//子物件

    void Awake()
    {
        for (int i = 0; i < RuneTypeShows.Length; i++)
        {
            // Each type button reports its array position, which SetSelectFrame uses for the
            // button, its line and the background.
            RuneTypeShows[i].AddUIEvent(ClickRuneTypeCallback, i);
        }

        //生成10个符文物件并初始化
        for (int i = 0; i < RuneFittingItems.Length; i++)
        {
            // UpdateRuneUIShowPos later activates each slot that receives a position for the
            // chosen type.
            RuneFittingItems[i] = GameObject.Instantiate(FittingItemPrefab) as RuneFittingItem;
            RuneFittingItems[i].transform.parent = FittingItemParent;
            RuneFittingItems[i].transform.localScale = Vector3.one;
            RuneFittingItems[i].Index = i + 1;//顺序
            RuneFittingItems[i].InitAction(ItemSelectCallback);
        }

        UIEventListener.Get(ConditionClose.gameObject).onClick = ConditionCloseHandle;
    }

    /// <summary>
    /// Index of the type button selected last; -1 means none, so the first selection always runs in
    /// full.
    /// </summary>
    private int lastIndex = -1;

    void ConditionCloseHandle(GameObject obj)
    {
        ConditionPanel.gameObject.SetActive(false);

    }

    public void SetOpenConditionInfo(RuneOpenInfo info, Vector3 pos)
    {
        string rolelv = string.Empty;
        string winglv = string.Empty;
        // Example: RoleSuicideLv 2 and RoleLv 80 give "2转80级", while RoleSuicideLv 0 gives just
        // "80级". WingOrder 3 and WingStar 5 give "3阶5星".
        if (info.RoleSuicideLv > 0)
        {
            rolelv += info.RoleSuicideLv + "转";
        }
        rolelv += info.RoleLv + "级";
        winglv = info.WingOrder + "阶" + info.WingStar + "星";
        NeedRoleLv.text = rolelv;
        NeedWingLv.text = winglv;
        ConditionPanel.gameObject.SetActive(true);
    }

    private void ItemSelectCallback(Vector3 localPos)
    {
        SelectEffect.transform.localPosition = localPos;
        SelectEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// The position drives the visuals and the type goes into the server request.
    /// </summary>
    public void ClickRuneTypeCallback(int index, int type)
    {
        SetSelectFrame(index);
        RuneSystemManager.Instance().ReqRuneMainInfo(type);
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Default));
    }


    private void SetSelectFrame(int index)
    {
        // Reselecting the current type skips the visual rebuild, but the caller still sends the
        // server request and the Default message.
        if (lastIndex == index)
        {
            return;
        }
        lastIndex = index;

        for (int i = 0; i < RuneFittingItems.Length; i++)
        {
            // Icons are dropped before the new type's data arrives, so no slot keeps a texture
            // from the previous type.
            RuneFittingItems[i].ClearIcon();
        }
        //设置背景
        for (int i = 0; i < RuneTypeShows.Length; i++)
        {
            if (i == index)
            {
                RuneTypeShows[i].TypeSelect();
                RuneTypeLineShows[i].gameObject.SetActive(true);
                // Backgrounds and offsets are keyed from one: button 0 loads runeBg1 and
                // RuneBgVectors[1]. RuneTypeLineShows must be at least as long as RuneTypeShows.
                RuneBgTexture.mainTexture = Global.TextAssetToTexture("CommonTex/runeBg" + (index + 1));
                RuneBgTexture.MakePixelPerfect();
                //继续调整数值
                RuneBgTexture.transform.localPosition = RuneSystemManager.Instance().RuneBgVectors[index + 1];
            }
            else
            {
                RuneTypeShows[i].TypeUnSelect();
                RuneTypeLineShows[i].gameObject.SetActive(false);
            }
        }

        //设置坐标点
        UpdateRuneUIShowPos(index + 1);
    }

    /// <summary>
    /// Here type is the button position plus one, not the RuneType value. Slots past the stored
    /// position count keep their place and active state.
    /// </summary>
    private void UpdateRuneUIShowPos(int type)
    {
        if (RuneSystemManager.Instance().RuneVectors.ContainsKey(type))
        {
            for (int i = 0; i < RuneSystemManager.Instance().RuneVectors[type].Length; i++)
            {
                RuneFittingItems[i].transform.localPosition = RuneSystemManager.Instance().RuneVectors[type][i];
                if (!RuneFittingItems[i].isActiveAndEnabled)
                {
                    RuneFittingItems[i].gameObject.SetActive(true);
                }
            }
        }
    }



    /// <summary>
    /// 初始化更新
    /// </summary>
    public void UpdateServerInfo(RuneInfo info)
    {
        // info.Type indexes RuneTypeName and is also handed to each slot as its type. PosState
        // needs at least ten entries, and the shared loading indicator is hidden once the data is
        // applied.
        TitleName.text = RuneSystemManager.Instance().RuneTypeName[info.Type];

        for (int i = 0; i < RuneFittingItems.Length; i++)
        {
            RuneFittingItems[i].UpdateRuneState(info.Type, info.PosState[i]);
        }
        UIMsgReceive.instance.JiaZai.SetActive(false);
        SelectEffect.gameObject.SetActive(false);
    }

    public void CloseSelectEffect()
    {
        SelectEffect.gameObject.SetActive(false);
    }
}
