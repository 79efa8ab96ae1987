/*
 * Handles the chained-level feature. Instance() creates one shared manager on first use and
 * registers LuaMsgCallback for message 16403. Callbacks for window 89 forward level info and rules
 * as messages 16435 and 16436, and pass results to ShowResult. ShowResult stops automatic play,
 * creates the result panel once, and fills it with a parsed SuccessiveLevelsResult. The Req
 * methods send "checkpoint" requests numbered 100 to 104, and the three data classes split '|',
 * ';' and '_' separated text into fields.
 */
using UnityEngine;
using AFEngine;
using System.Collections.Generic;

public class SuccessiveLevelsManager
{
    #region instance
    /// <summary>
    /// Created lazily by Instance().
    /// </summary>
    static SuccessiveLevelsManager instance;
    #endregion

    //结算界面Prefab
    SuccessiveResult SuccessiveResultFun;

    #region Instance
    /// <summary>
    /// The listener is registered only by the call that creates the instance, so it is added once.
    /// </summary>
    public static SuccessiveLevelsManager Instance()
    {
        if (SuccessiveLevelsManager.instance == null)
        {
            instance = new SuccessiveLevelsManager();
            instance.AddEventListener();
        }
        return instance;
    }
    #endregion

    #region 添加监听
    private void AddEventListener()
    {
        MsgDispatch.AddListener(16403, LuaMsgCallback);
    }
    #endregion

    #region 消息回调
    private void LuaMsgCallback(object param)
    {
        // The payload must be a dictionary holding "msg", "windowid" and "talkid"; the casts throw
        // otherwise.
        Dictionary<object, object> revc = (Dictionary<object, object>)param;

        // Only the first non-empty segment is kept: "a?b" becomes "a", and "?x" becomes "x". An
        // empty message yields no segments and is ignored.
        string[] args = ((string)revc["msg"]).Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0) return;

        revc["msg"] = args[0];

        int winId = (int)revc["windowid"];

        switch (winId)
        {
            case 89:
                switch ((int)revc["talkid"])
                {
                    case 1: //发送关卡信息
                        MsgDispatch.SendMsg(16435, revc["msg"], true);
                        break;
                    case 2: //发送关卡规则
                        MsgDispatch.SendMsg(16436, revc["msg"], true);
                        break;
                    case 3: //发送关卡结果
                        ShowResult((string)revc["msg"]);
                        break;
                }
                break;
        }
    }
    #endregion

    #region 清除缓存
    /// <summary>
    /// Destroying the cached panel makes the next ShowResult load a fresh one.
    /// </summary>
    public void ClearPanel()
    {
        if (SuccessiveResultFun != null)
        {
            GameObject.Destroy(SuccessiveResultFun.gameObject);
            SuccessiveResultFun = null;
        }
    }
    #endregion

    #region 显示结果
    public void ShowResult(string msg)
    {
        // Results are ignored unless the current map ID contains "checkpointfb".
        if (Global.mInterClient.mMap.mMap_ID.Contains("checkpointfb") == false)
        {
            return;
        }
        UIMsgReceive.instance.PanelOut(true, false);

        InterSource.Msgparam msgparam = new InterSource.Msgparam(1, 1, null);
        UIMsgReceive.instance.uiToui(msgparam);

        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.StopMove();
        }

        // Clears the auto-task, cross and auto-fight state that the map uses.
        DisplayMap.mIsDoTask = false;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;
        DisplayMap.mAutoFightState = 0;

        XmlDataParse.BeginPickUp = true;    //确认结果界面弹出来则开始自动拾取

        // The prefab is loaded and parented under Windows only once, then reused until ClearPanel.
        if (SuccessiveResultFun == null)
        {
            GameObject load = Resources.Load("GameController/Prefab/FBStatistics/SuccessiveLevelResult", typeof(GameObject)) as GameObject;
            GameObject go = GameObject.Instantiate(load) as GameObject;
            go.transform.parent = UIMsgReceive.instance.Windows.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            SuccessiveResultFun = go.GetComponent<SuccessiveResult>();
        }

        SuccessiveLevelsResult result = new SuccessiveLevelsResult();
        result.ParseMsg(msg);

        SuccessiveResultFun.SetDate(result);
    }
    #endregion

    #region SuccessiveLevelsInfo
    /// <summary>
    /// The default id is sent as the text "-1".
    /// </summary>
    public void ReqSuccessiveLevelsInfo(int id = -1)
    {
        Global.mInterClient.SendLuaMsg("checkpoint", 100, id.ToString());
    }
    #endregion

    #region SuccessiveLevelsRule
    public void ReqSuccessiveLevelsRule()
    {
        Global.mInterClient.SendLuaMsg("checkpoint", 101, string.Empty);
    }
    #endregion

    #region SuccessiveLevelsFight
    public void ReqSuccessiveLevelsFight(int id = -1)
    {
        Global.mInterClient.SendLuaMsg("checkpoint", 102, id.ToString());
    }
    #endregion

    #region SuccessiveLevelsBack
    public void ReqSuccessiveLevelsBack()
    {
        Global.mInterClient.SendLuaMsg("checkpoint", 103, string.Empty);
    }
    #endregion

    #region SendFailResult
    public void ReqSendFailResult()
    {
        Global.mInterClient.SendLuaMsg("checkpoint", 104, string.Empty);
    }
    #endregion
}

