/*
 * Shows one activity task row. SetData writes the name, progress and activity value and marks a
 * finished task green with its icon hidden. If the player's level is below the task level, it then
 * locks the row in red and greys the icon. Clicking the icon on an unfinished task closes the
 * panel and hands the stored link text to the link parser, alerting the destination first for goto
 * links.
 */
using UnityEngine;
using System;

public class NewHdItem : MonoBehaviour 
{
    public UIButton iconButton;
    public UILabel  processLabel;
    public UILabel  nameLabel;
    public UILabel  livenessLabel;
    public UIDragScrollView dragScrollView;
    
    private string m_Linktext;
    private bool m_Finish;

    private XmlDataParse   m_XmlDataParse;
    private UIMsgReceive   m_UIMsgReceive;
    
    private UISprite       m_IconSprite;
    private UIDragScrollView m_IconDrag; 
    
    /// <summary>
    /// Icon components are cached in Awake, which runs before Start, so SetData and SetScrollView
    /// can use them on a freshly created row.
    /// </summary>
    void Awake()
    {
        m_IconSprite    = iconButton.gameObject.GetComponent<UISprite>();
        m_IconDrag      = iconButton.gameObject.GetComponent<UIDragScrollView>();
    }

    void Start () 
    {
        // The parser and message receiver are fetched only in Start, so IconClick needs Start to
        // have run.
        m_XmlDataParse    = XmlDataParse.mInstance;
        m_UIMsgReceive    = UIMsgReceive.instance;
    }


    public void SetData(string task_name, string task_level, string task_process, string liveness,string link_text,bool finish_flag)
    {
        LinkTextSet(link_text);
        NameSet(task_name,iconButton,nameLabel);
        ProcessSet(task_process, processLabel);
        LivenessSet(liveness, livenessLabel);
        m_Finish = FinishJudgement(finish_flag);
        // The level check runs after the finish check, so on a locked task its red colour and
        // level text replace the finish green and the activity value.
        LevelJudgement(task_level, livenessLabel, processLabel,iconButton);
    }

    public void IconClick()
    {
        if (m_Finish)
            return;

        if(m_Linktext.Contains("goto"))// 如果是转向的link那么显示要去什么地方
        {
            Global.Alert("前往"+" ["+nameLabel.text + "]");
        }

        m_UIMsgReceive.PanelOut(true, false);
        m_XmlDataParse.ParseLinkText(m_Linktext, string.Empty, false, 0);
    }

    private void LinkTextSet( string link_text)
    {
        m_Linktext = link_text;
    }

    private void LivenessSet( string liveness, UILabel label)
    {
        label.text = liveness;
    }

    private void ProcessSet( string task_process, UILabel label)
    {
        label.text = task_process;
    }

    public void SetScrollView(UIScrollView scroll)
    {
        if (scroll == null)
            return;
        
        // Both the row and the icon forward drags, so dragging on either one scrolls the list.
        dragScrollView.scrollView = scroll;
        m_IconDrag.scrollView     = scroll;
    }
    
    private bool FinishJudgement( bool finish_flag)
    {
        if (finish_flag)
        {
            Color c = new Color(0,1,0);
            livenessLabel.color = c;
            nameLabel.color = c;
            processLabel.color = c;
            iconButton.gameObject.SetActive(false);
        }

        return finish_flag;
    }

    private void NameSet(string task_name, UIButton button, UILabel label)
    {
        label.text = task_name;
    }

    private void LevelJudgement( string task_level, UILabel liveness, UILabel process, UIButton button)
    {
        int level;
        // A non-numeric level skips the lock. For example, with level 20 and the player at 15, the
        // liveness label shows the Lv.20 unlock text.
        if (int.TryParse(task_level, out level) && Global.mInterClient.mMainCharacter.mLevel < level)
        {   
            liveness.text = "Lv."+task_level+"开启";
            SetLabelColorWhenLevelNotEnough(liveness, process);
            button.enabled = false;
            m_IconSprite.color = Color.grey;
        }
    }

    private void SetLabelColorWhenLevelNotEnough(UILabel liveness, UILabel process)
    {
        Color c = new Color(1,0,0);
        liveness.color = c;
        process.color = c;
    }
}
