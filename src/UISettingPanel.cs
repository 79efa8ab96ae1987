/*
 * Settings panel for joystick handedness and the UI and game camera zoom sliders. Slider callbacks
 * only raise isDragUI or isDragGame and dim the full-screen shield. Update then applies the slider
 * value to the camera, saves it to PlayerPrefs and DisplayMap, and clears the flag, so each slider
 * is applied at most once per frame. Finishing a drag restores full opacity. InitSlider raises
 * initializingSlider so that its own value writes are not taken as user drags.
 */
using UnityEngine;
using AFEngine;

public class UISettingPanel : MonoBehaviour
{
	private const float DIAPHANEITY = 0.2f;						// 透明度，在拖拽过程中防止遮挡用。
	public static bool isLeftDir = true;						// 是否是左手摇杆   默认是左边的
	public int SettingsPanelStatus; 							// 0 hide 1 show  ，记录从屏幕右边弹出展示的面板是否显示
	public GameObject[] ChangeDirPanel;							// 0右，1左
	public static bool isShowJoystick = true;					// 是否显示摇杆
	public static bool isCheckJoystatic = false;				// 时候调试摇杆位置
	
	private bool isChangDir = false;							// 切换方向
	private GamePanelController gameController;					// 获取游戏控制器
	//GameUISlider
	public UISlider GameSlider;
	public UISlider UISlider;

	private bool GameSliderFirstChange = true;
	private bool UISliderFirstChange = true;

	
	private Recieve m_recieve;
	public UILabel mLeftOrRightSP;
	
	void Awake()
	{
		// Needs a scene object named "AF_Recieve" carrying Recieve; otherwise Find returns null
		// and Awake throws.
		m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}
	
	#region START

	// Use this for initialization
	void Start () 
	{
		gameController = FindObjectOfType(typeof(GamePanelController)) as GamePanelController;
		isChangDir = false;
		isShowJoystick = true ;
		isCheckJoystatic = false ;
		
		InitSlider();

		// A stored 1 shows ChangeDirPanel[0] and sets isLeftDir false; any other value, including
		// a missing key, falls back to left-handed.
		if(PlayerPrefs.GetInt("isLeftDir") == 1)
		{
			isLeftDir = false ;
			ChangeDirPanel[0].SetActive(true);
			ChangeDirPanel[1].SetActive(false);
			mLeftOrRightSP.text = "切换右手习惯";
		}
		else
		{
			isLeftDir = true ;
			ChangeDirPanel[1].SetActive(true);
			ChangeDirPanel[0].SetActive(false);
			mLeftOrRightSP.text = "切换左手习惯";
		}

		GameSlider.onDragFinished+=onSliderDragFinished;
		UISlider.onDragFinished+=onSliderDragFinished;
	}
	private void onSliderDragFinished()
	{
		isDragUI=isDragGame=false;
		Global.uiMsgReceive.fullShiledMgr.ChangeTransparent (1.0f);
	}

	private void OnDestroy()
	{
		isDragUI=isDragGame=false;
		GameSlider.onDragFinished-=onSliderDragFinished;
		UISlider.onDragFinished-=onSliderDragFinished;
		MsgDispatch.SendMsg ("ui"+32794,null,false);
	}


	#endregion
	
	// Update is called once per frame
	void Update () 
	{
		// 修改摇杆位置，通知GameController方法
		if(isChangDir)
		{
			// ChangDirButton_Click has already flipped isLeftDir, so this branch reflects the new
			// hand.
			if(!isLeftDir )
			{
				// 左手新手，切换到右
				PlayerPrefs.SetInt("isLeftDir", 1); // 1右手，0左手
				ChangeDirPanel[0].SetActive(true);
				ChangeDirPanel[1].SetActive(false);
				mLeftOrRightSP.text = "切换右手习惯";
			}
			else
			{
				PlayerPrefs.SetInt("isLeftDir", 0); // 1右手，0左手
				ChangeDirPanel[1].SetActive(true);
				ChangeDirPanel[0].SetActive(false);
				mLeftOrRightSP.text = "切换左手习惯";
			}
			isChangDir = false ;
		}

		// UI缩放
		if(isDragUI)
		{
			Global.uiMsgReceive._GamePanelController.experiencePanel.ExpSizeChange();
			// UI camera size is slider/2 plus mUICameraMinSize, so a 0.4 slider gives min + 0.2;
			// InitSlider uses the inverse, (size - min) * 2.
			UICamera.mainCamera.orthographicSize = UISlider.value / 2f + UIMsgReceive.mUICameraMinSize;
			PlayerPrefs.SetFloat("UICameraSize", UISlider.value / 2f + UIMsgReceive.mUICameraMinSize);
			DisplayMap.ChangeCameraParam = PlayerPrefs.GetFloat("UICameraSize");
			DisplayMap.UICameraSize = DisplayMap.ChangeCameraParam;
			Global.uiMsgReceive.fullShiledMgr.SetScaleSize(DisplayMap.UICameraSize);
			isDragUI = false;
		}

		// 游戏镜头缩放
		if(isDragGame)
		{
			// Game size is value * 0.5 + 0.2, so the 0 to 1 slider spans 0.2 to 0.7, which is the
			// range InitSlider accepts; a value of 0.6 gives 0.5. The minimap camera gets twice
			// this size.
			Camera.main.orthographicSize = GameSlider.value * 10f * 0.05f + DIAPHANEITY;
			DisplayMap.GameCameraSize = Camera.main.orthographicSize;
			Global.mGameReceive.GetComponent<GameMsgReceive>().littleMapCamera.GetComponent<Camera>().orthographicSize = DisplayMap.GameCameraSize * 2f;
			PlayerPrefs.SetFloat("GameCameraSize", GameSlider.value * 10f * 0.05f + DIAPHANEITY);
			isDragGame = false;
		}
	}