public class SuccessiveLevelsInfo
{
    public int ChapterID;
    public int CurrentChapterID;
    public int CurrentPointID;
    public int CurrentNum;
    public List<SuccessiveLevelsItem> LevelsInfos = new List<SuccessiveLevelsItem>();

    /// <summary>
    /// Expects "chapter|currentChapter|currentPoint|item|item..."; fewer than three fields, or a
    /// non-numeric one, throws.
    /// </summary>
    public void ParseMsg(string msg)
    {
        string[] temp = Global.SplitString(msg, '|');

        ChapterID = int.Parse(temp[0]);
        CurrentChapterID = int.Parse(temp[1]);
        CurrentPointID = int.Parse(temp[2]);

        int clen = temp.Length;
        LevelsInfos.Clear();
        //from 3 start
        CurrentNum = -1;
        // Items start at index 3, and CurrentNum takes the Num of the item whose ID matches
        // CurrentPointID.
        for (int i = 3; i < clen; ++i)
        {
            SuccessiveLevelsItem info = new SuccessiveLevelsItem();
            info.ParseMsg(temp[i]);
            LevelsInfos.Add(info);
            if (CurrentPointID == info.ID)
            {
                CurrentNum = info.Num;
            }
        }

        // Point 0 forces CurrentNum to 0; any other point with no matching item leaves it at -1.
        if (CurrentPointID == 0)
        {
            CurrentNum = 0;
        }
    }
}

public class SuccessiveLevelsItem
{
    public int ID;
    public int Num;
    public string Icon;
    public int RecommendPower;
    public string MosterName;
    public string MosterResource;
    public int RebornLv;
    public int RoleLv;
    public int LevelState;
    public List<RewardInfo> RewardInfos = new List<RewardInfo>();

    public void ParseMsg(string msg)
    {
        // Expects "ID_Num_Icon_Power_Name_Resource_Reborn_RoleLv_State" followed by optional
        // ";id_num" reward parts.
        string[] temp = Global.SplitString(msg, ';');
        string[] baseInfo = Global.SplitString(temp[0], '_');

        int n = 0;

        ID = int.Parse(baseInfo[n++]);
        Num = int.Parse(baseInfo[n++]);
        Icon = baseInfo[n++];
        RecommendPower = int.Parse(baseInfo[n++]);
        MosterName = baseInfo[n++];
        MosterResource = baseInfo[n++];
        RebornLv = int.Parse(baseInfo[n++]);
        RoleLv = int.Parse(baseInfo[n++]);
        LevelState = int.Parse(baseInfo[n++]);

        int clen = temp.Length;
        RewardInfos.Clear();
        //from 1 start
        for (int i = 1; i < clen; ++i)
        {
            // A reward part "5_2" gives Id 5 and Num 2.
            string[] data = Global.SplitString(temp[i], '_');
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.Id = int.Parse(data[0]);
            rewardInfo.Num = int.Parse(data[1]);
            RewardInfos.Add(rewardInfo);
        }
    }
}

public class SuccessiveLevelsResult
{
    public int IsWin;
    public int CurrentLevelsId;
    public int NextLevelsId;
    public int CountDowm;
    public int NextCanChallenge;
    public List<RewardInfo> RewardInfos = new List<RewardInfo>();

    public void ParseMsg(string msg)
    {
        // Expects five numeric fields and an optional sixth field of rewards, such as
        // "1|3|4|10|1|5_2;7_1".
        string[] tempstr = Global.SplitString(msg, '|');

        int n = 0;

        IsWin = int.Parse(tempstr[n++]);
        CurrentLevelsId = int.Parse(tempstr[n++]);
        NextLevelsId = int.Parse(tempstr[n++]);
        CountDowm = int.Parse(tempstr[n++]);
        NextCanChallenge = int.Parse(tempstr[n++]);

        RewardInfos.Clear();
        // A message with exactly five fields has no rewards, so the list stays empty.
        if (tempstr.Length <= n)
        {
            return;
        }

        string A = tempstr[n++].ToString();

        string[] tempstr4 = Global.SplitString(A, ';');

        int clen = tempstr4.Length;
        for (int i = 0; i < clen; ++i)
        {
            string[] data = Global.SplitString(tempstr4[i], '_');
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.Id = int.Parse(data[0]); //ItemID
            rewardInfo.Num = int.Parse(data[1]);
            RewardInfos.Add(rewardInfo);
        }
    }
}

/// <summary>
/// Pairs an item id with its count, as parsed from "id_num" text.
/// </summary>
public class RewardInfo
{
    public int Id;
    public int Num;
}
