/*
 * Shows one item's picture, name, level, experience, stats and rewards, all parsed from text
 * messages. Start sends the "100" request through IconTalk. While the panel is enabled,
 * ReceiveTalkWindow keeps only window 19 of message 3328 and routes talk ids 1 and 3 to the full
 * parse, 2 to the TuJingItem grid, and 4 and 5 to the page-turn parse. Parsed values are stored in
 * public fields and then pushed to labels, sprites and the animated picture.
 */
using System;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using UnityEngine;
using InterSource;

public class NewFaBao : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited Object.name. It holds the parsed name that SetMainSaw
    /// switches on, not the GameObject's name.
    /// </summary>
    public string name;
    public UISprite nameSprite;
    public UITexture mainTexture;
    public int power;
    public UILabel powerLable;

    public GameObject yiHuanHua;
    public GameObject huanHuaBut;
    public UISprite upgradeBut;
    public ZXJLItem rewardPrefab;

    public int nowLevel;
    /// <summary>
    /// Zero marks the top level. SetOtherData then hides the next-level panel and the upgrade
    /// button instead of showing a number.
    /// </summary>
    public int nextLevel;
    public UILabel nowLevelLable;  //当前等级
    public UILabel nextLevelLable;  //下一级等级
    public GameObject arrowsRight;
    public GameObject arrowsLeft;

    public UITexture jingYanBar;
    public UILabel jingYanLable;

    /******主要数据********/
    public int id;
    public int nowJingYan;
    public int maxJingyan;
    public int hp;
    public int mp;
    public int minAttack;
    public int maxAttack;
    public int minAc;
    public int maxAc;
    public int minMac;
    public int maxMac;
    /// <summary>
    /// Expected to be "max", "min" or "middle"; SetMainSaw picks the visible page arrows from it.
    /// </summary>
    public string grade;
    /// <summary>
    /// Values 0 and 1 hide the activation label; any other value is shown as the level that
    /// activates it.
    /// </summary>
    public int huanHuaState;
    /******主要数据********/

    public UILabel hpLable;
    public UILabel mpLable;
    public UILabel attackLable;
    public UILabel acLable;
    public UILabel macLable;

    //以下两项为读取数据后再实例化或销毁
    public UIGrid rewardParent;   //奖励道具
    public UIGrid tuJingParent;   //法宝图鉴
    public TuJingItem tuJingPrefab;

    public UILabel jiHuoDengJi;
    public UILabel nameTemp;   //暂时无法修改图片字形

    public GameObject nextLevelPanel;  //下一等级面板
    public DrawFaBao drawFaBao;  //动画isdrawFaBao
    public tk2dSprite faBaoSprite;  //动画

    private void Start()
    {
        Global.mInterClient.IconTalk("fabao", string.Empty, "100");

        yiHuanHua.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Pairing this with OnDisable keeps the handler registered only while the panel is active,
        // so a hidden panel ignores updates.
        MsgDispatch.AddListener(3328, ReceiveTalkWindow);
    }

    private void OnDisable()
    {
        MsgDispatch.RemoveListener(3328, ReceiveTalkWindow);
    }

    void ReceiveTalkWindow(object param)
    {
        // Other windows share message 3328, so the window id is checked before the talkid and msg
        // keys are read.
        Dictionary<object, object> pLocal = param as Dictionary<object, object>;
        int windowid = (int)pLocal["windowid"];
        if (windowid != 19)
            return;

        int talkid = (int)pLocal["talkid"];
        string local_msg = (string)pLocal["msg"];

        switch (talkid)
        {
            case 1:
                HandleMainData(local_msg);
                break;
            case 2:
                HandleTuJingData(local_msg);
                break;
            case 3:
                HandleMainData(local_msg);
                break;
            case 4:
                HandleFanYeData(local_msg);
                break;
            case 5:
                HandleFanYeData(local_msg);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the text before the first '?' is used. Its first '#' part holds the '_'-separated stats
    /// and its second part holds the '|'-separated rewards; for example, a second part of
    /// "11&amp;2|12&amp;5" yields two reward entries.
    /// </summary>
    void HandleMainData(string msg)
    {
        string[] _temp1 = msg.Split('?');
        string[] _temp2 = _temp1[0].Split('#');

        string[] sp1 = _temp2[0].Split('_');
        string[] sp2 = _temp2[1].Split('|');

        ParseMainSawData(sp1);
        InitRewardItem(sp2);
    }

    /// <summary>
    /// Each '#'-separated part before the first '?' becomes one TuJingItem.
    /// </summary>
    void HandleTuJingData(string msg)
    {
        string[] _temp1 = msg.Split('?');
        string[] _temp2 = _temp1[0].Split('#');

        InitTujingItem(_temp2);
    }

    /// <summary>
    /// A page turn carries only the id, name, activation state and grade, so level, stats and
    /// rewards keep their earlier values.
    /// </summary>
    void HandleFanYeData(string msg)
    {
        string[] _temp1 = msg.Split('?');
        string[] _temp2 = _temp1[0].Split('_');

        ParseFanYeSaw(_temp2);
    }

    /// <summary>
    /// 解析翻页数据
    /// </summary>
    void ParseFanYeSaw(string[] stringList)
    {
        id = int.Parse(stringList[0]);
        name = stringList[1];
        huanHuaState = int.Parse(stringList[2]);
        grade = stringList[3];

        SetMainSaw();
    }

    /// <summary>
    /// 解析主面板
    /// </summary>
    /// <param name="stringList"></param>
    void ParseMainSawData(string[] stringList)
    {
        // Needs at least 16 fields in this order: id, name, level, current exp, exp cap,
        // activation state, grade, power, hp, mp, then min/max attack, physical defence and magic
        // defence.
        id = int.Parse(stringList[0]);
        name = stringList[1];
        nowLevel = int.Parse(stringList[2]);
        // A level of 200 or more counts as the top. For example, level 57 gives a next level of
        // 58, and level 200 gives 0.
        if (nowLevel >= 200)
        {
            nextLevel = 0;
        }
        else
        {
            nextLevel = nowLevel + 1;
        }
        nowJingYan = int.Parse(stringList[3]);
        maxJingyan = int.Parse(stringList[4]);
        huanHuaState = int.Parse(stringList[5]);
        grade = stringList[6];

        power = int.Parse(stringList[7]);
        hp = int.Parse(stringList[8]);
        mp = int.Parse(stringList[9]);
        minAttack = int.Parse(stringList[10]);
        maxAttack = int.Parse(stringList[11]);
        minAc = int.Parse(stringList[12]);
        maxAc = int.Parse(stringList[13]);
        minMac = int.Parse(stringList[14]);
        maxMac = int.Parse(stringList[15]);

        SetMainSaw();
        SetOtherData();
    }

    /// <summary>
    /// 设置面板其他数据
    /// </summary>
    void SetOtherData()
    {
        powerLable.text = "$" + power;
        hpLable.text = "生 命：" + hp;
        mpLable.text = "魔 法：" + mp;
        attackLable.text = "攻 击：" + minAttack + "-" + maxAttack;
        acLable.text = "物 防：" + minAc + "-" + maxAc;
        macLable.text = "魔 防：" + minMac + "-" + maxMac;
        nowLevelLable.text = nowLevel.ToString();
        if (nextLevel != 0)
        {
            nextLevelLable.text = nextLevel.ToString();
        }
        else
        {
            nextLevelPanel.SetActive(false);
            upgradeBut.gameObject.SetActive(false);
        }
        jingYanLable.text = nowJingYan + "/" + maxJingyan;
        // Fill ratio; for example, 30 of 120 experience gives 0.25.
        jingYanBar.fillAmount = (float)nowJingYan / (float)maxJingyan;
        // The upgrade button becomes clickable only once experience reaches the cap. The sprite
        // and the collider switch together, so the button's look always matches whether it can be
        // clicked.
        if (nowJingYan >= maxJingyan)
        {
            upgradeBut.spriteName = "lvanniu";
            upgradeBut.gameObject.GetComponent<Collider>().enabled = true;
        }
        else
        {
            upgradeBut.spriteName = "huianniu";
            upgradeBut.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// 设置主体面板数据
    /// </summary>
    void SetMainSaw()
    {
        SetMainTexture(id);
        // Five names get their own title sprite and clear nameTemp. The other five share the
        // "fabao" sprite and show the name as text instead. An unknown name leaves both unchanged.
        switch (name)
        {
            case "八卦镜":
                nameSprite.spriteName = "bgj";
                nameTemp.text = "";
                break;
            case "定风珠":
                nameSprite.spriteName = "dfz";
                nameTemp.text = "";
                break;
            case "昊天轮":
                nameSprite.spriteName = "htl";
                nameTemp.text = "";
                break;
            case "乾坤镜":
                nameSprite.spriteName = "qkj";
                nameTemp.text = "";
                break;
            case "日月环":
                nameSprite.spriteName = "ryh";
                nameTemp.text = "";
                break;
            case "金刚杵":
                nameSprite.spriteName = "fabao";
                nameTemp.text = name;
                break;
            case "附灵玉":
                nameSprite.spriteName = "fabao";
                nameTemp.text = name;
                break;
            case "阴沉木":
                nameSprite.spriteName = "fabao";
                nameTemp.text = name;
                break;
            case "补天石":
                nameSprite.spriteName = "fabao";
                nameTemp.text = name;
                break;
            case "金凤羽":
                nameSprite.spriteName = "fabao";
                nameTemp.text = name;
                break;
            default:
                break;
        }
        switch (huanHuaState)
        {
            case 1:
                jiHuoDengJi.gameObject.SetActive(false);
                break;
            case 0:
                jiHuoDengJi.gameObject.SetActive(false);
                break;
            default:
                jiHuoDengJi.gameObject.SetActive(true);
                jiHuoDengJi.text = huanHuaState + "级激活";
                break;
        }
        // "max" shows only the left arrow, "min" only the right, and "middle" both; any other
        // value leaves the arrows as they were.
        switch (grade)
        {
            case "max":
                arrowsLeft.SetActive(true);
                arrowsRight.SetActive(false);
                break;
            case "min":
                arrowsLeft.SetActive(false);
                arrowsRight.SetActive(true);
                break;
            case "middle":
                arrowsLeft.SetActive(true);
                arrowsRight.SetActive(true);
                break;
            default: break;
        }
    }

    /// <summary>
    /// 初始化奖励item
    /// </summary>
    /// <param name="stringList"></param>
    void InitRewardItem(string[] stringList)
    {
        // Destroy is deferred to the end of the frame, so the old entries are still children while
        // the new ones are added.
        foreach (Transform item in rewardParent.transform)
        {
            Destroy(item.gameObject);
        }
        for (int i = 0; i < stringList.Length; i++)
        {
            // Each reward is "id&count"; for example, "11&2" calls Init(11, 2). Empty pieces from
            // doubled '&' are dropped.
            string[] _temp = stringList[i].Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            ZXJLItem item = Instantiate(rewardPrefab) as ZXJLItem;
            item.transform.parent = rewardParent.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = new Vector3(0.7f, 0.7f, 0);
            item.Init(int.Parse(_temp[0]),int.Parse(_temp[1]));
        }
        rewardParent.repositionNow = true;
        rewardParent.Reposition();
    }

    void InitTujingItem(string[] stringList)
    {
        foreach (Transform item in tuJingParent.transform)
        {
            Destroy(item.gameObject);
        }
        for (int i = 0; i < stringList.Length; i++)
        {
            // Each entry has seven '_'-separated fields: object name, display name, open level,
            // current count, max count, experience per run and the event string.
            string[] _temp = stringList[i].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            TuJingItem item = Instantiate(tuJingPrefab) as TuJingItem;
            item.transform.parent = tuJingParent.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.name = _temp[0];
            item.tuJingName = _temp[1];
            item.kaiFangLevel = int.Parse(_temp[2]);
            item.nowCiShu = int.Parse(_temp[3]);
            item.maxCiShu = int.Parse(_temp[4]);
            item.onceJingYan = int.Parse(_temp[5]);
            item.eventStr = _temp[6];
            item.SetData(this);
        }
        // Scrolling is switched on only past nine children; nothing here switches it off again.
        if (tuJingParent.transform.childCount > 9)
            tuJingParent.transform.parent.GetComponent<UIScrollView>().enabled = true;

        tuJingParent.repositionNow = true;
        tuJingParent.Reposition();
    }

    void SetMainTexture(int id)
    {
        // The id is appended to "fabao/100"; for example, id 5 gives "fabao/1005/0".
        string url = "fabao/100"+id+"/0";
        Global.uiMsgReceive.ShowLoadingTip(100, new Vector3(-182, 106, 0));
        drawFaBao.StartDraw(url, faBaoSprite, id, Vector3.zero);
        
    }

    /// <summary>
    /// Only sends the request; the panel changes only when ReceiveTalkWindow handles a later
    /// message.
    /// </summary>
    public void OnUpgradeClick()
    {
        Global.mInterClient.IconTalk("fabao", string.Empty, "101");
        Debug.Log("升级");
    }

    public void OnLeftClick()
    {
        Global.mInterClient.IconTalk("fabao", string.Empty, "103");
    }

    public void OnRightClick()
    {
        Global.mInterClient.IconTalk("fabao", string.Empty, "102");
    }
}
