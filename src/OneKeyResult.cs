/*
 * Shows the result of a one-key combine or break-down: a yuanbao count and up to six item entries
 * parsed from one message string. ResultObj entries are created on first need and kept in AllObjs
 * for reuse. Each call hides them all, refills the needed ones, counts the active ones and sizes
 * the grid from that count.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using InterSource;

public class OneKeyResult : MonoBehaviour
{
    public UILabel mYBCount;    //一键合成获得元宝数
    public UIGrid mGrid;
    public Transform ObjTran;
    public GameObject ObjPrefab;

    /// <summary>
    /// The pool only grows; entries are hidden and reused, never destroyed.
    /// </summary>
    List<ResultObj> AllObjs = new List<ResultObj>();    //用于存放在一键合成、分解时获得物品的名称和数量

    public void ShowResuilt(string msg)
    {
        gameObject.SetActive(true);
        mYBCount.text = string.Empty;

        HideObjs();

        // Anything after the first '?' is ignored.
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
        }

        // The expected format is "count#item;item;...". Any '-' is removed from the count, and an
        // item part without a ';' shows no items.
        if (msg.Contains("#"))
        {
            mYBCount.text = msg.Split('#')[0].Replace("-",string.Empty);

            string obj = msg.Split('#')[1];
            if (obj.Contains(";"))
            {
                string[] objs = obj.Split(';');

                int Count = 0; //获得物品数量
                for (int i = 0; i < objs.Length; i++)
                {
                    // Only indexes 0 to 5 are used. Empty items from extra ';' are skipped but
                    // still use up an index.
                    if (!string.IsNullOrEmpty(objs[i]) && i < 6)
                    {
                        if (AllObjs.Count > i)
                        {
                            AllObjs[i].SetParam(objs[i]);
                            // Count includes only entries that SetParam left active, that is,
                            // those with a positive amount.
                            if (AllObjs[i].gameObject.activeSelf)
                                Count++;
                        }
                        else
                        {
                            GameObject Obj = Instantiate(ObjPrefab) as GameObject;
                            Obj.transform.parent = ObjTran;
                            Obj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                            Obj.transform.localPosition = Vector3.zero;

                            ResultObj rs = Obj.GetComponent<ResultObj>();
                            rs.SetParam(objs[i]);
                            AllObjs.Add(rs);

                            if (rs.gameObject.activeSelf)
                                Count++;
                        }
                    }
                }

                //三个为一行
                if (Count < 4)
                    mGrid.maxPerLine = 0;
                else if (Count % 3 == 0)
                    mGrid.maxPerLine = Count / 3;
                else
                    mGrid.maxPerLine = Count / 3+1;

                // With no items to show, the panel closes. One or two items get a larger scale and
                // different spacing than three or more.
                switch (Count)
                {
                    case 0:
                        Close_Click();
                        break;
                    case 1:
                        mGrid.cellHeight = 0;
                        foreach (ResultObj r in AllObjs)
                        {
                            if (r != null && r.gameObject.activeSelf)
                                r.transform.localScale = Vector3.one;
                        }
                        break;
                    case 2:
                        mGrid.cellHeight = 80;
                        foreach (ResultObj r in AllObjs)
                        {
                            if (r != null && r.gameObject.activeSelf)
                                r.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                        }
                        break;
                    default:
                        mGrid.cellHeight = 55;
                        foreach (ResultObj r in AllObjs)
                        {
                            if (r != null && r.gameObject.activeSelf)
                                r.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        }
                        break;
                }
                // The grid is repositioned 0.1 seconds later through Invoke, not in this call.
                Invoke("ReGrid", 0.1f);
            }
        }
    }

    public void Close_Click()
    {
        mYBCount.text = string.Empty;

        HideObjs();

        gameObject.SetActive(false);
    }

    void ReGrid()
    {
        mGrid.Reposition();
    }

    /// <summary>
    /// 在打开时先隐藏之前获得的物品
    /// </summary>
    void HideObjs()
    {
        foreach (ResultObj r in AllObjs)
        {
            if (r != null)
            {
                // Resetting the position as well as hiding it makes a reused entry start from the
                // grid origin.
                r.transform.localPosition = Vector3.zero;
                r.gameObject.SetActive(false);
            }
        }
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
