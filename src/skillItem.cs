/*
 * Drives one skill cell in the skill panel. init fills the level and name labels from a
 * SkillDetail. Update spins a loading indicator until the icon texture arrives. OnClick requests
 * the skill description when it is missing and hands the cell to _Skill.ClickSkill. Releasing a
 * press asks _Skill to recheck the panel position, and SetOtherButton picks between two button
 * sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class skillItem : MonoBehaviour{ 
    public UILabel uName;
    public UILabel uLevel;
	public UILabel uExpNum;
	public GameObject OtherButton;
	public UISprite OtherSpr;//装备//卸下
	public GameObject BuyButton;//购买按钮与图标
	public UITexture spr;
    public UISlider Exp;
    public UISprite  Skill_Type;
    public Skill _Skill;
	public RotaryContrillers _RotaryContrillers;
    public Transform SkillPanel;
    public float mLoadingTime =0.0f;
    public GameObject mLoading;
    public List<GameObject> StarArr = new List<GameObject>();
    public UISprite newBg;

	public SkillDetail mSkillDetail;

	string STR_LEVEL = "Lv.";

    void Update()
    {
		// A hidden icon also hides the loader, even if the texture has not loaded.
		if (!spr.gameObject.activeSelf && mLoading != null)
		{
			mLoading.SetActive(false);
		}
        if (mLoading != null)
        {
            if (spr.mainTexture == null)
            {
                // The timer runs in unscaled time, and at 60 fps the 0.01 s threshold passes every
                // frame. That rotates the loader by 8 degrees per frame, about 480 degrees per
                // second.
                mLoadingTime += Time.deltaTime/Time.timeScale;
                if (mLoadingTime >= 0.01f)
                {
                    if (mLoading.activeSelf == false)
                        mLoading.SetActive(true);
                    mLoadingTime = 0.0f;
                    mLoading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else
            {
                if (mLoading.activeSelf == true)
                    mLoading.SetActive(false);
            }
        }
    }
    
    public void init(SkillDetail skillDetail, Transform spTransform)
    {
        mSkillDetail = skillDetail;//使用构造函数会获取不到后面设置的值
        SkillPanel = spTransform;
		uLevel.fontSize = 26;
		if (mSkillDetail.mIsActive == true)
		{
			// 100 and 800 always show level 1, and level 3 is written out directly. Other learned
			// skills show their mSkillLevel, with -1 shown as 1. For example, level 2 gives
			// "[ddc69c]Lv.[-][ff9d08]2[-]" in NGUI colour tags.
			if (mSkillDetail.mSkillID == 100 || mSkillDetail.mSkillID == 800)
			{
				uLevel.fontSize = 21;
				uLevel.text = "[ddc69c]Lv.[-][ff9d08]1[-]";
			}
			else if (mSkillDetail.mSkillLevel == 3)
			{
				uLevel.fontSize = 21;
				uLevel.text = "[ddc69c]Lv.[-][ff9d08]3[-]";
			}
			else
			{
				uLevel.fontSize = 21;
				uLevel.text = (mSkillDetail.mSkillLevel != -1) ? "[ddc69c]" + STR_LEVEL + "[-][ff9d08]" + mSkillDetail.mSkillLevel+"[-]" : "[ddc69c]" + STR_LEVEL + "[-][ff9d08]1[-]";
			}
		}
		else
		{
			// Unlearned ultimates (106, 414, 514) show purchase text. Other unlearned skills show
			// mCurLevel as the level they unlock at. Both cases dim the icon to 0.2 grey.
			if (mSkillDetail.mSkillID==106 || mSkillDetail.mSkillID==414 || mSkillDetail.mSkillID==514)
			{
				uLevel.text="[ff0000]特惠-终极技能\n购买获得[-]";
				uLevel.fontSize = 13;
			}
			else
			{
				uLevel.text = "[ff0000]" + mSkillDetail.mCurLevel + "级可学习[-]";
				uLevel.fontSize = 16;
			}
			spr.color = new Color(0.2f, 0.2f, 0.2f);
		}
		uName.text = skillDetail.mSkillName;
		// Ultimate names turn red whether or not the skill is learned.
		if (skillDetail.mSkillID==514 || skillDetail.mSkillID==414 || skillDetail.mSkillID==106)
		{
			uName.text = "[ff0000]"+uName.text+"[-]";
		}
    }

    void OnPress(bool state)
    {
        if (state==false)
        {
            _Skill.CheckSkillPanelPosition();
        }
    }

	public void OnClick()
	{
		// 一级技能都会发送获取技能描述
		if(mSkillDetail.mSkillID == 100 || mSkillDetail.mSkillID == 800 || mSkillDetail.mSkillLevel == 3||!mSkillDetail.mIsActive)
		{
			if (string.IsNullOrEmpty(mSkillDetail.mTip))
			{
				Global.mInterClient.GetSkillDesp(mSkillDetail.mSkillID,0);
			}
		}
		else
		{
			if (string.IsNullOrEmpty(mSkillDetail.mNextTip))
			{
				Global.mInterClient.GetSkillDesp(mSkillDetail.mSkillID,0);
			}
		}
		// Runs on every click, without waiting for any description reply.
		_Skill.ClickSkill(transform, mSkillDetail);
	}

	public void SetOtherButton(int Stat) {
			// 0 selects one sprite, and any other value selects the other.
			if (Stat == 0) {
				OtherSpr.spriteName = "zhuangbei_a";
			} else {
				OtherSpr.spriteName = "xiexia_a";
			}
	}
}
