/*
 * Core rune logic: a lazily created singleton holds per-type layout tables and request methods.
 * Each request sends a "runeSystem" Lua message with a code from 100 to 106 and arguments joined
 * by "_". Static fields hold state shared across rune windows. The companion classes parse server
 * replies; each ParseMsg splits on a separator and reads fields in a fixed order with int.Parse,
 * so a short or non-numeric reply throws. GetTypeAtt turns an item's extra attributes into main
 * and deputy display strings.
 */
using AFEngine;
using InterMsg;
using System.Collections.Generic;
using UnityEngine;

public class RuneSystemManager
{
    /// <summary>
    /// The values 1 to 4 are the keys used by RuneVectors, RuneTypeName, NameColor and
    /// RuneBgVectors.
    /// </summary>
    public enum RuneType
    {
        Type1 = 1,  //青龙
        Type2 = 2,  //白虎
        Type3 = 3,  //朱雀
        Type4 = 4,  //玄武
    };
    //界面最大等级
    public const int RuneMaxSum = 10;
    private static RuneSystemManager instance = null;

    public static RuneType CurrentRuneType;

    /// <summary>
    /// Keyed by rune type. The vectors are built from two arguments, so z is 0.
    /// </summary>
    public Dictionary<int, Vector3> RuneBgVectors = new Dictionary<int, Vector3>();

    /// <summary>
    /// Each rune type maps to 10 slot positions, one for each index from 0 to RuneMaxSum-1,
    /// matching RuneInfo.PosState.
    /// </summary>
    public Dictionary<int, Vector3[]> RuneVectors = new Dictionary<int, Vector3[]>();

    public Dictionary<int, string> RuneTypeName = new Dictionary<int, string>();

    // 记录卸下，等待下一次穿戴的位置
    public static int DressTargetIndex = 0;

    /// <summary>
    /// Selected runes for batch selling, keyed by bag position. RuneShopBatchSell clears it on
    /// enable and sums its prices, and ReqSellRune sends its keys.
    /// </summary>
    public static Dictionary<int, InterMsg.InterItem> SellDic = new Dictionary<int, InterMsg.InterItem>();

    public static Dictionary<int, RuneShopInfo> RuneInfoDic = new Dictionary<int, RuneShopInfo>();

    #region Event Message Tools
    public static RuneSystemManager Instance()
    {
        if(instance == null)
        {
            instance = new RuneSystemManager();
            // The null check means InitRuneInfo runs once. That matters because it adds to the
            // static NameColor, and Dictionary.Add throws on a duplicate key.
            instance.InitRuneInfo();
        }
        return instance;
    }

    private void InitRuneInfo()
    {
        Vector3[] type1Vectors = new Vector3[] { new Vector3(-169,117,0),new Vector3(-129,8,0),new Vector3(-226,-63,0),
                                new Vector3(-240,-170,0),new Vector3(-113,-113,0),new Vector3(28,-115,0),new Vector3(130,-62,0),
                                 new Vector3(224,-173,0),new Vector3(260,-54,0),new Vector3(240,100,0)};

        RuneVectors.Add(1,type1Vectors);

        Vector3[] type2Vectors = new Vector3[] { new Vector3(-287,27,0),new Vector3(-205,-30,0),new Vector3(-160,67,0),
                                new Vector3(-71,1,0),new Vector3(-107,-109,0),new Vector3(19,-70,0),new Vector3(88,15,0),
                                 new Vector3(155,-60,0),new Vector3(232,-140,0),new Vector3(290,-50,0)};
        RuneVectors.Add(2,type2Vectors);

        Vector3[] type3Vectors = new Vector3[] { new Vector3(-325,140,0),new Vector3(-260,67,0),new Vector3(-154,47,0),
                                new Vector3(-170,-54,0),new Vector3(-71,-56,0),new Vector3(-11,46,0),new Vector3(87,115,0),
                                 new Vector3(257,145,0),new Vector3(182,18,0),new Vector3(186,-107,0)};
        RuneVectors.Add(3,type3Vectors);


        Vector3[] type4Vectors = new Vector3[] { new Vector3(-162,140,0),new Vector3(-152,43,0),new Vector3(-228,-22,0),
                                new Vector3(-180,-105,0),new Vector3(-108,-37,0),new Vector3(-22,0,0),new Vector3(-20,-95,0),
                                 new Vector3(90,-40,0),new Vector3(88,-140,0),new Vector3(207,-95,0)};
        RuneVectors.Add(4,type4Vectors);

        RuneTypeName.Add(1,"青龙符文");
        RuneTypeName.Add(2,"白虎符文");
        RuneTypeName.Add(3,"朱雀符文");
        RuneTypeName.Add(4,"玄武符文");

        NameColor.Add(1,"[00ff00]");
        NameColor.Add(2,"[00b1ff]");
        NameColor.Add(3,"[ffff00]");
        NameColor.Add(4,"[c000ff]");


        RuneBgVectors.Add(1,new Vector3(-17,-30));
        RuneBgVectors.Add(2, new Vector3(-40, 17));
        RuneBgVectors.Add(3, new Vector3(-16, 21));
        RuneBgVectors.Add(4, new Vector3(10, 26));
    }

