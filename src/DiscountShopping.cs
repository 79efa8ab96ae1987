/*
 * Shows a discount gift panel that opens with a loading indicator and sends a "LowPriceGift" icon
 * request with code "100". showItems later hides the indicator and lays out eleven reward items
 * from the ids in its message. Update cycles a six-frame shine sprite. Buy sends the same request
 * with code "101", and both Buy and Close close the panel by posting CloseDiscountShoppingPanel
 * through the shared UIMsgReceive.
 */
using AF;
using AFEngine;
using InterMsg;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiscountShopping : MonoBehaviour
{
    private const float WIDTH = 82f;
    private const float SECONDE_LINE_Y = -98f;

    public Transform mContent;
    public UISprite XiaoGuo;
    public RewardItem mDiscountShopingItem;
    public Transform mItemPanel;
    public Transform mHeiDi;

    private UIMsgReceive _uiMsgRec;

    private float mTime = 0.0f;
    private int ShinePicState = 0; //光芒序列帧

    // Use this for initialization
    private void Start()
    {
        mContent.localPosition = new Vector3(-57.58f, -17.16f, 0f);

        // Scales the backdrop to twice the screen width and height, so it spans the screen at any
        // resolution.
        mHeiDi.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // The loading indicator stays visible until showItems hides it.
        _uiMsgRec.JiaZai.SetActive(true);
        Global.mInterClient.IconTalk("LowPriceGift", string.Empty, "100");
    }

    void Update()
    {
        // Time.deltaTime is scaled, so dividing by timeScale gives real elapsed time and the shine
        // keeps its speed when the game is slowed; a frame advances every 0.14 seconds.
        mTime = mTime + Time.deltaTime / Time.timeScale;
        if (mTime >= 0.14f)
        {
            mTime = 0;
            ShinePicState++;
            // The state cycles 0 to 5, giving sprite names "00" through "05" before wrapping back
            // to "00".
            if (ShinePicState > 5)
            {
                ShinePicState = 0;
            }
            if (XiaoGuo != null)
            {
                XiaoGuo.spriteName = "0" + ShinePicState.ToString();
            }
        }
    }

    public void showItems(Dictionary<object, object> windowparam)
    {
        _uiMsgRec.JiaZai.SetActive(false);
        string msg = (string)windowparam["msg"];
        // Only the first '?'-separated part is read. Its '_' fields hold item ids, and field 0 is
        // skipped, so at least twelve fields are needed for the eleven items.
        string[] itemContentlist = msg.Split(new char[]{'?'}, System.StringSplitOptions.RemoveEmptyEntries);
        string[] itemIdlist = itemContentlist[0].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 11; i++)
        {
            RewardItem g = Instantiate(mDiscountShopingItem) as RewardItem;   
            g.gameObject.transform.parent = mItemPanel;
            // Items 0 to 5 form the first row at x = 82 * i; items 6 to 10 form a second row 98
            // units lower, so item 8 sits at (164, -98).
            if (i < 6)
            {
                g.gameObject.transform.localPosition = new Vector3(WIDTH * i, 0, 0f);
            }
            else
            {
                g.gameObject.transform.localPosition = new Vector3(WIDTH * (i - 6), SECONDE_LINE_Y, 0f);
            }
            g.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            int itemId = int.Parse(itemIdlist[i + 1]);
            g.AutoSetData(itemId, "1", null);
        }
    }

    private void ClosePanel()
    {
        InterSource.Msgparam msgbak = new InterSource.Msgparam();
        msgbak.msgType = InterSource.MsgCode.CloseDiscountShoppingPanel;
        _uiMsgRec.uiToui(msgbak);
    }

    public void Buy()
    {
        Global.UIOpenSound();
        Global.mInterClient.IconTalk("LowPriceGift", string.Empty, "101");
        ClosePanel();
    }

    public void Close()
    {
        Global.OpenCloseSound();

        ClosePanel();
    }
}
