/*
 * Runs the guild altar panel. Start registers for server messages, wires the buttons and requests
 * the altar state, showing a loading indicator until the reply. Replies reach LuaMsgCallback. A
 * state reply is parsed into a GuildChancelInfo, and UpdateSkillInfo then refreshes the labels,
 * the node states, the level-up effect and the cost items. An illume result opens a dialog whose
 * choice sends either a reset or a save request. The listener is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

public class GuildChancel : MonoBehaviour 
{
    public UILabel ChancelLevel;

    public GuildChancelAtt[] GuildChancelAtts;

    public GuildAttAdd[] AttAdd;

    public RewardItem RewardPrefab;
    public UIGrid RewardGrid;

    public UISprite HelpButton;
    public UISprite IllumeButton;

    public GameObject AttInfoPanel;
    public UISprite CloseInfoPanelButton;
    public UILabel AttInfoLable;
    /// <summary>
    /// Level recorded at the first refresh; later refreshes compare against it to decide when to
    /// play the upgrade effect.
    /// </summary>
    int FirstLv = 0;

    public GameObject LvUpgradeEffect;

    /// <summary>
    /// Maps an item type id to the RewardItem already placed in the grid, so that refreshes update
    /// counts instead of creating duplicates.
    /// </summary>
    private Dictionary<int, RewardItem> ConsumeGoodDic = new Dictionary<int, RewardItem>();
    private GuildChancelInfo data = new GuildChancelInfo();
    /// <summary>
    /// Blocks repeated illume requests; cleared on click, and restored either by the 3-second
    /// coroutine or when the result dialog opens.
    /// </summary>
    private bool isCanIllume = true;
    /// <summary>
    /// Stays true until the first state reply is handled, so only the first node update passes
    /// false as the third SetPosState argument.
    /// </summary>
    bool FirstOpen = true;

	void Start () 
    {
        
        // Every server reply for this panel arrives through this listener; it must be removed in
        // OnDestroy to match.
        MsgDispatch.AddListener(16403, LuaMsgCallback);
        UIEventListener.Get(HelpButton.gameObject).onClick = HelpButtonClick;
        UIEventListener.Get(IllumeButton.gameObject).onClick = IllumeButtonClick;

        UIEventListener.Get(CloseInfoPanelButton.gameObject).onClick = CloseInfoPanelButtonClick;

        //点选圣坛
        for (int i = 0; i < GuildChancelAtts.Length;i++ )
        {
            // Each altar receives its array index as the callback parameter: 0 life, 1 magic, 2
            // attack, 3 physical defence, 4 magic defence.
            GuildChancelAtts[i].SetAction(ChancelAttClickCallback,i);
        }


        NewGuildManager.Instance().ReqGuildSkillInfo();
        // Hidden again in LuaMsgCallback when the state reply (talkid 1) arrives.
        UIMsgReceive.instance.JiaZai.SetActive(true);
	
	}


    private void ChancelAttClickCallback(object param)
    {

        // Casts back the index given in SetAction; any value outside 0–4 leaves the label
        // unchanged, but the panel still opens.
        int index = (int)param;

        switch(index)
        {
            case 0:
                // When the next value equals this marker string, only the current level's line is
                // shown; otherwise the next level (Level+1) is appended in red.
                if(data.NextLife == "999999-999999")
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" + "圣坛等级： " + data.Level + "\n" + "[f5f900]" + "生命： " + "[-]" + "[17b917]" + data.CurrentLife + "[-]";
                }
                else
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" 
                        + "圣坛等级： " + data.Level + "\n" 
                        + "[f5f900]" + "生命： " + "[-]" + "[17b917]" + data.CurrentLife + "[-]" + "\n"
                        + "圣坛等级： " + (data.Level+1) + "\n" 
                        + "[f5f900]" + "生命： " + "[-]" + "[ff0000]" + data.NextLife + "[-]" ;
                }

                break;

            case 1:
                if(data.NextMagic == "999999-999999")
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" + "圣坛等级： " + data.Level + "\n" + "[f5f900]" + "魔法： " + "[-]" + "[17b917]" + data.CurrentMagic + "[-]";
                }
                else
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" 
                        + "圣坛等级： " + data.Level + "\n" 
                        + "[f5f900]" + "魔法： " + "[-]" + "[17b917]" + data.CurrentMagic + "[-]" + "\n"
                        + "圣坛等级： " + (data.Level+1) + "\n" 
                        + "[f5f900]" + "魔法： " + "[-]" + "[ff0000]" + data.NextMagic + "[-]" ;
                }
	            break;

            case 2:
                if(data.nextAttack == "999999-999999")
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" + "圣坛等级： " + data.Level + "\n" + "[f5f900]" + "攻击： " + "[-]" + "[17b917]" + data.CurrentAttack + "[-]";
                }
                else
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" 
                        + "圣坛等级： " + data.Level + "\n" 
                        + "[f5f900]" + "攻击： " + "[-]" + "[17b917]" + data.CurrentAttack + "[-]" + "\n"
                        + "圣坛等级： " + (data.Level + 1) + "\n" 
                        + "[f5f900]" + "攻击： " + "[-]" + "[ff0000]" + data.nextAttack + "[-]";
                }
                break;

            case 3:
                if(data.NextDefPhy == "999999-999999")
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" + "圣坛等级： " + data.Level + "\n" + "[f5f900]" + "物防： " + "[-]" + "[17b917]" + data.CurrentDefPhy + "[-]";
                }
                else
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" 
                        + "圣坛等级： " + data.Level + "\n" 
                        + "[f5f900]" + "物防： " + "[-]" + "[17b917]" + data.CurrentDefPhy + "[-]" + "\n"
                        + "圣坛等级： " + (data.Level+1) + "\n" 
                        + "[f5f900]" + "物防： " + "[-]" + "[ff0000]" + data.NextDefPhy + "[-]" ;
                }
                break;

            case 4:
                if(data.NextDefMagic == "999999-999999")
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" + "圣坛等级： " + data.Level + "\n" + "[f5f900]" + "魔防： " + "[-]" + "[17b917]" + data.CurrentDefMagic + "[-]";
                }
                else
                {
                    AttInfoLable.text = "点亮所有印记可获得属性\n" 
                        + "圣坛等级： " + data.Level + "\n" 
                        + "[f5f900]" + "魔防： " + "[-]" + "[17b917]" + data.CurrentDefMagic + "[-]" + "\n"
                        + "圣坛等级： " + (data.Level+1) + "\n" 
                        + "[f5f900]" + "魔防： " + "[-]" + "[ff0000]" + data.NextDefMagic + "[-]" ;
                }
                break;

        }

        AttInfoPanel.SetActive(true);
    }

    private void HelpButtonClick(GameObject obj)
    {

        Global.uiMsgReceive.HelpPanel.ShowHelp("圣坛规则", "1.共有5个属性圣坛：生命圣坛，魔法圣坛，物防圣坛，魔防圣坛，攻击圣坛，每个圣坛分为5个节点\n2.注入：公会成员消耗“个人贡献”、“金币”可进行注入操作，注入一次随机点亮一个节点，已经点亮的节点不会重复。\n3.每次点亮之后，需要保存操作，也可重置，重置需消耗200元宝\n4.每个圣坛的所有节点都点亮之后获得属性加成。", 98, "Default", 792, 412);
    }

    private void IllumeButtonClick(GameObject obj)
    {
        // Checks only the locally cached amounts from the last state reply. Contribution is tested
        // first, so when both are short only its alert appears; e.g. Have 40 and Need 50 stop here
        // with no request sent.
        if (data.HaveContribute < data.NeedContribute)
        {
            Global.Alert("贡献值不足！");
            return;
        }

        if(data.HaveCoin < data.NeedCoin)
        {
            Global.Alert("金币不足！");
            return;
        }

        // The click is ignored during the lock, even after the resource checks pass.
        if(isCanIllume)
        {
            NewGuildManager.Instance().ReqIllumeGuildSkill();
            isCanIllume = false;
            // Started by name so that OpenSurePanel can cancel it with StopCoroutine by the same
            // name.
            StartCoroutine("IllumeDelayClick");
        }
    }

    private void CloseInfoPanelButtonClick(GameObject obj)
    {
        AttInfoPanel.SetActive(false);
    }


    private IEnumerator IllumeDelayClick()
    {
        yield return new WaitForSeconds(3);
        isCanIllume = true;
    }



	private void LuaMsgCallback( object param)
	{
         Dictionary<object, object> dic = (Dictionary<object, object>)param;
	    string result = string.Empty;
	    // Keeps only the text before the first '?' and writes it back into the dictionary; e.g.
	    // "abc?xyz" becomes "abc". A message with no segments is dropped.
	    string[] msgStrs = ((string)dic["msg"]).Split(new[] {'?'},System.StringSplitOptions.RemoveEmptyEntries);
	    if (msgStrs.Length == 0) return;
	    string msgStr = msgStrs[0];
	    dic["msg"] = msgStr;
        
        int windowid = (int)dic["windowid"];
        // Only window 86 is handled. Talkid 1 carries a full state snapshot, and talkid 2 carries
        // the node just lit.
        if (windowid == 86)
        {
            switch((int)dic["talkid"])
            {
                case 1:
                    result = (string)dic["msg"];
                    data.ParseMsg(result);
                    UpdateSkillInfo();
                    UIMsgReceive.instance.JiaZai.SetActive(false);
                    // Cleared after the first refresh, so the level baseline in UpdateSkillInfo is
                    // set only once.
                    FirstOpen = false;
                    break;

                case 2:
                    result = (string)dic["msg"];
                    OpenSurePanel(result);
                    break;
            }
        }
	}


    private void OpenSurePanel(string msg)
    {
        string body = "本次注入随机点亮了\n" + " [00ff00]" + msg + "[-]";
        // ClickEvent receives the dialog choice: true goes to the reset path and false saves the
        // lit node.
        UIMsgReceive.instance.confirmWindow.Init(body, ClickEvent, null, "提示", "重置", "确定", string.Empty, string.Empty);
        UIMsgReceive.instance.confirmWindow.SetEnterDesc("[00ff00]" + data.ResetGold + " 元宝[-]");

        // The result has arrived, so the illume button is unlocked at once instead of waiting out
        // the 3 seconds.
        StopCoroutine("IllumeDelayClick");
        isCanIllume = true;
    }
    
    private void ClickEvent(bool result)
    {
        if (result)
        {
            // Without enough currency for the reset cost, the alert is shown and the lit node is
            // saved instead, so the result is not left pending.
            if(Global.mInterClient.mMainCharacter.mVCoin >= data.ResetGold)
            {
                 NewGuildManager.Instance().ReqResetGuildSkill();
            } 
            else
            {
                Global.Alert("元宝不足，请充值！");
                NewGuildManager.Instance().ReqSaveGuildSkill();
            }

            
        }
        else
        {
            NewGuildManager.Instance().ReqSaveGuildSkill();
        }

    }

    private void UpdateSkillInfo()
    {
        if(data == null)
        {
            return;
        }

        ChancelLevel.text = "圣坛等级 " + data.Level + "级";
        AttAdd[0].AttNum.text = data.Life.ToString();
        AttAdd[1].AttNum.text = data.Magic.ToString();
        AttAdd[2].AttNum.text = data.Attack.ToString();
        AttAdd[3].AttNum.text = data.DefPhy.ToString();
        AttAdd[4].AttNum.text = data.DefMagic.ToString();

        int index = 0;
        // Walks Pos as a flat array, altar by altar and then node by node. With five nodes per
        // altar, altar 2 node 3 reads Pos[13]. The total node count must not exceed Pos's 25
        // entries.
        for (int i = 0, count = GuildChancelAtts.Length; i < count; ++i)
        {
           
            for (int j = 0, count1 = GuildChancelAtts[i].AttLevels.Length; j < count1;j++ )
            {
                GuildChancelAtts[i].SetPosState(j,data.Pos[index] == 1 ? true : false,!FirstOpen);
                index++;
            }
        }

        // The first refresh fixes the baseline. For example, with a baseline of 3 a later reply
        // with Level 4 plays the effect and moves the baseline to 4.
        if(FirstOpen)
        {
            FirstLv = data.Level;
        }

        if(data.Level > FirstLv)
        {
            Debug.Log("播放等级提升特效！");
            FirstLv = data.Level;
            // Turning the object off and on again re-enables an effect that is already active, so
            // it plays again.
            LvUpgradeEffect.SetActive(false);
            LvUpgradeEffect.SetActive(true);
        }

        UpdateGoods();
    }



    //制作消耗物品列表
    private void UpdateGoods()
    {
        // An item row is created once per type id; later replies only update its have/need
        // numbers.
        if (ConsumeGoodDic.ContainsKey(data.ContributeID))
        {
            ConsumeGoodDic[data.ContributeID].UpdateNumber(data.HaveContribute, data.NeedContribute);
        }
        else
        {
            CreateGood(data.ContributeID, data.HaveContribute, data.NeedContribute);
        }


        if (ConsumeGoodDic.ContainsKey(data.CoinID))
        {
            ConsumeGoodDic[data.CoinID].UpdateNumber(data.HaveCoin, data.NeedCoin);
        }
        else
        {
            CreateGood(data.CoinID, data.HaveCoin, data.NeedCoin);
        }

        // Lays out rows newly added to the grid.
        RewardGrid.Reposition();
    }


    private void CreateGood(int typeid,int haveNum,int needNum)
    {
        RewardItem rewardItem = GameObject.Instantiate<RewardItem>(RewardPrefab);
        if (rewardItem != null)
        {
            // Parented under the grid with its scale reset to one, so the grid positions it at
            // prefab scale.
            rewardItem.transform.parent = RewardGrid.gameObject.transform;
            rewardItem.transform.localScale = Vector3.one;
            rewardItem.AutoSetData(typeid, haveNum, needNum);
        }

        // Add throws on a duplicate id, so both callers check ContainsKey first.
        ConsumeGoodDic.Add(typeid, rewardItem);
    }

    private void OnDestroy()
    {
        MsgDispatch.RemoveListener(16403, LuaMsgCallback);
    }
}


/// <summary>
/// Holds the altar state parsed from one server reply, read by GuildChancel for display and for the
/// local cost checks.
/// </summary>
public class GuildChancelInfo
{
    public int Level;

    public int ContributeID;
    public int CoinID;

    public int HaveContribute = 0;
    public int HaveCoin = 0;

    public int NeedContribute;
    public int NeedCoin;

    public int ResetGold;
    public string Life;
    public string Magic;
    public string Attack;
    public string DefPhy;
    public string DefMagic;
    public string CurrentLife;
    public string NextLife;

    public string CurrentMagic;
    public string NextMagic;

    public string CurrentAttack;
    public string nextAttack;

    public string CurrentDefPhy;
    public string NextDefPhy;

    public string CurrentDefMagic;
    public string NextDefMagic;

    public int[] Pos = new int[25];

    public void ParseMsg(string msg)
    {
        // Expects three '|' sections: base numbers, per-stat descriptions and node flags, each ';'
        // separated. Fewer sections, fields or non-numeric values make the parse throw partway,
        // leaving earlier fields already overwritten.
        string[] infos = Global.SplitString(msg, '|');
        string[] baseInfos = Global.SplitString(infos[0], ';');

        int index = 0;
        // Field order: level, contribution id, contribution owned, coin id, coins owned,
        // contribution needed, coins needed, reset cost, then the five stat totals.
        this.Level = int.Parse(baseInfos[index++]);

        this.ContributeID = int.Parse(baseInfos[index++]);
        this.HaveContribute = int.Parse(baseInfos[index++]);

        this.CoinID = int.Parse(baseInfos[index++]);
        this.HaveCoin = int.Parse(baseInfos[index++]);

        this.NeedContribute = int.Parse(baseInfos[index++]);
        this.NeedCoin = int.Parse(baseInfos[index++]);

        this.ResetGold = int.Parse(baseInfos[index++]);

        this.Life = baseInfos[index++];
        this.Magic = baseInfos[index++];
        this.Attack = baseInfos[index++];
        this.DefPhy = baseInfos[index++];
        this.DefMagic = baseInfos[index++];
        
        //描述 
        index = 0;
        // Ten strings that alternate current and next values for life, magic, attack, physical
        // defence and magic defence.
        string[] desc = Global.SplitString(infos[1], ';');
        this.CurrentLife = desc[index++];
        this.NextLife = desc[index++];
        this.CurrentMagic = desc[index++];
        this.NextMagic = desc[index++];
        this.CurrentAttack = desc[index++];
        this.nextAttack = desc[index++];
        this.CurrentDefPhy = desc[index++];
        this.NextDefPhy = desc[index++];
        this.CurrentDefMagic = desc[index++];
        this.NextDefMagic = desc[index++];

        //25个位置
        string[] posInfo = Global.SplitString(infos[2], ';');
        // Reads exactly 25 flags; UpdateSkillInfo treats a value of 1 as lit and any other value
        // as unlit.
        for (int i = 0; i < Pos.Length;i++ )
        {
            Pos[i] = int.Parse(posInfo[i]);
        }
        
        
    }
}

/// <summary>
/// Serializable so that label pairs can be set in the inspector; UpdateSkillInfo fills AttNum in
/// stat order by index.
/// </summary>
[System.Serializable]
public class GuildAttAdd
{
    public UILabel AttName;

    public UILabel AttNum;
}