    /// <summary>
    /// lv 相同最终按照pos和type排序
    /// type 相同最终按照pos排序
    /// 返回的数字越大越靠前
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string ParseSortName(int pos, int type, int lv = RuneMaxSum)
    {
        // Lower levels give larger numbers. For example, pos 5, type 2 and lv 3 give 7*100000000 +
        // 2*10000000 + 5 = "720000005". With the default lv of 10 the level term is 0. Type keeps
        // its own digit only while pos is below 10000000, and lv from 0 to 10 keeps the sum within
        // int.
        return ((RuneMaxSum - lv) * 100000000 + type * 10000000 + pos).ToString();
    }

    /// <summary>
    /// InitRuneInfo fills this with an NGUI color tag for each rune type.
    /// </summary>
    public static Dictionary<int, string> NameColor = new Dictionary<int, string>();


    /// <summary>
    /// 请求符文信息
    /// </summary>
    public void ReqRuneMainInfo(int type = 0)
    {
        Global.mInterClient.SendLuaMsg("runeSystem", 100, type.ToString());
        // JiaZai is activated as soon as the request is sent, before any reply arrives.
        UIMsgReceive.instance.JiaZai.SetActive(true);
    }

    /// <summary>
    /// 请求穿戴(从符文背包请求到目标位置)
    /// </summary>
    public void ReqDressRune(int bagPos, int targetPos = 0)
    {
        // The targetPos argument is replaced by DressTargetIndex, which is then reset to 0, so a
        // stored slot is used by one dress request only. For example, bagPos 10004 with
        // DressTargetIndex 3 sends "10004_3".
        targetPos = DressTargetIndex;
        DressTargetIndex = 0;
        Global.mInterClient.SendLuaMsg("runeSystem", 101, bagPos + "_" + targetPos);
    }

    /// <summary>
    /// 请求卸下(从目标位置卸下到背包)
    /// </summary>
    /// <param name="runeType"></param>
    /// <param name="targetPos"></param>
    public void ReqDisboardRune(int runeType, int targetPos)
    {
        Global.mInterClient.SendLuaMsg("runeSystem", 102, runeType + "_" + targetPos);
    }

    /// <summary>
    /// 分解已选中的全部符文
    /// </summary>
    public void ReqSellRune()
    {
        // Keys are copied to a list so they can be indexed, in the dictionary's enumeration order.
        // For example, keys 10003 and 10007 give "10003_10007", and an empty SellDic sends an
        // empty string.
        List<int> keys = new List<int>(SellDic.Keys);
        string posStr = string.Empty;
        for (int i = 0; i < keys.Count; i++)
        {
            posStr += keys[i];
            if (i < keys.Count - 1)
            {
                posStr += "_";
            }
        }
        Global.mInterClient.SendLuaMsg("runeSystem", 103, posStr);
    }

