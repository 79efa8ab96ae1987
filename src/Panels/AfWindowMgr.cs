using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// 全屏窗口管理（UIMsgReceive.fullShiledMgr）：按菜单名打开一个全屏窗口（同一时间一个），窗口的界面从资源包加载，
// 界面脚本为 CustomBehavior 时先 Requestor(请求数据) 再 Init(参数)；UpdateUI 把消息交给打开着的窗口。
// 菜单定义在 Resources/AfMenu/<FullShieldOption.jsonFileName>.json（默认 menu_main，主菜单按钮列表也来自它）。
public class AfWindowMgr : MonoBehaviour
{
	/// <summary>打开着的窗口</summary>
	public class AfWindow
	{
		public string curMainMenu;
		public string curSubMenu;
		public FullShieldWindowMsg msg;
		public GameObject panel;		// 界面对象（加载完之前为空）
	}

	// 菜单定义中的一项
	private class MenuDef
	{
		public string name;
		public string bundle;			// 界面资源包名 (Global.ASSERT_PATH + bundle + ".assetbundle")
		public string script;			// 界面脚本类名
		public int windowid;			// 服务器窗口号，0 为没有
		public List<MenuDef> sub = new List<MenuDef>();
	}

	public UIWidget shield;					// 遮住主界面的底
	public AfMenuController menuBar;		// 窗口的菜单栏（标题）
	public GameObject mainList;				// 主菜单按钮
	public GameObject subList;				// 当前窗口的子菜单页签
	public GameObject closeButton;

	[HideInInspector]
	public AfWindow curWindow;

	private const string MAIN_FILE = "menu_main";
	private const string OTHERS_FILE = "menu_others";
	private static readonly string[] MenuFiles = { MAIN_FILE, OTHERS_FILE };
	private static Dictionary<string, List<MenuDef>> sMenus;

