/*
 * Shows one list row parsed from a '#'-separated record; clicking closes the owning JYLPanel and
 * passes the record's last field to the link parser with the stored seed.
 */
using UnityEngine;
using InterMsg;

public class JYLItem : MonoBehaviour
{
    public UISprite spriteHead;
    public UILabel labelName;
    public UILabel labelDesc;

    private JYLPanel panel;
    private string buttonEvent;
    private int seed;

    public void Init(JYLPanel panel, string content, int seed)
    {
        this.panel = panel;
        HandleContent(content);
        this.seed = seed;
    }

    //[icon#name#level#rebornlevel#描述内容#buttonEvent]
    //[boss掉落图片#名称#右下角等级#转职#描述#跳转地址]
    private void HandleContent(string content)
    {
        // Needs six non-empty fields; empty ones are dropped, which shifts the later fields, and
        // fewer than six throws.
        string[] strArr = content.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        spriteHead.spriteName = strArr[0];
        labelName.text = strArr[1] + "\nLv." + strArr[2] + "[" + strArr[3] + "转]";
        labelDesc.text = strArr[4];
        buttonEvent = strArr[5];
    }

    public void OnItemClick()
    {
        panel.PrepareClose();
        XmlDataParse.mInstance.ParseLinkText(buttonEvent, string.Empty, false, seed);
    }
}