    /// <summary>
    /// 分解单个符文
    /// </summary>
    /// <param name="sellPos"></param>
    public void ReqSellRune(int sellPos)
    {
        string posStr = sellPos.ToString();
        // Uses the same code 103 as the batch version, with one position and no separator.
        Global.mInterClient.SendLuaMsg("runeSystem", 103, posStr);
    }

    /// <summary>
    /// 请求符文开启条件
    /// </summary>
    /// <param name="runePos"></param>
    public void ReqRuneOpenCondition(int runeType, int runePos)
    {
        Global.mInterClient.SendLuaMsg("runeSystem", 104, runeType + "_" + runePos);
    }

    /// <summary>
    /// 符文替换
    /// </summary>
    /// <param name="bagPos"></param>
    /// <param name="targetPos"></param>
    public void ReqChangeRune(int bagPos, int targetPos)
    {
        // Uses the same code 101 as ReqDressRune, but takes an explicit target instead of
        // DressTargetIndex.
        Global.mInterClient.SendLuaMsg("runeSystem", 101, bagPos + "_" + targetPos);
    }

    /// <summary>
    /// 请求商店
    /// </summary>
    /// <param name="runeLv"></param>
    public void ReqRuneShop(int runeLv)
    {
        Global.mInterClient.SendLuaMsg("runeSystem", 105, runeLv.ToString());
    }

    /// <summary>
    /// 从商店购买符文
    /// </summary>
    /// <param name="runeId"></param>
    public void ReqRuneBuy(int runeId)
    {
        Global.mInterClient.SendLuaMsg("runeSystem", 106, runeId.ToString());
    }
    #endregion

    #region Control Event
    /// <summary>
    /// These values are carried in RuneSendLocalMsgStr.Type to tell the receiver which button was
    /// pressed.
    /// </summary>
    public enum ButtonEventType
    {
        Default,

        Bag_OpenShop,  //打开商店

        Bag_BackEvent, // 后退事件(提示时用)

        Bag_CloseChallengeEvent, // 关闭挑战模式

        Att_OpenShop,  // 打开商店

        Att_OpenBag, // 打开符文背包

        OneAtt_OpenAtt, // 单个符文界面-》返回属性界面

        OneAtt_OpenChange,  // 打开更换符石界面

        Fitting_RuneBag,//  打开符文背包

        Fitting_RuneAtt,// 打开单个符文界面
    };

   
    #endregion

    /// <summary>
    /// 是否是符文，根据背包位置判断
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsRune(int pos)
    {
        // Bag positions 10000 to 10059 inclusive (60 slots) count as runes; any other value
        // returns false.
        if (pos >= 10000 && pos <= 10059)
        {
            return true;
        }
        return false;
    }


