/*
 * Builds and drives a paged skill list for the main character. StartSkill filters the rows of
 * SkillParam.data by the character's job and merges each row with the character's owned skills and
 * skill definitions into a SkillDetail. It then places one pooled or new skillItem per skill and
 * loads that item's icon asynchronously. Clicking an item calls back into ClickSkill, which fills
 * the shared detail labels, star row, buttons and experience bar from that item's SkillDetail.
 * Paging moves mItemList horizontally in steps of 975 units with seven items per page, either
 * instantly from the arrows or frame by frame after a drag. When Init receives true, a chain of
 * guide callbacks, each named by a string, walks through selecting a skill, equipping it and
 * closing the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// Per-skill view data built by StartSkill and held by each skillItem. The -1 defaults mark values
/// that were never filled in, and ItemHander and ClickSkill hide the experience bar while mCurExp
/// or mMaxExp is still -1.
/// </summary>
public class SkillDetail
{
    public int mSkillID;
    public string mSkillName;
    public int mSkillLevel;
    public int mSkillType;
    public int mSkillStar;

    /// <summary>
    /// Starts from column 3 of the table row and may be replaced by GetSkillNeedLevel or by a [l]
    /// tag in UpdateSkillTips.
    /// </summary>
    public int mCurLevel = -1;
    public int mCurMagic = -1;
    /// <summary>
    /// Set only for owned skills below level 4, so ClickSkill shows -1 for every other skill.
    /// </summary>
    public int mNextMagic = -1;
    public int mCurCD = -1;

    public bool mIsActive;
    public int mCurExp = -1;
    public int mMaxExp = -1;
    /// <summary>
    /// mTip keeps the current description with its [l]...[/l] prefix removed. mNextTip keeps the
    /// raw text, and ClickSkill strips the tag when it displays it.
    /// </summary>
    public string mTip = string.Empty;
    public string mNextTip = string.Empty;
}
/// <summary>
/// Holds label references only and has no behaviour of its own.
/// </summary>
public class SkillDataPanel : MonoBehaviour
{
    public UILabel Label_Explain;
    public UILabel Label_Level;
    public UILabel Label_Name;
    public UILabel Label_Type;
    public UILabel Label_Exp;

}
public class Skill : CustomBehavior
{
    public UIPanel mItemList;
    public GameObject skillItem;
    public Shader Item_Shader;
    public Texture2D maskTex;
    /// <summary>
    /// ClickSkill turns these on from the start of the list, one per point of mSkillStar, up to the
    /// list's length.
    /// </summary>
    public List<GameObject> mCurSkillStar = new List<GameObject>();

    /// <summary>
    /// Step in local x units that MoveTo adds each frame while sliding between pages.
    /// </summary>
    private float distancePerFrame = 10;

    /// <summary>
    /// Items hidden by StartSkill for reuse. ItemHander takes from the front of this list before
    /// instantiating a new item.
    /// </summary>
    private List<GameObject> ItemPool = new List<GameObject>();
    /// <summary>
    /// Items of the current build in creation order. Item i sits at x = i * 138.5 - 205 under
    /// mItemList.
    /// </summary>
    public List<skillItem> ItemArr = new List<skillItem>();
    public SkillDataPanel DatePanel = null;

    public Transform mTargetTip = null;

    public int mCurSkillID;
    public UILabel mCurSkillName;
    public UILabel mCurSkillNeedLevel;
    public UILabel mCurSkillNeedLevelTip;
    public UILabel mCurSkillNeedMagic;
    public UILabel mCurSkillCDTime;
    public UILabel mCurSkillTips;
    public UILabel mCurSkillState;
    public UILabel mCurSkillStateTip;
    public GameObject mCurSkillBuyButton;
    public GameObject mCurSkillOtherButton;
    public UISprite mCurSkillOtherButtonSprite;
    public UILabel mCurSkillOtherButtonLbl;

    public GameObject mNextSkillParamPanel;
    public UILabel mNextSkillNeedLevel;
    public UILabel mNextSkillNeedLevelTip;
    public UILabel mNextSkillNeedMagic;
    public UILabel mNextSkillNeedCDTime;
    public UILabel mNextSkillState;
    public UILabel mNextSkillTips;

    public UISlider mScroll;
    /// <summary>
    /// Set true 0.1 seconds after the default selection, which itself runs 0.1 seconds after the
    /// list is built.
    /// </summary>
    public bool GetData;
    public GameObject GrayBg;
    public UIPanel mGrayPanel;

    //技能经验
    public UILabel expLabel;
    public GameObject expWhole;
    public AfScrollView skillParent;
    public UISprite expFront;


    public GameObject leftArrow;
    public GameObject rightArrow;

    public GameObject tuijianzhishu;

    /// <summary>
    /// Slot counter advanced by SetItem for each placed item. StartSkill copies it into skillNum,
    /// which the paging code divides into pages of seven.
    /// </summary>
    private int genItemIndex = 0;
    private int skillNum = 0;
    /// <summary>
    /// Zero-based page on show. MoveTo and MoveTo2 recompute it from the target x as -x / 975, so x
    /// = -1950 gives page 2.
    /// </summary>
    private int curPageIndex = 0;

    /// <summary>
    /// Set by Init. While it is true, SetItem records the guide skill's position and ID, and
    /// OpenGrayPanel passes the flag on to the gray panel.
    /// </summary>
    private bool guide;     //技能教导
    /// <summary>
    /// The gray panel most recently created by OpenGrayPanel; the guide steps after the equip click
    /// read it.
    /// </summary>
    private ShortcutGrayPanel shortGrayPanel;
    private Vector3 skillPosition;      //技能指引
    private int guideId;

    public Transform zhuangbeibtn;
    private UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// Returns true only for IDs 401, 103 and 504, the same IDs that SetItem picks as the guide
    /// target.
    /// </summary>
    public static bool IsFirstGetZhudongjineng(int id)
    {
        if (id == 401 || id == 103 || id == 504)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Wires the arrows and builds the list synchronously. GuideDeal runs 0.3 seconds later, after
    /// the list has been built and the guide target recorded.
    /// </summary>
    void Start()
    {
        // Cached before StartSkill runs, because SetItem reads its Rotary for every item.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

        UIEventListener.Get(leftArrow).onClick = OnLeftArrowClick;
        UIEventListener.Get(rightArrow).onClick = OnRightArrowClick;

        StartSkill();
        Invoke("GuideDeal", 0.3f);
    }

    /// <summary>
    /// Shows the first guide step only when Init enabled the guide and a guide panel exists. The
    /// callback names passed to ShowGuide, here and in the steps below, are plain strings paired
    /// with this gameObject, so each handler's name must stay equal to its string.
    /// </summary>
    void GuideDeal()
    {
        if (guide && Global.uiMsgReceive.GuidePanel != null)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(skillPosition, "yuan", 120, 120, 3, gameObject, "JinengiGuide_Click", null, "点击技能", 99, 0);
        }
    }

    /// <summary>
    /// Second step: GuildClick selects the guide skill so the detail panel shows it, then the guide
    /// points at the equip button.
    /// </summary>
    void JinengiGuide_Click()
    {
        GuildClick();
        Global.uiMsgReceive.GuidePanel.ShowGuide(zhuangbeibtn, "kuang", 194, 88, 0, gameObject, "ZhuangbeiGuide_Click", null, "点击装备", 99, 0);
    }

    /// <summary>
    /// Third step: TrySkillSelect creates the gray panel and stores it in shortGrayPanel before the
    /// next line reads its zhiyinbtn. Swapping the two lines would read the previous panel or null.
    /// </summary>
    void ZhuangbeiGuide_Click()
    {
        TrySkillSelect(guideId);
        Global.uiMsgReceive.GuidePanel.ShowGuide(shortGrayPanel.zhiyinbtn, "yuan", 90, 90, 0, gameObject, "ZhuangbeiGuide2_Click", null, "点击此处", 99, 0);
    }

    void ZhuangbeiGuide2_Click()
    {
        // Fourth step: calls KuaijielanClick with "0" on the gray panel, then points the guide at
        // the full-shield window's close control.
        shortGrayPanel.KuaijielanClick("0");
        Global.uiMsgReceive.GuidePanel.ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetCloseTransform(), "yuan", 90, 90, 2, gameObject, "ZhuangbeiGuideClose_Click", null, "点击关闭", 99, 0);
    }

    /// <summary>
    /// Final step. Clearing guide first keeps OnDestroy from closing the guide a second time; a
    /// FullShieldFormMsg with 1 is then sent and the guide is closed with true.
    /// </summary>
    void ZhuangbeiGuideClose_Click()
    {
        guide = false;
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, null));
        Global.uiMsgReceive.GuidePanel.CloseGuide(true);
    }

    void OnDestroy()
    {
        // If the window is destroyed partway through the guide, the guide is closed with false
        // instead of the true that the final step uses.
        if (guide)
        {
            Global.uiMsgReceive.GuidePanel.CloseGuide(false);
        }
    }

    /// <summary>
    /// A null param leaves guide false. Any other param must be a boxed bool, or the cast throws.
    /// </summary>
    public override void Init(object param)
    {
        if (param == null)
            return;

        guide = (bool)param;
    }

    void Update()
    {
    }

    /// <summary>
    /// Jumps instantly to the previous page. For curPageIndex 2 the target is (2 - 1) * 975 * -1 =
    /// -975.
    /// </summary>
    private void OnLeftArrowClick(GameObject obj)
    {
        if (curPageIndex == 0)
            return;

        float desPos = (curPageIndex - 1) * 975 * -1;
        MoveTo2(desPos);
    }

    /// <summary>
    /// Pages hold seven items, rounded up: 15 skills give 3 pages (last index 2) and 14 give 2. The
    /// click is ignored on the last page.
    /// </summary>
    private void OnRightArrowClick(GameObject obj)
    {
        int maxPage = 0;
        if (skillNum % 7 == 0)
        {
            maxPage = skillNum / 7;
        }
        else
        {
            maxPage = skillNum / 7 + 1;
        }
        int maxPageIndex = maxPage - 1;

        if (curPageIndex == maxPageIndex)
            return;

       
        float desPos = (curPageIndex + 1) * 975 * -1;
        MoveTo2(desPos);
    }

    /// <summary>
    /// 获取技能配置表
    /// </summary>
    private void StartSkill()
    {
        // Per-row flag that is true when the row's skill ID belongs to the main character's job.
        bool iscontinue=false;
        // Existing items are hidden and pooled before the rebuild, so ItemArr holds only the items
        // of this build.
        for (int j = 0; j < ItemArr.Count; j++)
        {
            ItemArr[j].gameObject.SetActive(false);
            ItemPool.Add(ItemArr[j].gameObject);
        }
        ItemArr.Clear();
        // Without a client or main character the list stays empty and defaultClick is not
        // scheduled.
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }
        // Each row is one skill. Column 0 is the ID, 1 goes to mSkillType, 2 to mCurCD, 3 to
        // mCurLevel and 4 to mSkillStar; columns 5 and 6 feed the cost of unowned skills.
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int skillID = SkillParam.data[i, 0];
            int job=Global.mInterClient.mMainCharacter.mJob;
           
            // Job 100 keeps IDs 101-199, job 101 keeps 401-499 and job 102 keeps 501-599, and IDs
            // 100 and 800 are kept for each of these jobs. Any other job logs and returns from the
            // whole method, so skillNum is not updated and defaultClick is not scheduled.
            switch (job)
            {
                case 100:
                    if ((skillID > 100 && skillID < 200) || (skillID == 100 || skillID == 800))
                    {
                        iscontinue = true;
                    }
                    else
                    {
                        iscontinue = false;
                    }
                    break;
                case 101:
                    if ((skillID > 400 && skillID < 500) || (skillID == 100 || skillID == 800))
                    {
                        iscontinue = true;
                    }
                    else
                    {
                        iscontinue = false;
                    }
                    break;
                case 102:
                    if ((skillID > 500 && skillID < 600) || (skillID == 100 || skillID == 800))
                    {
                        iscontinue = true;
                    }
                    else
                    {
                        iscontinue = false;
                    }
                    break;
                default:
                    Debug.Log("Skill Init Error! Job = " + job);
                    iscontinue = false;
                    return;
            }
            if (iscontinue)
            {
                int skillType = SkillParam.data[i, 1];

                SkillDetail skillDetail = new SkillDetail();

                // Starting at 0 means an owned skill without a definition entry shows a cost of 0.
                skillDetail.mCurMagic = 0;
                skillDetail.mCurLevel = SkillParam.data[i, 3];//获取本级的需要等级
                skillDetail.mSkillStar = SkillParam.data[i, 4];
                // Three cases follow. An owned skill takes its level, experience and costs from
                // the character's data. ID 800, when not owned, is shown active at level 1 with no
                // cost or cooldown. Any other unowned skill is shown inactive at level 1.
                if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(skillID))//由技能ID查找对应技能
                {
                    InterSkill inter_skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[skillID];//取得对应技能对象
                    lock (Global.mInterClient.mSkillDesp)
                    {
                        if (Global.mInterClient.mSkillDesp.ContainsKey(skillID))//判断技能是否存在
                        {
                            InterSkillDef tmp = Global.mInterClient.mSkillDesp[skillID] as InterSkillDef;
                            // Integer arithmetic: with spell_def 10, spell 20 and level 1 the cost
                            // is 10 + 20 * 2 / 4 = 20, and the next level's cost is 10 + 20 * 3 /
                            // 4 = 25.
                            skillDetail.mCurMagic = tmp.spell_def + tmp.spell * (inter_skill.mLevel + 1) / 4;//获取当前技能的消耗
                            if (inter_skill.mLevel < 4)//当等级小于4级时可能有下一级
                            {
                                skillDetail.mNextMagic = tmp.spell_def + tmp.spell * (inter_skill.mLevel + 2) / 4;//获取下一级的消耗
                            }
                        }
                    }
                    skillDetail.mSkillID = inter_skill.mTypeID;
                    skillDetail.mSkillLevel = inter_skill.mLevel;//获取当前激活的技能的的技能等级
                    skillDetail.mCurExp = inter_skill.mExp;//现在经验
                    skillDetail.mSkillType = skillType;
                    skillDetail.mIsActive = true;
                    skillDetail.mCurCD = SkillParam.data[i, 2];

                    skillDetail.mMaxExp = get_skill_max_Exp(skillDetail.mSkillID, skillDetail.mSkillLevel);//获取下一级的最大经验
                    // Above level 1 the required level comes from the definition; otherwise the
                    // table value set earlier stays.
                    if (inter_skill.mLevel > 1)
                    {
                        skillDetail.mCurLevel = GetSkillNeedLevel(skillDetail.mSkillID, skillDetail.mSkillLevel);
                        
                    }
                    ItemHander(skillDetail);

                }
                else if (skillID == 800)//特殊技能800
                {
                    skillDetail.mSkillID = skillID;
                    skillDetail.mSkillLevel = 1;
                    skillDetail.mCurExp = -1;
                    skillDetail.mSkillType = skillType;
                    skillDetail.mIsActive = true;
                    skillDetail.mCurCD = 0;
                    skillDetail.mCurMagic = 0;
                    
                    ItemHander(skillDetail);
                }
                else
                {
                    skillDetail.mSkillID = skillID;
                    skillDetail.mSkillLevel = 1;
                    skillDetail.mCurExp = -1;
                    skillDetail.mSkillType = skillType;
                    skillDetail.mIsActive = false;
                    skillDetail.mCurCD = SkillParam.data[i, 2];
                    // Same formula as for owned skills evaluated at level 1, with column 6 in
                    // place of spell_def and column 5 in place of spell. Values 10 and 20 give 10
                    // + 20 * 2 / 4 = 20.
                    skillDetail.mCurMagic = SkillParam.data[i, 6] + SkillParam.data[i, 5] * 2 / 4;
                    
                    ItemHander(skillDetail);
                }
            }

        }
        // skillNum counts the items placed, which all page arithmetic depends on. The default
        // selection follows 0.1 seconds later.
        skillNum = genItemIndex;
        Invoke("defaultClick", 0.1f);
    }
    /// <summary>
    /// 默认选择第一个技能
    /// </summary>
    private void defaultClick()
    {
        // Selects the first item through its own click handler, which calls back into ClickSkill.
        // It then resets to page 0, refreshes the arrows and raises GetData 0.1 seconds later.
        ItemArr[0].OnClick();
        curPageIndex = 0;
        UpdateArrowShow();
        Invoke("GetGuildTipData", 0.1f);
    }
	
	/// <summary>
	/// Clicks each item whose ID equals guideId as recorded by SetItem; with no match nothing is
	/// selected.
	/// </summary>
	private void GuildClick()
	{
		for (int i = 0; i < ItemArr.Count; i++)
		{
			if (ItemArr[i].mSkillDetail.mSkillID == guideId)
			{
				ItemArr[i].OnClick();
			}
		}
	}

    /// <summary>
    /// 标记数据已获取
    /// </summary>
    private void GetGuildTipData()
    {
        GetData = true;
    }
    /// <summary>
    /// 生成技能物体并加载技能图标
    /// </summary>
    /// <param name="skillDetail"></param>
    private void ItemHander(SkillDetail skillDetail)
    {
        // The icon path is built from the skill ID, so ID 103 gives data/s/skill103.jpg.
        string url = "data/s/skill" + skillDetail.mSkillID + ".jpg";


        GameObject item;
        // Pooled items are rescaled here and re-parented and repositioned by SetItem, so no old
        // placement carries over.
        if (ItemPool.Count > 0)
        {
            item = ItemPool[0];
            ItemPool.RemoveAt(0);
        }
        else
        {
            item = Instantiate(skillItem) as GameObject;
        }
        item.transform.localScale = Vector3.one;
        skillItem si = item.GetComponent<skillItem>();

        // SkillName is indexed with the ID as a string, so each filtered ID needs an entry there.
        skillDetail.mSkillName = SkillParam.SkillName[skillDetail.mSkillID.ToString()];

        // The shared experience label and bar are written for each item in turn, so after the
        // build they show the last item's values until ClickSkill overwrites them.
        expLabel.text = skillDetail.mCurExp + "/" + skillDetail.mMaxExp;
        float desFillAmount = get_skill_Exp(skillDetail.mSkillID, skillDetail.mSkillLevel, skillDetail.mCurExp);
        expFront.fillAmount = desFillAmount;

        if (skillDetail.mCurExp == -1 || skillDetail.mMaxExp == -1)
        {
            expWhole.SetActive(false);
        }
        else
        {
            expWhole.SetActive(true);
        }

        SetItem(item, skillDetail);
        // The icon loads asynchronously. LoadDone1 receives the skillItem back as its param and
        // fills the sprite after SetItem has already placed the item.
        Global.netload.LoadData(url, LoadDone1, si, false);
    }
    /// <summary>
    /// Leaves the icon untouched when no bytes arrive or they fail to decode. Otherwise it builds a
    /// new material from Item_Shader with the decoded texture as main texture and maskTex as _Mask,
    /// and sizes the sprite to 80 by 80.
    /// </summary>
    private void LoadDone1(object retValue, object param)
    {
        byte[] value = (byte[])retValue;
        skillItem si = (skillItem)param;
        if (value == null)
        {
            return;
        }
        Texture2D t = Global.byte2texture(value);
        if (t == null)
        {
            return;
        }
        Material mat = new Material(Item_Shader);
        mat.mainTexture = t;
        mat.SetTexture("_Mask", maskTex);
        si.spr.material = mat;
        si.spr.transform.localScale = Vector3.one;
        si.spr.width = 80;
        si.spr.height = 80;
    }
    /// <summary>
    /// 设置物体
    /// </summary>
    /// <param name="item"></param>
    /// <param name="skillDetail"></param>
    private void SetItem(GameObject item, SkillDetail skillDetail)
    {
        skillItem si = item.GetComponent<skillItem>();
        // Position follows the slot counter: slot 0 sits at x = -205 and slot 3 at 3 * 138.5 - 205
        // = 210.5, all at y = 27. The counter is advanced right after, so it equals the number of
        // items placed.
        item.transform.parent = mItemList.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(genItemIndex * 138.5f - 205f, 27, 0);
        item.GetComponent<AfDragScrollView>().scrollView = skillParent;
        genItemIndex++;
        // The item gets its back-reference to this Skill before init and is then added to ItemArr,
        // where ChangeBg, GuildClick and the button-state methods look items up.
        si._Skill = this;
        si.init(skillDetail, transform);
        si._RotaryContrillers = _UIMsgReceive.Rotary;
        ItemArr.Add(si);
        // Names are 1-based: the first item's name is 1_Item followed by the skill name.
        item.name = ItemArr.Count + "_Item" + skillDetail.mSkillName;

        // With the guide on, an item with ID 401, 103 or 504 supplies skillPosition and guideId.
        // Each job's ID range contains exactly one of these IDs.
        if (guide)
        {
            if (skillDetail.mSkillID == 401 || skillDetail.mSkillID == 103 || skillDetail.mSkillID == 504)
            {
                skillPosition = si.spr.transform.position;
                guideId = skillDetail.mSkillID;
            }
        }


    }

    /// <summary>
    /// 得到最大经验
    /// </summary>
    /// <param name="skill_id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    private int get_skill_max_Exp(int skill_id, int level)
    {
        // Maps the current level to the experience needed for the next one: level 0 reads
        // L1_train, 1 reads L2_train and 2 reads L3_train. Level 3, any other level, or an ID with
        // no definition returns -1, which hides the experience bar.
        int max_Exp = -1;
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int key in Global.mInterClient.mSkillDesp.Keys)
            {
                if (key == skill_id)
                {
                    InterSkillDef skillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[key];
                    if (level == 0)
                    {
                        max_Exp = skillDef.L1_train;
                    }
                    if (level == 1)
                    {
                        max_Exp = skillDef.L2_train;
                    }
                    if (level == 2)
                    {
                        max_Exp = skillDef.L3_train;
                    }
                    if (level == 3)
                    {
                        max_Exp = -1;
                    }
                    break;
                }
            }
        }
        return max_Exp;
    }

    private int GetSkillNeedLevel(int skillID, int targetLevel)
    {
        // Target levels 1 to 3 map to L1_need, L2_need and L3_need. Any other target, or a missing
        // definition, gives 0; ClickSkill asks for level + 1, so a level 3 skill gets 0.
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int key in Global.mInterClient.mSkillDesp.Keys)
            {
                if (key != skillID)
                    continue;

                InterSkillDef skillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[key];
                switch (targetLevel)
                {
                    case 1:
                        return skillDef.L1_need;
                    case 2:
                        return skillDef.L2_need;
                    case 3:
                        return skillDef.L3_need;
                    default:
                        return 0;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 得到当前经验
    /// </summary>
    /// <param name="skill_id"></param>
    /// <param name="level"></param>
    /// <param name="exp"></param>
    /// <returns></returns>
    public float get_skill_Exp(int skill_id, int level, int exp)
    {
        // Returns the bar fill as experience over the next level's training total, so level 1 with
        // exp 30 and L2_train 120 gives 0.25. Level 3 shows as full (1), and other levels or
        // missing definitions return -1.
        float desFillAmount = -1f;
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int key in Global.mInterClient.mSkillDesp.Keys)
            {
                if (key == skill_id)
                {
                    InterSkillDef skillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[key];
                    if (level == 0)
                    {
                        desFillAmount = ((float)exp / (float)skillDef.L1_train);
                        return desFillAmount;
                    }
                    if (level == 1)
                    {
                        desFillAmount = ((float)exp / (float)skillDef.L2_train);
                        return desFillAmount;
                    }

                    if (level == 2)
                    {
                        desFillAmount = ((float)exp / (float)skillDef.L3_train);
                        return desFillAmount;
                    }
                    if (level == 3)
                    {
                        desFillAmount = 1;
                        return desFillAmount;
                    }
                    break;
                }
            }
        }
        return desFillAmount;
    }

    /// <summary>
    /// 把<br>替换去除
    /// </summary>
    /// <param name="desp"></param>
    private string stringHander(string desp)
    {
        // Removes each <br> occurrence; null or empty text is returned as given.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", string.Empty);
        }
        return desp;
    }



    /// <summary>
    /// 更新技能文字信息
    /// </summary>
    public void UpdateSkillTips(Dictionary<string, object> param)
    {
        // Expects the keys iVersion, iSkillId, strSkillDesp1 and strSkillDesp2 holding int and
        // string values. An iVersion of -1 means there is nothing to apply.
        int iVersion = (int)param["iVersion"];
        int iSkillId = (int)param["iSkillId"];
        string strSkillDesp1 = (string)param["strSkillDesp1"];
        string strSkillDesp2 = (string)param["strSkillDesp2"];
        if (iVersion == -1)
            return;

        for (int i = 0; i < ItemArr.Count; i++)
        {
            if (ItemArr[i].mSkillDetail.mSkillID != iSkillId)
                continue;

            // A description that starts with [l]N[/l] carries the required level: [l]150[/l]Slash
            // stores 150 in mCurLevel, shows [1转]50 and keeps Slash as the text. The +4 skips the
            // four characters of [/l].
            if (strSkillDesp1.Contains("[l]"))
            {
                int cur_level = GetLevelFromL(strSkillDesp1);
                ItemArr[i].mSkillDetail.mCurLevel = cur_level;
                mCurSkillNeedLevel.text = MakeLevelStr(cur_level);
                int indexOfEnd = strSkillDesp1.IndexOf("[/l]");
                strSkillDesp1 = strSkillDesp1.Substring(indexOfEnd + 4);
            }
            // These labels are written directly, whichever item is currently selected.
            mCurSkillTips.text = strSkillDesp1;
            ItemArr[i].mSkillDetail.mTip = strSkillDesp1;
            // mNextTip is stored before its tag is stripped, so ClickSkill can parse the
            // next-level requirement from it again.
            ItemArr[i].mSkillDetail.mNextTip = strSkillDesp2;
            if (strSkillDesp2.Contains("[l]"))
            {
                int next_level = GetLevelFromL(strSkillDesp2);
                mNextSkillNeedLevel.text = MakeLevelStr(next_level);
                int indexOfEnd = strSkillDesp2.IndexOf("[/l]");
                strSkillDesp2 = strSkillDesp2.Substring(indexOfEnd + 4);
            }

            mNextSkillTips.text = strSkillDesp2;
            break;
        }
    }

    /// <summary>
    /// Skips exactly three characters, so the [l] tag must open the string. The text up to [/l]
    /// must parse as an integer, or int.Parse throws.
    /// </summary>
    private int GetLevelFromL(string content)
    {
        string level = content.Substring(3);
        int indexOfEnd = level.IndexOf("[/l]");
        level = level.Substring(0, indexOfEnd);
        return int.Parse(level);
    }

    /// <summary>
    /// 是否拥有终极技能
    /// </summary>
    /// <returns></returns>
    public static bool HaveUtimateSkill()
    {
        // Checks the character's owned skills for 514, 414 or 106, the IDs that ClickSkill gives
        // their own heading and a buy button.
        if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(514) || Global.mInterClient.mMainCharacter.mSkills.ContainsKey(414) || Global.mInterClient.mMainCharacter.mSkills.ContainsKey(106))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 点击某个技能条目
    /// </summary>
    /// <param name="skillItem"></param>
    /// <param name="skillDetail"></param>
    public void ClickSkill(Transform skillItem, SkillDetail skillDetail)
    {
        mCurSkillTips.text = string.Empty;
        mNextSkillTips.text = string.Empty;
		
        // mCurSkillID records the selection for FitOutSkill and removeRotaryButton.
        mCurSkillID = skillDetail.mSkillID;
		
		// IDs 514, 414 and 106 get their own heading; otherwise type 0 gets one heading and any
		// other type the remaining one.
		if (skillDetail.mSkillID == 514 || skillDetail.mSkillID == 414 || skillDetail.mSkillID == 106)
		{
			mCurSkillName.text = "终极技能";
		}
		else if (skillDetail.mSkillType == 0)
        {
            mCurSkillName.text = "主动技能";
        }
        else
        {
            mCurSkillName.text = "被动技能";
        }
        
        // A required level of 0 or below shows as 1. The label text is then parsed back and
        // reformatted, so 250 becomes [2转]50.
        mCurSkillNeedLevel.text = skillDetail.mCurLevel > 0 ? skillDetail.mCurLevel.ToString() : "1";
        mCurSkillNeedLevel.text = MakeLevelStr(int.Parse(mCurSkillNeedLevel.text));
        mCurSkillNeedMagic.text = skillDetail.mCurMagic > 0 ? skillDetail.mCurMagic.ToString() : "0";
        mCurSkillCDTime.text = skillDetail.mCurCD.ToString();
        mCurSkillTips.text = skillDetail.mTip;

        // The next-level requirement comes from the definition, but a [l] tag in mNextTip
        // overrides it below.
        int nextLevelNeedLevel = GetSkillNeedLevel(skillDetail.mSkillID, skillDetail.mSkillLevel + 1);
        mNextSkillNeedLevel.text = MakeLevelStr(nextLevelNeedLevel);
        mNextSkillNeedMagic.text = skillDetail.mNextMagic.ToString();
        mNextSkillNeedCDTime.text = skillDetail.mCurCD.ToString();
        mNextSkillState.text = (skillDetail.mSkillLevel + 1).ToString();

        if (skillDetail.mNextTip.Contains("[l]"))
        {
            int next_level = GetLevelFromL(skillDetail.mNextTip);
            mNextSkillNeedLevel.text = MakeLevelStr(next_level);

            int indexOfEnd = skillDetail.mNextTip.IndexOf("[/l]");
            mNextSkillTips.text = skillDetail.mNextTip.Substring(indexOfEnd + 4);
        }
        else
        {
            mNextSkillTips.text = skillDetail.mNextTip;
        }


        // Shows the first mSkillStar stars and hides the rest, so 3 stars of 5 turn indices 0-2 on
        // and 3-4 off. At 0 stars the star objects keep their previous state and only
        // tuijianzhishu is hidden.
        int num = skillDetail.mSkillStar;
        if (num > 0)
        {
            for (int i = 0; i < mCurSkillStar.Count; i++)
            {
                mCurSkillStar[i].SetActive(false);
                if (num > 0)
                {
                    mCurSkillStar[i].SetActive(true);
                    num--;
                }
            }
            tuijianzhishu.SetActive(true);
        }
        else
        {
            tuijianzhishu.SetActive(false);
        }

        if (skillDetail.mIsActive)//是否激活
        {
            mCurSkillOtherButton.SetActive(true);
            mCurSkillState.text = skillDetail.mSkillLevel.ToString();
            mCurSkillStateTip.text = "当前效果";
            mCurSkillNeedLevel.text = mCurSkillNeedLevel.text;
            mCurSkillNeedLevelTip.text = "需要等级：";
            // FitOutSkill compares the label with this exact text to choose equipping over
            // removal.
            mCurSkillOtherButtonLbl.text = "装备";
        }
        else//没激活
        {
            mCurSkillOtherButton.SetActive(false);
            mCurSkillState.text = "[ff0000]未激活[-]";
            mCurSkillStateTip.text = "[ff0000]当前效果[-]";
            mCurSkillNeedLevelTip.text = "需要等级：";
        }

        // The buy button appears only for the three special IDs while they are inactive. For other
        // skills, a non-zero type hides the equip button again.
        mCurSkillBuyButton.SetActive(false);
        if (skillDetail.mSkillID == 514 || skillDetail.mSkillID == 414 || skillDetail.mSkillID == 106)
        {
            if (!skillDetail.mIsActive)
            {
                mCurSkillBuyButton.SetActive(true);
            }
        }
        else
        {
            if (skillDetail.mSkillType != 0)
            {
                mCurSkillOtherButton.SetActive(false);
            }
        }


        // IDs 100 and 800, level 3 skills and inactive skills get no next-level panel.
        // CheckSpecialSkill runs afterwards and can reverse this for its IDs.
        if (skillDetail.mSkillID == 100 || skillDetail.mSkillID == 800 || skillDetail.mSkillLevel == 3 || !skillDetail.mIsActive)
        {
            mNextSkillParamPanel.SetActive(false);
        }
        else
        {
            mNextSkillParamPanel.SetActive(true);
        }

        // Same experience display as ItemHander: a -1 on either side hides the bar.
        expLabel.text = skillDetail.mCurExp + "/" + skillDetail.mMaxExp;
        float desFillAmount = get_skill_Exp(skillDetail.mSkillID, skillDetail.mSkillLevel, skillDetail.mCurExp);
        expFront.fillAmount = desFillAmount;

        if (skillDetail.mCurExp == -1 || skillDetail.mMaxExp == -1)
        {
            expWhole.SetActive(false);
        }
        else
        {
            expWhole.SetActive(true);
        }

        // Runs after the generic visibility rules so that its per-ID settings take effect.
        CheckSpecialSkill(skillDetail);

        ChangeBg(skillItem.gameObject);
    }

    /// <summary>
    /// Levels up to 100 are shown plainly; above that, each 100 removed adds one to the prefix
    /// count. 250 gives [2转]50, while 200 gives [1转]100 because the loop stops at exactly 100.
    /// </summary>
    private string MakeLevelStr(int level)
    {
        if (level <= 100)
            return level.ToString();

        int zhuancount = 0;
        while (level > 100)
        {
            level -= 100;
            zhuancount += 1;
        }

        return "[" + zhuancount + "转]" + level;
    }

    /// <summary>
    /// 特殊技能的经验条和下一级信息显示处理
    /// </summary>
    /// <param name="skillDetail"></param>

    private void CheckSpecialSkill(SkillDetail skillDetail)
    {
        // 108 hides the experience bar, and at level 2 also the next-level panel. For 508, 509 and
        // 412, level 3 shows the next-level panel again, undoing ClickSkill's level-3 rule, level
        // 4 hides it, and both levels hide the bar. Other levels and IDs keep ClickSkill's
        // settings.
        switch (skillDetail.mSkillID)
        {
            case 108:
                {
                    expWhole.SetActive(false);
                    if (skillDetail.mSkillLevel == 2)
                    {
                        mNextSkillParamPanel.SetActive(false);
                    }

                }
                break;
            case 508:
            case 509:
            case 412:
                {
                    switch (skillDetail.mSkillLevel)
                    {
                        case 3:
                            mNextSkillParamPanel.SetActive(true);
                            expWhole.SetActive(false);
                            break;
                        case 4:
                            mNextSkillParamPanel.SetActive(false);
                            expWhole.SetActive(false);
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 技能列表背景更改
    /// </summary>
    /// <param name="selectItem"></param>
    private void ChangeBg(GameObject selectItem)
    {
        // The matching item gets the xuanzhong sprite and every other item gets jinengk2.
        for (int i = 0; i < ItemArr.Count; i++)
        {
            if (ItemArr[i].gameObject == selectItem)
            {
                ItemArr[i].newBg.spriteName = "xuanzhong";
            }
            else
            {
                ItemArr[i].newBg.spriteName = "jinengk2";
            }
        }
    }

    public void BuySkill()
    {
        // Reads the enabled-window list stored under the windownid key. When the menu entry is
        // valid, a FullShieldFormMsg with 0 opens the window; otherwise an alert is shown.
        List<int> InfoMenuList = Global.mInterClient.mEnable_Window["windownid"] as List<int>;
        if (AfWindowMgr.CheckActivityMenuValid("终极技能", InfoMenuList) == true)
        {
            FullShieldWindowMsg shieldMsg = new FullShieldWindowMsg("终极技能", null, null, "menu_others");


            InterSource.Msgparam param1 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, shieldMsg);
            _UIMsgReceive.uiToui(param1);
        }
        else
        {
            Global.Alert("终极技能暂时未开放");
        }
    }

    /// <summary>
    /// Chooses by the label's current text: the equip text opens the gray panel for mCurSkillID,
    /// and any other text removes that skill from the rotary.
    /// </summary>
    public void FitOutSkill()
    {
        if (mCurSkillOtherButtonLbl.text.Equals("装备"))
        {
            TrySkillSelect(mCurSkillID);
        }
        else
        {
            removeRotaryButton(mCurSkillID);
        }
    }

    public void TrySkillSelect(int SkillID)
    {
        OpenGrayPanel(SkillID);
    }

    public void enterSkillSelect()
    {
    }

    /// <summary>
    /// Counts the rotary buttons carrying this ID and keeps the lowest ButtonFlag, starting from
    /// 10000. helper_removeButton is called only when more than two buttons match, so three buttons
    /// with flags 5, 2 and 7 are removed with flag 2.
    /// </summary>
    public void removeRotaryButton(int id)
    {
        int num = 0;
        int fla = 10000;
        for (int i = 0; i < _UIMsgReceive.Rotary.ButtonTrans.Count; i++)
        {
            if (_UIMsgReceive.Rotary.ButtonTrans[i].ButtonID == id)
            {
                if (_UIMsgReceive.Rotary.ButtonTrans[i].ButtonFlag < fla)
                {
                    fla = _UIMsgReceive.Rotary.ButtonTrans[i].ButtonFlag;
                }
                num++;
            }
        }

        if (num > 2)
        {
            _UIMsgReceive.Rotary.helper_removeButton(id, -1, fla);
        }

        for (int i = 0; i < ItemArr.Count; i++)
        {
            if (ItemArr[i].mSkillDetail.mSkillID == id)
            {
                // For IDs 103 and 104, if the owned skill's mParam1 is 0, UseSkill is sent with
                // the character's own ID as target.
                if (id == 103 || id == 104)
                {
                    lock (Global.mInterClient.mMainCharacter.mSkills)//技能
                    {
                        if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(id))//判断是否有该技能
                        {
                            InterSkill skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[id];//获取该技能
                            if (skill != null && skill.mParam1 == 0)
                            {

                                Global.mInterClient.UseSkill(id, 0, 0, Global.mInterClient.mMainCharacter.mID);
                            }
                        }
                    }
                }
                // The label is reset only when the removed skill is the one shown in the detail
                // panel.
                if (id == mCurSkillID)//判断是否与技能信息面板的id一致
                {
                    mCurSkillOtherButtonLbl.text = "装备";

                }
            }
        }
    }

    /// <summary>
    /// Resets every item to state 0, then sets 1 on each item whose ID matches any rotary button,
    /// checking each button against each item.
    /// </summary>
    private void SetItemOtherButtonStat()
    {
        int i = 0;
        for (i=0; i < ItemArr.Count;i++)
        {
            ItemArr[i].SetOtherButton(0);//设置所有技能为未选择状态
        }
        for (int ibut=0;ibut< _UIMsgReceive.Rotary.ButtonTrans.Count;ibut++)
        {
            for (i = 0; i < ItemArr.Count; i++)
            {
                if (_UIMsgReceive.Rotary.ButtonTrans[ibut].ButtonID == ItemArr[i].mSkillDetail.mSkillID)
                {
                    ItemArr[i].SetOtherButton(1);//已装备
                }
            }
        }
       
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }


    /// <summary>
    /// Decides after a drag whether to change page. More than 100 units right of the current page's
    /// x moves back a page, more than 100 left moves forward, and otherwise the list snaps to the
    /// current page. Page 1 rests at -975, so at x = -850 the difference is 125 and MoveTo slides
    /// to page 0 at x = 0. On the first or last page the snap applies instead.
    /// </summary>
    public void CheckSkillPanelPosition()
    {
        float desPos = curPageIndex * 975 * -1;

        int maxPage = 0;
        if (skillNum % 7 == 0)
        {
            maxPage = skillNum / 7;
        }
        else
        {
            maxPage = skillNum / 7 + 1;
        }

        int maxPageIndex = maxPage - 1;

        if (mItemList.transform.localPosition.x - desPos > 100)
        {
            if (curPageIndex != 0)
            {
                float tempDesPos = (curPageIndex - 1) * 975 * -1;
                StartCoroutine(MoveTo(tempDesPos));
                return;
            }
        }
        else if (mItemList.transform.localPosition.x - desPos < -100 && curPageIndex != maxPageIndex)
        {
            float tempDesPos = (curPageIndex + 1) * 975 * -1;
            StartCoroutine(MoveTo(tempDesPos));
            return;
        }

        mItemList.transform.localPosition = new Vector3(desPos, 0, 0);
        // Each paging method sets the position and the negated clipOffset together.
        mItemList.clipOffset = new Vector2(desPos * -1, 0);
    }

    /// <summary>
    /// Instant page jump used by the arrows. The page index is recomputed from the target, so -975
    /// gives page 1.
    /// </summary>
    private void MoveTo2(float desPos)
    {
        mItemList.transform.localPosition = new Vector3(desPos, 0, 0);
        mItemList.clipOffset = new Vector2(desPos * -1, 0);
        curPageIndex = (int)(desPos / 975 * -1);
        UpdateArrowShow();
    }

    /// <summary>
    /// Slides 10 units per frame toward the target, then snaps exactly onto it to absorb a partial
    /// last step; going from -850 to 0 takes 85 frames. The page index and arrows update only at
    /// the end.
    /// </summary>
    IEnumerator MoveTo(float desPos)//技能面板转换方法
    {
        int direction = 1;
        if (mItemList.transform.localPosition.x - desPos > 0)
        {
            direction = -1;
        }

        if (direction == 1)
        {
            while (mItemList.transform.localPosition.x < desPos)
            {
                mItemList.transform.localPosition += new Vector3(distancePerFrame * direction, 0, 0);
                mItemList.clipOffset = new Vector2(mItemList.transform.localPosition.x * -1, 0);
                yield return null;
            }
        }
        else if (direction == -1)
        {
            while (mItemList.transform.localPosition.x > desPos)
            {
                mItemList.transform.localPosition += new Vector3(distancePerFrame * direction, 0, 0);
                mItemList.clipOffset = new Vector2(mItemList.transform.localPosition.x * -1, 0);
                yield return null;
            }
        }
        mItemList.transform.localPosition = new Vector3(desPos, 0, 0);
        mItemList.clipOffset = new Vector2(desPos * -1, 0);

        curPageIndex = (int)(desPos / 975 * -1);
        UpdateArrowShow();
    }

    /// <summary>
    /// Page 0 hides the left arrow, the last page hides the right one, and middle pages show both.
    /// With a single page the first rule wins, so the right arrow stays visible, but
    /// OnRightArrowClick ignores it.
    /// </summary>
    private void UpdateArrowShow()
    {
        int maxPage = 0;
        if (skillNum % 7 == 0)
        {
            maxPage = skillNum / 7;
        }
        else
        {
            maxPage = skillNum / 7 + 1;
        }

        int maxPageIndex = maxPage - 1;

        if (curPageIndex == 0)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if (curPageIndex == maxPageIndex)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the gray panel prefab from Resources on each call and adds a new instance under
    /// mGrayPanel, centred at unit scale. The instance gets the target skill ID, flag 1 and the
    /// rotary detail string, is stored in shortGrayPanel for the guide steps, and receives the
    /// guide flag when that flag is on.
    /// </summary>
    private void OpenGrayPanel(int id)
    {
        GameObject temp = Resources.Load("GameController/Prefab/Skill/GrayPanel", typeof(GameObject)) as GameObject;
        GameObject tempGrayPanel = (GameObject)Instantiate(temp);
        tempGrayPanel.transform.parent = mGrayPanel.transform;
        tempGrayPanel.transform.localScale = Vector3.one;
        tempGrayPanel.transform.localPosition = Vector3.zero;

        ShortcutGrayPanel tempShortPanel = tempGrayPanel.GetComponent<ShortcutGrayPanel>();
        tempShortPanel.targetid = id;
        tempShortPanel.flag = 1;
        tempShortPanel.SetDetail(RotaryContrillers.RotaryDetailString);

        shortGrayPanel = tempShortPanel;

        if (guide)
        {
            tempShortPanel.guide = true;
        }
    }
}