	#region  UI界面设置 UISET
	
	// 修改摇杆左右手
	public void ChangDirButton_Click()
	{
		isChangDir = true;
		// The hand flips and the controller is told at once, while the panel swap and the saved
		// key wait for the next Update.
		isLeftDir = !isLeftDir ;
		gameController.SendMessage("ChangJoystaic",isLeftDir);
    }

	/// <summary>
	/// 左右摇杆回位
	/// </summary>
	public void comeback_Click()
	{
		// A right-handed setup is flipped back to left through the same path.
		if(!isLeftDir)
			ChangDirButton_Click();

		if(Global.IsIpadScreen())
		{
			DisplayMap.ChangeCameraParam = 1.3f;
			DisplayMap.UICameraSize = 1.3f;
			PlayerPrefs.SetFloat("UICameraSize",DisplayMap.ChangeCameraParam);
		}
		else
		{
            DisplayMap.ChangeCameraParam = 1.1f;
            DisplayMap.UICameraSize = 1.1f;
            PlayerPrefs.SetFloat("UICameraSize",DisplayMap.ChangeCameraParam);    
		}
		// Works out to 336 / Screen.height, clamped to 0.3 to 0.7. For example, a height of 720
		// gives about 0.467, 1080 gives 0.311, and 400 gives 0.84, which clamps to 0.7.
		DisplayMap.GameCameraSize = 0.6f / (Screen.height / 7f /80f);
		DisplayMap.GameCameraSize = DisplayMap.GameCameraSize > 0.7f ? 0.7f : DisplayMap.GameCameraSize;
		DisplayMap.GameCameraSize = DisplayMap.GameCameraSize < 0.3f ? 0.3f : DisplayMap.GameCameraSize;
		PlayerPrefs.SetFloat("GameCameraSize",DisplayMap.GameCameraSize);

		InitSlider();
		
		// InitSlider's writes raised no flags, so both are set here to make the next Update apply
		// the reset values to the cameras.
		isDragUI=isDragGame=true;
		
		Global.uiMsgReceive._GamePanelController.experiencePanel.ExpSizeChange();
	}

	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
	private bool isDragUI=false;
	private bool isDragGame=false;
	public void OnGameSliderValueChange()
	{
		if(initializingSlider)
			return;

		// The first change event from each slider after load is dropped, in addition to those sent
		// during InitSlider.
		if(GameSliderFirstChange)
		{
			GameSliderFirstChange = false;
			return;
		}

		isDragGame=true;
		Global.uiMsgReceive.fullShiledMgr.ChangeTransparent (DIAPHANEITY);
	}

	public void OnUISliderValueChange()
	{
		if(initializingSlider)
			return;

		if(UISliderFirstChange)
		{
			UISliderFirstChange = false;
			return;
		}
		isDragUI = true;
		Global.uiMsgReceive.fullShiledMgr.ChangeTransparent (DIAPHANEITY);
	}

	private bool initializingSlider = false;
	private void InitSlider()
	{
		initializingSlider = true;

		// A saved size outside 0.2 to 0.7, including the 0 that a missing key returns, is replaced
		// by DisplayMap.GameCameraSize before the slider value is derived.
		if(PlayerPrefs.GetFloat("GameCameraSize") > 0.7f || PlayerPrefs.GetFloat("GameCameraSize") < DIAPHANEITY)
		{
			PlayerPrefs.SetFloat("GameCameraSize",DisplayMap.GameCameraSize);
			GameSlider.value = (DisplayMap.GameCameraSize - DIAPHANEITY) / 0.05f / 10f;
		}
		else
		{
			GameSlider.value = (PlayerPrefs.GetFloat("GameCameraSize") - DIAPHANEITY) / 0.05f / 10f;
		}
		// The UI size is checked the same way against mUICameraMinSize and mUICameraMaxSize.
		if(PlayerPrefs.GetFloat("UICameraSize") > UIMsgReceive.mUICameraMaxSize || PlayerPrefs.GetFloat("UICameraSize") < UIMsgReceive.mUICameraMinSize)
		{
			PlayerPrefs.SetFloat("UICameraSize",DisplayMap.UICameraSize);
			UISlider.value = (DisplayMap.UICameraSize - UIMsgReceive.mUICameraMinSize) * 2f;
		}
		else
		{
			UISlider.value = (PlayerPrefs.GetFloat("UICameraSize") - UIMsgReceive.mUICameraMinSize) * 2f;
		}
		initializingSlider = false;
	}

	#endregion

}