    // 遍历符文的属性值 并获得主属性类型 和副属性类型
    // mainExtra：主属性类型， deputyExtra：副属性类型
    // 如果该符文的副属性含有主属性类型， 字典值形式：带% 有?
    //          -》金刚+3% (主属性＋主属性大小)
    //          -》气血+50-300 (主属性＋副属性已有大小-主属性大小)
    //          -》连击+5-? (主属性＋副属性无-主属性大小)
    // 如果该符文的副属性不含有主属性类型，字典值形式：带% 无?
    //          -》穿刺+3%-0% (副属性＋副属性已有大小-? == 副属性错误)
    //          -》穿刺+30-? (副属性＋副属性∞-? == 副属性错误)
    public static void GetTypeAtt(InterItem it, InterItemDef itemDef, Dictionary<InterItemExtraInfo.ExtraType, string> mainExtra, Dictionary<InterItemExtraInfo.ExtraType, string> deputyExtra,
        string ExtraSymbol = "", bool AddName = true)
    {
        string tempLeft = string.Empty;
        string tempRight = string.Empty;
        foreach (KeyValuePair<int, string> item in it.mExtraAttr)
        {
            // GetMappingType gives each attribute's paired type, and Extra_None pairs are skipped.
            // The pair decides the format: a self-pair gives "+value", a present partner gives
            // "value-partner", and an absent partner gives "value-?".
            InterItemExtraInfo.ExtraType type = (InterItemExtraInfo.ExtraType)item.Key;
            InterItemExtraInfo.ExtraType otherType = InterItemExtraInfo.GetMappingType(type);
            if (otherType == InterItemExtraInfo.ExtraType.Extra_None) continue;
            string tempExtraName = string.Empty;
            if (AddName)
            {
                tempExtraName = InterItemExtraInfo.ExtraTypeName[type];
            }

            float leftV = 0;
            float rightV = 0;
            // Percentage types are stored in tenths, so a stored "35" becomes "3.5%". Other types
            // keep the raw string.
            if (InterItemExtraInfo.TypeUnitIsPer(type))
            {
                if (float.TryParse(item.Value, out leftV))
                {
                    tempLeft = leftV / 10 + "%";
                }
            }
            else
            {
                tempLeft = item.Value;
            }
            if (!it.mExtraAttr.ContainsKey((int)otherType))
            {
                tempRight = string.Empty;
            }
            else if (InterItemExtraInfo.TypeUnitIsPer(otherType))
            {
                if (float.TryParse(it.mExtraAttr[(int)otherType], out rightV))
                {
                    tempRight = rightV / 10 + "%";
                }
            }
            else
            {
                tempRight = it.mExtraAttr[(int)otherType];
            }

            //计算每一个额外属性
            if (InterItemExtraInfo.IsMainAtt(type, itemDef))
            {
                if (otherType == type)//与自己一致
                {
                    // ExtraSymbol sits between the name and the value. With AddName false the name
                    // part is empty.
                    mainExtra.Add(type, tempExtraName + ExtraSymbol + "+" + tempLeft);
                }
                else if (it.mExtraAttr.ContainsKey((int)otherType))
                {
                    mainExtra.Add(type, tempExtraName + ExtraSymbol + tempLeft + "-" + tempRight);
                }
                else
                {
                    mainExtra.Add(type, tempExtraName + ExtraSymbol + tempLeft + "-?");
                }
            }
            else
            {
                if (otherType == type)//与自己一致
                {

                    deputyExtra.Add(type, tempExtraName + ExtraSymbol + "+" + tempLeft);
                }
                else if (it.mExtraAttr.ContainsKey((int)otherType))
                {
                    deputyExtra.Add(type, tempExtraName + ExtraSymbol + tempLeft + "-" + tempRight);
                }
                else
                {
                    deputyExtra.Add(type, tempExtraName + ExtraSymbol + tempLeft + "-?");
                }
            }
        }
    }
}

public class RuneInfo
{
    public int Type;
    public int[] PosState;
    public int AllPower;
    public Dictionary<int, RuneItemAtt> AttsDic = new Dictionary<int, RuneItemAtt>();

    public void ParseMsg(string msg)
    {
        // Expected layout: type, then RuneMaxSum (10) slot states, then total power, then
        // optionally "type&value|type&value". That makes 12 fields before the attributes. With
        // exactly 12 fields the method returns after clearing AttsDic, and a repeated attribute
        // type throws in Add.
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.Type = int.Parse(dataArr[index++]);
        this.PosState = new int[RuneSystemManager.RuneMaxSum];
        for (int i = 0; i < RuneSystemManager.RuneMaxSum; i++)
        {
            this.PosState[i] = int.Parse(dataArr[index++]);
        }

        this.AllPower = int.Parse(dataArr[index++]);
        AttsDic.Clear();
        if (dataArr.Length < index + 1) return;
        string[] atts = Global.SplitString(dataArr[index++], '|');
        for (int i = 0; i < atts.Length; i++)
        {
            RuneItemAtt item = new RuneItemAtt();
            item.ParseMsg(atts[i]);
            this.AttsDic.Add(item.Type, item);
        }
    }
}

public class RuneDressResult
{
    public int RunePos;
    public int Type;
    public int TargetPos;

    public void ParseMsg(string msg)
    {
        // Reads three integers in order: rune position, type and target position. A missing field
        // throws.
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.RunePos = int.Parse(dataArr[index++]);
        this.Type = int.Parse(dataArr[index++]);
        this.TargetPos = int.Parse(dataArr[index++]);
    }
}

