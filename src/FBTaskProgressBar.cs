/*
 * Progress-bar task widget that reads the text between "[pb]" and the next "[-]" as
 * comma-separated fields: a description, then either "%" and a percentage or a current and a total
 * count. Malformed content returns early or is caught and logged together with the content,
 * leaving the labels and bar with their earlier values.
 */
using UnityEngine;
using System;

public class FBTaskProgressBar : FBTaskWidget
{

    public UIProgressBar progressBar;
    public UILabel labelDesc;
    public UILabel labelProgress;

    public override void SetData(string content)
    {
        try
        {
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            if (!content.Contains("[pb]"))
            {
                return;
            }

            int begin = content.IndexOf("[pb]");
            begin += 4;

            if (content.Length <= begin)
            {
                return;
            }

            content = content.Substring(begin);

            if (!content.Contains("[-]"))
            {
                return;
            }

            int end = content.IndexOf("[-]");
            content = content.Substring(0, end);

            if (!content.Contains(","))
            {
                return;
            }

            string[] title_content = Global.SplitString(content, ',');
            if (title_content.Length <= 0)
            {
                return;
            }

            labelDesc.text = "[deb608]" + title_content[0] + "[-]";
            // Fewer than three fields set only the description.
            if (title_content.Length <= 2)
            {
                return;
            }

            if (title_content[1].Equals("%"))
            {
                // Fields "%,45" show 45% and fill the bar to 0.45.
                int percent = int.Parse(title_content[2]);
                labelProgress.text = percent + "%";
                progressBar.value = percent / 100.0f;
            }
            else
            {
                labelProgress.text = "[00ff00]" + title_content[1] + "/[-]" + title_content[2];
                // "[pb]Kill,3,10[-]" shows 3/10 with the 3 in green and fills the bar to 0.3.
                progressBar.value = float.Parse(title_content[1]) / float.Parse(title_content[2]);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + "\n" + content);
        }
    }
}
