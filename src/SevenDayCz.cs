/*
 * Builds a scrollable list of reward rows from server message strings and lays the panel out in
 * one of two styles. SetData parses a daily first-charge message into SevenDayCzObj rows and sets
 * mType to 0. Gift parses a recharge-reward message into CZLB rows, sets mType to 1 and keeps
 * those rows in mObjList. Both methods then reposition the clip panel, swap the title, picture and
 * text sprites, and hide the loading indicator. Later replies go to SuccessLq, which marks a
 * SevenDayCzObj child by its day, or to SetBT, which marks a row in mObjList by its BTMsg.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SevenDayCz : MonoBehaviour
{
    public UITexture Nv;
    public UISprite Title;

    public UISprite LeftFont;
    public UISprite RightFont;

    public UILabel mValueLab;
    public UILabel LeiJi;
    public UILabel Yuan;

    public Transform mClipPanelTran;
    public GameObject mItem;

    public GameObject CZLB;
    /// <summary>
    /// Set to 0 by SetData and to 1 by Gift, so it records which layout the panel last showed.
    /// </summary>
    public int mType;

    public UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Holds only the rows Gift creates, and SetBT searches only this list, so rows built by
    /// SetData are never matched there.
    /// </summary>
    public List<CZLB> mObjList;

    /// <summary>
    /// Index parsed from the last Gift message. It starts at 0, so a first Gift message whose index
    /// is 0 builds no rows and only applies the layout.
    /// </summary>
    private int curindex;
    public int mFromID = -1;

    /// <summary>
    /// Divides the raw value in a Gift message to get the number shown, and is passed to every CZLB
    /// row.
    /// </summary>
    private int DuiHuanLv = 10;//兑换比例

    /// <summary>
    /// 设置每日首冲
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetData(string msg)
    {
        mType = 0;
        // Example: "a#b#c#?5_x" splits into "a#b#c" and "5_x". The first part gives three rows and
        // the second part shows 5. With no "#?" separator the method returns before anything is
        // built.
        string[] str = msg.Split(new string[] { "#?" }, StringSplitOptions.None);
        if (str.Length < 2)
        {
            return;
        }
        // Only the text before the first underscore is shown.
        string[] temp = str[1].Split('_');//可领取数目
        if (temp.Length == 0)
        {
            return;
        }

        mValueLab.text = temp[0];

        temp = str[0].Split('#');
        // Rows sit 180 units apart going down, and each gets its 1-based position as its day, so
        // three entries are placed at y 0, -180 and -360 as days 1 to 3.
        for (int i = 0; i < temp.Length; i++)
        {
            GameObject obj = Instantiate(mItem) as GameObject;
            obj.transform.parent = mClipPanelTran;
            obj.transform.localPosition = new Vector3(0f, -180f * i, 0f);
            obj.transform.localScale = Vector3.one;
            SevenDayCzObj _SevenDayCzObj = obj.GetComponent<SevenDayCzObj>();
            if (_SevenDayCzObj != null)
            {
                _SevenDayCzObj.SetData(temp[i], (i + 1), (i + 1).ToString());
            }
        }
        // Each layout uses its own panel position and clip region. Setting clipOffset to zero
        // clears any scroll offset left by the other layout.
        mClipPanelTran.localPosition = new Vector3(77f, 90f, 0f);
        UIPanel _UIPanel = mClipPanelTran.GetComponent<UIPanel>();
        _UIPanel.clipOffset = Vector2.zero;
        _UIPanel.baseClipRegion = new Vector4(-70f, -145f, 1070f, 480f);
        Title.spriteName = "qiri";
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_3");

        LeftFont.spriteName = "meiricz";
        LeftFont.transform.localPosition = new Vector3(-206, 0, 0);
        RightFont.spriteName = "yuandali";
        RightFont.transform.localPosition = new Vector3(303, 0, 0);
        mValueLab.bitmapFont = Global.ShouChongFont;
        mValueLab.overflowMethod = UILabel.Overflow.ShrinkContent;
        mValueLab.width = 168;
        mValueLab.height = 32;
        mValueLab.transform.localPosition = new Vector3(285, 10, 0);

        LeiJi.gameObject.SetActive(false);
        Yuan.gameObject.SetActive(false);

        Title.MakePixelPerfect();
        Nv.MakePixelPerfect();
        LeftFont.MakePixelPerfect();
        RightFont.MakePixelPerfect();

        if (config.SongShen)
            Nv.transform.localPosition = new Vector3(-760, -312, 0f);
        else
            Nv.transform.localPosition = new Vector3(-650, Nv.transform.localPosition.y, 0f);
        Nv.depth = 1;
        // This is reached only when the message parsed. The early returns above leave the loading
        // indicator as it was.
        _UIMsgReceive.JiaZai.SetActive(false);
    }

    public void SuccessLq(string msg)
    {
        // The text before the first '?' is compared with each child's mDay, and only the first
        // matching child is marked as claimed.
        string[] temp = msg.Split(new char[] { '?' });
        if (temp.Length == 0)
        {
            return;
        }

        foreach (Transform child in mClipPanelTran)
        {
            SevenDayCzObj _SevenDayCzObj = child.GetComponent<SevenDayCzObj>();
            if (_SevenDayCzObj != null && _SevenDayCzObj.mDay == temp[0])
            {
                _SevenDayCzObj.SuccessLq();
                break;
            }
        }
    }

    /// <summary>
    /// 设置每日充值奖励
    /// </summary>
    /// <param name="msg">Message.</param>
    public void Gift(string msg)
    {
        mType = 1;
        // Only the text before the first '?' is used. Example: "3000_2:x@y@?z" becomes
        // "3000_2:x@y@", where the head "3000_2" carries the value and the index, and "x@y@"
        // carries one entry per row.
        msg = msg.Split(new char[] { '?' })[0];
        int temp = 1;
        // The index is the part after the underscore in the head. In the example that is 2. If it
        // does not parse, TryParse sets it to 0.
        int.TryParse(msg.Split(new char[] { ':' })[0].Split(new char[] { '_' })[1], out temp);
        if (curindex != temp)
        {
            curindex = temp;
            foreach (Transform child in mClipPanelTran)
            {
                // The child named Selected survives the clear. Destroy takes effect at the end of
                // the frame, so the old rows are still children while the new rows are added.
                if (child.name != "Selected")
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            mObjList.Clear();
            int value = -1;
            int.TryParse(msg.Split(new char[] { ':' })[0].Split(new char[] { '_' })[0], out value);
            // Integer division truncates the result. A value of 3000 shows 300, 2995 shows 299,
            // and an unparsable value, which TryParse sets to 0, shows 0.
            mValueLab.text = (value / DuiHuanLv).ToString();
            for (int i = 0; i < msg.Split(new char[] { ':' })[1].Split(new char[] { '@' }).Length; i++)
            {
                // Splitting "x@y@" yields a final empty segment, so a trailing '@' ends the loop.
                // An empty segment in the middle also stops the loop there.
                if (string.IsNullOrEmpty(msg.Split(new char[] { ':' })[1].Split(new char[] { '@' })[i]))
                {
                    break;
                }
                GameObject obj = Instantiate(CZLB) as GameObject;
                obj.transform.parent = mClipPanelTran;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(0, -180f * i, 0);
                CZLB _UIClass = obj.GetComponent<CZLB>();
                // Row names and BTMsg count up from the parsed index. With index 2 the rows are
                // "l2" and "l3", and SetBT matches replies against these names.
                obj.name = _UIClass.BTMsg = "l" + (i + temp);
                _UIClass.DuiHuanLv = DuiHuanLv;
                _UIClass._UIMsgReceive = _UIMsgReceive;
                _UIClass.SetDate(msg.Split(new char[] { ':' })[1].Split(new char[] { '@' })[i]);
                mObjList.Add(_UIClass);
            }

        }
        mClipPanelTran.localPosition = new Vector3(106f, 92f, 0f);
        UIPanel _UIPanel = mClipPanelTran.GetComponent<UIPanel>();
        _UIPanel.clipOffset = Vector2.zero;
        _UIPanel.baseClipRegion = new Vector4(-110f, -175f, 1070f, 450f);
        Title.spriteName = "leijichongzhi";
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
        LeftFont.spriteName = "leiji";
        LeftFont.transform.localPosition = new Vector3(-155, 0, 0);
        RightFont.spriteName = "jike";
        RightFont.transform.localPosition = new Vector3(195, 0, 0);

        mValueLab.bitmapFont = Global.RankFont;
        mValueLab.overflowMethod = UILabel.Overflow.ResizeFreely;
        mValueLab.transform.localPosition = new Vector3(650, -70, 0);
        // LeiJi is placed 4 units left of the label's x minus the label's width. For example, a
        // label 60 wide at x 650 puts LeiJi at 586.
        LeiJi.transform.localPosition = new Vector3(mValueLab.transform.localPosition.x - mValueLab.localSize.x - 4, -70, 0);
        LeiJi.gameObject.SetActive(true);
        Yuan.gameObject.SetActive(true);

        Title.MakePixelPerfect();
        Nv.MakePixelPerfect();
        LeftFont.MakePixelPerfect();
        RightFont.MakePixelPerfect();

        if (config.SongShen)
            Nv.transform.localPosition = new Vector3(-550, -342, 0f);
        else
            Nv.transform.localPosition = new Vector3(-550, -365, 0f);
        Nv.depth = 1;
        _UIMsgReceive.JiaZai.SetActive(false);
    }

    /// <summary>
    /// 领取成功后后台改变显示状态
    /// </summary>
    /// <param name="msg"></param>
    public void SetBT(string msg)
    {
        if (mObjList != null)
        {
            for (int i = 0; i < mObjList.Count; i++)
            {
                // The reply text before the first '?' must equal a row's BTMsg, such as "l3". The
                // first match has its button hidden and its claimed marker shown at normal scale.
                if (mObjList[i].BTMsg == msg.Split(new char[] { '?' })[0])
                {
                    mObjList[i].LQButton.gameObject.SetActive(false);
                    mObjList[i].YLQ.transform.localScale = Vector3.one;
                    mObjList[i].YLQ.SetActive(true);
                    break;
                }
            }
        }
    }

    private void ChongzhiNow()
    {
        // Posts a MoneyShopMsg through Unity's SendMessage to the uiToui handler on
        // Global.mUIReceive.
        InterSource.Msgparam MM = new InterSource.Msgparam();
        MM.msgType = InterSource.MsgCode.MoneyShopMsg;
        Global.mUIReceive.SendMessage("uiToui", MM);
    }
}