public class RuneDisboardResult
{
    public int Type;
    public int TargetPos;

    public void ParseMsg(string msg)
    {
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.Type = int.Parse(dataArr[index++]);
        this.TargetPos = int.Parse(dataArr[index++]);
    }
}

public class RuneSellResult
{
    public int Pos;
    public int Num;

    public void ParseMsg(string msg)
    {
        // Reads two integers in order: position, then count.
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.Pos = int.Parse(dataArr[index++]);
        this.Num = int.Parse(dataArr[index++]);
    }
}

public class RuneOpenInfo
{
    public int RoleLv;
    public int RoleSuicideLv;
    public int WingOrder;
    public int WingStar;

    public void ParseMsg(string msg)
    {
        // Reads four integers in order; a reply with fewer fields throws.
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.RoleLv = int.Parse(dataArr[index++]);
        this.RoleSuicideLv = int.Parse(dataArr[index++]);
        this.WingOrder = int.Parse(dataArr[index++]);
        this.WingStar = int.Parse(dataArr[index++]);
    }
}

public class RuneShopInfo
{
    public int RuneLv;
    // key 符文id
    public Dictionary<int, RuneShopItemInfo> itemDic = new Dictionary<int, RuneShopItemInfo>();

    public void ParseMsg(string msg)
    {
        // Expected layout: level, then "*", then runes separated by "#". itemDic is cleared before
        // the refill, and a repeated RuneID keeps the first entry.
        string[] dataArr = Global.SplitString(msg, '*');
        int index = 0;
        this.RuneLv = int.Parse(dataArr[index++]);
        string[] runes = Global.SplitString(dataArr[index++], '#');
        this.itemDic.Clear();
        for (int i = 0; i < runes.Length; i++)
        {
            RuneShopItemInfo item = new RuneShopItemInfo();
            item.ParseMsg(runes[i]);
            if (!this.itemDic.ContainsKey(item.RuneID))
            {
                this.itemDic.Add(item.RuneID, item);
            }
        }
    }
}

public class RuneShopItemInfo
{
    public int RuneID;
    public int RuneType;
    public string Name;
    public string Icon;
    public int Price;
    public Dictionary<int, RuneItemAtt> AttsDic = new Dictionary<int, RuneItemAtt>();

    public void ParseMsg(string msg)
    {
        // Fields in order: id, type, name, icon, price and attribute list. The list is split on
        // "|", and each entry "type&value" is parsed by RuneItemAtt. The attribute field is
        // required, since reading past the end throws.
        string[] dataArr = Global.SplitString(msg, '_');
        int index = 0;
        this.RuneID = int.Parse(dataArr[index++]);
        this.RuneType = int.Parse(dataArr[index++]);
        this.Name = dataArr[index++];
        this.Icon = dataArr[index++];
        this.Price = int.Parse(dataArr[index++]);
        string[] atts = Global.SplitString(dataArr[index++], '|');
        for (int i = 0; i < atts.Length; i++)
        {
            RuneItemAtt item = new RuneItemAtt();
            item.ParseMsg(atts[i]);
            this.AttsDic.Add(item.Type, item);
        }
    }
}


public class RuneItemAtt
{
    public int Type; // InterItemExtraInfo.ExtraType
    public int Value;

    public void ParseMsg(string msg)
    {
        // For example, "12&350" gives Type 12 and Value 350. Value stays raw, and display code
        // divides percentage types by 10.
        string[] dataArr = Global.SplitString(msg, '&');
        int index = 0;
        this.Type = int.Parse(dataArr[index++]);
        this.Value = int.Parse(dataArr[index++]);
    }
}

public class RuneSendLocalMsgStr
{
    public RuneSystemManager.ButtonEventType Type;
    public object Param;

    /// <summary>
    /// Payload for local MsgDispatch messages. Type names the button that fired, and Param carries
    /// optional data, null by default.
    /// </summary>
    public RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType type, object param = null)
    {
        this.Type = type;
        this.Param = param;
    }
}
