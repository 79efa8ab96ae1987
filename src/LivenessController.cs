/*
 * Builds a liveness panel from text messages. ParseWindowsParam uses each message's talk id to
 * pick SetRewardData, SetButtonState or SetHdData. Each of these reads only the text before the
 * first '?', splits it on ':' and '_', and creates reward or activity-row prefabs under their
 * UIGrids. Rewards are stored in message order, and SetButtonState later addresses them by that
 * same index, so a button-state message only affects rewards that an earlier reward message
 * created. The current point total is shown in a label that is refreshed in Start and, while the
 * component is enabled, on each ACTIVITY_LIVENESS_CHANGED dispatch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AFEngine;


public class LivenessController : MonoBehaviour {
    /// <summary>
    /// Message id and dictionary keys shared with MsgDispatch and ParseWindowsParam; the three
    /// ACTIVITY_MSG values choose which parser receives the msg string.
    /// </summary>
    private const int ACTIVITY_LIVENESS_CHANGED = 2304;
    private const string MSG_KEY_TALKID = "talkid";
    private const string MSG_KEY_MSG = "msg";
    private const int ACTIVITY_MSG_PRIZE = 1;
    private const int ACTIVITY_MSG_BTNSTATE = 2;
    private const int ACTIVITY_MSG_ACTIVITYNAME = 3;

    public UILabel mCurLivenessLab;
    public NewHdItem mHdItemPref;
    public Transform mHdListTran;
    public int mFromID = 0;
    private UIGrid _grid;
    /// <summary>
    /// Rows parsed by the latest SetHdData call. The list is cleared at the start of each call, but
    /// row objects already created under mHdListTran are only destroyed in OnDestroy.
    /// </summary>
    public List<HdData> mHdList = new List<HdData>();

    public UIGrid rewardGrid;
    public GameObject rewardPref;
    /// <summary>
    /// Liveness name of each reward tier, in message order. Its count is how many claim digits
    /// NumAnalysis expects. Neither this list nor Rewards is cleared, so a second reward message
    /// appends to both.
    /// </summary>
    public List<string> _livetype = new List<string>();
    /// <summary>
    /// Reward components in creation order; index i here pairs with click field i+2 and claim digit
    /// i in SetButtonState.
    /// </summary>
    private List<LivenessReward> Rewards = new List<LivenessReward>();

    // Use this for initialization
    void OnEnable()
    {
		// Paired with RemoveListener in OnDisable, so the points label only follows dispatches
		// while the panel is active.
		MsgDispatch.AddListener (ACTIVITY_LIVENESS_CHANGED, RefreshLiveness);
    }

    void OnDisable()
    {
		MsgDispatch.RemoveListener (ACTIVITY_LIVENESS_CHANGED, RefreshLiveness);
    }

    void Awake()
    {
        Global.mInterClient.IconTalk("ActivityWindows", string.Empty, "Activity");
    }

	// Use this for initialization
	void Start () {
		// SetHdData calls _grid.Reposition, so it relies on Start having already stored the grid
		// here.
		_grid = mHdListTran.gameObject.GetComponent<UIGrid>();
        RefreshLiveness();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ParseWindowsParam(Dictionary<object, object> windowparam)
    {
        // The talkid entry is unboxed straight to int, so it must be stored as an int. Ids other
        // than the three constants are ignored.
        switch ((int)windowparam[MSG_KEY_TALKID])
        {
            case ACTIVITY_MSG_PRIZE:
                //确定奖励内容
                SetRewardData((string)windowparam[MSG_KEY_MSG]);
                break;
            case ACTIVITY_MSG_BTNSTATE:
                //确定RewardGet按钮状态
                SetButtonState((string)windowparam[MSG_KEY_MSG]);
                break;
            case ACTIVITY_MSG_ACTIVITYNAME:
                //确定活动列表
                SetHdData((string)windowparam[MSG_KEY_MSG]);
                break;
        }
    }

    //格式为：num1_name_string1_num2_string2:num_name_string1_num2_string2：...?num?num?...?
    //<num1>___num</num1><num2>___num</num2>....?num?num?...?
    public void SetRewardData(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            // Each ':'-separated cell becomes one reward tier. For example, "0_50;3_Gold_10_7?"
            // gives fields "0", "50;3", "Gold", "10", "7", and field 0 is not read.
            string[] cells = msg.Substring(0, msg.IndexOf("?")).Split(':');
            if (cells.Length > 0)//每段为一个cell
            {
                foreach (string cell in cells)
                {
                    string[] fields = cell.Split('_');
                    if (fields.Length > 0)
                    {
                        LivenessItemData data = new LivenessItemData();
                        string itemName = string.Empty;
                        string count = string.Empty;
                        string iconId = string.Empty;

                        // Field 1 holds the liveness name, optionally followed by ';' and a need
                        // parameter. In "50;3", mLiveness is "50" and mNeedParam is "3".
                        string livename = fields[1].Split(';')[0];
                        data.mLiveness = livename;
                        _livetype.Add(livename);
                        if (fields[1].Split(';').Length > 1)
                        {
                            string need = fields[1].Split(';')[1];
                            data.mNeedParam = need;
                        }

                        // From index 2 on, fields come in threes: j%3==2 is the item name with
                        // "##" removed, j%3==0 is the count, and j%3==1 is the numeric icon id.
                        // Only that third field calls AddData, so a trailing incomplete triple
                        // adds nothing.
                        for (int j = 0; j < fields.Length; j++)
                        {
                            if (j > 1)
                            {
                                if (j % 3 == 2)
                                {
                                    itemName = fields[j].Replace("##", string.Empty);
                                }
                                else if (j % 3 == 0)
                                {
                                    count = fields[j];
                                }
                                else if (j % 3 == 1)
                                {
                                    int num = 0;
                                    int.TryParse(fields[j], out num);
                                    iconId = ToolsID2String.tran(num);
                                    data.AddData(itemName, count, iconId);
                                }
                            }
                        }

                        // One prefab per cell, parented to rewardGrid with unit scale, and
                        // recorded in Rewards before its data is set.
                        GameObject rewardObject = Instantiate(rewardPref, Vector3.one, Quaternion.identity) as GameObject;
                        rewardObject.transform.parent = rewardGrid.transform;
                        rewardObject.transform.localScale = Vector3.one;
                        LivenessReward reward = rewardObject.GetComponent<LivenessReward>();
                        Rewards.Add(reward);
                        reward.SetData(data);
                    }
                }
            }
            // Repositions once, after every cell is created, so the grid lays out the full set.
            rewardGrid.Reposition();
        }
    }

    public void SetButtonState(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            string head = msg.Substring(0, msg.IndexOf("?"));

            // For example, "x_101_a_b_c?" gives 101 as the claim number and "a", "b", "c" as click
            // events for rewards 0, 1 and 2.
            string[] fields = head.Split('_');//0:#$，1:number，2:message
            if (fields.Length > 1)
            {
                for (int i = 0; i < Rewards.Count; i++)
                {//每个Reward只搜索能多取出的部分

                    // Rewards without a matching field keep their current click event; extra
                    // fields are ignored.
                    if (Rewards[i] != null && fields.Length > i + 2)
                    {
                        Rewards[i].SetClickEvent(fields[i+2]);
                    }
                }

                int claimBits = -1;
                // int.TryParse writes 0 on failure, so an unparsable field acts as 0 and sets
                // every button to '0'. Only an explicit negative number skips NumAnalysis.
                int.TryParse(fields[1], out claimBits);
                if (claimBits >= 0)
                {
                    NumAnalysis(claimBits);
                }

            }
        }
    }
    //活动名称_活动等级要求_活动进度_单次活动可获得经验：活动名称_活动等级要求_活动进度_单次活动可获得经验：...?
    public void SetHdData(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            mHdList.Clear();
            // Each non-greedy <...> match is stripped of its brackets and kept, in order, as a
            // link text. Every occurrence of the matched text is then removed from rest.
            Regex regex = new Regex("<(.*?)>");
            MatchCollection mc = regex.Matches(msg);
            List<string> linkTexts = new List<string>();
            string rest = msg;

            if (mc.Count > 0)
            {
                string linkText = string.Empty;
                foreach (Match ma in mc)
                {
                    linkText = ma.Value.Replace("<", string.Empty);
                    linkText = linkText.Replace(">", string.Empty);

                    linkTexts.Add(linkText);
                    rest = rest.Replace(ma.Value, string.Empty);
                }
            }

            // Collapses the double underscore that can remain where a bracketed link was cut out,
            // so the field positions below stay aligned.
            rest = rest.Replace("__", "_");
            string[] rows = rest.Substring(0, rest.IndexOf("?")).Split(':');
            if (rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    string[] fields = rows[i].Split('_');
                    // Rows with fewer than five fields are skipped. The link text is still taken
                    // by raw row index i, so the i-th link always pairs with the i-th row.
                    if (fields.Length > 4)
                    {
                        HdData data = new HdData();
                        data.Index = fields[0];
                        data.Name = fields[1];
                        int Level = 0;
                        int.TryParse(fields[2], out Level);
                        data.Level = Level;
                        data.Process = fields[3];
                        data.OneTaskLiveness = fields[4];
                        data.LinkText = linkTexts[i];
                        mHdList.Add(data);
                    }
                }
            }

            int counter = 0;
            int length = rows.Length;
            for (int i = 0; i < mHdList.Count; i++)
            {
                length--;//反向取值
                bool finished = false;
                int taskLiveness = 0;

                int.TryParse(mHdList[i].OneTaskLiveness, out taskLiveness);
                // Process is read as "done/total", and the row is finished only when both numbers
                // are equal. For example, "5/5" is finished, while "3/5" or a value without '/' is
                // not.
                string[] progress = mHdList[i].Process.Split('/');
                if (progress.Length > 1)
                {
                    int done = 0;
                    int.TryParse(progress[0], out done);
                    int total = 0;
                    int.TryParse(progress[1], out total);
                    if (done == total)
                    {
                        finished = true;
                    }
                }

                // One row prefab per parsed activity, shown as "+  " plus the parsed points. The
                // grid is repositioned after each row is added.
                NewHdItem hdItem = Instantiate<NewHdItem>(mHdItemPref);
                if (hdItem != null)
                {
                    hdItem.transform.parent = mHdListTran;
                    hdItem.transform.localScale = Vector3.one;
                    hdItem.SetData(mHdList[i].Name,
                    mHdList[i].Level.ToString(),
                    mHdList[i].Process + string.Empty,
                    "+  " + taskLiveness,
                    mHdList[i].LinkText,
                    finished);
                    _grid.Reposition();
                    counter++;
                }
            }
        }
    }

    void RefreshLiveness(object param = null)
    {
        // The optional parameter lets this method be called directly from Start and also
        // registered as the dispatch listener.
        mCurLivenessLab.text = DisplayMap.mAllActivityLevelPoint.ToString();
    }

    private void NumAnalysis(int claimBits)
    {
        //将num各位二进制化，表示当前能否领取第i个物品。

        if (_livetype == null || _livetype.Count == 0)
            return;

        // The claim number is read as decimal digits, lowest digit first, one per tier. For
        // example, 110 with three tiers becomes "011", so reward 0 gets '0' and rewards 1 and 2
        // get '1'.
        string str = constructStr(claimBits, _livetype.Count);

        for (int i = 0; i < str.Length; i++)
        {
            // Any digit other than 0 or 1 throws, so every digit of the claim number must be 0 or
            // 1.
            if (str[i] == '0' || str[i] == '1')
            {
                if (Rewards != null && Rewards.Count > i)
                {
                    Rewards[i].SetBTState(str[i]);
                }
            }
            else
            {
                throw new System.Exception("liveness message illegal:" + claimBits);
            }
        }
    }

    private string constructStr(int digits, int count)
    {
        // The number must have at most count digits. With three tiers, values 0 to 999 are
        // accepted and anything else throws.
        if (digits >= 0 && digits < System.Math.Pow(10, count))
        {
            // Reverses the decimal string and pads it on the right with '0' up to count
            // characters. For example, 5 with count 3 becomes "500".
            string tempStr = System.Convert.ToString(digits);
            char[] charArray = tempStr.ToCharArray();
            System.Array.Reverse(charArray);
            tempStr = new string(charArray);
            int length = count - tempStr.Length;
            string tempStr2 = string.Empty;
            for (int i = 0; i < length; i++)
            {
                tempStr2 += "0";
            }
            return tempStr + tempStr2;
        }
        else
        {
            throw new System.Exception("liveness message illegal: " + digits + " length great than " + count);
        }
    }

    void OnDestroy()
    {
        // Destroys the activity rows created by SetHdData, which are left in place when mHdList is
        // cleared.
        foreach (Transform child in mHdListTran)
        {
            Destroy(child.gameObject);
        }
    }
}

/// <summary>
/// One reward tier: its liveness name, its optional need parameter, and per-item counts and icon
/// ids keyed by item name.
/// </summary>
public class LivenessItemData
{
    public string mLiveness = string.Empty;
    public string mNeedParam = string.Empty;
    public string mIconID = string.Empty;
    public Dictionary<string, string> mItemDataDic = new Dictionary<string, string>();
    public Dictionary<string, string> mItemIconDic = new Dictionary<string, string>();

    /// <summary>
    /// Both dictionaries are keyed by item name, so a repeated name overwrites the earlier count
    /// and icon instead of adding a second entry.
    /// </summary>
    public void AddData(string name, string num, string iconID)
    {
        if (mItemDataDic.ContainsKey(name))
        {
            mItemDataDic[name] = num;
        }
        else
        {
            mItemDataDic.Add(name, num);
        }

        if (mItemIconDic.ContainsKey(name))
        {
            mItemIconDic[name] = iconID;
        }
        else
        {
            mItemIconDic.Add(name, iconID);
        }
    }
}

/// <summary>
/// One parsed activity row. Ordering compares only Level, ascending.
/// </summary>
public class HdData : System.IComparable
{

    private int _level;
    private string _index = string.Empty;
    private string _name = string.Empty;
    private string _process = string.Empty;

    private string _oneTaskLiveness = string.Empty;
    private string _linkText = string.Empty;

    public string Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

    public string Process
    {
        get
        {
            return _process;
        }
        set
        {
            _process = value;
        }
    }

    public string OneTaskLiveness
    {
        get
        {
            return _oneTaskLiveness;
        }
        set
        {
            _oneTaskLiveness = value;
        }
    }

    public string LinkText
    {
        get
        {
            return _linkText;
        }
        set
        {
            _linkText = value;
        }
    }


    /// <summary>
    /// Throws ArgumentException for any object that is not an HdData. Rows with equal Level compare
    /// as 0 whatever their other fields.
    /// </summary>
    public int CompareTo(object right)
    {
        if (!(right is HdData))
        {
            throw new System.ArgumentException("参数必须为HdData类型");
        }
        return this.Level.CompareTo(((HdData)right).Level);
    }

    /// <summary>
    /// Returns only the name, so lists and logs show rows by name.
    /// </summary>
    public override string ToString()
    {
        return this._name;
    }
}
