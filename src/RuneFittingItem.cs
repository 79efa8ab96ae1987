/*
 * Drives one rune slot of the fitting panel. UpdateRuneState stores a slot code and shows the
 * lock, nothing, or the rune icon. A positive code is the rune's item position, which is used to
 * look up the item and load its icon over the network. A click is routed by the same code: it
 * requests unlock conditions, opens the rune bag for an empty slot, or opens the attribute view
 * with a dictionary of slot data. In the last two cases it reports the slot's local position
 * through the callback set by InitAction. While the loading sprite is active, Update spins it.
 */
using UnityEngine;
using AFEngine;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 单个装备点
/// </summary>
public class RuneFittingItem : MonoBehaviour
{
    public UISprite BgClickIcon;
    public UISprite LockIcon;
    public UITexture RuneIcon;

    public int RuneStatePos;   //-2已镶嵌 -1未解锁 0未镶嵌 正数为true pos
    public int Index = 0;  //对应index
    public int RuneType = 0;   //对应Rune类型

    public GameObject mLoading;//loading界面
    private float LoadingTime;//loading图标旋转用
    private float mTime;


    /// <summary>
    /// ClickHandle invokes this directly for code 0 and for item positions, so InitAction has to
    /// run before those clicks.
    /// </summary>
    private System.Action<Vector3> SelectAction;

    void Start()
    {
        UIEventListener.Get(BgClickIcon.gameObject).onClick = ClickHandle;
    }

    public void InitAction(System.Action<Vector3> selectAction)
    {
        if (SelectAction != null)
        {
            SelectAction = null;
        }
        SelectAction = selectAction;
    }

    /// <summary>
    /// Any code other than -2, -1 and 0 takes the default branch, including values below -2, and
    /// only that branch loads an icon. The other branches also hide the loading sprite.
    /// </summary>
    public void UpdateRuneState(int type, int state)
    {
        RuneStatePos = state;
        RuneType = type;
        switch (RuneStatePos)
        {
            case -2:
                {
                    LockIcon.gameObject.SetActive(false);
                    RuneIcon.gameObject.SetActive(false);
                    mLoading.SetActive(false);
                    break;
                }
            case -1:
                {
                    LockIcon.gameObject.SetActive(true);
                    RuneIcon.gameObject.SetActive(false);
                    mLoading.SetActive(false);
                    break;
                }
            case 0:
                {
                    LockIcon.gameObject.SetActive(false);
                    RuneIcon.gameObject.SetActive(false);
                    mLoading.SetActive(false);
                    break;
                }
            default:
                {
                    LockIcon.gameObject.SetActive(false);
                    // SetIcon only starts the load. Until the texture arrives, RuneIcon keeps
                    // whatever texture it had, and the loading sprite appears only if it had none.
                    SetIcon();
                    RuneIcon.gameObject.SetActive(true);
                    break;
                }
        }
    }

    private   void ClickHandle(GameObject obj)
    {
        switch (RuneStatePos)
        {
            case -2:
                {
                    break;
                }
            case -1:
                {
                    // Index is the slot's 1-based order, assigned by the panel.
                    RuneSystemManager.Instance().ReqRuneOpenCondition(RuneType, Index);
                    break;
                }
            case 0:
                {
                    // The type and target slot are stored on RuneSystemManager before the bag
                    // message is sent.
                    RuneSystemManager.CurrentRuneType = (RuneSystemManager.RuneType)RuneType;
                    RuneSystemManager.DressTargetIndex = Index;
                    //刷新背包界面(RuneType,TargetIndex)
                    MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Fitting_RuneBag));
                    SelectAction(transform.localPosition);
                    break;
                }
            default:
                {
                    // The keys RuneStatePos, Index and RuneType are the ones
                    // RuneInfoPanel.UpdateInfo reads back, so the two must stay in step.
                    Dictionary<string, int> msg = new Dictionary<string, int>();
                    msg.Add("RuneStatePos", RuneStatePos);
                    msg.Add("Index", Index);
                    msg.Add("RuneType", RuneType);
                    RuneSystemManager.CurrentRuneType = (RuneSystemManager.RuneType)RuneType;
                    MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Fitting_RuneAtt, msg));
                    SelectAction(transform.localPosition);
                    break;
                }
        }
    }

    /// <summary>
    /// Returns the slot to code -2 with every sprite hidden. Unlike ClearIcon, it only drops the
    /// texture reference and leaves iconID unchanged.
    /// </summary>
    public void Reset()
    {
        RuneIcon.mainTexture = null;
        RuneStatePos = -2;
        LockIcon.gameObject.SetActive(false);
        RuneIcon.gameObject.SetActive(false);
        mLoading.SetActive(false);

        RuneIcon.mainTexture = null;
    }

    /// <summary>
    /// Icon id of the latest request. LoadTextureDone ignores any reply whose param differs, and
    /// ClearIcon's -1 makes it drop pending replies.
    /// </summary>
    int iconID = -1;
    //设置图片
    private void SetIcon()
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(RuneStatePos))
                {
                    InterItem iitemInfo = Global.mInterClient.mMainCharacter.mItems[RuneStatePos] as InterItem;
                    if (Global.mInterClient.mItemDesp2.ContainsKey(iitemInfo.mTypeID))
                    {
                        InterItemDef def = Global.mInterClient.mItemDesp2[iitemInfo.mTypeID] as InterItemDef;
                        string path = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
                        if (RuneIcon.mainTexture == null)
                        {
                            mLoading.SetActive(true);//第一次请求显示loading界面
                        }
                        iconID = iitemInfo.mIconID;
                        // The icon id is handed to LoadData and compared with the param that
                        // LoadTextureDone receives.
                        Global.netload.LoadData(path, LoadTextureDone, iitemInfo.mIconID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 清楚上一个Icon贴图
    /// </summary>
    public void ClearIcon()
    {
        iconID = -1;
        // Destroys the texture object itself, not just the reference, so the old icon is freed
        // before the slot is reused for another rune type.
        Object.Destroy(RuneIcon.mainTexture);
        RuneIcon.mainTexture = null;
    }

    private void LoadTextureDone(object retValue, object param)
    {
        if (iconID != (int)param)
            return;
        byte[] bytes = retValue as byte[];
        // On missing data or a failed decode, the method returns early and leaves the loading
        // sprite as it was.
        if (bytes == null)
        {
            return;
        }

        Texture2D texture = Global.byte2texture(bytes);
        if (texture == null)
        {
            return;
        }
        RuneIcon.mainTexture = texture;
        mLoading.SetActive(false);//读取完图片以后，关闭Loading界面
    }

    void Update()
    {
        if (mLoading.activeSelf)//开启时
        {
            // Dividing by timeScale turns scaled delta time back into real time, so the spinner
            // keeps its pace when game speed is scaled. With frames of about 0.0167 s, each frame
            // passes the 0.01 s threshold and turns the sprite by -8 degrees about z, roughly 480
            // degrees per second.
            LoadingTime += Time.deltaTime / Time.timeScale;
            if (LoadingTime >= 0.01f)
            {
                LoadingTime = 0;
                mLoading.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
    }
}
