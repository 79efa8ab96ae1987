/*
 * Builds a general notification panel at runtime, either from objects passed in a dictionary
 * (InitByLocalMsg) or from an XML string (StartLoad). Icons, buttons and reward items are cloned
 * from prefabs under the panel, and text goes into one shared label. Each cloned object is
 * recorded in widgetList, so ClearWeight can hide the panel and destroy them in one pass. Button
 * clicks pass their event strings to HandleEvent, which calls a named handler from functionDict,
 * opens a UI window, or hands the string to XmlDataParse.ParseLinkText. The window and link routes
 * clear the panel afterwards, and so do both registered handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

/// <summary>
/// 万用通知面板的数据结构
/// </summary>
public class CommonText
{
	/// <summary>
	/// x
	/// </summary>
    public int x;
	/// <summary>
	/// y
	/// </summary>
	public int y;
	/// <summary>
	/// w
	/// </summary>
	public int w;
	/// <summary>
	/// h
	/// </summary>
	public int h;
	/// <summary>
	/// text
	/// </summary>
	public string text;
	
	/// <summary>
	/// 初始化文本的位置、宽高和显示的内容
	/// </summary>
	public CommonText(int _x, int _y, int _w, int _h, string _text)
	{
		x = _x;
		y = _y;
		w = _w;
		h = _h;
		text = _text;
	}
}

/// <summary>
/// 万用通知面板上的按钮
/// </summary>
public class CommonTipButton : MonoBehaviour
{
	public UILabel buttonLable;
	public UISprite buttonSpr;
	/// <summary>
	/// Panel that receives this button's clickEvent; it is assigned in InitButton.
	/// </summary>
	private CommonTipPanel controler;
    /// <summary>
    /// x
    /// </summary>
    public int x;
    /// <summary>
    /// y
    /// </summary>
    public int y;
	/// <summary>
	/// w
	/// </summary>
	public int w;
	/// <summary>
	/// h
	/// </summary>
	public int h;
	/// <summary>
	/// 按下按钮后要触发的事件
	/// </summary>
	public string clickEvent;
	/// <summary>
	/// 按钮上显示的内容
	/// </summary>
	public string buttonName;

	/// <summary>
	/// 初始化按钮的位置和按钮要触发的事件
	/// </summary>
	public CommonTipButton(string _clickEvent, string _buttonName, int _x, int _y, int _w = 140, int _h = 50)
	{
		// Only fills layout fields; InitByLocalMsg reads these values from such instances and
		// passes them to InitButton on a clone of the prefab. The size defaults to 140 by 50.
		x = _x;
		y = _y;
		w = _w;
		h = _h;
		clickEvent = _clickEvent;
		buttonName = _buttonName;
	}

	/// <summary>
	/// 根据按钮对象和x，y坐标和点击事件生成一个按钮
	/// </summary>
	public void InitButton(CommonTipPanel _controler, string _buttonName, string _eventStr, int _x, int _y, int _w, int _h)
	{
		// Parents the button to the panel and resets its scale to one, so the given position and
		// size are in the panel's local space.
		buttonSpr.width = _w;
		buttonSpr.height = _h;
		buttonLable.text = _buttonName;
		clickEvent = _eventStr;
		controler = _controler;
		transform.parent = controler.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(_x, _y, 0);
	}

	/// <summary>
	/// 按钮的点击事件，现有的作用是调用万用通知面板控制器上的事件处理方法HandleEvent(string eventStr)
	/// </summary>
	private void OnClick()
	{
		controler.HandleEvent(clickEvent);
	}
}

/// <summary>
/// 万用通知面板上的图标数据结构
/// </summary>
public class CommonTipIcon
{
	/// <summary>
	/// atlas
	/// </summary>
	public UIAtlas atlas;
	/// <summary>
	/// spriteName
	/// </summary>
	public string spriteName;
	/// <summary>
	/// x
	/// </summary>
	public float x;
	/// <summary>
	/// y
	/// </summary>
	public float y;
}

/// <summary>
/// 万用通知面板
/// </summary>
public class CommonTipPanel : MonoBehaviour
{
	/// <summary>
	/// 按钮预制
	/// </summary>
	public CommonTipButton buttonPrefab;
	/// <summary>
	/// 文本域
	/// </summary>
	public UILabel containLable;
	/// <summary>
	/// 奖励条目预制
	/// </summary>
	public RewardItem itemPrefab;
	/// <summary>
	/// UI的窗口名
	/// </summary>
	public string uiWindowName;
	/// <summary>
	/// instance
	/// </summary>
  public static CommonTipPanel instance;
  /// <summary>
  /// 图片
  /// </summary>
  public UISprite iconSpritePre;
  
  
  public System.Action action;

  /// <summary>
  /// 方法句柄集合
  /// </summary>
  private Dictionary<string, AFEngine.LoadCallback> functionDict = new Dictionary<string, AFEngine.LoadCallback>();
  /// <summary>
  /// tollgate数据
  /// </summary>
	private XmlDataParse _xmlDataParse;

    private static Dictionary<string, int> nn;
    private static Dictionary<string, int> no;
    private static Dictionary<string, int> np;
    private static Dictionary<string, int> nq;
    private static Dictionary<string, int> nr;

    /// <summary>
    /// 存放生成出来的界面控件，方便最后删除
    /// </summary>
    private List<GameObject> widgetList = new List<GameObject>();
    private void Awake()
	{
		// Only the first panel to wake becomes instance and registers the handlers and the
		// XmlDataParse reference.
		if (instance == null)
		{
			instance = this;
            instance.AddFuncitonToDict();
			if (_xmlDataParse == null)
			{
				_xmlDataParse = Global.mGameReceive.GetComponent<XmlDataParse>();
			}
		}
        
	}

    //根据服务器发给我们的本地协议文件加载面板，协议ID 14000
	public void InitByLocalMsg(object param)
	{
		// Expects keys "buttons" (CommonTipButton[]), "text" (CommonText) and "icons"
		// (CommonTipIcon[] or null); each key must be present, because the dictionary indexer
		// throws on a missing key.
		Dictionary<string, object> dic = (Dictionary<string, object>)param;
		
		CommonTipButton[] buttonsArr = (CommonTipButton[])dic["buttons"];
		CommonText comText = (CommonText)dic["text"];
		if (dic["icons"] != null)
		{
			CommonTipIcon[] iconArr = (CommonTipIcon[])dic["icons"];
			for (int i = 0; i < iconArr.Length; i++)
			{
				// Each icon is a clone of iconSpritePre, sized to its sprite by MakePixelPerfect
				// before being placed.
				UISprite icon = (UISprite)Instantiate(iconSpritePre);
				icon.atlas = iconArr[i].atlas;
				icon.spriteName = iconArr[i].spriteName;
				icon.transform.parent = this.transform;
				icon.MakePixelPerfect();
				icon.transform.localPosition = new Vector3(iconArr[i].x, iconArr[i].y, 0);
				widgetList.Add(icon.gameObject);
			}
		}
		for(int i=0; i < buttonsArr.Length; i++)
		{
		    CommonTipButton b = (CommonTipButton)Instantiate(buttonPrefab);
			b.InitButton(this, buttonsArr[i].buttonName, buttonsArr[i].clickEvent, buttonsArr[i].x, buttonsArr[i].y, buttonsArr[i].w, buttonsArr[i].h);
			widgetList.Add(b.gameObject);
		}
		// The text goes into the single containLable rather than a new widget, so it is not in
		// widgetList.
		InitContainLable(comText.x, comText.y, comText.w, comText.h, comText.text);
	}
	
	/// <summary>
	/// 根据服务器发给我们的普通协议文件加载面板，协议ID 70
	/// </summary>
	public void StartLoad(string xml)
	{
		StartInsertData(xml);
	}

	public void StartInsertData(string xml)
	{
		// Expects a root element whose "widgets" child holds label, button and item elements
		// configured by attributes. LoadXml runs before the try, so only errors raised while
		// walking and building widgets are caught and logged with the xml.
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		XmlNodeList rootNodes = doc.DocumentElement.ChildNodes;
        try
        {
		    foreach (XmlNode node in rootNodes)
		    {
			    if (node.Name == "widgets")
			    {
				    XmlNodeList widgets = node.ChildNodes;
				    foreach (XmlNode widget in widgets)
				    {
					    buildWidget(widget);
					}
				}
			}
		}
		catch( Exception ex)
		{
			Debug.Log(ex.Message+"\n"+xml);
		}
	}


	private void buildWidget(XmlNode widget)
	{
		switch (widget.Name)
		{
			case "label":
				buildLabel(widget);
				break;
			case "button":
				buildButton(widget);
				break;
			case "item":
				buildItem(widget);
        break;
			default:
				break;
		}
	}
	
	private void buildItem(XmlNode widget)
	{
		int x = 0;
		int y = 0;
		int typeID = 0;
		int count = 1;
		// Missing attributes keep the defaults of 0,0, type 0 and count 1; an attribute that fails
		// to parse is set to 0 by TryParse, so a bad count gives 0, not 1.
		foreach (XmlAttribute att in widget.Attributes)
		{
			switch (att.Name)
			{
				case "x":
					int.TryParse(att.Value, out x);
					break;
				case "y":
					int.TryParse(att.Value, out y);
					break;
                case "typeid":
					int.TryParse(att.Value, out typeID);
					break;
            case "count":
					int.TryParse(att.Value, out count);
					break;
				default:
					break;
			}
		}
		
    RewardItem it = (RewardItem)Instantiate(itemPrefab);
    it.transform.parent = this.transform;
    it.transform.localScale = Vector3.one;
    // The item is offset 50 left and 50 up, e.g. x=100, y=20 lands at (50, 70).
    it.transform.localPosition = new Vector3(x - 50, y + 50, 0);
    it.AutoSetData(typeID, count.ToString());
    widgetList.Add(it.gameObject);
	}

	private void buildLabel(XmlNode widget)
	{
		int x = 0;
		int y = 0;
		// Size defaults to 680 by 320; every label element writes to the same containLable, so the
		// last one wins.
		int w = 680;
		int h = 320;
		string text = string.Empty;
		foreach (XmlAttribute att in widget.Attributes)
		{
			switch (att.Name)
			{
				case "x":
					int.TryParse(att.Value, out x);
					break;
				case "y":
					int.TryParse(att.Value, out y);
					break;
				case "w":
					int.TryParse(att.Value, out w);
					break;
				case "h":
					int.TryParse(att.Value, out h); break;
				case "text":
					text = att.Value;
					break;
				default:
					break;
			}
		}
		InitContainLable(x, y, w, h, text);
	}
	/// <summary>
	/// 初始化文本位置，大小，内容
	/// </summary>
	private void InitContainLable(int x, int y, int w, int h, string text)
	{
		containLable.transform.localPosition = new Vector3(x, y, 0);
		containLable.width = w;
		containLable.height = h;
		containLable.text = text;
	}

	private void buildButton(XmlNode widget)
	{
		int x = 0;
		int y = 0;
		// Buttons also default to 680 by 320, not the 140 by 50 of the CommonTipButton
		// constructor; spname is accepted but ignored.
		int w = 680;
		int h = 320;
		string text = string.Empty;
		string eventStr = string.Empty;

		foreach (XmlAttribute att in widget.Attributes)
		{
			switch (att.Name)
			{
				case "x":
					int.TryParse(att.Value, out x);
					break;
				case "y":
					int.TryParse(att.Value, out y);
					break;
				case "w":
					int.TryParse(att.Value, out w);
					break;
				case "h":
					int.TryParse(att.Value, out h);
					break;
				case "text":
					text = att.Value;
					break;
				case "event":
					eventStr = att.Value;
					break;
				case "spname":
					break;
				default:
					break;
			}
		}
		CommonTipButton widgetObj = (CommonTipButton)Instantiate(buttonPrefab);
		widgetObj.InitButton(this, text, eventStr, x, y, w, h);
    widgetList.Add(widgetObj.gameObject);
	}
	
	/// <summary>
	/// 清理自己
	/// </summary>
	public void ClearWeight(object value, object param)
	{
		// Hides the panel, then destroys every created widget; containLable is reused and keeps
		// its last text.
		this.gameObject.SetActive(false);
        foreach (GameObject widget in widgetList)
        {
            Destroy(widget);
        }
        widgetList.Clear();
    }

    /// <summary>
    /// 发送带参数的协议
    /// </summary>
    public void SendMsgToServer(object value, object _param)
    {
        Dictionary<string, string> paramDic = (Dictionary<string, string>)_param;
        // Reads the id and param entries that HandleEvent builds; id must parse as an int, or
        // int.Parse throws.
        int o_OpId = int.Parse(paramDic["id"]);
        string o_Opparam_Str;
        if (paramDic["param"] !=null)
        {
            o_Opparam_Str = paramDic["param"];
        }
        else
        {
            //错误发送了带参数的请求方法
        }
        //发送完了之后就清空自己
        ClearWeight(null, null);
    }
    /// <summary>
    /// 将各个方法句柄注入方法字典
    /// </summary>
    private void AddFuncitonToDict()
    {
        // The guards keep a repeat call from throwing on duplicate keys; event strings must use
        // these names exactly as spelled here.
        if (!functionDict.ContainsKey("DestorySelf"))
        {
            functionDict.Add("DestorySelf", ClearWeight);
        }
        if (!functionDict.ContainsKey("SengMsgToServer"))
        {
            functionDict.Add("SengMsgToServer", SendMsgToServer);
        }
    
    }

    /// <summary>
    /// 控制伟面板上的事件
    /// </summary>
	public void HandleEvent(string eventStr)
	{
        // Event strings are '_'-separated. "event:function_Name" calls Name with a null param, and
        // "event:function_Name_Id_Param" builds id and param entries (param is null when absent).
        // For example, "event:function_SengMsgToServer_5_x" gives id "5" and param "x".
        // "event:UIWindow_Name" opens that window, and anything else goes to ParseLinkText.
        string[] strArr = eventStr.Split('_');
        switch (strArr[0])
        {
            case "event:function":
                if (strArr.Length >= 3)
                {
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    if (!d.ContainsKey("id"))
                    {
                        d.Add("id", strArr[2]);          
                    }
                    if (strArr.Length >= 4)
                    {
                        d.Add("param",strArr[3]);
                    }
                    else 
                    {
                        d.Add("param", null);
                    }
                    CallBackFunction(strArr[1], d);
                }
                else
                {
                    CallBackFunction(strArr[1], null);
                }
                break;
            case "event:UIWindow":
                uiWindowName = strArr[1];
                OpenUIWindow();
                break;
            default:
                _xmlDataParse.ParseLinkText(eventStr, string.Empty, false, 0);
                ClearWeight(null, null);
                break;
		}
	}

    /// <summary>
    ///  开启一个UI面板
    /// </summary>
    private void OpenUIWindow()
    {
        // Sends a uiToui message to Global.mUIReceive carrying a FullShieldWindowMsg for the
        // stored window name, then clears this panel.
        FullShieldWindowMsg reg_Msg = new FullShieldWindowMsg(uiWindowName, null, null);
        InterSource.Msgparam msgParam = new InterSource.Msgparam(1, (int)ProcessIDDefine.None, reg_Msg);
        Global.mUIReceive.SendMessage("uiToui", msgParam);
        ClearWeight(null, null);
    }
    private void CallBackFunction(string function, object param)
    {
        
        // Linear search over the registered names; an unknown name does nothing and leaves the
        // panel open.
        foreach (string key in functionDict.Keys)
        {
            if (key == function)
            {
                functionDict[key].Invoke(null, param);
                break;
            }
        }
    }
}
