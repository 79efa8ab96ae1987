/*
 * Drives a rotatable panel of shortcut buttons for skills and items. It holds three button groups
 * that can be rotated, slid or cycled, a mirrored layout for left- or right-hand play, and several
 * ways to put a skill or item on a button. Every button's content lives in the RotaryButton list
 * ButtonTrans; SaveSet writes that list to a per-character text file, and loadSets or SelectRotary
 * fill it again, so each path that changes a button ends by calling SaveSet. Buttons get assigned
 * in three ways: by drag-and-drop hit testing in checkTrans, by ShowButtonSelect,
 * ReadyButtonSelect and EnterButtonSelect called in that order, or by the fly-in chain
 * ShowAddSkillEffect, LoadDone1, FlyStarEffect, FlyOver. Animation callbacks are named by string
 * through iTween and Invoke, so renaming a private callback silently stops it from running.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// TryGetEmptyButton treats ButtonTrans indices 0-2, 3-5 and 6-8 as the slots of groups 0, 1 and 2.
/// SelectRotary puts NORMAL_ATTACK_ID on index 9 and clears index 10, so code that walks the list
/// depends on this order.
/// </summary>
public class RotaryContrillers : MonoBehaviour
{
    /// <summary>
    /// Hand layout that ChangeJoyDir toggles between; LeftRightMove reads it to slide groups along
    /// x for Left and along y for Right.
    /// </summary>
    public enum Dir
    {
        Left = 0,
        Right = 1,
    }
    /// <summary>
    /// Static, so it is shared by every instance; beginReadySkill clears it after firing a skill.
    /// </summary>
    public static bool isAllTargetReady = false;
    /// <summary>
    /// Static current hand; it keeps its value across instances of this component, and only
    /// ChangeJoyDir changes it.
    /// </summary>
    public static Dir JoyDir = Dir.Left;

    // 避免角色Ghost里面的技能被修改
    public static string RotaryDetailString = string.Empty;

    /// <summary>
    /// Its sign follows the hand: ChangeJoyDir puts the attack button at x = +84 for Right and x =
    /// -84 for Left.
    /// </summary>
    const int ATTACT_BUTTON_X = 84;
    /// <summary>
    /// Used only as 12 - 3 = 9 and 12 - 2 = 10. Nine is both the number of group buttons that
    /// ChangeJoyDir repositions and the index of the default attack button; ten bounds the fallback
    /// search in TryGetEmptyButton to indices 0-9.
    /// </summary>
    const int BIG_CIRCLE_INDEX = 12;
    /// <summary>
    /// Skill id that SelectRotary puts on button 9 when no saved layout exists.
    /// </summary>
    const int NORMAL_ATTACK_ID = 100;

    /// <summary>
    /// Cycles 0, 1, 2 with wrap-around; ChangeJoyDir and rotary step it in opposite directions for
    /// opposite turns.
    /// </summary>
    int Panel_stat = 0;

    /// <summary>
    /// Panel rotation in steps of 90 degrees; it resets to 0 when it reaches +360 or -360, so it
    /// stays between -270 and 270.
    /// </summary>
    private float Panel_z = 0f;

    private float touch_x = 0;

    private float touch_y = 0;

    public UIMsgReceive mUIMsgReceive;

    public LeftTopController _LeftTopController;

    public Transform ButtonRotary_1;

    public Transform ButtonRotary_2;

    public Transform ButtonRotary_3;

    public UISprite Title_1;

    public UISprite Title_2;

    public UISprite Title_3;

    public Shader button_shader;

    public Texture2D MinMask;

    public Texture2D MaxMask;

    /// <summary>
    /// Ranges 1 to 3 with wrap-around; rotary steps it and RotaryPosHander uses the new value to
    /// pick which group to re-angle.
    /// </summary>
    public int RotaryStatus = 1;

    /// <summary>
    /// Skill id fired by beginReadySkill.
    /// </summary>
    public int ReadyButtonID = 0;

    /// <summary>
    /// Template for the per-button selection effects that ShowButtonSelect clones; the template
    /// itself is hidden by waitLoadSet and beginReadySkill.
    /// </summary>
    public GameObject ReadyEffect;

    public UITexture ReadyEffectSprite;

    /// <summary>
    /// Index-aligned with ButtonTrans: clone i is parented to ButtonTrans[i]. EnterButtonSelect
    /// destroys all clones and empties the list.
    /// </summary>
    private List<UITexture> ReadyEffectArr = new List<UITexture>();

    public List<RotaryButton> ButtonTrans = new List<RotaryButton>();

    // 把技能下的旋转圆环拿来放到这里管理，解决特效上对旋转圆环的遮挡问题
    public List<RotaryButtonRing> mButtonRingList = new List<RotaryButtonRing>();

    public GameObject ringEffect;

    public Transform mHookButton;

    public Transform mQuickButton;

    public Transform mEquipButton;

    public UIGrid mOtherGrid;

    public GameObject AttackButton;

    public Texture2D defaultTexture;

    public GameObject SkillTip;

    public GameObject SkillEffect;

    public UIPanel RotaryPanel_UIPanel;

    /// <summary>
    /// Preview icon for a pending assignment. Its active state is the flag that ReadyButtonSelect
    /// and EnterButtonSelect check to tell whether a selection is in progress.
    /// </summary>
    public GameObject ReadySkillTexture;

    /// <summary>
    /// Button chosen in ReadyButtonSelect; EnterButtonSelect writes the pending skill or item into
    /// it.
    /// </summary>
    private RotaryButton ReadySkillSelectButton;

    /// <summary>
    /// ChangeJoyDir reads entries 0, 1 and 2 in turn for buttons 0-8 when switching back to Left.
    /// </summary>
    Vector3[] Right_buttonVector3 = new Vector3[4] { 
        new Vector3(-100, 368, 0),
        new Vector3(-100, 260, 0), 
        new Vector3(-248, 122, 0),
        new Vector3(-347, 112, 0)
    };

    /// <summary>
    /// ChangeJoyDir reads entries 0, 1 and 2 in turn for buttons 0-8 when switching to Right.
    /// </summary>
    Vector3[] Left_buttonVector3 = new Vector3[4]
    {
        new Vector3(-368, 100, 0),
        new Vector3(-260, 100, 0),
        new Vector3(-128, 238, 0),
        new Vector3(-352, 83, 0)
    };

    /// <summary>
    /// Filled once in Start. Dictionary.Add throws on a duplicate key, so every name added there
    /// must be distinct.
    /// </summary>
    public Dictionary<string, string> MapData = new Dictionary<string, string>();

    /// <summary>
    /// Suffix appended to every icon URL built here, both for skills and for items.
    /// </summary>
    private string ImageFormat = ".jpg";

    /// <summary>
    /// Set by ShowButtonSelect or SetReadyTargetItem only when the position exists in the
    /// character's items; otherwise it keeps its earlier value. EnterButtonSelect reads its
    /// mPosition on the item path.
    /// </summary>
    private InterMsg.InterItem mReadyTargetItem;

    /// <summary>
    /// Id of the skill or item waiting to be placed; ReadyButtonSelect and EnterButtonSelect read
    /// it.
    /// </summary>
    public int ReadyTargetID;

    /// <summary>
    /// 当前选择的快捷键对应的技能或道具ID
    /// </summary>
    [HideInInspector]
    public int ReadyFlagID;

    // 七星上的3个光
    public GameObject upLight;
    public GameObject downLight;
    public GameObject topLeftLight;

    /// <summary>
    /// 滑动标志
    /// </summary>
    private bool sliding = false;

    /// <summary>
    /// 当前处于显示状态的按钮组索引
    /// </summary>
    private int curIndex = 0;

    /// <summary>
    /// 气泡提示
    /// </summary>
    public GameObject tip1;

    /// <summary>
    /// Shows the group number 1 to 3; TipBecomeBig sets the text and ShowBottomTip only recolours
    /// it.
    /// </summary>
    public UILabel tip1Lbl;

    // Use this for initialization
    void Start()
    {
        // Every button receives the same shared ringEffect object.
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            ButtonTrans[i].ringEffect = ringEffect;
         }

        // Pairs of a display name and a short code string; these are the only writes to MapData
        // here.
        MapData.Add("角斗场", "pk(1-4)");
        MapData.Add("土城", "tc");
        MapData.Add("边境小道", "bianjingxd");
        MapData.Add("BOSS之家", "shenmiandian0");
        MapData.Add("烈焰城", "bqwc");
        MapData.Add("废弃矿洞一层", "kdyc");
        MapData.Add("神秘石洞一层", "zd1c");
        MapData.Add("祖玛神庙一层", "wmsmyc");
        MapData.Add("沃玛深渊一层", "zmsmyc");
        MapData.Add("死亡沙漠", "swsm");
        MapData.Add("BOSS挑战", "bosstz(1~100)");
        MapData.Add("屠魔战场", "tmzc(11~109)(1010)");
        MapData.Add("经验副本", "fb(31~39)(310~399)(3100~3150)");
        MapData.Add("至尊挂机地图", "gj(1~300)");
        MapData.Add("新手村", "xhc(0~9)");
        MapData.Add("神识之塔", "ryzt1");
        MapData.Add("浅水湾", "v02");
        MapData.Add("银杏山谷", "yinxin(0-1)");
        MapData.Add("车轮战场", "clz1");
        MapData.Add("毒蛇山谷", "dushe");
        MapData.Add("GM工作室", "kk");
        MapData.Add("万兽谷", "wanshougu");
        MapData.Add("练武场", "lwc");
        MapData.Add("通天塔", "ttt(1~10)");
        MapData.Add("百草园", "baicaoyuan");
        // Start fills keys 0, 1 and 2 with the three groups. SliderPanel indexes this map by
        // curIndex (0 to 2), while LeftRightMove and its completion callbacks use keys -1, 0 and
        // 1.
        locMap[0] = ButtonRotary_1.gameObject;
        locMap[1] = ButtonRotary_2.gameObject;
        locMap[2] = ButtonRotary_3.gameObject;
    }

    public void Init()
    {
        // Shows only group 1, fully opaque and centred, which matches curIndex = 0 set below.
        ButtonRotary_1.gameObject.SetActive(true);
        ButtonRotary_1.gameObject.GetComponent<UIWidget>().alpha = 1f;
        ButtonRotary_1.transform.localPosition = Vector3.zero;

        ButtonRotary_2.gameObject.SetActive(false);
        ButtonRotary_3.gameObject.SetActive(false);
        tip1.SetActive(false);

        curIndex = 0;
        // 载入技能组信息
        StartCoroutine(waitLoadSet()); 
    }

    /// <summary>
    /// Flips the hand and mirrors the whole layout. It moves the side buttons to the opposite x,
    /// turns the panel 90 degrees, and repositions and rotates the group buttons so they read
    /// correctly on the turned panel.
    /// </summary>
    public void ChangeJoyDir()
    {
        if (JoyDir == Dir.Left)
        {
            JoyDir = Dir.Right;
            // The hook, quick and grid positions below are mirror images of the Left branch's
            // values.
            AttackButton.transform.localPosition = new Vector3(ATTACT_BUTTON_X, AttackButton.transform.localPosition.y, AttackButton.transform.localPosition.z);
            mHookButton.localPosition = new Vector3(225, mHookButton.localPosition.y, mHookButton.localPosition.z);
            mQuickButton.localPosition = new Vector3(220, 246f, 0.0f);
            mOtherGrid.transform.localPosition = new Vector3(349, 359, 0);
            // A positive cell width lays the grid out rightwards and a negative one leftwards;
            // Reposition is needed to apply the new width to the children.
            mOtherGrid.cellWidth = 110f;
            mOtherGrid.Reposition();

            tip1.transform.localPosition = new Vector3(45, 451, tip1.transform.localPosition.z);
            tip1Lbl.transform.localPosition = new Vector3(20, 107, 0);

            // 旋转倾斜七星
            upLight.transform.localEulerAngles = new Vector3(0, 0, -90);
            downLight.transform.localEulerAngles = new Vector3(0, 0, -90);
            topLeftLight.transform.localEulerAngles = new Vector3(0, 0, -90);
     
            // From Panel_z = 0 this gives -90; switching back adds 90 and returns to 0.
            Panel_z = Panel_z -= 90f;
            Panel_stat++;

            Panel_stat = Panel_stat > 2 ? 0 : Panel_stat;
            Panel_z = Mathf.Abs(Panel_z) == 360 ? 0f : Panel_z;
            // Sets world euler angles directly with no animation, unlike rotary, which tweens the
            // local rotation.
            this.gameObject.transform.eulerAngles = new Vector3(0f, 0f, Panel_z);

            // 为了简化操作，左侧转动盘的技能顺序在右手的时候也需要顺序对调一下
            int cntIndex = 0;
            // cntIndex cycles 0, 1, 2, so buttons 0, 3 and 6 take entry 0, buttons 1, 4 and 7 take
            // entry 1, and buttons 2, 5 and 8 take entry 2.
            for (int i = 0; i < BIG_CIRCLE_INDEX - 3; ++i)
            {
                ButtonTrans[i].transform.localEulerAngles = new Vector3(0, 0, 90f);
                ButtonTrans[i].transform.localPosition = Left_buttonVector3[cntIndex];
                cntIndex++;
                cntIndex = cntIndex >= 3 ? 0 : cntIndex;
            }
            // Button 9 turns +90 while its Maskbg and Bg turn -90 relative to it, so those two
            // children keep their earlier angle relative to the panel.
            ButtonTrans[BIG_CIRCLE_INDEX - 3].transform.localEulerAngles = new Vector3(0, 0, 90);
            ButtonTrans[BIG_CIRCLE_INDEX - 3].Maskbg.transform.localEulerAngles = new Vector3(0, 0, -90);
            ButtonTrans[BIG_CIRCLE_INDEX - 3].Bg.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        else if (JoyDir == Dir.Right)
        {
            JoyDir = Dir.Left;
            // Reverse of the Right branch: negative x offsets, negative grid cell width, lights
            // back to 0, and the panel turned +90.
            AttackButton.transform.localPosition = new Vector3(-ATTACT_BUTTON_X, AttackButton.transform.localPosition.y, AttackButton.transform.localPosition.z);
            mHookButton.localPosition = new Vector3(-225, mHookButton.localPosition.y, mHookButton.localPosition.z);
            mQuickButton.localPosition = new Vector3(-227, 246, 0.0f);
            mOtherGrid.transform.localPosition = new Vector3(-349, 359, 0);
            mOtherGrid.cellWidth = -110f;
            mOtherGrid.Reposition();

            tip1.transform.localPosition = new Vector3(-44, 451, tip1.transform.localPosition.z);
            tip1Lbl.transform.localPosition = new Vector3(-150, 105, 0); ;

            upLight.transform.localEulerAngles = new Vector3(0, 0, 0);
            downLight.transform.localEulerAngles = new Vector3(0, 0, 0);
            topLeftLight.transform.localEulerAngles = new Vector3(0, 0, 0);

            Panel_z = Panel_z += 90f;
            Panel_stat--;

            Panel_stat = Panel_stat < 0 ? 2 : Panel_stat;
            Panel_z = Mathf.Abs(Panel_z) == 360 ? 0f : Panel_z;
            this.gameObject.transform.eulerAngles = new Vector3(0f, 0f, Panel_z);

            int cntIndex = 0;
            for (int i = 0; i < BIG_CIRCLE_INDEX - 3; ++i)
            {
                ButtonTrans[i].transform.localEulerAngles = new Vector3(0, 0, 0);
                ButtonTrans[i].transform.localPosition = Right_buttonVector3[cntIndex];
                cntIndex++;
                cntIndex = cntIndex >= 3 ? 0 : cntIndex;
            }
            ButtonTrans[BIG_CIRCLE_INDEX - 3].transform.localEulerAngles = new Vector3(0, 0, 0);
            ButtonTrans[BIG_CIRCLE_INDEX - 3].Maskbg.transform.localEulerAngles = new Vector3(0, 0, 0);  
            ButtonTrans[BIG_CIRCLE_INDEX - 3].Bg.transform.localEulerAngles = new Vector3(0, 0, 0);  
        }
    }

    /// <summary>
    /// Turns the panel one step: "Up" rotates by -90 and lowers RotaryStatus, while any other
    /// string rotates by +90 and raises it.
    /// </summary>
    public void rotary(string str)
    {
        if (str == "Up")
        {
            Panel_z = Panel_z -= 90f;
            Panel_stat++;
            Panel_stat = Panel_stat > 2 ? 0 : Panel_stat;
            RotaryStatus--;
            // Wraps 1 through 3: with RotaryStatus 1, an "Up" gives 0, which becomes 3.
            RotaryStatus = RotaryStatus < 1 ? 3 : RotaryStatus;
        }
        else
        {
            Panel_z = Panel_z += 90f;
            Panel_stat--;
            Panel_stat = Panel_stat < 0 ? 2 : Panel_stat;
            RotaryStatus++;
            RotaryStatus = RotaryStatus > 3 ? 1 : RotaryStatus;
        }
        // All three groups are activated so that every one is visible while the panel turns.
        ButtonRotary_1.gameObject.SetActive(true);
        ButtonRotary_2.gameObject.SetActive(true);
        ButtonRotary_3.gameObject.SetActive(true);

        Panel_z = Mathf.Abs(Panel_z) == 360 ? 0f : Panel_z;

        // Tweens the local z rotation over 0.3 s; iTween calls HideRotary on this object by name
        // when the tween ends.
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, Panel_z), "islocal", true, "time",
            0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "HideRotary", "oncompletetarget", this.gameObject));

        // Runs after RotaryStatus has been updated, because RotaryPosHander picks its case from
        // the new value.
        RotaryPosHander(str);
    }

    /// <summary>
    /// 滑动完成
    /// </summary>
    private void SlideDone()
    {
        // Completion callback of the RotaryAnim added in SliderPanel. curIndex already points at
        // the next group, so this shows that group centred, opaque and at depth 1.
        this.sliding = false;

        OpenButtonsPanel(this.locMap[curIndex]);
        this.locMap[this.curIndex].transform.localPosition = Vector3.zero;
        UIWidget panel = locMap[curIndex].GetComponent<UIWidget>();
        panel.alpha = 1;
        panel.depth = 1;
        // Shrinks the number bubble back to normal size; the bubble was enlarged by TipBecomeBig
        // when the slide began.
        this.ShowBottomTip(this.curIndex);
    }

    /// <summary>
    /// 组别滑动
    /// </summary>
    public void SliderPanel()
    {
        // The sliding flag is cleared only in SlideDone, so further calls are ignored until the
        // animation reports completion.
        if (sliding)
        {
            // 防止重复开始滑动
            return;
        }
        this.sliding = true;
        Global.PlaySkillPageSound();

        // Cycles 0 → 1 → 2 → 0.
        int nextIndex = curIndex + 1;
        if (nextIndex > 2)
            nextIndex = 0;
        // 播放滑动动画
        RotaryAnim panelSlider = this.locMap[curIndex].AddComponent<RotaryAnim>();
        panelSlider.autoDisable = true;
        panelSlider.completed = SlideDone;

        // curIndex advances before the animation ends, so TipBecomeBig and SlideDone both already
        // see the new group.
        curIndex = nextIndex;

        // Started by name so that StopCoroutine by name can cancel a previous timer; each slide
        // restarts the 2.25 s hide delay.
        this.StopCoroutine("TipDisappear");
        this.StartCoroutine("TipDisappear");
        this.TipBecomeBig();
    }

    private System.Collections.Generic.Dictionary<int, GameObject> locMap = new System.Collections.Generic.Dictionary<int, GameObject>();
    /// <summary>
    /// 规定 -1为 左盘 0为 中盘 1为右盘
    /// 
    /// </summary>
    /// <param name="left"></param>
    public void LeftRightMove(bool left)
    {
        // 移动技能面板
        // 如果为左手
        if (JoyDir == Dir.Left)
        {
            // Left hand, moving left: the group in slot 1 starts at x = 420, slides to the centre
            // and opens, the centre group closes, and the group in slot -1 is parked at x = 420.
            // LeftMoveDone then renumbers the slots.
            if (left)
            { 
                // 如果点击的是左侧 PanelRight上 上层显示
                locMap[1].transform.localPosition = new Vector3(420, 0, 0);
                this.OpenButtonsPanel(locMap[1]);
                iTween.MoveTo(locMap[1], iTween.Hash("position", new Vector3(0f, 0f, 0f),
                                             "islocal", true,
                                             "time", 0.3f,
                                             "EaseType", iTween.EaseType.linear,
                                             "oncomplete", "LeftMoveDone",
                                             "oncompletetarget", this.gameObject));
                this.CloseButtonsPanel(locMap[0]);
                locMap[-1].transform.localPosition = new Vector3(420, 0, 0);
            }
            else
            {
                // 如果点击的是左侧 PanelLeft 慢慢移除出屏幕外
                iTween.MoveTo(locMap[0], iTween.Hash("position", new Vector3(420f, 0f, 0f),
                                             "islocal", true,
                                             "time", 0.3f,
                                             "EaseType", iTween.EaseType.linear,
                                             "oncomplete", "RightMoveDone",
                                             "oncompletetarget", this.gameObject));
                locMap[1].transform.localPosition = new Vector3(-420, 0, 0);
                this.CloseButtonsPanel(locMap[1]);
            }

        }
        else
        { // 如果是右手  则逻辑正好相反
            // Right hand uses the y axis, because ChangeJoyDir turned the panel by 90 degrees;
            // otherwise it follows the same slide-out, park and close pattern.
            if (left)
            {
                iTween.MoveTo(locMap[0], iTween.Hash("position", new Vector3(0f, -420f, 0f),
                                             "islocal", true,
                                             "time", 0.3f,
                                             "EaseType", iTween.EaseType.linear,
                                             "oncomplete", "LeftMoveDoneReverse",
                                             "oncompletetarget", this.gameObject));
                locMap[-1].transform.localPosition = new Vector3(0, 420, 0);
                this.CloseButtonsPanel(locMap[-1]);
            }
            else
            {
                // The slot -1 group starts at y = -420, opens and slides to the centre, while the
                // other two are closed. RightMoveDoneReverse renumbers the slots afterwards.
                locMap[-1].transform.localPosition = new Vector3(0, -420, 0);
                this.OpenButtonsPanel(locMap[-1]);
                iTween.MoveTo(locMap[-1], iTween.Hash("position", new Vector3(0f, 0f, 0f),
                                             "islocal", true,
                                             "time", 0.3f,
                                             "EaseType", iTween.EaseType.linear,
                                             "oncomplete", "RightMoveDoneReverse",
                                             "oncompletetarget", this.gameObject));
                this.CloseButtonsPanel(locMap[0]);
                locMap[1].transform.localPosition = new Vector3(0, -420, 0);
                this.CloseButtonsPanel(locMap[1]);
            }
        }
    }

    /// <summary>
    /// Rotates slot ownership: old 0 goes to -1, old 1 to 0, and old -1 to 1. With A, B, C in slots
    /// -1, 0, 1, the result is B, C, A.
    /// </summary>
    private void LeftMoveDone()
    {
        GameObject temp = locMap[0];
        GameObject tempNext = locMap[-1];
        GameObject tempPre = locMap[1];
        locMap[-1] = temp;
        locMap[0] = tempPre;
        locMap[1] = tempNext;
    }

    /// <summary>
    /// Shows the group number in an enlarging bubble. The sprite and label colour follow the number
    /// 1 to 3, and any other value leaves the previous look.
    /// </summary>
    private void TipBecomeBig()
    {
        // 准备增加气泡逻辑  Light, No.1 or No.2 or No.3 
        int num = this.curIndex + 1;
        tip1Lbl.text = num.ToString();

        this.tip1.gameObject.SetActive(true);

        UISprite spr = this.tip1.GetComponent<UISprite>();
        switch (num)
        {
            case 1:
                spr.spriteName = "yuan1";
                this.tip1Lbl.color = Color.white;
                break;
            case 2:
                spr.spriteName = "yuan2";
                this.tip1Lbl.color = new Color(0.8f, 0.2f, 0f, 1);
                break;
            case 3:
                spr.spriteName = "yuan3";
                this.tip1Lbl.color = new Color(0f, 0.8f, 1f, 1);
                break;
            default:
                break;
        }
        // The scale is reset and running tweens stopped first, so a repeat slide always grows from
        // 1 to 4 over 0.4 s instead of continuing from a half-grown size.
        this.tip1.gameObject.transform.localScale = Vector3.one;
        iTween.Stop(this.tip1.gameObject);
        iTween.ScaleTo(this.tip1.gameObject, iTween.Hash("scale", new Vector3(4f, 4f, 4f),
            "islocal", true, "time", 0.4f, "EaseType", iTween.EaseType.easeInCubic));
    }

    /// <summary>
    /// Hides the bubble 2.25 s after the most recent slide; SliderPanel restarts it each time.
    /// </summary>
    private IEnumerator TipDisappear()
    {
        yield return new WaitForSeconds(2.25f);
        this.tip1.gameObject.SetActive(false);
    }

    /// <summary>
    /// The parameter hides the curIndex field, and only this local copy is shifted to the 1-based
    /// number. The label text is left as TipBecomeBig set it.
    /// </summary>
    private void ShowBottomTip(int curIndex)
    {
        curIndex += 1;
        this.tip1.gameObject.SetActive(true);
        iTween.Stop(this.tip1.gameObject);
        // Scales back to 1 from whatever size TipBecomeBig reached.
        iTween.ScaleTo(this.tip1.gameObject, iTween.Hash("scale", Vector3.one,
            "islocal", true, "time", 0.4f, "EaseType", iTween.EaseType.easeInCubic));
        UISprite spr = this.tip1.GetComponent<UISprite>();
        switch (curIndex)
        {
            case 1:
                spr.spriteName = "yuan1";
                
                this.tip1Lbl.color = Color.white;
                break;
            case 2:
                spr.spriteName = "yuan2";
                this.tip1Lbl.color = new Color(0.8f, 0.2f, 0f, 1);
                break;
            case 3:
                spr.spriteName = "yuan3";
                this.tip1Lbl.color = new Color(0f, 0.8f, 1f, 1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Defers the slot swap by 0.2 s through Invoke by method name, so RealMoveDone must keep its
    /// name.
    /// </summary>
    private void RightMoveDone()
    {
        base.Invoke("RealMoveDone", 0.2f);
    }

    /// <summary>
    /// Centres and opens the old slot -1 group, then hides the old centre group and renumbers the
    /// slots.
    /// </summary>
    private void RealMoveDone()
    {
        this.locMap[-1].transform.localPosition = new Vector3(0f, 0f, 0f);
        this.OpenButtonsPanel(locMap[-1]);
        // CloseButtonsPanel sets the object active again right after this line, so the old centre
        // group ends active but transparent, with its colliders off.
        this.locMap[0].SetActive(false);
        this.CloseButtonsPanel(locMap[0]);
        GameObject temp1 = this.locMap[0];
        GameObject temp1Next = this.locMap[-1];
        GameObject temp1Last = this.locMap[1];
        // New -1 = old 1, new 0 = old -1, new 1 = old 0. With A, B, C in slots -1, 0, 1, the
        // result is C, A, B.
        locMap[-1] = temp1Last;
        locMap[0] = temp1Next;
        locMap[1] = temp1;
    }

    /// <summary>
    /// Defers RealMoveDoneReverse by 0.2 s through Invoke by name.
    /// </summary>
    private void LeftMoveDoneReverse()
    {
        base.Invoke("RealMoveDoneReverse", 0.2f);
    }

    /// <summary>
    /// Applies the same slot rotation as RealMoveDone (A, B, C becomes C, A, B) without moving or
    /// hiding any group, since the tween already centred the incoming group.
    /// </summary>
    private void RightMoveDoneReverse()
    {
        GameObject temp1 = this.locMap[0];
        GameObject temp1Next = this.locMap[-1];
        GameObject temp1Last = this.locMap[1];
        locMap[-1] = temp1Last;
        locMap[0] = temp1Next;
        locMap[1] = temp1;
    }

    /// <summary>
    /// Centres and opens the old slot 1 group and closes the old centre group. The renumbering
    /// matches LeftMoveDone: A, B, C becomes B, C, A.
    /// </summary>
    private void RealMoveDoneReverse()
    {
        this.locMap[1].transform.localPosition = new Vector3(0f, 0f, 0f);
        this.OpenButtonsPanel(locMap[1]);
        this.CloseButtonsPanel(locMap[0]);
        GameObject temp1 = this.locMap[0];
        GameObject temp1Next = this.locMap[-1];
        GameObject temp1Last = this.locMap[1];
        locMap[-1] = temp1;
        locMap[0] = temp1Last;
        locMap[1] = temp1Next;
    }

    private void HideRotary()
    {
    }

    /// <summary>
    /// Sets one group's angle from its neighbour's ±90, so the group coming into view is angled to
    /// match. For example, "Up" with RotaryStatus 1 sets ButtonRotary_2 to ButtonRotary_1's angle +
    /// 90.
    /// </summary>
    private void RotaryPosHander(string str)
    {
        float _z = 0f;
        if (str == "Up")
        {
            switch (RotaryStatus)
            {
                case 1:
                    _z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z, 90f);
                    ButtonRotary_2.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
                case 2:
                    _z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z, 90f);
                    ButtonRotary_1.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
                case 3:
                    _z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z, 90f);
                    ButtonRotary_3.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
            }
        }
        else
        {
            switch (RotaryStatus)
            {
                case 1:
                    _z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z, -90f);
                    ButtonRotary_3.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
                case 2:
                    _z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z, -90f);
                    ButtonRotary_2.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
                case 3:
                    _z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z, -90f);
                    ButtonRotary_1.localEulerAngles = new Vector3(0f, 0f, _z);
                    break;
            }

        }
        switch (RotaryStatus)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// 旋转角度计算
    /// </summary>
    /// <param name="cut_z"></param>
    /// <param name="_z"></param>
    /// <returns></returns>
    private float RotaryPosCount(float cut_z, float _z)
    {
        // Wraps only above 360: 300 + 90 = 390 becomes 30, a sum of exactly 360 stays 360, and a
        // negative result such as 30 - 90 = -60 is returned as is.
        if ((cut_z + _z) > 360)
        {
            _z = (cut_z + _z) - 360;
        }
        else
        {
            _z = cut_z + _z;
        }
        return _z;
    }

    /// <summary>
    /// 获得当前的技能位置索引
    /// </summary>
    /// <param name="skillID"></param>
    /// <returns></returns>
    public int TryGetEmptyButton(int skillID)
    {
        // Ultimate skills always go to index 2, whether or not it is occupied.
        if (SkillUtil.IsUtimateSkill(skillID))
        {
            // 如果是大招的话放在大招的位置
            return 2;
        }

        // 优先获取当前空的位置
        int localIndex = -1;
        // First searches the three slots of the visible group, for example indices 3-5 when
        // curIndex is 1. A ButtonID of 0 marks an empty slot.
        switch (curIndex)
        {
            case 0:
                localIndex = 0;
                for (; localIndex < 3; ++localIndex)
                {
                    if (ButtonTrans[localIndex].ButtonID == 0)
                    {
                        return localIndex;
                    }
                }
                break;
            case 1:
                localIndex = 3;
                for (; localIndex < 6; ++localIndex)
                {
                    if (ButtonTrans[localIndex].ButtonID == 0)
                    {
                        return localIndex;
                    }
                }
                break;
            case 2:
                localIndex = 6;
                for (; localIndex < 9; ++localIndex)
                {
                    if (ButtonTrans[localIndex].ButtonID == 0)
                    {
                        return localIndex;
                    }
                }
                break;
            default:
                break;
        }
        // Falls back to the first empty slot among indices 0-9. If slots 3-5 are full and slot 0
        // is empty, the result is 0.
        localIndex = 0;
        for (; localIndex < BIG_CIRCLE_INDEX - 2; localIndex++)
        {
            if (ButtonTrans[localIndex].ButtonID == 0)
            {
                return localIndex;
            }
        }

        // -1 means every slot searched holds something.
        return -1;
    }

    public void ShowAddSkillEffect(int ButtonPos, int _SkillID, Vector3 desPos)
    {
        // The effect begins after a one-second delay and continues through the async download
        // callback LoadDone1.
        StartCoroutine(SkillEffectWait(ButtonPos, _SkillID, desPos));
    }

    /// <summary>
    /// Carries the button index, skill id and start position through the untyped parameter of the
    /// async load.
    /// </summary>
    private class LoadParam1
    {
        public Vector3 desPos;

        public int ButtonPos;

        public int SkillID;
    }

    // 当锒动完成后，加载技能图标，让图标飞向技能按钮
    private IEnumerator SkillEffectWait(int ButtonPos, int SkillID, Vector3 desPos)
    {
        // Waits one second before loading.
        yield return new WaitForSeconds(1f);

        // Starts one icon download for each row of SkillParam.data whose first column equals
        // SkillID; with no matching row, nothing further happens.
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int _skillID = SkillParam.data[i, 0];
            if (_skillID == SkillID)
            {
                string url = "data/s/skill" + _skillID.ToString() + ImageFormat;

                LoadParam1 lp1 = new LoadParam1();
                lp1.ButtonPos = ButtonPos;
                lp1.desPos = desPos;
                lp1.SkillID = SkillID;

                Global.netload.LoadData(url, LoadDone1, lp1);
            }
          
        }
    }

    /// <summary>
    /// A null download ends the chain and no button is assigned. Either outcome of the texture
    /// decode continues with FlyStarEffect.
    /// </summary>
    private void LoadDone1(object retValue, object param)
    {
        byte[] Texture = (byte[])retValue;
        LoadParam1 lp1 = (LoadParam1)param;

        if (Texture != null)
        {
            Texture2D tex = Global.byte2texture(Texture);
            if (tex != null)
            {
                FlyStarEffect(lp1.desPos, lp1.ButtonPos, lp1.SkillID);
            }
            else
            {
                FlyStarEffect(lp1.desPos, lp1.ButtonPos, lp1.SkillID);
            }
        }
    }

    /// <summary>
    /// Creates a SkillTip icon under MainPanel at the start position. It flies over 1.2 s to the
    /// target button's world position, and then iTween calls FlyOver with [SkillID, ButtonPos].
    /// </summary>
    private void FlyIcon(Texture2D des, Vector3 StartPos, int ButtonPos, int SkillID)
    {
        SkillTip = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillTip"));

        SkillTip.transform.parent = GameObject.Find("MainPanel").transform;
        SkillTip.transform.position = new Vector3(StartPos.x, StartPos.y, -0.8f);
        SkillTip.transform.localScale = new Vector3(93.0f, 93.0f, 1f);
        // A fresh material with button_shader shows the given texture on the flying icon.
        Material m = new Material(button_shader);
        m.mainTexture = des;

        SkillTip.GetComponent<UITexture>().material = m;

        Vector3 toPos = ButtonTrans[ButtonPos].transform.position;

        int[] _arr = new int[2] { SkillID, ButtonPos };
        iTween.MoveTo(SkillTip, iTween.Hash("position", new Vector3(toPos.x, toPos.y, -0.8f),
                                             "time", 1.2f,
                                             "EaseType", iTween.EaseType.linear,
                                             "oncomplete", "FlyOver",
                                             "oncompleteparams", _arr,
                                             "oncompletetarget", this.gameObject));
        des = null;
    }

    /// <summary>
    /// 为了让玩家注意高频按键，临时加特效
    /// 当技能是大招的时候，单独处理。
    /// </summary>
    /// <param name="StartPos"></param>
    /// <param name="ButtonPos"></param>
    /// <param name="SkillID"></param>
    private void FlyStarEffect(Vector3 StartPos, int ButtonPos, int SkillID)
    {
        // Ultimate skills first open UtimateSkillTipPanel and continue in
        // OnUtimateSkillTipPanelDestroy; other skills go straight to FlyOver.
        if (SkillUtil.IsUtimateSkill(SkillID))
        { 
            // 显示贴花信息
            UtimateSkillTipPanelCallBackParam param = new UtimateSkillTipPanelCallBackParam();
            param.SkillID = SkillID;
            param.StartPos = StartPos;
            param.ButtonPos = ButtonPos;

            UtimateSkillTipPanel.Open(SkillID, OnUtimateSkillTipPanelDestroy, param);
        }
        else
        {
            int[] _arr = new int[2] { SkillID, ButtonPos };
            FlyOver(_arr);
        }
        
    }

    /// <summary>
    /// Runs when the ultimate-skill panel closes. It sends a message through mUIMsgReceive, spawns
    /// SkillEffect at the start position, then assigns the button.
    /// </summary>
    private void OnUtimateSkillTipPanelDestroy(object param)
    {
        UtimateSkillTipPanelCallBackParam Param = (UtimateSkillTipPanelCallBackParam)param;
        FullShieldWindowMsg msg = new FullShieldWindowMsg("close", null, null);
        InterSource.Msgparam _Msg = new InterSource.Msgparam(1, 1, null);
        mUIMsgReceive.uiToui(_Msg);

        // SkillEffect has to exist before FlyOver, because FlyOver tweens it towards the button
        // for ultimate skills.
        SkillEffect = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillEffect"));
        SkillEffect.transform.parent = GameObject.Find("MainPanel").transform;
        SkillEffect.transform.position = Param.StartPos;

        int[] arr = new int[2] { Param.SkillID, Param.ButtonPos };
        FlyOver(arr);
    }

    /// <summary>
    /// Expects arr = [skill id, button index], the layout built by FlyIcon, FlyStarEffect and the
    /// ultimate callback.
    /// </summary>
    private void FlyOver(int[] arr)
    {
        int _SkillID = arr[0];
        int _ButtonPos = arr[1];

        // Type 1283 is the value CheckActive filters on, so buttons assigned here take part in
        // CheckActive.
        ButtonTrans[_ButtonPos].SetButton(_SkillID, 1283, 0, 0, -1, true);

        SaveSet();
        if (SkillTip != null)
        {
            Destroy(SkillTip);
        }


        // Ultimate skills send SkillEffect to the button over 2 s; OnSkillEffectOver destroys it
        // on arrival.
        if (SkillUtil.IsUtimateSkill(_SkillID))
        {
            iTween.MoveTo(SkillEffect, iTween.Hash("position", ButtonTrans[_ButtonPos].transform.position,
                                                         "time", 2f,
                                                         "oncomplete", "OnSkillEffectOver",
                                                         "oncompletetarget", this.gameObject));
        }
    }

    private void OnSkillEffectOver()
    {
        if (SkillEffect != null)
        {
            Destroy(SkillEffect);

        }

    }

    /// <summary>
    /// Drop handler. The first non-quick button whose world position is within 0.1 units of the
    /// drop point receives _id, and the return value tells whether any button was set.
    /// </summary>
    public bool checkTrans(Vector3 position, int _id, int type, int pos)
    {
        bool quickSet = false;
        // An id of 0 assigns nothing, skips the save, and returns false.
        if (_id == 0)
            return quickSet;
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            if (ButtonTrans[i].isQuickButton)//快捷键现在没有捕获
                continue;
            // Plain 2D Euclidean distance in world units; z is ignored.
            float xx = Mathf.Abs(ButtonTrans[i].transform.position.x - position.x);
            xx *= xx;
            float yy = Mathf.Abs(ButtonTrans[i].transform.position.y - position.y);
            yy *= yy;
            float dd = Mathf.Sqrt(xx + yy);
            if (dd < 0.1f)
            {
                // The item table is locked while the definition is read and its icon id copied
                // onto the button; an id with no item entry is set with icon 0.
                if (Global.mInterClient.mItemDesp2.ContainsKey(_id))
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        InterMsg.InterItemDef item = Global.mInterClient.mItemDesp2[_id];
                        ButtonTrans[i].SetButton(_id, type, pos, item.mIconID, -1);
                        quickSet = true;
                    }
                }
                else
                {
                    ButtonTrans[i].SetButton(_id, type, pos, 0, -1);//技能不存在
                    quickSet = true;
                }

                // The count includes the button just assigned, so a value above 2 means at least
                // three buttons now hold _id.
                int sameIdCount = 0;
                int lowestFlag = 10000;
                for (int j = 0; j < ButtonTrans.Count; j++)
                {
                    if (ButtonTrans[j].ButtonID == _id)
                    {
                        if (ButtonTrans[j].ButtonFlag < lowestFlag)
                        {
                            lowestFlag = ButtonTrans[j].ButtonFlag;
                        }
                        sameIdCount++;
                    }
                }

                if (sameIdCount > 2)
                {
                    helper_removeButton(_id, i, lowestFlag);
                }

                // Stops after the first matching button.
                break;
            }

            //--------------------无需点击按键,放置即攻击
            if (_id == 103 || _id == 104)
            {
                // Fires only if the main character knows the skill and its mParam1 is nonzero.
                // With auto-fight on, the skill is queued on DisplayMap; otherwise it is used at
                // once on the current target's logic position.
                lock (Global.mInterClient.mMainCharacter.mSkills)
                {
                    if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(_id))
                    {
                        InterMsg.InterSkill Skillx = (InterMsg.InterSkill)Global.mInterClient.mMainCharacter.mSkills[_id];
                        if (Skillx != null && Skillx.mParam1 != 0)
                        {
                            int x = DisplayMap.mTarget.mLogicPositionX;
                            int y = DisplayMap.mTarget.mLogicPositionY;
                            uint Param = DisplayMap.mTarget.mParam;
                            DisplayMap.mOneAttack = true;
                            if (DisplayMap.mStartAutoFight)
                            {
                                DisplayMap.mOneSkill = _id;
                                DisplayMap.mSkillState = 2;
                            }
                            else
                            {
                                Global.mInterClient.UseSkill(_id, x, y, Param, 0);
                            }
                        }
                    }
                }
            }


        }

        // Saves the layout on every call with a nonzero id, whether or not a button matched.
        SaveSet();

        return quickSet;
    }

    public void helper_removeButton(int removeID, int notIncludeIndex, int flag)
    {
    }

    /// <summary>
    /// Fires ReadyButtonID at the given coordinates with the current target's parameter, then
    /// clears the ready state and hides the template effect.
    /// </summary>
    public void beginReadySkill(int x, int y)
    {
        uint Param = DisplayMap.mTarget.mParam;
        DisplayMap.mOneAttack = true;
        //------技能ID     selfX         selfY              selfParam        dir方向
        Global.mInterClient.UseSkill(ReadyButtonID, x, y, Param, 0);
        isAllTargetReady = false;
        this.ReadyEffect.SetActive(false);
    }

    /// <summary>
    /// Writes five ';'-terminated fields per button in ButtonTrans order. A button (100, 1283, 0,
    /// 0, -1) followed by an empty one gives "100;1283;0;0;-1;0;0;0;0;-1;".
    /// </summary>
    public void SaveSet()
    {
        int i = 0;
        string DataStr = string.Empty;
        for (i = 0; i < ButtonTrans.Count; i++)
        {
            DataStr += ButtonTrans[i].ButtonID + ";";
            DataStr += ButtonTrans[i].ButtonType + ";";
            DataStr += ButtonTrans[i].ButtonPos + ";";
            DataStr += ButtonTrans[i].ButtonIcon + ";";
            DataStr += ButtonTrans[i].ButtonFlag + ";";
        }

        // Each character name has its own file. The cache1 directory must already exist;
        // SelectRotary is the only place here that creates it.
        string path = Global.getAPP_Path() + "/cache1/" + Global.mInterClient.mMainCharacter.mName + "_1"+ ".txt";

        // The old file is deleted and a new one written with append set to false, so the file
        // holds only the current layout.
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false))
        {
            // Keeps the static copy in step with what is written to disk.
            RotaryDetailString = DataStr;
            sw.Write(DataStr); 
        }

    }

    /// <summary>
    /// Yields one frame at a time until the main character has a name, since the save path is built
    /// from that name.
    /// </summary>
    IEnumerator waitLoadSet()
    {
        while (Global.mInterClient.mMainCharacter.mName == null)
        {
            yield return 0;
        }
        ReadyEffect.SetActive(false);

        loadSet();
    }

    /// <summary>
    /// With no saved file, the default layout is installed and saved. Otherwise loadSets is
    /// restarted by name, so only one load runs at a time.
    /// </summary>
    public void loadSet()
    {
        string path = Global.getAPP_Path() + "/cache1/" + Global.mInterClient.mMainCharacter.mName + "_1"+ ".txt";

        if (!System.IO.File.Exists(path))
        {
            SelectRotary();
            return;
        }
        StopCoroutine("loadSets");
        StartCoroutine("loadSets");
    }

    IEnumerator loadSets()
    {
        string path = "file://" + Global.getAPP_Path() + "/cache1/" + Global.mInterClient.mMainCharacter.mName+ "_1"+ ".txt";

        WWW www = new WWW(path);

        yield return www;

        int ButtonID = 0;
        int ButtonType = 0;
        int ButtonPos = 0;
        int ButtonIcon = 0;
        int ButtonFlag = 0;

        if (www.error != null)
        {
            Debug.Log("Error----> " + www.error);
            SelectRotary();
        }
        else
        {
            string _Text = Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            // Because every field ends with ';', the split leaves one empty final element, so n
            // saved buttons give 5n + 1 entries.
            string[] strlist = _Text.Split(';');
            RotaryDetailString = _Text;

            int j = 0;
            int m = 0;

            // Reads five entries per button in the order SaveSet wrote them and stops once the
            // entries run out.
            for (j = 0; j < ButtonTrans.Count; j++)
            {
                if (strlist.Length <= m)
                    break;
                // int.TryParse sets the out value to 0 when a field cannot be parsed, so a
                // malformed field becomes 0.
                int.TryParse(strlist[m], out ButtonID);
                int.TryParse(strlist[m + 1], out ButtonType);
                int.TryParse(strlist[m + 2], out ButtonPos);
                int.TryParse(strlist[m + 3], out ButtonIcon);
                int.TryParse(strlist[m + 4], out ButtonFlag);
                ButtonTrans[j].SetButton(ButtonID, ButtonType, ButtonPos, ButtonIcon, ButtonFlag);
                m = m + 5;
            }
        }
    }

    // 当无配置技能时使用选择技能方案  
    private void SelectRotary()
    {
        // Default layout: button 9 gets the normal attack with type 1283, buttons 0-8 and 10 are
        // cleared, and any buttons beyond 10 are left as they are.
        ButtonTrans[BIG_CIRCLE_INDEX - 3].SetButton(NORMAL_ATTACK_ID, 1283, 0, 0, -1);
        for (int i = 0; i < BIG_CIRCLE_INDEX - 3; i++)
        {
            ButtonTrans[i].SetButton(0, 0, 0, 0, -1);
        }
        ButtonTrans[BIG_CIRCLE_INDEX - 2].SetButton(0, 0, 0, 0, -1);
        // Creates the cache folder that SaveSet writes into.
        if (!System.IO.Directory.Exists(Global.APP_Path + "/cache1"))
        {
            System.IO.Directory.CreateDirectory(Global.APP_Path + "/cache1");
        }
        SaveSet();
    }

    /// <summary>
    /// Forwards to every button of type 1283 whose ButtonID equals skilltype.
    /// </summary>
    public void CheckActive(int skilltype)
    {
        int i = 0;
        for (i = 0; i < ButtonTrans.Count; i++)
        {
            if (ButtonTrans[i].ButtonType == 1283 && ButtonTrans[i].ButtonID == skilltype)
            {
                ButtonTrans[i].CheckActive();
            }
        }
    }


    /// <summary>
    /// 当选中一个Item时显示当前可选取的技能
    /// </summary>
    /// <param name="TargetID"></param>
    /// <param name="Flag"></param>
    public void ShowButtonSelect(int TargetID, int Flag, int panelDepth, int Postiton = -1)
    {
        // Makes sure there is one clone per button. With 12 buttons and no clones, 12 are made; if
        // clones already outnumber buttons, the count is negative and none are made.
        int falseCount = ButtonTrans.Count - ReadyEffectArr.Count;
        for (int i = 0; i < falseCount; ++i)
        {
            GameObject effect = GameObject.Instantiate<GameObject>(ReadyEffect);
            ReadyEffectArr.Add(effect.GetComponent<UITexture>());
            effect.SetActive(false);
            effect.transform.localPosition = this.ReadyEffect.transform.localPosition;
        }

        // Marks every button as selecting and overlays clone i on button i.
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            ButtonTrans[i].ButtonSelecting = true;
            if (i < ReadyEffectArr.Count)
            {
                ReadyEffectArr[i].gameObject.transform.parent = ButtonTrans[i].gameObject.transform;
                ReadyEffectArr[i].gameObject.transform.localScale = Vector3.one;
                // Overlay size depends on the button kind: 89 for special rotary buttons, 101 for
                // other rotary buttons, and 167 for buttons outside the rotary.
                if (ButtonTrans[i].isRotateContriller)
                {
                    if (ButtonTrans[i].iSpecialButton)
                    {
                        ReadyEffectArr[i].width = 89;
                        ReadyEffectArr[i].height = 89;
                    }
                    else
                    {
                        ReadyEffectArr[i].width = 101;
                        ReadyEffectArr[i].height = 101;
                    }
                }
                else
                {
                    ReadyEffectArr[i].width = 167;
                    ReadyEffectArr[i].height = 167;
                }
                // z = -2 places the overlay in front of the button's own layers.
                ReadyEffectArr[i].transform.localPosition = new Vector3(0, 0, -2);
                ReadyEffectArr[i].gameObject.SetActive(true);
            }
        }

        // Raises the panel to the caller's depth and the three groups one above it, so the buttons
        // draw over the caller's UI while selecting; EnterButtonSelect sets the groups back to 1.
        this.RotaryPanel_UIPanel.depth = panelDepth;
        SetRotaryButtonDepth(panelDepth + 1);

        if (Postiton != -1 && Global.mInterClient.mMainCharacter.mItems.ContainsKey(Postiton))
        {
            mReadyTargetItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[Postiton];
        }

        ReadyTargetID = TargetID;
        ReadyFlagID = Flag;
        // 进入热键框选状态的时候设置旋转盘图层在技能光效之上
        for (int i = 0; i < mButtonRingList.Count; ++i)
        {
            mButtonRingList[i].SetRenderQueue(RotaryPanel_UIPanel.startingRenderQueue + 30);
        }
    }

    public void SetReadyTargetItem(int Postiton)
    {
        // Stores the item only when the position is valid and present in the character's items;
        // otherwise the previous item stays.
        if (Postiton != -1 && Global.mInterClient.mMainCharacter.mItems.ContainsKey(Postiton))
        {
            mReadyTargetItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[Postiton];
        }
    }

    /// <summary>
    /// Sets the same depth on whichever of the three groups carries a UIPanel.
    /// </summary>
    private void SetRotaryButtonDepth(int depth)
    {
        UIPanel panel = this.ButtonRotary_1.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = depth;
        panel = this.ButtonRotary_2.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = depth;
        panel = this.ButtonRotary_3.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = depth;
    }

    /// <summary>
    /// 按键被选中
    /// </summary>
    /// <param name="rotaryButton"></param>
    public void ReadyButtonSelect(RotaryButton rotaryButton)
    {
        // The icon is loaded only when no preview is showing. Choosing another button during the
        // same selection just moves the preview that is already there.
        if (!ReadySkillTexture.gameObject.activeSelf)
        {
            string url;
            Material m = new Material(button_shader);
            if (ReadyFlagID == 0)
            {
                // Item icons come from the item definition's icon id; the dictionary indexer
                // throws if ReadyTargetID has no definition.
                InterMsg.InterItemDef ItemDef = Global.mInterClient.mItemDesp2[ReadyTargetID];
                url = "data/i/" + ToolsID2String.tran(ItemDef.mIconID) + ImageFormat;
            }
            else
            {
                url = "data/s/skill" + ReadyTargetID + ImageFormat;
            }
            // Async: LoadDone puts the texture on the material later, so the preview can appear
            // before its icon arrives.
            Global.netload.LoadData(url, LoadDone, m);
        }
        // Hides the mask on the first button that already holds the target.
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            if (ButtonTrans[i].ButtonID == ReadyTargetID)
            {
                ButtonTrans[i].Maskbg.gameObject.SetActive(false);
                break;
            }
        }
        ReadySkillSelectButton = rotaryButton;
        ReadySkillTexture.transform.parent = rotaryButton.gameObject.transform;
        // Preview size follows the button kind: 104 (78 for special buttons) on rotary buttons at
        // z -0.07, and 147 at z -1.1 on other buttons.
        if (ReadySkillSelectButton.isRotateContriller)
        {
            ReadySkillTexture.transform.localScale = new Vector3(104, 104, 0);
            ReadySkillTexture.transform.localPosition = new Vector3(0, 0, -0.07f);
            if (ReadySkillSelectButton.iSpecialButton)
            {
                ReadySkillTexture.transform.localScale = new Vector3(78, 78, 0);
            }
        }
        else
        {
            ReadySkillTexture.transform.localScale = new Vector3(147, 147, 0);
            ReadySkillTexture.transform.localPosition = new Vector3(0, 0, -1.1f);
        }
        // Copies the mask's world rotation, so the preview matches the turn of the rotated panel.
        ReadySkillTexture.transform.eulerAngles = ReadySkillSelectButton.Maskbg.transform.eulerAngles;

        ReadySkillTexture.gameObject.SetActive(true);
        // Sends a different UI message for items (ReadyFlagID 0) than for skills.
        if (ReadyFlagID == 0)
        {

            InterSource.Msgparam _Msg = new InterSource.Msgparam();
            _Msg.msgType = (int)InterSource.MsgType.UIFullShieldUpdateMsg;
            _Msg.param = new FullShieldUpdateMsg("角色", "背包", "enterEquipSelect", null);
            Global.mUIReceive.SendMessage("uiToui", _Msg);
        }
        else
        {
            InterSource.Msgparam _Msg = new InterSource.Msgparam();
            _Msg.msgType = (int)InterSource.MsgType.UIFullShieldUpdateMsg;
            _Msg.param = new FullShieldUpdateMsg("角色", "技能", "enterSkillSelect", null);
            Global.mUIReceive.SendMessage("uiToui", _Msg);
        }
    }

    /// <summary>
    /// Puts the downloaded texture and MaxMask on the preview material. If the download or decode
    /// fails, the renderer keeps its previous material.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] Texture = (byte[])retValue;
        Material m = (Material)param;

        if (Texture != null)
        {

            Texture2D tex = Global.byte2texture(Texture);

            if (tex != null)
            {
                m.SetTexture("_MainTex", tex);
                m.SetTexture("_Mask", MaxMask);
                ReadySkillTexture.GetComponent<Renderer>().material = m;
            }
        }
    }

    /// <summary>
    /// Ends a selection: removes the overlays, resets the selecting flags and depths, and commits
    /// the pending skill or item if a preview is showing. It always saves.
    /// </summary>
    public void EnterButtonSelect()
    {
        for (int i = ReadyEffectArr.Count - 1; i >= 0; --i)
        {
            GameObject.Destroy(ReadyEffectArr[i].gameObject);
        }
        ReadyEffectArr.Clear();
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            ButtonTrans[i].ButtonSelecting = false;
        }

        SetRotaryButtonDepth(1);

        // An active preview means ReadyButtonSelect ran, so ReadySkillSelectButton is set.
        if (ReadySkillTexture.gameObject.activeSelf)
        {
            for (int i = 0; i < ButtonTrans.Count; i++)
            {
                if (ButtonTrans[i].ButtonID == ReadyTargetID)
                {
                    ButtonTrans[i].Maskbg.gameObject.SetActive(true);
                    break;
                }
            }

            if (ReadyFlagID == 0)
            {
                // The item path needs mReadyTargetItem from ShowButtonSelect or
                // SetReadyTargetItem, and type 1027 marks the button as holding an item.
                ReadySkillSelectButton.SetButton(ReadyTargetID, 1027, mReadyTargetItem.mPosition, Global.mInterClient.mItemDesp2[ReadyTargetID].mIconID, -1);
            }
            else
            {
                // Unlike checkTrans, duplicates are counted before the new assignment, so a value
                // above 1 means two or more buttons already hold the id.
                int sameIdCount = 0;
                int lowestFlag = 10000;
                for (int i = 0; i < ButtonTrans.Count; i++)
                {
                    if (ButtonTrans[i].ButtonID == ReadyTargetID)
                    {
                        if (ButtonTrans[i].ButtonFlag < lowestFlag)
                        {
                            lowestFlag = ButtonTrans[i].ButtonFlag;
                        }
                        sameIdCount++;
                    }
                }
                if (sameIdCount > 1)
                {
                    helper_removeButton(ReadyTargetID, -1, lowestFlag);
                }

                // Skills are stored with type 1283, position -1 and their own id as icon.
                ReadySkillSelectButton.SetButton(ReadyTargetID, 1283, -1, ReadyTargetID, -1);
            }
            ReadySkillTexture.gameObject.SetActive(false);
        }

        SaveSet();
    }

    public void BeginSkillCD(int _SkillID, float _CDTime)
    {
        // Starts the cooldown only on the first button holding the skill: the mask goes full and
        // the elapsed time is reset to 0.
        for (int i = 0; i < ButtonTrans.Count; i++)
        {
            if (ButtonTrans[i].ButtonID == _SkillID)
            {
                ButtonTrans[i].mCDMask.value = 1;
                ButtonTrans[i].mCDTime = _CDTime;
                ButtonTrans[i].mCDBegin = true;
                ButtonTrans[i].mCurCDTime = 0f;
                break;
            }
        }
    }

    //常用快捷键
    public void SetKuaijiejian(int targetid, int position, int flag, int itempos = -1)
    {
        // Assigns a skill or item to ButtonTrans[position] in one step. A flag of 0 means an item,
        // whose inventory position comes from itempos.
        ReadyFlagID = flag;
        ReadyTargetID = targetid;
        if (flag == 0)//道具
        {
            SetReadyTargetItem(itempos);
        }
        // Order matters: ReadyButtonSelect activates the preview and sets the chosen button, and
        // EnterButtonSelect commits only while that preview is active.
        ReadyButtonSelect(ButtonTrans[position]);
        EnterButtonSelect();
    }

    /// <summary>
    /// Makes a group usable: it is activated and made fully opaque through its UIWidget, its
    /// colliders are enabled, and its buttons' ring effects are reactivated.
    /// </summary>
    void OpenButtonsPanel(GameObject panel)
    {
        panel.SetActive(true);
        UIWidget ButtonPanel = panel.GetComponent<UIWidget>();
        if (ButtonPanel != null)
        {
            ButtonPanel.alpha = 1;
        }

        BoxCollider[] bcs = panel.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < bcs.Length; ++i)
        {
            bcs[i].enabled = true;
        }
          RotaryButton[] rbs = panel.GetComponentsInChildren<RotaryButton>();
          for (int i = 0; i < rbs.Length; ++i)
          {
              if(rbs[i].ActiveRingEffect != null)
              rbs[i].ActiveRingEffect.SetActive(true);
          }
    }

    /// <summary>
    /// Leaves the group active but sets its UIPanel alpha to 0 and disables all child colliders, so
    /// it is invisible and ignores touches while it can still be tweened.
    /// </summary>
    void CloseButtonsPanel(GameObject panel)
    {
        panel.SetActive(true);
        UIPanel ButtonPanel = panel.GetComponent<UIPanel>();
        if (ButtonPanel != null)
        {
            ButtonPanel.alpha = 0;
        }
        BoxCollider[] bcs = panel.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < bcs.Length; ++i)
        {
            bcs[i].enabled = false;
        }
    }

    

    /// <summary>
    /// Carries skill id, start position and button index through the ultimate-skill panel's untyped
    /// callback parameter.
    /// </summary>
    private class UtimateSkillTipPanelCallBackParam
    {
        public int SkillID;
        public Vector3 StartPos;

        public int ButtonPos;
    }

}
