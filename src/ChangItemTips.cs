/*
 * Shows a timed prompt for equipping a newly gained bag item. AddChangItemTip takes a position and
 * type id from a message, spawns an item prefab under this panel and finds the matching item in
 * the main character's items. It fills the name, combat value, name colour and icon from the
 * cached item description table; if no description is cached yet, it requests one and re-checks
 * every 0.5 s through a coroutine. FixedUpdate animates the highlight sprite and runs a countdown
 * that calls ChangeItem_Click, which uses the item and closes the panel through CloseChange.
 * Loaded icon materials are cached per icon id and shared by both load callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using InterSource;

public class ChangItemTips : MonoBehaviour
{
    public UISprite XuanZhong;
    public UILabel ZHANDOULI;
    public UILabel NAME;
    public UILabel TIME;
    public Shader Item_Shader;
    public GameObject ItemPrefab;
    /// <summary>
    /// Materials keyed by icon id, shared by LoadDone and LoadDone2, so repeated icons reuse one
    /// material instead of building a new one.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    public UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Bag item matched in AddChangItemTip; used for the name, effect colour and tip, and cleared
    /// by CloseChange.
    /// </summary>
    InterItem It;
    /// <summary>
    /// Current highlight frame, cycling through 1 to 4.
    /// </summary>
    int ShinePicState = 1;
    bool StartCountTime = false;
    /// <summary>
    /// cTime accumulates time for the countdown, mTime for the highlight animation.
    /// </summary>
    float cTime = 0, mTime = 0;
    public List<UISprite> mItemSprite = new List<UISprite>(); //图集精灵

    /// <summary>
    /// Bag position and type id taken from the message; together they select the item and are
    /// passed to BagUseItem.
    /// </summary>
    public int position;
    public int typeID;
   
    /// <summary>
    /// Number of one-second countdown ticks counted so far.
    /// </summary>
    int TimeCount = 0;
    #region 基本方法
    /// <summary>
    /// Gives every non-null sprite the shared item atlas, then raises the ChatMessage flag that
    /// CloseChange lowers again.
    /// </summary>
    void Start()
	{
        foreach (UISprite t_item in mItemSprite)
        {
            if (t_item!=null)
            {
                t_item.atlas = Global.ItemAtlas; //赋值图集
            }
        }
        ChatMessage.isChangItem = true;
	}
    void FixedUpdate()
    {
        // Dividing by Time.timeScale makes the counters advance in unscaled seconds, so a slowed
        // game does not slow the prompt.
        mTime += Time.deltaTime / Time.timeScale;
        // Each 0.2 s advances one frame (1→2→3→4→1), so a full shine cycle takes 0.8 s; e.g. state
        // 4 gives sprite name "0004".
        if (mTime >= 0.2f)
        {
            mTime = 0;
            ShinePicState++;
            if (ShinePicState > 4)
                ShinePicState = 1;
            if (XuanZhong != null)
            {
                XuanZhong.spriteName = "000" + ShinePicState;
            }
        }

        if (StartCountTime)
        {
            cTime += Time.deltaTime / Time.timeScale;
            // One tick per second: ticks 1 to 3 show 2, 1 and 0 seconds left, and tick 4 clears
            // the label and equips, about four seconds after AddChangItemTip started the
            // countdown.
            if (TimeCount < 4 && cTime >= 1)
            {
                cTime = 0;
                TimeCount++;
                switch (TimeCount)
                {
                    case 1:
                        TIME.text = "[00ff00]2[-] 秒后自动装备";
                        break;
                    case 2:
                        TIME.text = "[00ff00]1[-] 秒后自动装备";
                        break;
                    case 3:
                        TIME.text = "[00ff00]0[-] 秒后自动装备";
                        break;
                    case 4:
                        TIME.text = string.Empty;
                        // Resetting the count and stopping the countdown before the click makes
                        // the auto-equip fire only once.
                        TimeCount = 0;
                        StartCountTime = false;
                        ChangeItem_Click();
                        break;
                }
            }
        }
    }
    #endregion
    public void AddChangItemTip(object msg)
    {
        // The Msgparam carries the bag position in param and the type id in msgDirection.
        position = (int)((Msgparam)msg).param;
        typeID = (int)((Msgparam)msg).msgDirection;
        //--根据模版生成物品三维模型
        GameObject ItemObj = (GameObject)Instantiate(ItemPrefab);
        ItemObj.transform.parent = this.gameObject.transform;
        ItemObj.transform.localScale = Vector3.one;
        // Puts the spawned item at unit scale, 135 units left of this panel's origin.
        ItemObj.transform.localPosition = new Vector3(-135, 0, 0);
        SevenDayItem mItem = ItemObj.GetComponent<SevenDayItem>();
        mItem.init(this.gameObject, position);
        mItem.TypeID = typeID;

        mItem.Pos = position;
        //遍历获得物品

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var value in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem obj = value as InterMsg.InterItem;
                if (obj.mTypeID == typeID && obj.mPosition == position)
                {
                    It = obj;
                    break;
                }
            }
        }

        // The countdown starts whether or not the description is available yet.
        StartCountTime = true;
        //刷新UI
        bool flag = false;
        //物品属性
        lock (Global.mInterClient.mItemDesp2)
        {
            // A cached description fills the panel at once; otherwise the request-and-poll path
            // below runs.
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
            {
                flag = true;
                NAME.text = Global.mInterClient.mItemDesp2[typeID].GetInterItemName(It);
                ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[typeID].mComatEffectiveness;
                string iconid2 = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
                mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mItem.OpenEffect = true;
                mItem.StartLoading = true;
                // The integer Random.Range excludes its upper bound, so the effect id is 0 to 3.
                mItem.mEffectID = UnityEngine.Random.Range(0, 4);

                int qulity = Global.mInterClient.mItemDesp2[typeID].mQuality;
                mItem.EffectColor = EquipUtil.GetEffectColor(qulity, It);
                // An empty effect colour from EquipUtil turns the effect off again.
                if (mItem.EffectColor.Equals(string.Empty))
                {
                    mItem.OpenEffect = false;
                }
                // Quality 1 to 5 colours the name blue, purple, yellow, orange or red; any other
                // value gives white.
                switch (qulity)
                {
                    case 1:
                        NAME.color = new Color(0, 0.69411767f, 1);
                        break;
                    case 2:
                        NAME.color = new Color(0.7529412f, 0, 1);
                        break;
                    case 3:
                        NAME.color = new Color(1, 0.98039216f, 0);
                        break;
                    case 4:
                        NAME.color = new Color(1, 0.5176471f, 0);
                        break;
                    case 5:
                        NAME.color = new Color(1, 0, 0);
                        break;
                    default:
                        NAME.color = new Color(1, 1, 1);
                        break;
                }

                // The icon id is converted by ToolsID2String.tran into a file name under data/i/,
                // loaded asynchronously, and handed to LoadDone with the target texture.
                string iconPath2 = "data/i/" + iconid2 + ".png";
                LoadParam param2 = new LoadParam();
                param2.IconID = iconid2;
                param2.ItemTex = mItem.ItemTex;
                Global.netload.LoadData(iconPath2, LoadDone, param2);
            }

            if (!flag)
            {
                // Asks the client for the missing description, then polls for it.
                Global.mInterClient.GetItemDesp(typeID);
                //--开启延时任务刷新
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("typeid", typeID);
                param.Add("mItem", mItem);
                // Starting the coroutine by name passes the dictionary as its single object
                // argument; RefreshItemDef reads back the "typeid" and "mItem" keys.
                StartCoroutine("UpdataInterDef", param);
            }
        }
    }

    //加载图片
    void LoadDone(object retValue, object param)
    {
        byte[] content = (byte[])retValue;
        LoadParam tmpParam = (LoadParam)param;
        // A null download leaves the texture untouched; when a material for this icon id is
        // already cached, it is reused and the newly decoded texture is not applied.
        if (content != null)
        {
            Texture2D temp_tex = Global.byte2texture(content);
            if (temp_tex != null)
            {
                if (ItemMat.ContainsKey(tmpParam.IconID))
                {
                    tmpParam.ItemTex.material = ItemMat[tmpParam.IconID];
                }
                else
                {
                    Material m = new Material(Item_Shader);
                    m.mainTexture = temp_tex;
                    tmpParam.ItemTex.material = m;
                    ItemMat[tmpParam.IconID] = m;
                }
                temp_tex = null;
            }
            content = null;
        }
    }
    //--刷新物品定义
    IEnumerator UpdataInterDef(object param)
    {
        // WaitForSeconds counts scaled game time, unlike the unscaled counters in FixedUpdate.
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Repeats the fill from AddChangItemTip; while the description is still missing it schedules
    /// another 0.5 s wait without sending a new request, so polling goes on until the description
    /// arrives or the coroutine is stopped with this object.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        int type = (int)param["typeid"];
        SevenDayItem mItem = (SevenDayItem)param["mItem"];
        bool flag = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(type))
            {
                flag = true;
                NAME.text = Global.mInterClient.mItemDesp2[type].GetInterItemName(It);
                ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[type].mComatEffectiveness;
                //物品图标
                string iconid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[type].mIconID);
                mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mItem.OpenEffect = true;
                mItem.StartLoading = true;
                mItem.mEffectID = UnityEngine.Random.Range(0, 4);
                int qulity = Global.mInterClient.mItemDesp2[type].mQuality;
                mItem.EffectColor = EquipUtil.GetEffectColor(qulity, It);
                if (mItem.EffectColor.Equals(string.Empty))
                {
                    mItem.OpenEffect = false;
                }
                //物品名称颜色
                switch (qulity)
                {
                    case 1:
                        NAME.color = new Color(0, 0.69411767f, 1);
                        break;
                    case 2:
                        NAME.color = new Color(0.7529412f, 0, 1);
                        break;
                    case 3:
                        NAME.color = new Color(1, 0.98039216f, 0);
                        break;
                    case 4:
                        NAME.color = new Color(1, 0.5176471f, 0);
                        break;
                    case 5:
                        NAME.color = new Color(1, 0, 0);
                        break;
                    default:
                        NAME.color = new Color(1, 1, 1);
                        break;
                }
                string iconPath = "data/i/" + iconid + ".png";
                LoadParam param2 = new LoadParam();
                param2.IconID = iconid;
                param2.ItemTex = mItem.ItemTex;
                Global.netload.LoadData(iconPath, LoadDone2, param2);
            }
            if (!flag)
            {
                param = new Dictionary<string, object>();
                param.Add("typeid", type);
                param.Add("mItem", mItem);
                StartCoroutine("UpdataInterDef", param);
            }
        }
    }
    //加载图片
    void LoadDone2(object retValue, object param)
    {
        byte[] content = (byte[])retValue;
        LoadParam tmpParam = (LoadParam)param;
        if (content != null)
        {
            Texture2D temp_tex = Global.byte2texture(content);
            if (temp_tex != null)
            {
                if (ItemMat.ContainsKey(tmpParam.IconID))
                {
                    tmpParam.ItemTex.material = ItemMat[tmpParam.IconID];
                }
                else
                {
                    Material m = new Material(Item_Shader);
                    m.mainTexture = temp_tex;
                    tmpParam.ItemTex.material = m;
                    ItemMat[tmpParam.IconID] = m;
                }
                temp_tex = null;
            }
            content = null;
        }
    }

    //打开物品tip
    void Item_Click(GameObject obj)
    {
        if (It != null)
        {
            _UIMsgReceive.itemTipPanel.Init(It, 0, string.Empty);
        }
        _UIMsgReceive.itemTipPanel.mTargetTip = XuanZhong.gameObject;
        XuanZhong.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses one unit of the item at this bag position and type, then closes; reached by the button
    /// or by the end of the countdown.
    /// </summary>
    public void ChangeItem_Click()
    {
        //执行更换物品方法
        Global.mInterClient.BagUseItem(position, typeID, 1);
        CloseChange();
    }

    /// <summary>
    /// After closing, asks the chat panel to show its next item-change prompt.
    /// </summary>
    void Close()
    {
        CloseChange();
        _UIMsgReceive._ChatMessage.ShowItemChangePanel();
    }

    #region change panel

    /// <summary>
    /// Sends CloseChangItem through the UI receiver with the gc_clean flag, removes this position
    /// from the chat panel's pending list, lowers the shared flag and drops the matched item.
    /// </summary>
    public void CloseChange(bool gc_clean = false)
    {
        Msgparam msg = new Msgparam();
        msg.msgType = InterSource.MsgCode.CloseChangItem;
        msg.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui", msg);
        if (_UIMsgReceive._ChatMessage.ItemList.ContainsKey(position))
        {
            _UIMsgReceive._ChatMessage.ItemList.Remove(position);
        }
        ChatMessage.isChangItem = false;
        It = null;
    }
    void ButtonSound()
    {
        Global.OpenCloseSound();
    }
    #endregion

    /// <summary>
    /// Carries the target texture and icon id across the asynchronous load so the callback knows
    /// where to apply the material.
    /// </summary>
    private class LoadParam
    {
        public UITexture ItemTex;
        public string IconID;
    }
}
