/*
 * Task-panel line that shows one of three things, depending on markers in its content: a coloured
 * "title:value" pair, a remaining-time line filled by Event_FBTaskTime messages, or a boss name
 * with a countdown. The countdown is parsed from the content, decremented in Update once a second
 * and formatted as hours, minutes and seconds. In boss mode, clicking the label sends the server a
 * script command built from the parsed click event.
 */
using UnityEngine;
using System;
using System.Text;
using AFEngine;

public class FBTaskLabel : FBTaskWidget {

    public UILabel label;

    bool isOverTimeModel;

    bool isForBossCD;
    string bossInfo;
    int bossCD;
    float bossCDAdd;
    string bossCDClickEvent;
    public override void SetData(string content)
    {
        if (content.Contains("local_undercity_cd"))
        {
            ForOverTime();
            return;
        }
        if (content.Contains("local_boss_cd"))
        {
            ForBossCD(content);
            return;
        }

        // Expects a title and a value separated by ':'.
        string[] title_content = Global.SplitString(content, ':');
        label.text = "[deb608]" + title_content[0] + ":[-]" + title_content[1];
    }

    void OnEnable()
    {
        // The time listener only changes the text once ForOverTime has switched the label into
        // that mode.
        MsgDispatch.AddListener(FSMEvent.Event_FBTaskTime, UpdateFBTime);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(FSMEvent.Event_FBTaskTime, UpdateFBTime);
    }

    void Update()
    {
        CutBossCD();
    }

    void ForOverTime()
    {
        label.text = "[deb608]剩余时间:   [-]";
        isOverTimeModel = true;
    }

    void UpdateFBTime(object param)
    {
        if (!isOverTimeModel)
        {
            return;
        }

        FBCOUNTTIME.FBTimeParam fbTimeParam = (FBCOUNTTIME.FBTimeParam)param;
        label.text = "[deb608]剩余时间:   [-]" + fbTimeParam.text;
    }

    void ForBossCD(string content)
    {
        // Boss content has the form <event fields>'>'<name>,<seconds>; the fourth '_'-separated
        // field before '>' becomes the click event.
        string eventString = Global.SplitString(content, '>')[0];
        ParseBossClickEvent(eventString);
        string leftPart = Global.SplitString(content, '>')[1];
        string[] endPart = Global.SplitString(leftPart, ',');
        bossInfo = "[00ff00][u]" + ReplaceBossInfo(endPart[0]) + "[/u][-]";
        bossCD = int.Parse(endPart[1]);
        isForBossCD = true;
        UpdateBossCD();
    }

    void ParseBossClickEvent(string eventStr)
    {
        string[] events = Global.SplitString(eventStr,'_');
        if (events.Length >= 4)
        {
            bossCDClickEvent = events[3];
        }
    }

    string ReplaceBossInfo(string info)
    {
        // Strips every digit, so a name such as "Boss12" shows as "Boss".
        info = info.Replace("0", string.Empty);
        info = info.Replace("1", string.Empty);
        info = info.Replace("2", string.Empty);
        info = info.Replace("3", string.Empty);
        info = info.Replace("4", string.Empty);
        info = info.Replace("5", string.Empty);
        info = info.Replace("6", string.Empty);
        info = info.Replace("7", string.Empty);
        info = info.Replace("8", string.Empty);
        info = info.Replace("9", string.Empty);
        return info;
    }

    void CutBossCD()
    {
        if (!isForBossCD)
        {
            return;
        }

        bossCDAdd += Time.deltaTime;
        if (bossCDAdd >= 1.0f)
        {
            // Subtracting one instead of resetting keeps the leftover fraction, so the countdown
            // stays in step with real time; it stops at zero.
            bossCDAdd--;
            if (bossCD >= 1)
            {
                bossCD--;
            }
            UpdateBossCD();
        }
    }

    void UpdateBossCD()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(bossInfo);
        sb.Append("   ");
        sb.Append(BuildCDTime(bossCD));

        label.text = sb.ToString();
    }

    string BuildCDTime(int second)
    {
        // Zero shows a fixed green text in place of a time.
        if (second == 0)
        {
            return "[00ff00]已刷新[-]";
        }
        StringBuilder sb = new StringBuilder();
        int hour = 0;
        int minute = 0;
        // 3725 seconds gives hour 1, leaving 125, then minute 2 and second 5, shown as "01:02:05";
        // "#00" pads each part to two digits.
        hour = second / 3600;
        if (hour > 0)
        {
            second -= hour * 3600;
        }

        minute = second / 60;
        if (minute > 0)
        {
            second -= minute * 60;
        }

        sb.Append(hour.ToString("#00"));
        sb.Append(":");
        sb.Append(minute.ToString("#00"));
        sb.Append(":");
        sb.Append(second.ToString("#00"));
        return sb.ToString();
    }

    public void OnLabelClick()
    {
        if (isForBossCD)
        {
            string eventStr = "gotomon" + bossCDClickEvent;
            Global.mInterClient.ServerScript(eventStr);
        }
    }
}
