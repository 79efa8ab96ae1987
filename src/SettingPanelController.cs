/*
 * Runs a settings screen with three tabs (hook, UI, performance). Each tab handler recolors the
 * three header backgrounds, shows, hides or moves the header buttons, calls ClosePanel to hide the
 * panel for the current mState, then stores the new state and shows its own panel. The same
 * controller also sends the change-character and change-login messages, passes the back button to
 * the open sub-panel, and opens the accounts manager.
 */
using UnityEngine;
using System.Collections.Generic;
using InterSource;
using AFEngine;

// 设置界面Panel控制
public class SettingState
{
	public const int HOOK = 0;
	public const int UI = 1;
	public const int PERFORMANCE = 2;
}


public class SettingPanelController : MonoBehaviour
{
	/// <summary>
	/// ClosePanel and comeback_Click both decide which panel to act on from this value, so it must
	/// always match the panel that is shown.
	/// </summary>
	private int mState; // 当前状态 0挂机 1UI 2性能
	private Recieve m_recieve;
	// 顶部3个按钮Background
	public List<UISprite> mBgList;
	public List<GameObject> mButtonList;
	public GameObject mUISettingPanel;
	public GameObject mHookSettingPanel;
	public GameObject mPerformanceSettingPanel;
	private HookPanel _hookPanel;
	
	public UILabel mPersonalCentreTitle;
	
	void Awake()
	{
		// If no object is named "AF_Recieve", Find returns null and this line throws.
		m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}
	
	// Use this for initialization
	void Start()
	{
		// _hookPanel is assigned here before Click_UI runs, so Click_UI's null check only matters
		// if it is called before Start.
		_hookPanel = mHookSettingPanel.GetComponent<HookPanel>();
		mState = SettingState.UI;
		mUISettingPanel.SetActive (true);
		mHookSettingPanel.SetActive (false);
		mPerformanceSettingPanel.SetActive (false);
		
		Click_UI ();
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void Click_UI()
	{
		if (_hookPanel != null)
			_hookPanel.BackSetting();
		// Index 0 is the UI tab, 1 is performance and 2 is hook; the selected tab gets
		// "shangan_hong".
		mBgList [0].spriteName = "shangan_hong";
		mBgList [1].spriteName = "shangan_hei";
		mBgList [2].spriteName = "shangan_hei";
		
		for (int i = 0; i < mButtonList.Count; i ++)
		{
			mButtonList [i].SetActive (true);
		}
		
		// mButtonList needs at least four entries. The performance tab moves buttons 2 and 3 by 47
		// each (129 to 176, 386 to 433), and this tab moves them back.
		Vector3 temp = mButtonList [2].gameObject.transform.localPosition;
		temp.x = 129;
		mButtonList [2].gameObject.transform.localPosition = temp;
		
		Vector3 temp2 = mButtonList [3].gameObject.transform.localPosition;
		temp2.x = 386;
		mButtonList [3].gameObject.transform.localPosition = temp2;
		// This must run before mState is overwritten, so the previously shown panel is the one
		// hidden.
		ClosePanel ();
		mState = SettingState.UI;
		mUISettingPanel.SetActive (true);
		
	}
	public void Click_Performance()
	{
		mBgList [0].spriteName = "shangan_hei";
		mBgList [1].spriteName = "shangan_hong";
		mBgList [2].spriteName = "shangan_hei";
		
		Vector3 temp = mButtonList [2].gameObject.transform.localPosition;
		temp.x = 176;
		mButtonList [2].gameObject.transform.localPosition = temp;
		
		Vector3 temp2 = mButtonList [3].gameObject.transform.localPosition;
		temp2.x = 433;
		mButtonList [3].gameObject.transform.localPosition = temp2;
		mButtonList [0].SetActive (false);
		mButtonList [1].SetActive (false);
		mButtonList [2].SetActive (true);
		mButtonList [3].SetActive (true);
		ClosePanel ();
		mState = SettingState.PERFORMANCE;
		mPerformanceSettingPanel.SetActive (true);
	}
	public void Click_Hook()
	{
		mBgList [0].spriteName = "shangan_hei";
		mBgList [1].spriteName = "shangan_hei";
		mBgList [2].spriteName = "shangan_hong";
		
		for (int i = 0; i < mButtonList.Count; i ++)
		{
			mButtonList [i].SetActive (false);
		}
		ClosePanel ();
		mState = SettingState.HOOK;
		mHookSettingPanel.SetActive (true);
	}
	
	public void ClosePanel()
	{
		// A value outside the three constants hides nothing.
		switch (mState)
		{
		case SettingState.HOOK:
			mHookSettingPanel.SetActive (false);
			break;
		case SettingState.UI:
			mUISettingPanel.SetActive (false);
			break;
		case SettingState.PERFORMANCE:
			mPerformanceSettingPanel.SetActive (false);
			break;
		}
	}
	
	public void ChangeRoleButton_Click()
	{
		Msgparam p = new Msgparam ();
		p.msgType = InterSource.MsgCode.CHANGECHARACTER;
		Global.uiMsgReceive.uiToui (p);
		
		DisplayMap.mIsAutoLogin = false;
	}
	
	public void ChangeAccoutButton_Click()
	{
		// 切换账号,退出登录
		Msgparam p = new Msgparam ();
		p.msgType = InterSource.MsgCode.CHANGELOGIN;
		Global.uiMsgReceive.uiToui (p);
		
		DisplayMap.mIsAutoLogin = false;
	}
	
	//设置UI界面返回按钮
	public void comeback_Click()
	{
		// In the hook state, back does nothing, and in the other states it is forwarded only while
		// that panel is active.
		switch (mState)
		{
		case SettingState.UI:
			UISettingPanel set = mUISettingPanel.GetComponent<UISettingPanel>();
			if (mUISettingPanel.activeSelf)
				set.comeback_Click();
			break;
		
		case SettingState.PERFORMANCE:
			EffectSettingPanel effectSet = mPerformanceSettingPanel.GetComponent<EffectSettingPanel>();
			if (mPerformanceSettingPanel.activeSelf)
			{
				effectSet.comeback_Click();
			}
			break;
		}
		
	}
	
	public void PersonalCentreButton_Click()
	{
		 m_recieve.OpenAccountsManager();
	}
	
	/// <summary>
	/// 点击按钮的音效
	/// </summary>
	public void ButtonSound()
	{
		Global.OpenCloseSound ();
	}
	

}
