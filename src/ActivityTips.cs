using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterSource;
public class ActivityTips : MonoBehaviour
{

    public UIPanel panel;
	public UILabel label;
	public UITexture BG;
    float time = 0;
    public float AliveTime;
    Queue<string> messages;
    public float disappearTime = 0.5f;
	// Use this for initialization
	void Start()
    {
        messages = new Queue<string>();
        panel.transform.localPosition = new Vector3(0f, 210f, 0f);
    }

    void Update()
    {
        time += Time.deltaTime / Time.timeScale;
        if (time > AliveTime)
        {
            panel.alpha -= (1.0f / disappearTime) * (Time.deltaTime);
            if (time > AliveTime + disappearTime)
            {
                CloseActivity();
            }
        }
	}

    public void AddAcitivityTips(string msg,bool isFirst=false)
    {
        if (isFirst)
        {
            ShowAcitivityTips(msg);
            return;
        }
        messages.Enqueue(msg);
    }

    public void ShowAcitivityTips(string msg)
    {
        label.text = TipStringFilter(msg);
        if (label.height > 25)
        {
            label.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            label.alignment = NGUIText.Alignment.Center;
        }
        time = 0f;
    }

    public void CloseActivity(bool gc_clean = true)
    {
        Msgparam mMsgparam = new Msgparam();
        mMsgparam.param = gc_clean;
        mMsgparam.msgType = InterSource.MsgCode.CloseActivity;
        Global.mUIReceive.SendMessage("uiToui",mMsgparam);
        mMsgparam=null;
    }

    private string TipStringFilter(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("' >", "]");
            desp = desp.Replace("</font>", "[-]");
        }
        return "[f9ee1c]" + desp + "[-]";
    }
}
