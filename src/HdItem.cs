/*
 * Fills one activity row and stores the parsed required level and the link text. Goto later uses
 * them to either follow the link through XmlDataParse or show a level-too-low alert, so SetData
 * must run before Goto.
 */
using UnityEngine;

public class HdItem : MonoBehaviour
{
	public GameObject mFinishFlagButton = null;
	public UILabel mTaskNameLab = null;
	public UILabel mJinduLab = null;
	public UILabel mLivenessLab = null;
	public UILabel mTaskLevelLab = null;
	public bool mFinishFlag = false;
	public string mLinkText = string.Empty;  
    public XmlDataParse _xmlDataParse;
    public UISprite mButton;
    private int level = 0; 
	// Use this for initialization
	void Start ()
	{
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//传入数据:活动名称,等级,活动进度,活动能量（几种形式）
	public void SetData(string task_name, string task_level, string task_process, string liveness, string link_text, bool finish_flag)
    {
        level = 0;
        float m = 0;
        // A non-numeric task_level leaves level at 0, so that row is never level-gated.
        int.TryParse(task_level, out level);
        if (Global.mInterClient.mMainCharacter.mLevel < level && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
        {//当人物等级小于任务等级时、显示灰色
            mTaskLevelLab.gameObject.SetActive(true);
            mTaskLevelLab.text = "(" + task_level + "级)";
        }
        // This tests the label's current state, so a label that is already active also shifts the
        // name by 100.
        if (mTaskLevelLab.gameObject.activeSelf)
        {
            m = 100; 
        }

        mTaskNameLab.transform.localPosition = new Vector3(
            mTaskNameLab.transform.localPosition.x + m,
            mTaskNameLab.transform.localPosition.y,
            mTaskNameLab.transform.localPosition.z);

		mTaskNameLab.text = task_name;
		mJinduLab.text = task_process;
		mLivenessLab.text = liveness;
		mLinkText = link_text;
		mFinishFlag = finish_flag;
        if (link_text.Contains("local_denglu"))
        {//屏蔽勇士之心的跳转按钮
            mButton.gameObject.SetActive(false);
        }


		if(finish_flag)
		{
		   mFinishFlagButton.SetActive(true);	
		}
		else
		{
			mFinishFlagButton.SetActive(false);
		}

		
	}

	void Goto()
    {
        // This is the inverse of the SetData test. For example, player level 40 against task level
        // 45 with no rebirth shows the alert, while any rebirth level above 0 skips the check.
        if (Global.mInterClient.mMainCharacter.mLevel >= level || Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            if (_xmlDataParse != null)
            {
                _xmlDataParse.ParseLinkText(mLinkText, string.Empty, false);  
            }
        }
        else
        {
            Global.Alert("您的等级不足，无法参与。");
        }
	}
}
