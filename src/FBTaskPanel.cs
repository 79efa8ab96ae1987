/*
 * Dungeon task panel driven by window messages. Talk id 1000 builds one widget per '#'-separated
 * segment, picking a label, progress-bar or item-row prefab by markers in the segment; any other
 * id refreshes an existing widget. Widgets go into a grid, the background is sized to their count,
 * and the scroll bar is reset a frame later. Entering a map destroys all widgets and hides the
 * content again in favour of the mini-task panels. Instance is set in Awake so other code can
 * reach the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using AFEngine;

public class FBTaskPanel : MonoBehaviour
{

    public static FBTaskPanel Instance;

    public GameObject content;
    public UISprite spriteBg;

    public GameObject objMiniTask;
    public GameObject objMiniTaskShouFang; //仙盟首芳秘境任务面板

    public FBTaskWidget labelPrefab;
    public FBTaskWidget progressBarPrefab;
    public FBTaskWidget itemRowPrefab;

    public UIGrid widgetGrid;
    public UIScrollBar scrollBar;

    UIMsgReceive uiMsgReceive;

    List<FBTaskWidget> widgetList = new List<FBTaskWidget>();
    /// <summary>
    /// Filled once in Awake; Add throws if a type is added twice.
    /// </summary>
    Dictionary<FBTaskWidget.Type, FBTaskWidget> typePrefabDic = new Dictionary<FBTaskWidget.Type, FBTaskWidget>();
    void Awake()
    {
        Instance = this;
        uiMsgReceive = Global.uiMsgReceive;
        InitTypePrefabDic();
    }

    void InitTypePrefabDic()
    {
        typePrefabDic.Add(FBTaskWidget.Type.Label, labelPrefab);
        typePrefabDic.Add(FBTaskWidget.Type.ProcessBar, progressBarPrefab);
        typePrefabDic.Add(FBTaskWidget.Type.ItemRow, itemRowPrefab);
    }

    void OnEnable()
    {
        MsgDispatch.AddListener(FSMEvent.Event_MapEntered, OnMapEnter);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(FSMEvent.Event_MapEntered, OnMapEnter);
    }

    void OnMapEnter(object param)
    {
        Clear();
    }

    public void HandleParam(Dictionary<object, object> windowparam)
    {
        int talkID = (int)windowparam["talkid"];
        string msg = (string)windowparam["msg"];

        // Only the text before the first '?' is used.
        string[] msgSplit = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        msg = msgSplit[0];

        switch (talkID)
        {
            case 1000:
                HandleInit(msg);
                break;
            default:
                HandleRefresh(talkID, msg);
                break;
        }
    }

    void HandleInit(string msg)
    {
        HandleMsg(msg);

        content.SetActive(true);//必须为true，否则uigrid不是正确排布
        objMiniTask.SetActive(false);
        objMiniTaskShouFang.SetActive(false);

    }

    void HandleRefresh(int talkID, string msg)
    {
        // Widgets are numbered from 1001 in build order, so talk id 1003 refreshes widgetList[2];
        // ids past the end of the list are ignored.
        int index = talkID - 1001;
        if (widgetList.Count > index)
        {
            FBTaskWidget widget = widgetList[index];
            if (widget != null)
            {
                widget.Init(msg);
            }
        }
    }

    void HandleMsg(string msg)
    {
        string[] strSplit = msg.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string s in strSplit)
        {
            MakeWidget(s);
        }

        widgetGrid.Reposition();
        StartCoroutine(DelayToSetScrollBar());

        // 40 pixels per widget plus 10, capped at 220: three widgets give 130, while six would
        // give 250 and are capped.
        int height = widgetList.Count * 40 + 10;
        if (height > 220)
        {
            height = 220;
        }
        spriteBg.SetDimensions(268, height);
    }

    IEnumerator DelayToSetScrollBar()
    {
        // Each yield return 1 waits one frame, so the scroll bar is reset after the grid has laid
        // out, and the grid is positioned once more a frame later.
        yield return 1;

        scrollBar.value = 0;

        yield return 1;

        widgetGrid.Reposition();
    }

    void MakeWidget(string content)
    {
        FBTaskWidget.Type type = FBTaskWidget.GetType(content);
        // The type decides which prefab is cloned, and the widget's own SetData then parses the
        // same segment.
        FBTaskWidget widget = Instantiate(typePrefabDic[type]) as FBTaskWidget;
        widget.Init(content);

        widgetList.Add(widget);
        widgetGrid.AddChild(widget.transform);
        widget.transform.localScale = Vector3.one;
    }

    void Clear()
    {
        // Runs on every map entry and returns the panel to the mini-task view until the next talk
        // id 1000.
        scrollBar.value = 0;
        foreach (FBTaskWidget w in widgetList)
        {
            Destroy(w.gameObject);
        }
        widgetList.Clear();

        content.SetActive(false);
        objMiniTask.SetActive(true);
        objMiniTaskShouFang.SetActive(true);


    }
}
