/*
 * Builds a pop-up notice from a '#'-separated message passed to SetDate. SetDate resets the labels
 * and buttons, then reads an ID, a map name, either coordinates or two server-script strings, an
 * NPC name, body text, an image source and an item list. It picks the title and layout by ID and
 * calls ShowHDTS, which shows the panel, sets or downloads the picture and starts a scale-in
 * tween. The fields SetDate fills are read later by the button handlers that UIButtonMessage calls
 * by name: FlyTo and NoGo by default, or ShowSurePanel and then GoToPK for ID 100. The paths that
 * close the panel do so through Close_This, which sends a CloseHdTsMsg message. Item IDs spawn
 * SevenDayItem children whose icons load in a coroutine that retries until the item description is
 * cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HDTS : MonoBehaviour
{
	public UITexture BossTex;
    public UISprite SelectedEffect;
	public UILabel mTitle;
	public UILabel Content;
	public UILabel LeftButton;
	public UILabel RightButton;
    public Transform ItemTran;
    public BoxCollider NameClick;
	public UIButtonMessage LeftButtonMSG;
	public UIButtonMessage RightButtonMSG;
    public GameObject Gou;
    public GameObject MSG;
    public GameObject NoMore;
    public GameObject RUS;
	
	public GameObject ItemPrefab;
    public GameObject dashijian;
    public UIGrid mGrid;
	public int ID;
	string MapName;
	string Path;
	string PKMSG;
	string NPCName;
	int Pos_X;
	int Pos_Y;
	int mSeed;
    /// <summary>
    /// Current frame of the selection highlight, kept in 1..4 by SelectEffect.
    /// </summary>
    int SelectedState=1;
    /// <summary>
    /// The trimmed message from the last SetDate, sent back unchanged by NoGo.
    /// </summary>
    string mParam=string.Empty;
    /// <summary>
    /// Server-script strings taken from fields 2 and 3 of "event:client_talk" messages; when set,
    /// FlyTo and NoGo send them instead of their default actions.
    /// </summary>
    string qianwangshenmo = string.Empty;
    string meikongshenmo = string.Empty;
    /// <summary>
    /// Set when SetDate meets an unknown ID; it makes NoGo return without acting.
    /// </summary>
    bool Error=false;
	// Use this for initialization
	void Start ()
	{
        // The highlight stays hidden until Selected_Click places it over an item.
        SelectedEffect.gameObject.SetActive(false);
	}
    /// <summary>
    /// Cycles the highlight sprite through "0001" to "0004". For example, with state 4 it shows
    /// "0004", the state becomes 5 and wraps back to 1.
    /// </summary>
    void SelectEffect()
    {
        SelectedEffect.spriteName = "000" + SelectedState.ToString();
        SelectedState++;
        if (SelectedState > 4)
        {
            SelectedState = 1;
        }
    }
    
	/// <summary>
	/// Fills and shows the panel from msg. A seed other than -1 is stored only for ID 100, where
	/// GoToPK uses it as the talk target.
	/// </summary>
	public void SetDate(string msg, int seed = -1)
	{     
        // Everything after the first '?' is dropped before parsing, and the trimmed text is what
        // NoGo later sends back.
        msg = msg.Split('?')[0];
        mParam = msg;
        Error = false;
		// Clears texts, handler names and PK data from any earlier message; the two buttons get
		// their defaults just below.
		mTitle.text = LeftButton.text = RightButton.text = LeftButtonMSG.functionName = RightButtonMSG.functionName = PKMSG = NPCName = string.Empty;
		ID = 0;
		mSeed = -1;
        NameClick.enabled = false;
        LeftButtonMSG.functionName = "FlyTo";
		LeftButton.text = "立即前往";
		RightButtonMSG.functionName = "NoGo";
		RightButton.text = "我 没 空";
        MSG.SetActive(true);
        NoMore.SetActive(false);
        RUS.SetActive(false);
		// A message with no '#' only resets the panel and is never shown.
		if (msg.Contains("#"))
		{
			
            // Script-style messages need at least 6 fields and coordinate messages need at least
            // 8; shorter ones return before anything is shown.
            if (msg.Contains("event:client_talk"))
            {
                if (msg.Split('#').Length < 6)
                {
                    return;
                }
            }
            else
            {
                if (msg.Split('#').Length < 8)
                {
                    return;
                }
            }
			// Example: "1#MapA#120#85#Npc#text#local:x.png#1001_1002" gives ID 1, MapName "MapA",
			// Pos_X 120, Pos_Y 85, NPCName "Npc", the content text, IconID "local:x.png" and Spe
			// "1001_1002". A non-numeric ID field leaves ID at 0, which falls to the default case.
			int.TryParse(msg.Split('#')[0], out ID);
			MapName = msg.Split('#')[1];
            string IconID = string.Empty;
            string Spe = string.Empty;
			// For script messages, fields 2 and 3 are commands rather than coordinates, so Pos_X
			// and Pos_Y are not parsed here.
			if (MapName.Contains("event:client_talk"))
			{
                qianwangshenmo = msg.Split('#')[2];
                meikongshenmo = msg.Split('#')[3];
                // "event:client_talk1" hides the right button, so only the left action is offered.
                if (MapName == "event:client_talk1")
                {
                    RightButtonMSG.gameObject.SetActive(false);
                }
                else
                {
                    RightButtonMSG.gameObject.SetActive(true);
                }
			}
			else
			{
				int.TryParse(msg.Split('#')[2], out Pos_X);
				int.TryParse(msg.Split('#')[3], out Pos_Y);
			}
			if (msg.Split('#').Length > 4)
			{
                NPCName = msg.Split('#')[4];
				if (msg.Split('#').Length > 5)
				{
					Content.text = msg.Split('#')[5];
                    if (msg.Split('#').Length > 6)
                    {
                        IconID = msg.Split('#')[6];
                        if (msg.Split('#').Length > 7)
                        {
                            Spe = msg.Split('#')[7];
                        }
                    }
				}
			}
            // A "local:" prefix points at a file under Global.ASSERT_PATH + "hdts/", using the
            // text after the first colon. Any other value is used as the download address as it
            // stands.
            if (IconID.Contains("local"))
            {
                Path = Global.ASSERT_PATH + "hdts/" + IconID.Split(':')[1];
            }
            else
            {
                Path = IconID;
            }

			// Each ID sets the title and calls ShowHDTS. IDs 24, 99 and 100 also change the layout
			// or the button behavior.
			switch (ID)
			{
				case 1:
				mTitle.text = "武林争霸！";
				ShowHDTS(ID);
				break;

				case 3:
				mTitle.text = "皇城争霸！";
				ShowHDTS(ID);
				break;
			
                case 5:
                mTitle.text = "宝箱争夺！";
                ShowHDTS(ID);
                break;
			
				case 6:
				mTitle.text = "世界Boss！";
				ShowHDTS(ID);
				break;
			
                case 7:
				mTitle.text = "勇者挑战！";
				ShowHDTS(ID);
				break;


                case 16:
                mTitle.text = "财神下凡啦！";
                ShowHDTS(ID);
                break;

                case 17:
                mTitle.text = "注意！怪物攻城！";
                ShowHDTS(ID);
                break;

                case 18:
                mTitle.text = "BOSS来袭！";
                ShowHDTS(ID);
                break;

                case 19:
                mTitle.text = "阵营战！";
                ShowHDTS(ID);
                break;

                case 20:
                mTitle.text = "混沌战场！";
                ShowHDTS(ID);
                break;

                case 21:
                mTitle.text = "激情泡点！";
                ShowHDTS(ID);
                break;

                case 22:
                mTitle.text = "BOSS来袭！";
                ShowHDTS(ID);
                break;

                case 29:
                mTitle.text = "BOSS来袭！";
                ShowHDTS(ID);
                break;

                case 30:
                mTitle.text = "BOSS来袭！";
                ShowHDTS(ID);
                break;

                case 4:
                mTitle.text = "洪荒炼狱！";
                ShowHDTS(ID);
                break;

                case 2:
                mTitle.text = "魔天幻境！";
                ShowHDTS(ID);
                break;

                case 24:
                {
                    //打死之前不让用户在做任何事情
                    if (DisplayMap.mTarget != null)
                    {
                        // Stops the player's movement and turns off cross-map auto pathing before
                        // the prompt appears.
                        DisplayMap.mTarget.StopMove();
                        DisplayMap.mIsCrossAuto = false;
                    }  
                    
                    //隐藏10秒倒计时
                    dashijian.SetActive(false);
                      
                    //修改按钮背景色   红色做警告
                    Transform spriteLeft = LeftButtonMSG.transform.FindChild("Background");
                    if (spriteLeft != null)
                    {
                        UISprite spriteComponent = spriteLeft.GetComponent<UISprite>();
                        if (spriteComponent != null)
                        {
                            spriteComponent.spriteName = "anniu_hong";
                            spriteComponent.MakePixelPerfect();
                            spriteLeft.localScale = new Vector3(0.8f, 0.8f, 1f);

                            LeftButton.text = "干他!";
                            LeftButton.transform.localPosition = new Vector3(-1f, -40f, 0f);
                            // The left button's position depends on whether a client_talk1 message
                            // hid the right button: it sits at 20 beside the right button, or at
                            // 105 when it stands alone.
                            if (RightButtonMSG.gameObject.activeSelf)
                            {
                                LeftButtonMSG.transform.localPosition = new Vector3(20f, -80f, 0f);
                            }
                            else
                            {
                                LeftButtonMSG.transform.localPosition = new Vector3(105f, -80f, 0f);
                            }
                        }
                    }

                    Transform spriteRig = RightButtonMSG.transform.FindChild("Background");
                    if (spriteRig != null)
                    {
                        UISprite spriteComponent = spriteRig.GetComponent<UISprite>();
                        if (spriteComponent != null)
                        {
                            spriteComponent.spriteName = "anniu_lan";
                            spriteComponent.MakePixelPerfect();
                            spriteRig.localScale = new Vector3(0.8f, 0.8f, 1f);

                            RightButton.text = "逃跑";
                            RightButton.transform.localPosition = new Vector3(-1f, -40f, 0f);
                            RightButtonMSG.transform.localPosition = new Vector3(220f, -80f, 0f);
                        }
                    }
                    
                    mTitle.text = "路遇危险！";
                    mTitle.fontSize = 44;
                    mTitle.gradientTop = new Color(0.98039216f, 0.9019608f, 0.3529412f);
                    mTitle.gradientBottom = new Color(0.6156863f, 0.3372549f, 0.07450981f);
                    mTitle.effectStyle = UILabel.Effect.Outline;
                    mTitle.effectColor = Color.black;
                    mTitle.effectDistance = new Vector2(2f, 2f);
                    mTitle.pivot = UIWidget.Pivot.Center;

                    mTitle.transform.localScale = Vector3.one;
                    mTitle.transform.localPosition = new Vector3(0f, 196f, 0f);

                    // Moves the title, content block and item grid to make room for the larger
                    // title and the character picture.
                    Transform title = mGrid.transform.parent.FindChild("0_Title");
                    if (title != null)
                    {
                        title.localPosition = new Vector3(20f, -35f, 0f);
                    }
                    Transform content = Content.transform.parent;
                    if (content != null)
                    {
                        content.localPosition = new Vector3(110f, 70f, 0f);
                    }                    
                    mGrid.transform.localPosition = new Vector3(160f, -30f, 0f);

                    ShowHDTS(ID);
                }
                break;

                case 99:
                // For ID 99 the NPC name field becomes the title and only a single acknowledge
                // button is left, moved to the center.
                mTitle.text = NPCName;
                Content.color = Color.white;
                LeftButtonMSG.gameObject.SetActive(false);
                RightButton.text = "我知道了";
                RightButtonMSG.transform.localPosition = new Vector3(111f, -148f, 0f);
                ShowHDTS(ID);
                break;

                case 100:
                mTitle.text = "角斗场！";
                // For ID 100 the left button first opens the confirm view through ShowSurePanel
                // instead of travelling.
                LeftButtonMSG.functionName = "ShowSurePanel";
                LeftButton.text = "接      受";
                RightButton.text = "取      消";
                mSeed = seed;
                // The map-name field carries the talk text after its first colon; GoToPK sends it
                // with mSeed.
                PKMSG = MapName.Split(':')[1];
                if (msg.Split('#').Length > 5)
                {
                    // Any '@' characters are removed from the body text for this ID.
                    Content.text = msg.Split('#')[5].Replace("@",string.Empty);
                }
                // NoMore shows the option that NoRecMore toggles.
                NameClick.enabled = true;                
                NoMore.SetActive(true);
                ShowHDTS(ID);
                break;

                #region 错误提示
			    default:
			    // Unknown IDs raise an alert and send the close message, but the item block below
			    // still runs.
			    Error = true;
                Global.Alert("活动 " + ID + " 推送失败！");
			    Close_This();
			    break;
                #endregion
			}

        #region 添加物品
        // The last field lists item IDs joined by '_'; with none, the whole item area is hidden.
        if (string.IsNullOrEmpty(Spe))
        {
            mGrid.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            SelectedEffect.atlas = Global.uiMsgReceive.SelectedEffect;

            // A lone ID such as "1001" becomes "1001_" and splits into "1001" and an empty entry.
            if (!Spe.Contains("_"))
            {
                Spe += "_";
            }
            string[] Speical = Spe.Split('_');
            if (Speical.Length == 0)
            {
                mGrid.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mGrid.transform.parent.gameObject.SetActive(true);
                for (int i = 0; i < Speical.Length; i++)
                {
                    // Parsing stops at the first empty entry or after the fourth item, at indices
                    // 0 to 3, by leaving SetDate at that point.
                    if (string.IsNullOrEmpty(Speical[i]) || i > 3)
                    {
                        return;
                    }
                    GameObject SpecialI = Object.Instantiate(ItemPrefab) as GameObject;
                    SpecialI.name = Speical[i];
                    SpecialI.transform.parent = ItemTran;
                    SpecialI.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                    SpecialI.transform.localPosition = Vector3.zero;
                    SevenDayItem ItemTempComponent = (SevenDayItem)SpecialI.GetComponent<SevenDayItem>();
                    // Ties the item to this panel. A non-numeric ID leaves TypeID at 0, and
                    // Selected_Click ignores such items.
                    ItemTempComponent.init(gameObject, int.MaxValue);
                    int ItemID = 0;
                    int.TryParse(Speical[i], out ItemID);
                    ItemTempComponent.TypeID = ItemID;
                    ItemTempComponent.Num.text = string.Empty;
                    
                    // The icon loads asynchronously, so the item shows before its texture arrives.
                    StartCoroutine(GetItemTexture(ItemTempComponent));
                }
                mGrid.Reposition();
            }
        }
        #endregion        
		}
	}

    //按钮事件
    #region
	
    void FlyTo()
    {

        // A client_talk command takes priority. Otherwise the player's task and auto-fight state
        // are cleared, and the target map, position and NPC are recorded before cross-map pathing
        // starts.
        if (!string.IsNullOrEmpty(qianwangshenmo))
        {
            Global.mInterClient.ServerScript(qianwangshenmo);
        }
        else
        {
            if (Global.mInterClient != null && DisplayMap.mTarget != null)
            {
                DisplayMap.mTarget.StopMove();
                DisplayMap.mIsDoTask = false;
                DisplayMap.mIsDoingTask = false;
                DisplayMap.mIsCrossAuto = false;
                DisplayMap.mAutoFightState = 0;
                DisplayMap.mLastFindMap = MapName;
                DisplayMap.mLastFindMapX = Pos_X;
                DisplayMap.mLastFindMapY = Pos_Y;
                DisplayMap.mLastFindTargetName = NPCName;
                DisplayMap.mWalk = 1;
                Global.uiMsgReceive._xmlDataParse.mFlyButtonState = 1;
                // The final arguments 1 and false are passed to the pathing call as they stand.
                DisplayMap.CrossAutoFindRoad(MapName, Pos_X, Pos_Y, NPCName, 1, false);
            }
        }
        

        Global.OpenCloseSound();
        // Stops the open tween so it cannot keep scaling the panel after the close message is
        // sent.
        iTween.Stop(gameObject);
        Close_This();
    }
    /// <summary>
    /// Second step for ID 100: switches to the confirm view, spreads both buttons apart and rewires
    /// the left button to GoToPK.
    /// </summary>
    void ShowSurePanel()
    {
        Global.OpenCloseSound();
        MSG.SetActive(false);
        NoMore.SetActive(false);
        RUS.SetActive(true);
        LeftButtonMSG.transform.localPosition= new Vector3(-140f, -120f, 0f);
        RightButtonMSG.transform.localPosition= new Vector3(140f, -120f, 0f);
        LeftButtonMSG.functionName = "GoToPK";
        LeftButton.text = "确      认";
    }
    /// <summary>
    /// Sends the close message first, then the talk request with the seed and text stored by
    /// SetDate. The request is sent only when the client and the map target both exist.
    /// </summary>
    void GoToPK()
    {
        Global.OpenCloseSound();
        iTween.Stop(gameObject);
        Close_This();
        if (Global.mInterClient != null && DisplayMap.mTarget != null)
        {
            Global.mInterClient.PlayerTalk(mSeed, PKMSG);
        }        
    }
	/// <summary>
	/// Runs the client_talk decline command when one is set. Otherwise it sends message type 6 with
	/// the stored message.
	/// </summary>
	void NoGo()
	{
        
        if (!string.IsNullOrEmpty(meikongshenmo))
        {
            Global.mInterClient.ServerScript(meikongshenmo);
        }
        else
        {
            // After an unknown ID, or for a seeded message while RecPKHDTS is false, nothing
            // happens and the panel stays open.
            if (Error || (mSeed != -1 && !Global.uiMsgReceive.RecPKHDTS))
            {
                return;
            }

            InterSource.Msgparam mMsgParam = new InterSource.Msgparam();
            mMsgParam.msgType = 6;
            mMsgParam.param = mParam;
            Global.mUIReceive.SendMessage("uiToui", mMsgParam);
        }

        Global.OpenCloseSound();
        iTween.Stop(gameObject);
		Close_This();
	}
    /// <summary>
    /// Only plays the open/close sound.
    /// </summary>
    public void PKCheckName()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Toggles the checkmark. When it is shown RecPKHDTS is false, and when it is hidden RecPKHDTS
    /// is true.
    /// </summary>
    public void NoRecMore()
    {
        if (Gou.activeSelf)
        {
            Gou.SetActive(false);
            Global.uiMsgReceive.RecPKHDTS = true;
        }
        else
        {
            Gou.SetActive(true);
            Global.uiMsgReceive.RecPKHDTS = false;
        }
    }
    #endregion

	/// <summary>
	/// Activates the panel and assigns a picture. IDs with bundled art use a fixed texture, scale
	/// and position. All other IDs download from Path in SetTexture, which positions the picture
	/// once it arrives.
	/// </summary>
	void ShowHDTS(int ID)
	{
        gameObject.SetActive(true);
		switch (ID)
		{
            #region 本地化
			case 6:
			BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/niumowang");
			BossTex.MakePixelPerfect();
			BossTex.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			BossTex.transform.localPosition = new Vector3(-220f, -160f, 0f);
			break;

            case 16:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/caishen");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            BossTex.transform.localPosition = new Vector3(-250f, -160f, 0f);
            break;

            case 17:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/jinjiafuwang");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            BossTex.transform.localPosition = new Vector3(-220f, -160f, 0f);
            break;

            case 18:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/zhanshen");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            BossTex.transform.localPosition = new Vector3(-220f, -160f, 0f);
            break;

            case 20:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/chiyanmowang");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            BossTex.transform.localPosition = new Vector3(-220f, -180f, 0f);
            break;

            case 22:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/minfudijun");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            BossTex.transform.localPosition = new Vector3(-220f, -176f, 0f);
            break;

            case 24:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/luochaguiwang");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            BossTex.transform.localPosition = new Vector3(-260f, -216f, 0f);
            break;

            case 29:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/shenshou");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            BossTex.transform.localPosition = new Vector3(-228f, -200f, 0f);
            break;

            case 30:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/yisheng");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            BossTex.transform.localPosition = new Vector3(-196f, -216f, 0f);
            break;

            case 4:
            BossTex.mainTexture = Global.TextAssetToTexture("BossTexture/zhongjishiwang");
            BossTex.MakePixelPerfect();
            BossTex.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            BossTex.transform.localPosition = new Vector3(-196f, -171f, 0f);
            break;
            #endregion

			default:
			StartCoroutine(SetTexture());
			break;
		}

		// Cancelling the pending call first means repeated calls within 0.3 s start only one
		// animation.
		CancelInvoke("PlayAnimation");
		Invoke("PlayAnimation", 0.3f);
	}

	/// <summary>
	/// Sets the sound volume to 0.5, plays the sound and scales the panel up to its normal size
	/// over 0.3 s in local space.
	/// </summary>
	void PlayAnimation()
	{        
        Global.uiMsgReceive._LevelUpHDTSSound.GetComponent<AudioSource>().volume = 0.5f;
        Global.uiMsgReceive._LevelUpHDTSSound.PlaySound(System.Convert.ToInt32("10216"));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
	}

	/// <summary>
	/// The panel does not close or hide itself; it only sends the close message through
	/// Global.mUIReceive.
	/// </summary>
	void Close_This()
	{
        InterSource.Msgparam mMsgParam = new InterSource.Msgparam();
        mMsgParam.msgType = InterSource.MsgCode.CloseHdTsMsg;
        Global.mUIReceive.SendMessage("uiToui", mMsgParam);
	}

    //截取字符串中2个字符之间的字符串
    string Match_Name(string s, string s1, string s2)
    {
        int i = s.IndexOf(s1, 0) + s1.Length;
        int j = s.IndexOf(s2, i);
        return s.Substring(i, (j - i));
    }

    #region Texture

    /// <summary>
    /// Downloads the image at Path and only logs a failure, leaving the current texture in place.
    /// On success the picture is moved per ID; unlisted IDs keep their current position.
    /// </summary>
    IEnumerator SetTexture()
	{
		WWW getData = new WWW(Path);
		yield return getData;
		if (getData.error != null)
		{
			Debug.Log(getData.error);
		}
		else
		{
			BossTex.mainTexture = Global.byte2texture(getData.bytes);
			BossTex.MakePixelPerfect();
			switch (ID)
			{

				case 1:
				BossTex.transform.localPosition = new Vector3(-205f, -178f, 0f);
				break;

				case 3:
                case 99:
				BossTex.transform.localPosition = new Vector3(-205f, -178f, 0f);
				break;

				case 5:
				BossTex.transform.localPosition = new Vector3(-216f, -160f, 0f);
				break;

				case 7:
				BossTex.transform.localPosition = new Vector3(-208f, -108f, 0f);
				break;

                case 19:
                BossTex.transform.localPosition = new Vector3(-196f, -132f, 0f);
                break;

                case 21:
                BossTex.transform.localPosition = new Vector3(-216f, -160f, 0f);
                break;

                case 100:
                BossTex.transform.localPosition = new Vector3(-206f, -100f, 0f);
                break;

				case 2:
				BossTex.transform.localPosition = new Vector3(-206f, -134f, 0f);
                break;
			}
		}
	}
    #endregion

    #region 提示      
    /// <summary>
    /// Opens the tooltip for the clicked item and moves the highlight onto the item's parent, scale
    /// and position. It then restarts the frame cycle so timers do not pile up across clicks.
    /// </summary>
    void Selected_Click(GameObject obj)
    {
        SevenDayItem item = obj.GetComponent<SevenDayItem>();
        if (item != null)
        {
            if (item.TypeID != 0)
            {
                Global.uiMsgReceive.itemTipPanel.Init(null, item.TypeID, string.Empty, true, true, -1);
                Global.uiMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
                SelectedEffect.gameObject.transform.parent = obj.transform.parent;
                SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
                SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
                SelectedEffect.gameObject.SetActive(true);
                CancelInvoke("SelectEffect");
                InvokeRepeating("SelectEffect", 0f, Global.uiMsgReceive.SelectedEffectTime);
            }
        }
    }
    #endregion

    /// <summary>
    /// Waits, then checks the shared description cache under a lock. If the type is missing, it
    /// requests the description and tries again after 0.5 s, for as long as the entry stays
    /// missing.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0)
    {
        yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                }
                else
                {
                    //特效初始化
                    Item.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Random.Range with ints excludes the upper bound, so the effect index is 0 to
                    // 3.
                    Item.mEffectID = UnityEngine.Random.Range(0, 4);
                    int Quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor(Quality, ItemUtil.GetMainCharacterItem(Item.Pos));
                    // An empty color from EquipUtil means this quality has no effect, so the glow
                    // is turned off.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                    string path = "data/i/" + IconID + ".png";
                    // The icon ID is converted to text to build the path, and the item is passed
                    // along so LoadDone knows which icon to fill.
                    Global.netload.LoadData(path, LoadDone, Item, false);
                }
            }
        }
    }

    /// <summary>
    /// Callback for Global.netload. It turns the returned bytes into a texture and assigns it to
    /// the item passed as param; a null result or a failed conversion leaves the icon empty.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] texData = (byte[])retValue;
        if (texData != null)
        {
            Texture2D tex = Global.byte2texture(texData);
            if (tex != null && param != null)
            {
                SevenDayItem Item = (SevenDayItem)param;
                if (Item != null)
                {
                    Item.ItemTex.mainTexture = tex;
                }
                tex = null;
            }
            texData = null;
        }
    }
}
