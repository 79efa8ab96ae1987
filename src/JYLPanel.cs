/*
 * Shows up to ten received messages as a scrolling list of JYLItem rows. The messages live in a
 * static list that outlives panel instances and is emptied only by ClearParam, which closing
 * calls. AddMsg updates that list, destroys every row and rebuilds them all from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///提试界面
/// </summary>
public class JYLPanel : MonoBehaviour
{
    public JYLItem itemPrefab;
    public Transform itemTransform;

    public UILabel labelNumber;
    public UIScrollBar slider;

    private UIMsgReceive uiMsgReceive;

    //已收到的消息，界面关闭前一直保留
    private static List<UIMsgReceive.LoadJYLPanelParam> paramList = new List<UIMsgReceive.LoadJYLPanelParam>();
    /// <summary>
    /// A message whose second '#' field matches an existing one replaces it and moves to the end;
    /// at ten entries the oldest is dropped, so the list never exceeds ten. Each content needs at
    /// least two non-empty fields.
    /// </summary>
    public static void AddParam(UIMsgReceive.LoadJYLPanelParam param)
    {
        //去掉重复消息
        for (int i = 0; i < paramList.Count; i++)
        {
            UIMsgReceive.LoadJYLPanelParam tempParam = paramList[i];
            string[] arr1 = tempParam.content.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] arr2 = param.content.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (arr1[1].Equals(arr2[1]))
            {
                paramList.Remove(tempParam);
                break;
            }
        }

        //最多10条
        if (paramList.Count == 10)
        {
            paramList.RemoveAt(0);
        }

        paramList.Add(param);
    }

    public static void ClearParam()
    {
        paramList.Clear();
    }

    private List<JYLItem> itemList = new List<JYLItem>();

    private void Start()
    {
        uiMsgReceive = Global.uiMsgReceive;

        //因为Slider的默认属性在非编辑的UI修改模式下设置不再出效果，需要特别设置一次属性
        slider.barSize = 0.16f;
        slider.Velvovan_IsChange = true;

        RefreshView();
    }

    public void AddMsg(UIMsgReceive.LoadJYLPanelParam param)
    {
        AddParam(param);
        ClearAll();
        RefreshView();
    }

    private void ClearAll()
    {
        foreach (JYLItem item in itemList)
        {
            Object.Destroy(item.gameObject);
        }
        itemList.Clear();
    }

    private void RefreshView()
    {
        // Iterates backwards so the newest message becomes the first row.
        for (int i = paramList.Count - 1; i >= 0; i--)
        {
            UIMsgReceive.LoadJYLPanelParam param = paramList[i];
            HandleParam(param.content, param.seed);
        }

        labelNumber.text = "[ff0000]" + paramList.Count + "[-]/10";
        slider.value = 0f;
    }

    //关闭
    public void PrepareClose()
    {
        // Clearing this reference and the static list means the next panel starts empty.
        uiMsgReceive.jylPanel = null;

        ClearParam();
        Object.Destroy(gameObject);
    }

    //把item放到panel内
    private void HandleParam(string content, int seed)
    {
        JYLItem item = MakeItem();
        item.Init(this, content, seed);
        itemList.Add(item);
    }

    //生成新的一个
    private JYLItem MakeItem()
    {
        // Rows stack downward 90 units apart from -90 by their count in itemList, so ClearAll must
        // empty it before a rebuild.
        int index = itemList.Count + 1;

        //复制item
        JYLItem item = (JYLItem)Object.Instantiate(itemPrefab);
        //parent
        item.transform.parent = itemTransform;
        item.transform.localPosition = new Vector3(0, 0 - index * 90, 0);
        item.transform.localScale = Vector3.one;

        return item;
    }

    public void OnCloseClick()
    {
        // A fixed link event is sent before closing, whereas an item click closes without it.
        XmlDataParse.mInstance.ParseLinkText("event:clienttalk_cancel10112", string.Empty, false, 0);
        PrepareClose();
    }

}
