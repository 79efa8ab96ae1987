/*
 * Fills a fixed set of task labels with task descriptions and keeps labelIDMap so each label maps
 * to the task id it shows. A fill runs in ordered passes: recommended ids first, then the map's
 * remaining keys, and last any leftover task (even an unreachable one) into labels that are still
 * empty. Each description is parsed as XML for its label text and a doing flag. The doing flag
 * from the last parse decides whether DoTask passes the current label to XmlDataParse. Selecting a
 * label moves two effect objects to its height and makes it XmlDataParse's current task label.
 * Only the first two labels from tasklabels are kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Text.RegularExpressions;

public class TaskLabelData : MonoBehaviour
{

    #region 任务TAG
    /// <summary>
    /// Task ids used in recommendTaskIDList and special cases; TASK_MAIN is exempt from the
    /// unreachable filter.
    /// </summary>
    public const int TASK_GUILD = 108;
    public const int TASK_MAIN = 150;
    public const int TASK_XYCM = 100;
    public const int TASK_XYCM_OVER = 151;
    public const int TASK_JYFB = 102;
    public const int TASK_CJ = 103;
    public const int TASK_CJ_OVER = 405;
    public const int TASK_WXLH = 107;
    public const int TASK_WXLH_OVER = 324;
    public const int TASK_TMZC = 104;
    public const int TASK_SZDL = 322;
    public const int TASK_GUILD_TASK = 153;
    #endregion


    public List<UILabel> tasklabels;				//任务信息
    public UILabel startLabel;

    private string[] notices = { "经验副本", "降妖除魔", "三足鼎立", "屠魔战场" };
    /// <summary>
    /// Label to task id, for the labels currently showing a task. It is cleared at the start of
    /// each Init and rebuilt by InsertData.
    /// </summary>
    public Dictionary<UILabel, int> labelIDMap = new Dictionary<UILabel, int>();
    private int recommendIndex = -1;
    /// <summary>
    /// Priority order for the first fill pass; 108 and 150 equal TASK_GUILD and TASK_MAIN.
    /// </summary>
    private int[] recommendTaskIDList = new int[] { 108, 150, TASK_GUILD_TASK, TASK_XYCM, TASK_XYCM_OVER, TASK_JYFB, TASK_SZDL, TASK_CJ, TASK_CJ_OVER, TASK_WXLH, TASK_WXLH_OVER, TASK_TMZC };
    public GameObject mtexiao;
    public GameObject mxuanzhong;
    public TweenArrow mArrow;
    /// <summary>
    /// Set by ParseXML from the doing attribute of the most recently parsed description, and read
    /// by DoTask.
    /// </summary>
    private bool isDoAfterRecieve;
    private void Awake()
    {
        //将第3，4个label删除。仅保留晚间公告。
        for (int i = tasklabels.Count - 1; i > 1; i--)
        {
            tasklabels.RemoveAt(i);
        }

        // Other methods use xmlDataParse without a null check, so it is found during Awake.
        InitXmlDataParse();
    }


    private XmlDataParse xmlDataParse;
    private void InitXmlDataParse()
    {
        if (xmlDataParse == null)
        {
            // Looks up the object named "Game" only on the first call, then keeps the cached
            // component.
            xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        }
    }

    public UILabel GetEmptyLabel()
    {
        // Returns the first label whose text is empty, or null if every label is filled.
        foreach (UILabel label in tasklabels)
        {
            if (label.text.Equals(string.Empty))
            {
                return label;
            }
        }
        return null;
    }
    /// <summary>
    /// 清空所有label
    /// </summary>
    public void ClearLabels()
    {
        foreach (UILabel label in tasklabels)
        {
            label.text = string.Empty;
        }
    }

    public void ResetEffectPos()
    {

        // Moves the effect markers back to startLabel and makes startLabel the parser's current
        // task label.
        EffectPositionControl(startLabel);
        InitXmlDataParse();
        xmlDataParse.mLeftTaskLabel = startLabel;
    }

    /// <summary>
    /// 执行任务。
    /// </summary>
    /// <param name="go"></param>
    public void StartToGetTask(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        // Clicking an empty label does nothing, so no unfilled slot can become the current task.
        if (label.text.Equals(string.Empty))
        {
            return;
        }
        EffectPositionControl(label);

        xmlDataParse.mLeftTaskLabel = label;
        // The parser's current label must be set before StartToGetTask is called, since that label
        // tells the parser which task to run.
        xmlDataParse.StartToGetTask();
        if (mArrow != null)
        {
            if (mArrow.TipsKuang.activeSelf)
            {
                mArrow.ScaleOver();
            }
        }
    }
    private bool TaskUnreachable(string taskdesp, int id, int state = 0)
    {

        // A description containing that level-gate phrase counts as unreachable unless its id is
        // TASK_MAIN; the state argument is not read.
        if (taskdesp.Contains("级可接"))
        {
            if (id == TASK_MAIN)
                return false;
            return true;
        }
        return false;
    }
    public void EffectPositionControl(UILabel label)//特效标
    {
        Transform t = label.transform;
        float y = t.localPosition.y;
        // Copies only the label's local y, so both markers keep their own x and z and line up with
        // the chosen row.
        mtexiao.transform.localPosition = new Vector3(this.mtexiao.transform.localPosition.x, y, this.mtexiao.transform.localPosition.z);
        mxuanzhong.transform.localPosition = new Vector3(this.mxuanzhong.transform.localPosition.x, y, this.mxuanzhong.transform.localPosition.z);
    }

    /// <summary>
    /// 每次收到任务消息都插入收到的
    /// </summary>
    /// <param name="id"></param>
    /// <param name="mTaskMap"></param>
    public void Init(GameObject leftTaskGo, string taskDesc, int id, Dictionary<int, TaskData> mTaskMap, bool autoDoTask = true, int state = 0)
    {
        // An empty description clears the id map and resets the markers to startLabel, but leaves
        // the label texts as they are.
        if (taskDesc.Equals(string.Empty))
        {
            ResetDescMap();
            ResetEffectPos();
            return;
        }

        #region  第一行unreachable且为主线任务时显示主线第二次副本，被动接受时不再显示
        // With more than two tasks, an update for the hook task is dropped unless the hook task is
        // already shown. This test runs before ResetDescMap, so it checks the previous display.
        if (mTaskMap.Count > 2)
        {
            if (id == xmlDataParse.HookTaskID)
            {
                if (!labelIDMap.ContainsValue(xmlDataParse.HookTaskID))
                {
                    return;
                }
            }
        }
        #endregion

        #region 是否进行左边任务标签赋任务值
        ResetDescMap();
        UILabel label = leftTaskGo.GetComponent<UILabel>();

        if (label != null)
        {
            ClearLabels();
            // The given task goes into its own label only if it is reachable; SetOtherTask then
            // fills the remaining labels either way.
            if (!TaskUnreachable(taskDesc, id, state))
            {
                InsertData(label, taskDesc, id);
            }
            SetOtherTask(id, label, mTaskMap);
        }
        #endregion
        if (autoDoTask)
        {
            DoTask();
        }
    }

    private void CheckSelectTask(int id, Dictionary<int, TaskData> mTaskMap, GameObject leftTaskGo)
    {
        // With more than two tasks and the hook id, this re-runs Init with the first other key in
        // the map's enumeration order.
        if (mTaskMap.Count > 2)
        {
            if (id == xmlDataParse.HookTaskID)
            {
                foreach (int key in mTaskMap.Keys)
                {
                    if (key != xmlDataParse.HookTaskID)
                    {
                        Init(leftTaskGo, mTaskMap[key].mDesp, key, mTaskMap, true);
                        break;
                    }
                }
            }
        }
    }

    private void DoTask()
    {
        // Runs only when the last parsed description had doing="true" and
        // XmlDataParse.mIsFirstOpenTask is false.
        if (isDoAfterRecieve && !XmlDataParse.mIsFirstOpenTask)
        {
            if (Global.mInterClient.mMap != null && DisplayMap.mTarget != null)
            {
                // If the map and target both exist and the target's logic position is in a safe
                // area, automatic task start stops here.
                bool isInSafeArea = Global.mInterClient.mMap.IsInSafeArea(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
                if (isInSafeArea)
                {
                    UnityEngine.Debug.Log("安全区停止主动做任务");
                    return;
                }
            }
            // Starts whatever label the parser currently holds. That label was set by an earlier
            // StartToGetTask or ResetEffectPos call, not by the fill that just ran.
            StartToGetTask(xmlDataParse.mLeftTaskLabel.gameObject);
        }
    }


    private void ResetDescMap()
    {
        labelIDMap.Clear();
    }
    /// <summary>
    /// 根据label上的文本，从map中取出对应的ID。
    /// </summary>
    /// <param name="label"></param>
    /// <returns></returns>
    public int GetIDByDesc(UILabel label)
    {
        // Returns -1 when the label is not in the map; any lookup exception is swallowed.
        int id = -1;
        try
        {
            id = labelIDMap[label];
        }
        catch
        {

        }
        return id;
    }
    /// <summary>
    /// 插入xml数据到指定的UILabel
    /// </summary>
    /// <param name="label"></param>
    /// <param name="xml"></param>
    private void InsertData(UILabel label, string xml, int id)
    {
        // The XML is reduced to its label text first, and then the second newline is removed. The
        // id is stored whether the label is new or reused.
        xml = ParseXML(xml);
        xml = ReplaceCLRF(xml);
        label.text = xml;
        if (labelIDMap == null)
        {
            labelIDMap = new Dictionary<UILabel, int>();
        }
        if (labelIDMap.ContainsKey(label))
        {
            labelIDMap[label] = id;

        }
        else
        {
            labelIDMap.Add(label, id);
        }
    }

    /// <summary>
    /// 将任务插入9点、10点副本后面。
    /// </summary>
    /// <param name="leftTask"></param>
    public void SetOtherTask(int id, UILabel leftTaskLabel, Dictionary<int, TaskData> mTaskMap)
    {
        //已经插入过的任务ID
        Dictionary<UILabel, int> inserted = new Dictionary<UILabel, int>();

        // The left label counts as filled only if it received text, so an unreachable left task
        // leaves its slot free for the other passes.
        if (leftTaskLabel.text != string.Empty)
        {
            inserted.Add(leftTaskLabel, id);
        }

        // Dictionary keys come second, in the map's own enumeration order. Ids already placed by
        // the recommended pass are skipped there.
        InsertTaskByIdCollection(inserted, mTaskMap, recommendTaskIDList);
        //剩余的有什么插入什么
        InsertTaskByIdCollection(inserted, mTaskMap, mTaskMap.Keys);
        InsertUnreachTask(mTaskMap, inserted);
    }

    private void InsertUnreachTask(Dictionary<int, TaskData> mTaskMap, Dictionary<UILabel, int> inserted)
    {
        //还有剩余的空位
        if (inserted.Count < tasklabels.Count && inserted.Count < mTaskMap.Count)
        {
            // Each free label takes the first task not yet placed. The TaskUnreachable and hook
            // filters are not applied here, so skipped tasks can still fill spare labels.
            foreach (UILabel label in tasklabels)
            {
                //找到空位
                if (!inserted.ContainsKey(label))
                {
                    InsertUnreachTask(label, inserted, mTaskMap);
                }
            }
        }
    }

    //插入不可接任务
    private void InsertUnreachTask(UILabel label, Dictionary<UILabel, int> inserted, Dictionary<int, TaskData> mTaskMap)
    {
        //遍历任务列表
        foreach (int taskID in mTaskMap.Keys)
        {
            //没有插入过
            if (!inserted.ContainsValue(taskID))
            {
                // The label is recorded before InsertData so the next free label picks a different
                // task; a label stays empty when every task is already placed.
                inserted.Add(label, taskID);
                InsertData(label, mTaskMap[taskID].mDesp, taskID);
                break;
            }
        }
    }


    private int InsertTaskByIdCollection(Dictionary<UILabel, int> inserted, Dictionary<int, TaskData> mTaskMap, System.Collections.IEnumerable collection)
    {

        // index is local to each call, so every pass restarts its search at label 0 and then only
        // moves forward.
        int count = 0;
        int index = 0;
        foreach (int taskID in collection)
        {
            //任务不超过5个。
            if (inserted.Count >= tasklabels.Count)
            {
                // Checked before FindEmptyLabelIndex so the lookup never runs when every label is
                // already taken, including when tasklabels is empty.
                break;
            }

            //找到空位
            if (!FindEmptyLabelIndex(inserted, ref index))
            {
                return count;
            }

            //已经插入过了
            if (inserted.ContainsValue(taskID))
            {
                continue;
            }

            //屏蔽主线任务，3D主线任务标签下一行。
            if (mTaskMap.Count > 2)
            {
                // With more than two tasks, the hook task is left out of these passes.
                if (taskID == xmlDataParse.HookTaskID)
                {
                    continue;
                }
            }
            //插入任务
            if (mTaskMap.ContainsKey(taskID))
            {
                InsertLabel(inserted, mTaskMap, ref index, ref count, taskID);
            }
        }
        return count;
    }

    private void InsertLabel(Dictionary<UILabel, int> inserted, Dictionary<int, TaskData> mTaskMap, ref int index, ref int count, int taskid)
    {
        //过滤无用的任务
        //过滤Unreach
        if (TaskUnreachable(mTaskMap[taskid].mDesp, taskid, mTaskMap[taskid].mState))
        {
            // An unreachable task leaves index where it was, so the next id tries the same label.
            return;
        }
        //插入
        InsertData(tasklabels[index], mTaskMap[taskid].mDesp, taskid);
        // After filling, index moves past this label so the next insert searches from the
        // following one.
        inserted.Add(tasklabels[index], taskid);
        //统计插入的任务数量
        count++;

        //递增到下一个label
        index++;
    }

    /// <summary>
    /// 找到第一个空位
    /// </summary>
    /// <param name="inserted"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool FindEmptyLabelIndex(Dictionary<UILabel, int> inserted, ref int index)
    {
        // Moves index past labels already in inserted and returns false when it runs off the end.
        while (inserted.ContainsKey(tasklabels[index]))
        {
            index++;
            if (index >= tasklabels.Count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 通过改变字符串中的颜色字段，来特殊实现一些效果。
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private string ChangeColor(string str)
    {

        // Splits on [RRGGBB] colour tags and rebuilds the string. For example,
        // "[aaaaaa]A[-][bbbbbb]B[-]C" gives segments "", "A[-]", "B[-]C" and becomes
        // "[00ff00]A[-][ff0000]B[-][FBDA53]C[-]".
        Regex r = new Regex(@"\[[0-9A-Fa-f]{6}\]");
        string[] s = r.Split(str);

        string ret = "[00ff00]";

        for (int i = 0; i < s.Length; i++)
        {
            Regex r1 = new Regex(@"\[-\]");
            string[] s1 = r1.Split(s[i]);
            if (i == 2)
            {
                // Only the third segment (i == 2) switches to red.
                ret += "[-][ff0000]";
            }
            int k = 0;
            foreach (string str1 in s1)
            {
                // Inside that segment, the text after its first [-] is recoloured; elsewhere the
                // [-] closers are dropped and the pieces are joined.
                if (i == 2 && k == 1)
                {
                    ret += "[-][FBDA53]" + str1;
                }
                else
                {
                    ret += str1;
                }
                k++;
            }
        }
        ret += "[-]";
        return ret;
    }

    /// <summary>
    /// 将内部的\r\n替换掉，让文本只显示在一行做裁切。
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string ReplaceCLRF(string str)
    {
        // Collects the position of every '\n'. Text with fewer than two newlines comes back
        // unchanged.
        List<int> pos = new List<int>();
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '\n')
            {
                pos.Add(i);
            }
        }
        if (pos.Count < 2)
        {
            return str;
        }
        // Only the second newline becomes ten spaces. For example, "a\nb\nc\nd" becomes "a\nb"
        // plus ten spaces plus "c\nd"; '\r' is not touched.
        int indexToReplace = pos[1];
        return str.Substring(0, indexToReplace) + "          " + str.Substring(indexToReplace + 1);
    }

    /// <summary>
    /// 解析label xml文件
    /// </summary>
    /// <param name="xml"></param>
    /// <returns></returns>
    public string ParseXML(string xml)
    {
        XmlDocument xmlDoc = new XmlDocument();
        try
        {
            xmlDoc.LoadXml(xml);
        }
        catch
        {
            // On a parse failure the input is returned as it is and isDoAfterRecieve keeps its
            // previous value.
            xmlDoc = null;
        }
        if (xmlDoc != null)
        {
            XmlNodeList taskNode = xmlDoc.GetElementsByTagName("task");
            // Only the first <task> element's doing attribute is read; if there is no <task>
            // element, the flag is cleared.
            if (taskNode.Count > 0 && taskNode[0].Attributes["doing"].Value == "true")
            {
                isDoAfterRecieve = true;
            }
            else
            {
                isDoAfterRecieve = false;
            }
            XmlNodeList labelNodeList = xmlDoc.GetElementsByTagName("label");
            if (labelNodeList.Count > 0)
            {
                // The text attribute of the first <label> replaces the string. If there is no
                // <label>, the raw XML is returned.
                xml = labelNodeList[0].Attributes["text"].Value;
            }
        }
        return xml;
    }


    internal void SwapMain()
    {
    }

    private UILabel getOther(UILabel l1, UILabel l2)
    {
        // Returns the first label that is neither argument, or null when no such label exists.
        foreach (UILabel l in tasklabels)
        {
            if (l != l1 && l != l2)
            {
                return l;
            }
        }
        return null;
    }

    private void Swap(UILabel l1, UILabel l2)
    {
        // Texts are always swapped, but ids are swapped only when both labels are in the map.
        string tmp = l1.text;
        l1.text = l2.text;
        l2.text = tmp;
        if (labelIDMap.ContainsKey(l1) && labelIDMap.ContainsKey(l2))
        {
            int tmpID = labelIDMap[l1];
            labelIDMap[l1] = labelIDMap[l2];
            labelIDMap[l2] = tmpID;
        }
    }

    private UILabel GetMainLabel()
    {
        // Takes the text of the label mapped to TASK_MAIN; if several are mapped, the last one
        // enumerated wins.
        string mainlabelString = string.Empty;
        foreach (UILabel label in labelIDMap.Keys)
        {
            if (labelIDMap[label] == TASK_MAIN)
            {
                mainlabelString = label.text;
            }
        }

        // Returns the first label whose text matches. With no main task mapped, the search text is
        // empty, so the first empty label or null is returned.
        foreach (UILabel label in tasklabels)
        {
            if (label.text == mainlabelString)
            {
                return label;
            }
        }
        return null;
    }



    public void Init(Dictionary<int, TaskData> taskMap, bool autodotask = false)
    {
        // A full refill with no preset left label: the same three passes as SetOtherTask, starting
        // from an empty inserted map.
        ResetDescMap();
        ClearLabels();

        //已经插入过的任务ID
        Dictionary<UILabel, int> inserted = new Dictionary<UILabel, int>();

        InsertTaskByIdCollection(inserted, taskMap, recommendTaskIDList);

        //剩余的有什么插入什么
        InsertTaskByIdCollection(inserted, taskMap, taskMap.Keys);

        InsertUnreachTask(taskMap, inserted);
        // Auto-start is off by default here, unlike the other Init overload.
        if (autodotask)
        {
            DoTask();
        }
    }
}