	private float mScaleSize = 1f;
	private float mAlpha = 1f;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick = delegate (GameObject go) { Close(); };
		foreach (MenuDef def in GetMenus(MAIN_FILE))
		{
			string name = def.name;
			AddButton(mainList, name, delegate (GameObject go) { Show(new FullShieldWindowMsg(name, null, null)); });
		}
		UpdateActivitCount();
		SetVisible(false, false);
	}

	#region 打开、关闭
	/// <summary>打开菜单 msg.menu（子菜单 msg.submenu，空时为第一个）；菜单名 "close" 关闭窗口</summary>
	public void Show(FullShieldWindowMsg msg)
	{
		if (msg == null || msg.menu == "close")
		{
			Close();
			return;
		}
		string file = msg.option != null && !string.IsNullOrEmpty(msg.option.jsonFileName) ? msg.option.jsonFileName : MAIN_FILE;
		MenuDef menu = FindMenu(file, msg.menu);
		if (menu == null)
		{
			Debug.LogWarning("AfWindowMgr: no menu " + msg.menu);
			return;
		}
		MenuDef page = menu;
		if (menu.sub.Count > 0)
		{
			page = menu.sub.Find(delegate (MenuDef s) { return s.name == (msg.submenu ?? msg.menu); }) ?? menu.sub[0];
		}
		string subName = page == menu ? null : page.name;

		// 同一页已打开：只交给它新的参数
		if (curWindow != null && curWindow.curMainMenu == menu.name && curWindow.curSubMenu == subName && curWindow.panel != null)
		{
			curWindow.msg = msg;
			CustomBehavior opened = FindScript(curWindow.panel, page.script) as CustomBehavior;
			if (opened != null)
			{
				opened.Init(msg.param);
			}
			return;
		}

		DestroyPanel();
		AfWindow window = new AfWindow();
		window.curMainMenu = menu.name;
		window.curSubMenu = subName;
		window.msg = msg;
		curWindow = window;

		bool showList = msg.option == null ? file == MAIN_FILE : msg.option.showMainList;
		SetVisible(true, showList);
		if (shield != null)
		{
			shield.gameObject.SetActive(msg.option == null || msg.option.hasShiled);
		}
		if (menuBar != null && menuBar.mTitle != null)
		{
			menuBar.mTitle.text = subName ?? menu.name;
		}
		BuildSubList(menu);

		string url = Global.ASSERT_PATH + page.bundle + ".assetbundle";
		Global.netload.LoadResource(url, delegate (object retVal, object param) { OnPanelLoaded(window, page, retVal as UnityEngine.Object); }, null);
	}

	/// <summary>关闭打开着的窗口；窗口带有返回消息（messageRollBack）时发出它，回到之前的窗口</summary>
	public void Close()
	{
		// 交易结束时（Transaction.OpenTransactionPanel：交易对象已空）关的是中间的交易界面，开着的窗口留着
		if (Global.uiMsgReceive != null && Global.uiMsgReceive.UIPanelState == (int)UICENTERSTATE.TRANSACTION && Global.mInterClient.mMainCharacter.mTradeTarget == "")
		{
			Global.uiMsgReceive.PanelOut();
			return;
		}
		if (curWindow == null)
		{
			return;
		}
		InterSource.Msgparam rollBack = curWindow.msg != null ? curWindow.msg.messageRollBack : null;
		DestroyPanel();
		curWindow = null;
		SetVisible(false, false);
		if (rollBack != null && Global.uiMsgReceive != null)
		{
			Global.uiMsgReceive.uiToui(rollBack);
		}
	}

	/// <summary>菜单 name 的窗口正打开着</summary>
	public bool isOpen(string name)
	{
		return curWindow != null && curWindow.curMainMenu == name;
	}

	/// <summary>有全屏窗口打开着</summary>
	public bool FullshieldShowing()
	{
		return curWindow != null;
	}

	private void OnPanelLoaded(AfWindow window, MenuDef page, UnityEngine.Object prefab)
	{
		if (window != curWindow)
		{
			return;		// 加载期间窗口已关闭或换了
		}
		if (prefab == null)
		{
			Debug.LogWarning("AfWindowMgr: no panel " + page.bundle);
			return;
		}
		GameObject panel = (GameObject)Instantiate(prefab);
		panel.transform.parent = transform;
		panel.transform.localPosition = Vector3.zero;
		window.panel = panel;
		ApplyScale();
		ApplyAlpha();
		Global.UIOpenSound();

		CustomBehavior behavior = FindScript(panel, page.script) as CustomBehavior;
		if (behavior != null)
		{
			behavior.Requestor(window.msg);
			behavior.Init(window.msg.param);
		}
	}

	private void DestroyPanel()
	{
		if (curWindow != null && curWindow.panel != null)
		{
			Destroy(curWindow.panel);
			curWindow.panel = null;
		}
	}

	private void SetVisible(bool window, bool list)
	{
		if (shield != null)
		{
			shield.gameObject.SetActive(window);
		}
		if (menuBar != null)
		{
			menuBar.gameObject.SetActive(window);
		}
		closeButton.SetActive(window);
		mainList.SetActive(list);
		subList.SetActive(window);
	}
	#endregion

	#region 刷新
	/// <summary>把消息交给打开着的窗口：菜单相同，子菜单为空或相同时，调用界面上的 msg.method(msg.param)</summary>
	public void UpdateUI(FullShieldUpdateMsg msg)
	{
		if (msg == null || curWindow == null || curWindow.panel == null || curWindow.curMainMenu != msg.menu)
		{
			return;
		}
		if (!string.IsNullOrEmpty(msg.submenu) && msg.submenu != curWindow.curSubMenu)
		{
			return;
		}
		curWindow.panel.SendMessage(msg.method, msg.param, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>界面缩放随 UI 镜头大小（设置界面、登录时调整）</summary>
	public void SetScaleSize(float size)
	{
		mScaleSize = size;
		ApplyScale();
	}

	/// <summary>窗口的透明度（调整设置的滑条时半透明，以便看到后面的画面）</summary>
	public void ChangeTransparent(float alpha)
	{
		mAlpha = alpha;
		ApplyAlpha();
	}

	private void ApplyScale()
	{
		if (curWindow == null || curWindow.panel == null)
		{
			return;
		}
		float scale = mScaleSize;
		if (curWindow.msg != null && curWindow.msg.option != null)
		{
			scale *= curWindow.msg.option.scale;
		}
		curWindow.panel.transform.localScale = new Vector3(scale, scale, 1f);
	}

	private void ApplyAlpha()
	{
		if (shield != null)
		{
			shield.alpha = mAlpha;
		}
		if (curWindow != null && curWindow.panel != null)
		{
			UIPanel panel = curWindow.panel.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.alpha = mAlpha;
			}
		}
	}

	/// <summary>主菜单按钮上显示各活动的剩余次数（UIMsgReceive.mActivityNum，按窗口号）</summary>
	public void UpdateActivitCount()
	{
		foreach (MenuDef def in GetMenus(MAIN_FILE))
		{
			Transform button = mainList.transform.Find(def.name);
			Transform countTrans = button != null ? button.Find("count") : null;
			if (countTrans == null)
			{
				continue;
			}
			int count;
			GetActivityCount(def.name, out count);
			countTrans.gameObject.SetActive(count > 0);
			countTrans.GetComponent<UILabel>().text = count.ToString();
		}
	}
	#endregion

	#region 新手指引用到的按钮
	/// <summary>主菜单按钮</summary>
	public Transform GetBtnTranform(string menu)
	{
		return mainList.transform.Find(menu);
	}

	/// <summary>当前窗口的子菜单页签</summary>
	public Transform GetSubBtnTransform(string submenu)
	{
		return subList.transform.Find(submenu);
	}

	public Transform GetCloseTransform()
	{
		return closeButton.transform;
	}

	private void BuildSubList(MenuDef menu)
	{
		for (int i = subList.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(subList.transform.GetChild(i).gameObject);
		}
		foreach (MenuDef s in menu.sub)
		{
			string menuName = menu.name;
			string subName = s.name;
			AddButton(subList, subName, delegate (GameObject go)
			{
				FullShieldWindowMsg msg = new FullShieldWindowMsg(menuName, subName, null);
				msg.option = curWindow != null && curWindow.msg != null ? curWindow.msg.option : null;
				Show(msg);
			});
		}
	}

	// 一个按钮：名为菜单名，带文字和剩余次数标签
	private static void AddButton(GameObject parent, string name, UIEventListener.VoidDelegate onClick)
	{
		GameObject button = new GameObject(name);
		button.transform.parent = parent.transform;
		button.AddComponent<BoxCollider>();
		UILabel label = button.AddComponent<UILabel>();
		label.text = name;
		label.ResizeCollider();
		GameObject count = new GameObject("count");
		count.transform.parent = button.transform;
		count.AddComponent<UILabel>();
		count.SetActive(false);
		UIEventListener.Get(button).onClick = onClick;
	}
	#endregion

	#region 菜单定义
	/// <summary>菜单 menu 的活动剩余次数；没有时为 0</summary>
	public static bool GetActivityCount(string menu, out int count)
	{
		count = 0;
		MenuDef def = FindMenu(null, menu);
		UIMsgReceive ui = Global.uiMsgReceive;
		if (def == null || def.windowid == 0 || ui == null || ui.mActivityNum == null)
		{
			return false;
		}
		return ui.mActivityNum.TryGetValue(def.windowid, out count) && count > 0;
	}

	/// <summary>菜单 menu 的窗口在服务器允许打开的窗口号中</summary>
	public static bool CheckActivityMenuValid(string menu, List<int> windowIds)
	{
		MenuDef def = FindMenu(null, menu);
		return def != null && windowIds != null && windowIds.Contains(def.windowid);
	}

	// 先在 file 中找，找不到再找其他菜单文件（file 为空时找全部）；name 为子菜单名时为它所在的菜单
	private static MenuDef FindMenu(string file, string name)
	{
		if (file != null)
		{
			MenuDef found = GetMenus(file).Find(delegate (MenuDef d) { return d.name == name; });
			if (found != null)
			{
				return found;
			}
		}
		foreach (string f in MenuFiles)
		{
			MenuDef found = GetMenus(f).Find(delegate (MenuDef d) { return d.name == name; });
			if (found != null)
			{
				return found;
			}
		}
		foreach (string f in MenuFiles)
		{
			MenuDef found = GetMenus(f).Find(delegate (MenuDef d) { return d.sub.Exists(delegate (MenuDef s) { return s.name == name; }); });
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	private static List<MenuDef> GetMenus(string file)
	{
		if (sMenus == null)
		{
			sMenus = new Dictionary<string, List<MenuDef>>();
		}
		List<MenuDef> menus;
		if (sMenus.TryGetValue(file, out menus))
		{
			return menus;
		}
		menus = new List<MenuDef>();
		TextAsset asset = Resources.Load("AfMenu/" + file, typeof(TextAsset)) as TextAsset;
		if (asset != null)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.CommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			using (JsonDocument doc = JsonDocument.Parse(asset.text, options))
			{
				foreach (JsonElement e in doc.RootElement.EnumerateArray())
				{
					menus.Add(ParseMenu(e));
				}
			}
		}
		sMenus[file] = menus;
		return menus;
	}

	private static MenuDef ParseMenu(JsonElement e)
	{
		MenuDef def = new MenuDef();
		JsonElement v;
		def.name = e.GetProperty("name").GetString();
		def.bundle = e.TryGetProperty("bundle", out v) ? v.GetString() : string.Empty;
		def.script = e.TryGetProperty("script", out v) ? v.GetString() : null;
		def.windowid = e.TryGetProperty("windowid", out v) ? v.GetInt32() : 0;
		if (e.TryGetProperty("sub", out v))
		{
			foreach (JsonElement s in v.EnumerateArray())
			{
				def.sub.Add(ParseMenu(s));
			}
		}
		return def;
	}

	// 界面上的脚本（资源包中没有时加上）
	private static Component FindScript(GameObject panel, string script)
	{
		if (string.IsNullOrEmpty(script))
		{
			return null;
		}
		Type type = typeof(AfWindowMgr).Assembly.GetType(script);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
		{
			Debug.LogWarning("AfWindowMgr: no script " + script);
			return null;
		}
		Component found = panel.GetComponent(type);
		return found != null ? found : panel.AddComponent(type);
	}
	#endregion
}
