/*
 * Lists the players applying to join a guild, and lets a player whose guild title is 1000 or 200
 * accept or refuse one of them. reqsetdata clears the rows, and a moment later setData builds one
 * guildData row per entry in the guild's mEnteringMembers, caching each entry as a ReqType in arr.
 * ReqSearch rebuilds rows from that cache only. Each row is given this object, so row clicks come
 * back through SendMessage to ReqOperate and OtherClick, which drive reqOperationPanel and ReqName
 * for tongguo and jujue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AFEngine;
using System.Text.RegularExpressions;
using InterMsg;

public class ReqGuildList : MonoBehaviour
{
    /// <summary>
    /// NGUI color tags wrap the job names in the Job column, and COLOR_END closes the color.
    /// </summary>
    private const string SOLDIER_COLOR = "[ff0000]";
    private const string MAGE_COLOR = "[00ffff]";
    private const string TAOIST_COLOR = "[00ff00]";
    private const string COLOR_END = "[-]";
    public GameObject reqOperationPanel;
    /// <summary>
    /// Holds 0 while reqOperationPanel is closed and 1 while it is open for the applicant in
    /// ReqName.
    /// </summary>
    private int ReqOperationStat = 0;
    public GameObject ReqList;
    public GameObject ReqListPref;
    private string ReqName = string.Empty;
    /// <summary>
    /// Set only by init. setData and ReqSearch toggle it, so init must run before either of them.
    /// </summary>
    private GameObject DUQUZHONG;
    public UIScrollBar mScrollBar;
    //请求加入信息的结构体
    private List<ReqType> arr = new List<ReqType>();
    private string guildname = string.Empty;
    void Start()
    {
        reqOperationPanel.SetActive(false);
    }
    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }
    public void reqsetdata(string name)
    {
        this.guildname = name;
        reqclearData();
        // Object.Destroy in reqclearData only takes effect at the end of the frame. Building the
        // new rows a moment later keeps the old children out of the grid's Reposition; ReqSearch
        // delays its Reposition for the same reason.
        Invoke("setData", 0.01f);
    }
    private void setData()
    {
        if(!Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            return;
        }
        InterGuild guild = Global.mInterClient.mGuildList[guildname];
        Dictionary<object,object>list = guild.mEnteringMembers; 
        if(list == null)
        {
            return;
        }
        arr.Clear();
        DUQUZHONG.SetActive(true);
        foreach(Dictionary<object,object>member in list.Values)
        {        
            GameObject reqpref = GameObject.Instantiate(ReqListPref) as GameObject;
            reqpref.transform.parent = ReqList.transform;
            reqpref.transform.localScale = Vector3.one;         
            guildData script = reqpref.GetComponent<guildData>();
            script.init(gameObject);
            script.SHENQINGREN.text = (string)member["nick_name"];
            script.DENGJI.text = ((int)member["level"]).ToString();
            // A reborn level above 0 is appended to the level text, e.g. level 50 with rebornlevel
            // 2 shows 50[2转]. ReqType keeps only the number, so search results lose this suffix.
            int reborn = (int)member["rebornlevel"];
            if(reborn > 0)
            {
                script.DENGJI.text += "[" + reborn + "转]";
            }
            // Job 100 and job 101 get their own labels, and every other value falls through to the
            // green 道士 label.
            if ((int)member["job"] == 100)
            {
                script.ZHIYE.text = SOLDIER_COLOR + "战士" + COLOR_END;
            }
            else if ((int)member["job"] == 101)
            {
                script.ZHIYE.text = MAGE_COLOR + "法师" + COLOR_END;
            }
            else
            {
                script.ZHIYE.text = TAOIST_COLOR + "道士" + COLOR_END;
            }
            if ((int)member["gender"] == 200)
            {
                script.XINGBIE.text = "男";
            }
            else
            {
                script.XINGBIE.text = "女";
            }
            // Job and Sex are cached as the finished label text, color tags included, so ReqSearch
            // copies them straight back onto new rows.
            arr.Add(new ReqType((string)member["nick_name"], (int)member["level"], script.ZHIYE.text, script.XINGBIE.text));
        }
        ReqList.GetComponent<UIGrid>().Reposition();
        DUQUZHONG.SetActive(false);
    }
    public void reqclearData()
    {
        foreach (Transform child in ReqList.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        ReqList.GetComponent<UIGrid>().repositionNow = true;
        ReqList.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Reached by SendMessage from a row's ReqOperateMSG, carrying that row's SHENQINGREN text. The
    /// title check runs only while the panel is closed. While it is open, clicking the same name
    /// closes it, and clicking another name switches to that name. For example, clicking A opens
    /// the panel for A, clicking A again closes it, and clicking B while it is open for A switches
    /// it to B.
    /// </summary>
    void ReqOperate(string name)
    {
        if (ReqOperationStat == 0)
        {
            bool isgonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000;
            bool isfugonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200;

            if (isgonghuizuzhang || isfugonghuizuzhang)
            {
                reqOperationPanel.SetActive(true);
                ReqOperationStat = 1;
                ReqName = name;
            }
            else            
                Global.Alert("权限不够,无法进行此项操作");
        }
        else
        {
            
            OtherClick();
            if (ReqName != name)
            {
                reqOperationPanel.SetActive(true);
                ReqOperationStat = 1;
                ReqName = name;
            }
            
        }
    }
    /// <summary>
    /// Accepts ReqName by sending title value 1, while jujue is identical but sends 0. The panel
    /// closes first, and the title is checked again. reqclearData only empties the rows here.
    /// </summary>
    public void tongguo()
    {
        PlaySound();
        OtherClick();
        bool isgonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000;
        bool isfugonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200;
        if (isgonghuizuzhang || isfugonghuizuzhang)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, ReqName, 1);
            reqclearData();
            Global.mInterClient.ListGuildMember(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, 100);
        }
    }
    public void jujue()
    {
        PlaySound();
        OtherClick();
        bool isgonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000;
        bool isfugonghuizuzhang = ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200;
        if (isgonghuizuzhang || isfugonghuizuzhang)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, ReqName, 0);
            reqclearData();

            Global.mInterClient.ListGuildMember(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, 100);
        }
    }

    /// <summary>
    /// Filters the arr cache rather than fresh data, so results reflect the last setData call.
    /// </summary>
    public void ReqSearch(string temp)
    {
        reqclearData();
        ///list search
        List<ReqType> aa = new List<ReqType>();
        foreach (ReqType tt in arr)
        {
            // Only names carrying a tag like 【3区】 are kept, and the tag is removed before
            // matching. For 【3区】Bob, searching ob matches but searching 3 does not. An empty
            // search matches every tagged name.
            Regex ir = new Regex("【(.*?)区】");
            Match mr = ir.Match(tt.Name);
            if (ir != null && mr.Value != string.Empty)
            {
                string str1 = tt.Name.Replace(mr.Value, string.Empty);
                if (str1.Contains(temp))
                {
                    aa.Add(tt);
                }
            }
        }
        DUQUZHONG.SetActive(true);
        for (int i = 0; i < aa.Count; i++)
        {
            GameObject reqpref = GameObject.Instantiate(ReqListPref) as GameObject;
            reqpref.transform.parent = ReqList.transform;
            reqpref.transform.localScale = Vector3.one;
            reqpref.transform.localPosition = new Vector3(reqpref.transform.localPosition.x, reqpref.transform.localPosition.y, -1.0f);
            guildData script = reqpref.GetComponent<guildData>();
            script.init(gameObject);
            script.SHENQINGREN.text = aa[i].Name;
            script.DENGJI.text = aa[i].Level.ToString();
            script.ZHIYE.text = aa[i].Job;
            script.XINGBIE.text = aa[i].Sex;
        }
        Invoke("Reposition", 0.01f);
        DUQUZHONG.SetActive(false);
    }

    /// <summary>
    /// Besides repositioning the grid, this sets the scroll bar to 0 and resets the list position
    /// and clip region to fixed values.
    /// </summary>
    private void Reposition()
    {
        ReqList.GetComponent<UIGrid>().repositionNow = true;
        ReqList.GetComponent<UIGrid>().Reposition();
        mScrollBar.value = 0f;
        ReqList.transform.localPosition = new Vector3(0, 122, -1);
        UIPanel uip = ReqList.GetComponent<UIPanel>();
        uip.clipOffset = Vector2.zero;
        uip.baseClipRegion = new Vector4(0, -160, 1046, 394);
    }
    /// <summary>
    /// Also reached from a row's OnClick. Resetting the state to 0 makes the next ReqOperate run
    /// the title check again.
    /// </summary>
    void OtherClick()
    {
        reqOperationPanel.SetActive(false);
        ReqOperationStat = 0;
    }
    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

}
///申请加入工会  请求数据的结构体
public class ReqType
{
    private string name;

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    private int level;
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    private string job;
    public string Job
    {
        get { return job; }
        set { job = value; }
    }

    private string sex;
    public string Sex
    {
        get { return sex; }
        set { sex = value; }
    }

    public ReqType(string name, int level, string job, string sex)
    {
        this.name = name;
        this.level = level;
        this.job = job;
        this.sex = sex;
    }

    public override string ToString()
    {
        return "申请人姓名:" + name + ", 申请人等级:" + level.ToString() + ", 职业:" + job.ToString() + ", 性别:" + sex.ToString();
    }
}
