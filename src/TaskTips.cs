/*
 * Fades a task tip in, converts its HTML-like markup to NGUI color tags, and asks the UI receiver
 * to close it. The close request goes out once the tip has been fully visible for 2.5 seconds.
 */
using UnityEngine;
using System;
using InterMsg;

public class TaskTips : MonoBehaviour 
{
    public UILabel TaskLabel;

    private float time = 0;
	public UIPanel mUIPanel;
	
	// Update is called once per frame
	void Update () 
    {
		// Time counts only once the fade-in has reached full opacity. Dividing by timeScale keeps
		// the 2.5 s real-time when game time is scaled.
		if(mUIPanel.alpha==1)
		{
			time += Time.deltaTime/Time.timeScale;
			if (time > 2.5f)
			{
				CloseTaskTipStart();
			}
		}
	}

    /// <summary>
    /// Restarts a 0.25 s fade from 0 to 1 and resets the timer, so a new tip gets its full display
    /// time.
    /// </summary>
    public void AddTaskTips(object msg)
    {
        string mString = (string)msg;
        TaskLabel.text = TipStringHander(mString);
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(this.gameObject, 0.25f);
        ta.from = 0;
        ta.to = 1;
        time = 0;
    }

    /// <summary>
    /// Example: "&lt;font color='#ff0000'&gt;Done&lt;/font&gt;&lt;br&gt;" becomes "[ff0000]Done\n".
    /// Null or empty input is returned unchanged.
    /// </summary>
    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
        }
        return desp;
    }

    void OnDestroy()
    {
        iTween.Stop(gameObject);
    }



	private void  CloseTaskTipStart(bool gc_clean=true)
	{
		InterSource.Msgparam param = new InterSource.Msgparam();
		param.msgType = InterSource.MsgCode.CloseTs; 
		param.param=gc_clean;
		Global.mUIReceive.SendMessage("uiToui", param);
		
		param = null;
	}
}
