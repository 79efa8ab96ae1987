/*
 * Drives a tutorial overlay in an NGUI panel. The overlay has a full-screen background with a
 * collider, a highlight sprite that pulses between scale 1 and MaxScale, and an arrow that bobs
 * toward the highlighted spot. InitType resets the overlay and points it at the player portrait
 * with LeftTop_Click as the callback. Kuang_Click sends the stored callback by SendMessage, and
 * ShowGuide also schedules it to run after five seconds. LeftTop_Click opens the character window
 * and moves the guide onto a button chosen by mType, whose Open* callback opens the matching
 * window. CloseGuide reports to the server through ServerScript, destroys the overlay and forwards
 * any delayed unlock messages.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using InterSource;
using AFEngine;

public class GuideTip : MonoBehaviour
{
    // 箭头方向，即 ShowGuide 的 arrowdirect（见 SetArrowPos）
    public static class EFingerDir
    {
        /// <summary>
        /// Each value matches a case in SetArrowPos: 0 puts the arrow above the target, 1 below, 2
        /// on the left and 3 on the right.
        /// </summary>
        public const int TOP = 0;
        public const int BOTTOM = 1;
        public const int LEFT = 2;
        public const int RIGHT = 3;
    }

    public UISprite BG;
    public UISprite TipsKuang;
    public UILabel TipsLabel;

    public Transform ArrowObj;  //箭头父层，用于获取坐标值
    public UISprite mArrow;     //箭头动画
    public UISprite mScaleObj;  //放缩动画层
    public UISprite mFontBG;    //指引文本背景

    public GameObject mTipObj;      //指引文本层
    /// <summary>
    /// Guide key. It decides the branch taken in LeftTop_Click and is the base of the string that
    /// CloseGuide sends to ServerScript.
    /// </summary>
    public string mType = string.Empty;  //类型

    /// <summary>
    /// Update bobs the arrow only while this is true. ShowGuide sets it and HideGuide clears it.
    /// </summary>
    private bool ArrowAnimStart = false;
    /// <summary>
    /// Both flags start false. The first Update where the arrow sits at y = 0 sets MoveDown, so the
    /// bob always begins by moving down.
    /// </summary>
    private bool MoveUp;
    private bool MoveDown;

    private float MaxScale = 1.25f;     //最大缩放值
    private float ScaleTime = 0.35f;    //缩放时间值
    private float ArrowMoveSpeed = 1.5f; //箭头移动速度
    /// <summary>
    /// The bob range in the arrow's local y, from 0 down to -30. SetArrowPos adds this value to the
    /// arrow offset so the arrow never reaches the pulsing highlight.
    /// </summary>
    private float ArrowMoveDistance = 30f;  //箭头移动距离

    private UIPanel SelfPanel;

    private GameObject mTarget = null;  //注册方
    private string CallBackMethod = string.Empty;   //指引回调方法
    /// <summary>
    /// Zero means no item. Any other value is appended as "_ID" to the server key in CloseGuide and
    /// passed as guideId by OpenResolve and OpenEquip.
    /// </summary>
    public int UseItemID = 0;       //使用的物品ID

    /// <summary>
    /// Sent as the SendMessage argument only when it is not null. Otherwise the method is called
    /// with no argument.
    /// </summary>
    private object CallBackParam;   //回调方法参数
    public XmlDataParse _XmlDataParse;  //指引表数据解析
    
    void Awake()
    {
        SelfPanel = GetComponent<UIPanel>();
        // The background is sized to twice the span between the screen anchors, so it covers the
        // screen wherever the panel sits. For example, anchors at x = -640 and 640 give a width of
        // (int)1280 * 2 = 2560. The cast applies to the difference before the doubling.
        BG.width = (int)(Global.uiMsgReceive.rightAnchor.transform.localPosition.x - Global.uiMsgReceive.leftAnchor.transform.localPosition.x) * 2;
        BG.height = (int)(Global.uiMsgReceive.TopAnchor.transform.localPosition.y - Global.uiMsgReceive.DownAnchor.transform.localPosition.y) * 2;
        TipsKuang.gameObject.SetActive(false);
    }

    void Update()
    {
        if (ArrowAnimStart)
        {
            // The arrow ping-pongs between y = -ArrowMoveDistance and 0. The change is a fixed 1.5
            // units per frame, not scaled by deltaTime, so one 30-unit sweep takes 20 frames at
            // any frame rate.
            if (mArrow.transform.localPosition.y <= -ArrowMoveDistance)
            {
			MoveDown = false;
            MoveUp = true;
            }
            else if (mArrow.transform.localPosition.y >= 0)
            {
		    MoveUp = false;
            MoveDown = true;
            }
            if (MoveUp)
            {
                mArrow.transform.localPosition = new Vector3(mArrow.transform.localPosition.x, mArrow.transform.localPosition.y + ArrowMoveSpeed, mArrow.transform.localPosition.z);
            }
            if (MoveDown)
            {
              mArrow.transform.localPosition = new Vector3(mArrow.transform.localPosition.x, mArrow.transform.localPosition.y - ArrowMoveSpeed, mArrow.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 初始化类型,控制指引方式
    /// </summary>
    /// <param name="type"></param>
    /// <param name="param"></param>
    public void InitType(string type, string param = "")
    {
        // Calling again with the current type does nothing, so the guide is not restarted.
        if (mType == type) return;
        HideGuide();

        mType = type;
        if (!string.IsNullOrEmpty(param))
        {
            // An empty param keeps the previous UseItemID. A param that fails to parse sets it to
            // 0, because TryParse writes 0 to its out argument on failure.
            int.TryParse(param, out UseItemID);
        }
        // The first step highlights the portrait with a round "yuan" sprite and the arrow below
        // it. Its callback is LeftTop_Click on this same object.
        ShowGuide(Global.uiMsgReceive._DisplayGround._LeftTopController.Portrait.transform, "yuan", 118, 118, 1, gameObject, "LeftTop_Click", null, "点击头像", 99, 0, true);
    }

    public void ShowGuide(Transform parent, string spiritname, int width, int height, int arrowdirect, GameObject target = null, string method = "", object param=null,string tip = "", int depth = 99, int sortlayer = 0, bool needCollider = true)
    {
        if (parent == null)
        {
            Debug.Log("Null_Transform");
            // With no target, the guide is closed as incomplete. That destroys the overlay and
            // still reports to the server when UseItemID is set.
            CloseGuide(false);
            return;
        }
        transform.position = parent.position;
        ShowGuide(parent.position, spiritname, width, height, arrowdirect, target, method,param, tip, depth, sortlayer, needCollider);
    }

    public void ShowGuide(Vector3 parentPosition, string spiritname, int width, int height, int arrowdirect, GameObject target = null, string method = "",object param = null, string tip = "", int depth = 99, int sortlayer = 0, bool needCollider = true)
    {
        transform.position = parentPosition;
        mScaleObj.spriteName = spiritname;
        mScaleObj.width = width;
        mScaleObj.height = height;
        mTarget = target;
        CallBackMethod = method;
        CallBackParam = param;

        mTipObj.SetActive(false);
        TipsLabel.text = string.Empty;
        // Shrinks the text background and resets the highlight to scale 1, so the pulse started by
        // ScaleUp always begins from its rest size.
        mFontBG.width = 2;
        mScaleObj.transform.localScale = Vector3.one;

        ScaleUp();
        // SetArrowPos reads MaxScale and ArrowMoveDistance. For that reason the arrow is placed
        // from the raw width and height passed in, not from the sprite's current scaled size.
        SetArrowPos(width, height, arrowdirect);
        ArrowAnimStart = true;

        SelfPanel.alpha = 1f;
        SelfPanel.depth = depth;
        SelfPanel.sortingOrder = sortlayer;

        if (needCollider == true)
        {
            BG.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            BG.GetComponent<BoxCollider>().enabled = false;
        }

        TipsKuang.spriteName = spiritname;
        TipsKuang.width = width;
        TipsKuang.height = height;
        TipsKuang.gameObject.SetActive(false);
        // Fires the callback automatically after five seconds. Kuang_Click cancels this pending
        // call, so a click and the timer do not both fire it.
        Invoke("Kuang_Click", 5f);
    }

    public void CloseGuide(bool complete = false)
    {
        var cur = Global.uiMsgReceive.fullShiledMgr.curWindow;
        if (cur != null)
        {
            // When a full-shield window is open and its current main menu is not "商城",
            // FullShieldFormMsg is sent with the value 1. The open paths in this class send 0.
            if (cur.curMainMenu != "商城")
            {
                Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, null);
                Global.uiMsgReceive.uiToui(Msg);
            }
        }
        // ScaleUp and ScaleDown restart each other on every tween completion. Stopping the tweens
        // here is what ends that loop.
        iTween.Stop(mScaleObj.gameObject);
        iTween.Stop(TipsKuang.gameObject);
        Global.uiMsgReceive.GuidePanel = null;
        // Server key examples: a completed "friend" guide with UseItemID 0 sends "friend".
        // "resolve" with UseItemID 12 sends "resolve_12" whether or not it completed. An
        // incomplete guide with no item sends nothing.
        if (complete == true)
        {
            if (UseItemID == 0)
                Global.mInterClient.ServerScript(mType);
            else
                Global.mInterClient.ServerScript(mType + "_" + UseItemID);
        }
        else
        {
            if (UseItemID != 0)
                Global.mInterClient.ServerScript(mType + "_" + UseItemID);
        }
		// Unity destroys the object only at the end of the frame, so the delayed-message
		// forwarding below still runs.
		Destroy(this.gameObject);
        if (!string.IsNullOrEmpty(Global.uiMsgReceive.DelayNewFunctionParam))
        {
            Msgparam Msg = new Msgparam();
            Msg.param = Global.uiMsgReceive.DelayNewFunctionParam;
            Msg.msgType = InterSource.MsgCode.NewFunctionUnlock;
            Global.uiMsgReceive.uiToui(Msg);
        }
        if (Global.uiMsgReceive.DelayNewUnlockParam != null)
        {
            Msgparam Msg = new Msgparam();
            Msg.param = Global.uiMsgReceive.DelayNewUnlockParam;
            Msg.msgType = InterSource.MsgCode.NewUnlockPanelOpen;
            Global.uiMsgReceive.uiToui(Msg);
        }
    }

    public void Kuang_Click()
    {
        CancelInvoke("Kuang_Click");
        // Nothing is sent without both a target and a method name. DontRequireReceiver keeps a
        // missing method from raising an error.
        if (mTarget != null && !string.IsNullOrEmpty(CallBackMethod))
        {
            if (CallBackParam != null)
            {
                mTarget.SendMessage(CallBackMethod, CallBackParam, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                mTarget.SendMessage(CallBackMethod, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void Other_Click()
    {
        Vector3 a = Vector3.zero;
        // Reads the first active touch, so this needs a touch to be in progress.
        a = new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0) ;
        // The ratio is the touch x divided by the guide's screen x, with a floor of 3. For
        // example, a touch at x 900 and a guide at x 200 give 4.5, while a touch at x 100 gives
        // 0.5, which is raised to 3. The outline starts that large and shrinks to 1 in half a
        // second.
        var percent = a.x / UICamera.mainCamera.WorldToScreenPoint(transform.position).x;
        if(percent < 3f)
            percent =3f;
        TipsKuang.gameObject.SetActive(true);
        TipsKuang.transform.localScale = new Vector3(percent,percent,1f);
        iTween.ScaleTo(TipsKuang.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear,
                                                          "oncomplete", "ScaleOver", "oncompletetarget", gameObject));;
    }
    /// <summary>
    /// The completion callback of the shrink started in Other_Click. It hides the outline again.
    /// </summary>
    void ScaleOver()
    {
        iTween.Stop(TipsKuang.gameObject);
        TipsKuang.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击左上头像
    /// </summary>
    private void LeftTop_Click()
    {
        // Opens the character window on its "属性" tab first. The second step then targets a button
        // inside that window.
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("角色", "属性", null);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);

        switch (mType)
        {
            case "fusion":
                // Buttons from GetBtnTranform are highlighted at their own position. The second
                // step also uses depth 101 and sorting order 3, higher than the first step's 99
                // and 0.
                ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetBtnTranform("锻造"), "kuang", 169, 74, 3, gameObject, "OpenJinJie", null, "点击锻造", 101, 3, true);
                break;
            case "resolve":
                Transform TF2 = Global.uiMsgReceive.fullShiledMgr.GetSubBtnTransform("背包");
                // Sub-buttons are highlighted at a point 23 units below their origin in their own
                // local space, with the arrow on the left side.
                Vector3 pos2 = TF2.TransformPoint(new Vector3(0, -23, 0));
                ShowGuide(pos2, "kuang", 140, 74, 2, gameObject, "OpenResolve", null, "点击背包", 101, 3, true);
                break;
            case "friend":
                ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetBtnTranform("好友"), "kuang", 169, 74, 3, gameObject, "OpenFriend", null, "点击好友", 101, 3, true);
                break;
            case "skillbutton":
                Transform TF3 = Global.uiMsgReceive.fullShiledMgr.GetSubBtnTransform("技能");
                Vector3 pos3 = TF3.TransformPoint(new Vector3(0, -23, 0));
                ShowGuide(pos3, "kuang", 140, 74, 2, gameObject, "OpenSkill", null, "点击技能", 101, 3, true);
                break;
            case "mount":
                ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetBtnTranform("坐骑"), "kuang", 137, 70, 3, gameObject, "OpenMount", null, "点击坐骑", 101, 3, true);
                break;
            case "wing":
                ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetBtnTranform("翅膀"), "kuang", 137, 70, 3, gameObject, "OpenWing", null, "点击翅膀", 101, 3, true);
                break;
            case "usepotion":
                Transform TF8 = Global.uiMsgReceive.fullShiledMgr.GetSubBtnTransform("背包");
                Vector3 pos8 = TF8.TransformPoint(new Vector3(0, -23, 0));
                ShowGuide(pos8, "kuang", 140, 74, 2, gameObject, "OpenEquip", null, "点击背包", 101, 3, true);
                break;
            case "guild":
                ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetBtnTranform("公会"), "kuang", 137, 70, 3, gameObject, "OpenGuild", null, "点击公会", 101, 3, true);
                break;
            case "updateys":
                Transform TF10 = Global.uiMsgReceive.fullShiledMgr.GetSubBtnTransform("元神");
                Vector3 pos10 = TF10.TransformPoint(new Vector3(0, -23, 0));
                ShowGuide(pos10, "kuang", 140, 74, 2, gameObject, "OpenYS", null, "点击元神", 101, 3, true);
                break;
            default:
                Debug.Log("暂未处理 " + mType + " 类型的指引");
                // An unknown type ends the guide as incomplete, which destroys the overlay.
                CloseGuide();
                break;
        }
    }

    private void OpenJinJie()
    {
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("锻造", "装备进阶", true);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);
    }

    private void OpenFriend()
    {
        OpenWindow("好友", null, true);
    }

    /// <summary>
    /// Wraps a menu, a submenu and an argument into a FullShieldFormMsg with the value 0, the same
    /// message the other Open* methods build by hand.
    /// </summary>
    private static void OpenWindow(string menu, string submenu, object param)
    {
        FullShieldWindowMsg mum = new FullShieldWindowMsg(menu, submenu, param);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, mum);
        Global.uiMsgReceive.uiToui(Msg);
    }

    private void OpenSkill()
    {
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("角色", "技能", true);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);
    }

    private void OpenYS()
    {
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("角色", "元神", true);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);
    }
    
    private void OpenMount()
    {
        OpenWindow("坐骑", null,true);
    }

    private void OpenWing()
    {
        OpenWindow("翅膀", null,true);
    }

    private void OpenGuild()
    {
        // Unlike the other callbacks, this closes the guide before opening its window.
        CloseGuide();
        OpenWindow("公会",null,null);
    }

    private void OpenResolve()
    {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p["mode"] = "一键分解";
        // The bag window receives the mode and the item ID as strings in a dictionary. An ID of 0
        // is sent as "0".
        p["guideId"] = UseItemID.ToString();
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("角色", "背包", p);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);
    }

    //打开背包
    private void OpenEquip()
    {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p["mode"] = "背包";
        p["guideId"] = UseItemID.ToString();
        FullShieldWindowMsg msgparam = new FullShieldWindowMsg("角色", "背包", p);
        Msgparam Msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgparam);
        Global.uiMsgReceive.uiToui(Msg);
    }

    void ScaleUp()
    {
        // Grows the highlight to MaxScale in ScaleTime seconds. Its completion calls ScaleDown,
        // whose completion calls ScaleUp again.
        iTween.ScaleTo(mScaleObj.gameObject, iTween.Hash("scale", new Vector3(MaxScale, MaxScale, 1f), "time", ScaleTime, "easeType", iTween.EaseType.linear, "islocal",
                                                         true, "oncomplete", "ScaleDown", "oncompletetarget", gameObject));
    }

    void ScaleDown()
    {
        iTween.ScaleTo(mScaleObj.gameObject, iTween.Hash("scale", Vector3.one, "time", ScaleTime, "easeType", iTween.EaseType.linear, "islocal",
                                                         true, "oncomplete", "ScaleUp", "oncompletetarget", gameObject));
    }

    void SetArrowPos(int width, int height, int arrowdirect)
    {
        switch (arrowdirect)
        {
            case 0:     //上
                ArrowObj.transform.eulerAngles = Vector3.zero;
                // The offset is half the target size at full pulse plus the arrow width, plus the
                // bob range. For example, a width of 169, arrow direction 3 and an arrow width of
                // 40 give (169 * 1.25 + 40) / 2 + 30 = 155.625. The arrow's local bob then moves
                // toward the target under each rotation.
                ArrowObj.transform.localPosition = new Vector3(0, (height * MaxScale + mArrow.width) / 2 + ArrowMoveDistance, 0);
                // The tip layer sits 80 units beyond the arrow for top and bottom, and 40 units
                // below it for left and right. Any other direction value leaves the previous
                // placement unchanged.
                mTipObj.transform.localPosition = new Vector3(0, ArrowObj.transform.localPosition.y + 80, 0);
                break;
            case 1:     //下
                ArrowObj.transform.eulerAngles = new Vector3(0, 0, 180);
                ArrowObj.transform.localPosition = new Vector3(0, -((height * MaxScale + mArrow.width) / 2 + ArrowMoveDistance), 0);
                mTipObj.transform.localPosition = new Vector3(0, ArrowObj.transform.localPosition.y - 80, 0);
                break;
            case 2:     //左
                ArrowObj.transform.eulerAngles = new Vector3(0, 0, 90);
                ArrowObj.transform.localPosition = new Vector3(-((width * MaxScale + mArrow.width) / 2 + ArrowMoveDistance), 0, 0);
                mTipObj.transform.localPosition = new Vector3(ArrowObj.transform.localPosition.x,ArrowObj.transform.localPosition.y - 40,0);
                break;
            case 3:     //右
                ArrowObj.transform.eulerAngles = new Vector3(0, 0, -90);
                ArrowObj.transform.localPosition = new Vector3((width * MaxScale + mArrow.width) / 2 + ArrowMoveDistance, 0, 0);
                mTipObj.transform.localPosition = new Vector3(ArrowObj.transform.localPosition.x, ArrowObj.transform.localPosition.y - 40, 0);
                break;
        }
    }

    void SetFontBGWidth()
    {
        // For example, a label width of 200 gives a background width of 107.
        mFontBG.width = (TipsLabel.width / 2) + 7;
    }

    public void HideGuide()
    {
        // Resets the overlay to its default layout and hides it through the panel alpha. The pulse
        // tweens and any pending Kuang_Click are left running.
        ArrowAnimStart = false;
        mScaleObj.spriteName = "yuan";
        ArrowObj.transform.localPosition = new Vector3(0, 150, 0);
        mArrow.transform.localPosition = Vector3.zero;
        TipsLabel.text = string.Empty;
        mTipObj.transform.localPosition = new Vector3(0, 230, 0);
        mTipObj.SetActive(false);
        // Clearing the target and method makes any later Kuang_Click do nothing until ShowGuide
        // sets them again.
        mTarget = null;
        CallBackMethod = string.Empty;
        SelfPanel.alpha = 0f;
    }
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
