/*
 * Drives a city-siege ranking screen that shows six ranked role slots with each holder's equipped
 * cloth, weapon, hat and animated wing images. ImperialHegemony asks the server for state with
 * IconTalk, parses the colon-separated reply, fills the counters and countdown, then requests the
 * six players' info one at a time. Each reply comes back through UpdatePlayerShow before the next
 * request goes out. Once all six are done, each IHCharacter slot either loads its player or shows
 * the empty look. Each slot tracks pending image downloads with -1/0/1 flags and hides its spinner
 * when none is pending. UpdateImageShow lets late-arriving images be retried.
 */
using UnityEngine;
using System;
using InterMsg;
using InterSource;
using AFEngine;
using System.Collections.Generic;


/// <summary>
/// One ranked slot on the screen. It builds the player's figure from equipment textures fetched by
/// path, and plays a four-frame wing animation. startLoad blocks a new load until
/// CloseLoadingIfDone ends the current one.
/// </summary>
public class IHCharacter : MonoBehaviour
{
    public enum CharType
    {
        Chengzhu,
        ChengzhuFuren,
        ZuoHufa,
        YouHufa,
        Dajiangjun,
        Dayuanshuai,
    };

	/// <summary>
	/// Decides mirroring in AdjustWeaponSize: Chengzhu, ZuoHufa and Dajiangjun keep the weapon
	/// offset as is, while the other three types flip its x.
	/// </summary>
	public CharType charType;
    //角色姓名
    public GameObject nameChar;
    //空缺角色
    public GameObject emptyCharacter;
    //翅膀
    public GameObject wing;
    //武器
    public GameObject weapon;
    //衣服
    public GameObject cloth;
    //加载中。。
    public GameObject loading;
    //帽子
    public GameObject hat;
    public ImperialHegemony imperialHegemony;
    public GameObject xuweiyidai;
    public GameObject whole;
    public GameObject touxian;

    /// <summary>
    /// Time gathered since the spinner last turned, in seconds.
    /// </summary>
    private float loadingTime = 0;
    /// <summary>
    /// Ghost whose items are on show; AdjustWeaponSize reads its job and gender.
    /// </summary>
    public InterGhost player;
    private bool startLoad = false;
    private string weaponIconPath;
    private string clothIconPath;
    private string hatIconPath;

    /// <summary>
    /// Load state per part: -1 not requested in this load, 0 requested and waiting, 1 texture
    /// applied. CloseLoadingIfDone keeps the spinner up while weapon, cloth or wing is 0.
    /// </summary>
    private int WeaponInfo = -1;
    private int ClothInfo = -1;
    private int HatInfo = -1;
    private int WingInfo = -1;

    /// <summary>
    /// Sp_time gathers unscaled time and mTick is the time of the next wing frame. They advance
    /// together, so mGap sets the frame rate.
    /// </summary>
    float Sp_time;
    float mTick;
    private bool LoadWing = false;
    private bool ReLoadWing = false;
    /// <summary>
    /// Icon ID of the wing now shown. A new load only rebuilds the animation when an item's icon ID
    /// differs from this.
    /// </summary>
    private int WingIconID = 0;
    private DisplayAnim WingAnim;
    /// <summary>
    /// Current wing sprite frame, cycling 0..3 and used as the sprite name.
    /// </summary>
    private int WingmFrame = 0;

    string targetName;

    /// <summary>
    /// Seconds per wing frame; 0.11 gives about nine frames per second.
    /// </summary>
    float mGap = 0.11f;

    void Start()
    {
        // The label stays blank until LoadCharacter puts a name on it.
        nameChar.GetComponent<UILabel>().text = String.Empty;
        UIEventListener.Get(gameObject).onClick = OnCharacterClick;
        if (whole != null)
        {
            whole.transform.localScale = Vector3.one * 0.8f;
        }
    }

    void Update()
    {
        // Spins the loading icon by -8 degrees about z whenever at least 0.01 s has built up. At
        // 60 fps every frame passes, which gives roughly 480 degrees per second.
        if (loading.activeSelf)
        {
            this.loadingTime += Time.deltaTime;
            if (loadingTime >= 0.01f)
            {
                loadingTime = 0;
                loading.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
        drawWing();
    }

    /// <summary>
    /// While the help panel is open, slot clicks are ignored. A filled slot opens the attribute
    /// window for its player. An empty slot opens the guild window only when the local main
    /// character is the current lord.
    /// </summary>
    void OnCharacterClick(GameObject obj)
    {
        if (imperialHegemony.helpPanel.activeSelf)
        {
            return;
        }

        Global.OpenCloseSound();
        // targetName is set by LoadCharacter and cleared by SetEmptyCharater, so a non-null value
        // means the slot shows a player.
        if (targetName != null)
        {
            Msgparam param = new Msgparam();
            param.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
            param.msgDirection = 0;
            param.param = new FullShieldWindowMsg("角色信息", "属性", targetName);
            Global.mUIReceive.SendMessage("uiToui", param);
            return;
        }
		
		// GetLordName returns null before the first parse or when no lord ghost was loaded, and
		// then nothing opens.
		string lordName = imperialHegemony.GetLordName(); 
        if (lordName != null)
        {
            if (lordName == Global.mInterClient.mMainCharacter.mName)
            {
                Msgparam param = new Msgparam();
                param.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
                param.msgDirection = 0;
                param.param = new FullShieldWindowMsg("公会", null, "FromIH");
                Global.mUIReceive.SendMessage("uiToui", param);
            }
        }
    }

    private string GetName(object player)
    {
        InterGhost ghost = player as InterGhost;
        if (ghost != null)
        {
            return ghost.mName;
        }
        return null;
    }

    /// <summary>
    /// Used by ImperialHegemony after the info round. A null ghost or empty name leaves the slot as
    /// it was, and so does a load still in progress.
    /// </summary>
    public void LoadCharacter(string playerName, InterGhost interGhost)
    {
        if (startLoad)
        {
            return;
        }

        if (string.IsNullOrEmpty(playerName) || interGhost == null)
        {
            return;
        }

        targetName = playerName;
        nameChar.GetComponent<UILabel>().text = playerName;
        LoadCharacter(interGhost, null);
    }

    /// <summary>
    /// Looks the ghost up by ID instead of taking it directly. The name label is set before the
    /// lookup, and the private LoadCharacter does nothing if the lookup gives null.
    /// </summary>
    public void LoadCharacter(string playerName, uint targetID)
    {
        if (startLoad)
        {
            return;
        }

        targetName = playerName;
        nameChar.GetComponent<UILabel>().text = playerName;
        InterGhost interGhost = OtherAttribute.GetPlayer(targetID);
        LoadCharacter(interGhost, null);
    }

    /// <summary>
    /// Shows the placeholder figure and text and hides the spinner. Clearing targetName makes
    /// clicks take the lord path and makes UpdateIconShow ignore this slot.
    /// </summary>
    public void SetEmptyCharater()
    {
        emptyCharacter.SetActive(true);
        xuweiyidai.SetActive(true);
        loading.SetActive(false);
        targetName = null;
    }

    /// <summary>
    /// Sorts the ghost's items by slot position into image paths, starts the downloads, and marks
    /// each requested part as pending (0). The spinner stays up until the downloads report back.
    /// charLoadCompleted is not used here.
    /// </summary>
    private void LoadCharacter(object player, Action charLoadCompleted)
    {
        InterGhost ghost = player as InterGhost;
        if (ghost == null)
        {
            return;
        }

        this.player = ghost;
        // startLoad stays true until CloseLoadingIfDone finds no pending part. Until then, both
        // public LoadCharacter overloads return early.
        startLoad = true;
        // Reset so parts left over from a previous player don't block or end this load.
        WeaponInfo = -1;
        ClothInfo = -1;
        HatInfo = -1;
        WingInfo = -1;

        loading.SetActive(true);
        nameChar.SetActive(true);
        emptyCharacter.SetActive(false);
        xuweiyidai.SetActive(false);
        touxian.SetActive(true);

        string clothPath1 = null;
        string clothPath2 = null;
        string clothPath3 = null;
        bool hasWeapon2 = false;
        bool hasWeapon3 = false;
        bool hasClothPath1 = false;
        bool hasClothPath2 = false;
        bool hasHat = false;
        int hatID = 0;
        bool hasFashionHat = false;
        bool hasWeaponFashion = false;
        int WeaponFashionIconID = 0;
        int FashionHatIconID = 0;

        // Item descriptors are read under the same lock object the client uses for the descriptor
        // table.
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItem item in ghost.mInfoItems.Values)
            {
                // An item without a descriptor yet triggers a request for one and is skipped this
                // pass, so its part may fall back to defaults, such as the gender cloth image.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                {
                    Global.mInterClient.GetItemDesp(item.mTypeID, string.Empty);
                    continue;
                }
                switch (item.mPosition)
                {
                    case -100002:
                        if (item.mTypeID != 0)
                        {
                            hasWeaponFashion = true;
                            WeaponFashionIconID = Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID;
                        }
                        break;
                    case -100004:
                        if (item.mTypeID != 0)
                        {
                            hasFashionHat = true;
                            FashionHatIconID = Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID;
                        }
                        break;
                    case -100000:
                        if (item.mTypeID != 0)
                        {
                            hasHat = true;
                            hatID = Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID;
                        }
                        break;
                    // -86 always takes the cloth path. -6 only writes it while no -86 has been
                    // seen, so -86 wins in either order. -84 and -4 follow the same rule for the
                    // weapon path.
                    case -86:
                        hasClothPath2 = true;
                        clothPath2 = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
                        break;
                    case -6:
                        if (!hasClothPath2)
                        {
                            hasClothPath1 = true;
                            clothPath2 = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
                        }
                        break;
                    case -84:
                        hasWeapon2 = true;
                        clothPath3 = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
                        break;
                    case -4:
                        if (!hasWeapon2)
                        {
                            clothPath3 = "data/in/" + Global.mInterClient.mItemDesp2[item.mTypeID].mInnerID + ".png";
                            hasWeapon3 = true;
                        }
                        break;
                    // The wing only restarts when the icon ID changes. Then WingInfo = 0 keeps the
                    // spinner up until drawWing shows the first frame of the new animation.
                    case -62:
                        LoadWing = true;
                        if (WingIconID != Global.mInterClient.mItemDesp2[item.mTypeID].mIconID)
                        {
                            ReLoadWing = true;
                            WingInfo = 0;
                            WingIconID = Global.mInterClient.mItemDesp2[item.mTypeID].mIconID;
                        }
                        wing.transform.localScale = new Vector3(90, 90, 1);
                        break;
                }
            }
        }

        // When a -100000 item was found, its inner ID path replaces the weapon path before the
        // weapon loads.
        if (hasWeapon3 || hasWeapon2)
        {
            if (hasHat)
            {
                clothPath3 = "data/in/" + hatID + ".png";
            }

            LoadWeapon(clothPath3);
        }

        // A fashion weapon starts a second weapon request into the same texture, after the normal
        // one.
        if (hasWeaponFashion)
        {
            clothPath3 = "data/in/" + WeaponFashionIconID + ".png";
            LoadWeapon(clothPath3);
        }

        // With no cloth item, the cloth falls back to a stock image chosen by gender: gender 200
        // uses nan.png and any other value uses nv.png.
        if (hasClothPath1 || hasClothPath2)
        {
            LoadCloth(clothPath2);
        }
        else
        {
            clothPath1 = "commonTex/nan.png";
            if (ghost.mGhostGender != 200)
            {
                clothPath1 = "commonTex/nv.png";
            }

            LoadCloth(clothPath1);
        }

        // The fashion hat image goes through LoadCloth, so it is requested into the cloth texture.
        if (hasFashionHat)
        {
            clothPath2 = "data/in/" + FashionHatIconID + ".png";
            LoadCloth(clothPath2);
        }
    }

    /// <summary>
    /// Places the weapon by gender and job, adds a shared offset, then mirrors x for the right-hand
    /// slot types. Example: gender 201, job 100 gives (-279,-56,-4) + (204.2,-155.8,0) =
    /// (-74.8,-211.8,-4), and a ChengzhuFuren slot turns this into (74.8,-211.8,-4). A job outside
    /// 100..102 keeps the old position, but the mirror step still runs on it.
    /// </summary>
    public void AdjustWeaponSize()
    {
        Vector3 v3 = new Vector3(204.2f, -155.8f, 0);
        int job = player.mGhostJob;
        int gender = player.mGhostGender;

        if (gender == 201)
        {
            switch (job)
            {
                case 100:
                    weapon.transform.localPosition = new Vector3(-279f, -56f, -4f) + v3; 
                    break;
                case 101:
                    weapon.transform.localPosition = new Vector3(-250f, -56f, -4f) + v3;
                    break;
                case 102:
                    weapon.transform.localPosition = new Vector3(-288f, -64f, -4f) + v3; 
                    break;
            }
        }
        else
        {
            switch (job)
            {
                case 100:
                    weapon.transform.localPosition = new Vector3(-322f, -97f, -4f) + v3;
                    break;
                case 101:
                    weapon.transform.localPosition = new Vector3(-264f, -59f, -4f) + v3;
                    break;
                case 102:
                    weapon.transform.localPosition = new Vector3(-306f, -91f, -4f) + v3;
                    break;
            }
        }

        if (charType==CharType.Chengzhu || charType == CharType.ZuoHufa || charType == CharType.Dajiangjun)
        {
        }
        else
        {
            Vector3 pos = weapon.transform.localPosition;
            pos.x *= -1;
            weapon.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Runs each frame but catches up in mGap steps. After a long frame several steps run, and each
    /// one advances the frame once.
    /// </summary>
    private void drawWing()
    {
        if (!LoadWing) return;

        // Dividing by timeScale keeps the wing speed steady when the game clock is slowed or sped
        // up.
        Sp_time += Time.deltaTime / Time.timeScale;
        while (mTick < Sp_time)
        {
            // The animation is built inside the loop on the first step after a change of wing. The
            // scale depends on the icon ID, and a few IDs also shift the position.
            if (ReLoadWing)
            {
                string path = "in/" + WingIconID;

                ReLoadWing = false;
                WingAnim = DisplayMap.mAnimLoader.LoadAnim(path, false, false);
                switch (WingIconID)
                {
                    case 310001:
                    case 310002:
                        wing.transform.localScale = new Vector3(140, 140, 1);
                        break;

                    case 310003:
                    case 310004:
                    case 310005:
                    case 310006:
                        wing.transform.localScale = new Vector3(130, 130, 1);
                        break;

                    default:
                        wing.transform.localScale = new Vector3(120, 120, 1);
                        break;
                }

                if (WingIconID == 310008)
                {
                    // These two are added to the current position, so each reload of such a wing
                    // moves it again. 310012 sets an absolute position instead.
                    wing.transform.localPosition += new Vector3(15, -100, 0);
                }

                if (WingIconID == 310009)
                {
                    wing.transform.localPosition += new Vector3(0, -70, 0);
                }

                if (WingIconID == 310012)
                {
                    wing.transform.localPosition = new Vector3(20f, -95, 0);
                }
            }
            if (WingAnim != null)
            {
                tk2dSpriteCollectionData collection = WingAnim.GetGameObject();
                tk2dSprite spr = wing.GetComponent<tk2dSprite>();
                if (collection != null)
                {
                    // The first frame drawn from a new collection is when the wing counts as
                    // loaded. This lets CloseLoadingIfDone hide the spinner.
                    if (spr.Collection != collection)
                    {
                        WingInfo = 1;
                        CloseLoadingIfDone();
                    }

                    // Frames are named "0" to "3" and wrap after "3".
                    spr.SetSprite(collection, WingmFrame.ToString());
                    WingmFrame++;
                    if (WingmFrame > 3)
                    {
                        WingmFrame = 0;
                    }
                }
            }

            mTick += mGap;
        }
    }
    #region
    
    /// <summary>
    /// Sets the hat as pending and starts its download; a path that isn't a string is ignored.
    /// </summary>
    private void LoadHat(object hat)
    {
        string hatPath = hat as string;
        if (hatPath == null)
        {
            return;
        }

        HatInfo = 0;
        SetHat(hatPath);
    }

    /// <summary>
    /// Sets the weapon as pending (0) before the request, so the spinner waits for LoadDone3.
    /// </summary>
    private void LoadWeapon(object player)
    {
        string weaponPath = player as string;
        if (weaponPath == null)
        {
            return;
        }

        WeaponInfo = 0;
        SetWeapon(weaponPath);
    }

    /// <summary>
    /// Sets the cloth as pending (0) before the request, so the spinner waits for LoadDone.
    /// </summary>
    private void LoadCloth(object player)
    {
        string clothPath = player as string;
        if (clothPath == null)
        {
            return;
        }

        ClothInfo = 0;
        SetCloth(clothPath);
    }

    /// <summary>
    /// The path is kept so UpdateIconShow can match a retry to this request.
    /// </summary>
    private void SetCloth(string path)
    {
        clothIconPath = path;
        Global.netload.LoadData(path, LoadDone, null, false);
    }

    /// <summary>
    /// Download callback for cloth. On null data ClothInfo stays 0, so the spinner stays up until
    /// UpdateIconShow asks again for the same path.
    /// </summary>
    void LoadDone(object retValue, object param)
    {

        byte[] data = (byte[])retValue;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            UITexture texture = cloth.GetComponent<UITexture>();
            texture.mainTexture = tex;
            texture.MakePixelPerfect();

            cloth.SetActive(true);
            emptyCharacter.SetActive(false);

            ClothInfo = 1;
            CloseLoadingIfDone();
        }
    }

    private void SetHat(string path)
    {
        hatIconPath = path;
        Global.netload.LoadData(path, LoadDone2, null, false);
    }

    /// <summary>
    /// Download callback for the hat texture; null data leaves HatInfo unchanged.
    /// </summary>
    void LoadDone2(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            UITexture texture = hat.GetComponent<UITexture>();
            texture.mainTexture = tex;
            texture.MakePixelPerfect();

            HatInfo = 1;
            CloseLoadingIfDone();
        }
    }

    /// <summary>
    /// The position is set right when the request starts, without waiting for the texture.
    /// </summary>
    private void SetWeapon(string path)
    {
        weaponIconPath = path;
        Global.netload.LoadData(path, LoadDone3, null, false);

        AdjustWeaponSize();
    }
    
    /// <summary>
    /// Download callback for the weapon. On null data WeaponInfo stays 0 and the spinner waits for
    /// a retry.
    /// </summary>
    void LoadDone3(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            UITexture texture = weapon.GetComponent<UITexture>();
            texture.mainTexture = tex;
            texture.MakePixelPerfect();

            WeaponInfo = 1;
            CloseLoadingIfDone();
        }
    }
    #endregion
    
    /// <summary>
    /// Re-requests every pending part of this slot whose stored path equals iconPath, then checks
    /// whether the spinner can close. Idle or empty slots ignore the call.
    /// </summary>
    public void UpdateIconShow(string iconPath)
    {
        if (!startLoad)
        {
            return;
        }

        if (targetName == null)
        {
            return;
        }

        if (ClothInfo == 0 && iconPath == clothIconPath)
        {
            SetCloth(iconPath);
        }

        if (WeaponInfo == 0 && iconPath == weaponIconPath)
        {
            SetWeapon(iconPath);
        }

        if (HatInfo == 0 && iconPath == hatIconPath)
        {
            SetHat(iconPath);
        }

        CloseLoadingIfDone();
    }

    /// <summary>
    /// Only weapon, cloth and wing are checked, so a pending hat does not keep the spinner. With
    /// all three at -1 or 1, startLoad is cleared and a new LoadCharacter is accepted.
    /// </summary>
    private void CloseLoadingIfDone()
    {
        bool isClose = true;

        if (WeaponInfo == 0
            || ClothInfo == 0
            || WingInfo == 0)
        {
            isClose = false;
        }

        if (isClose)
        {
            startLoad = false;
            loading.SetActive(false);
        }
    }
}

/// <summary>
/// Parsed server state for the screen. The names are role holders, and the four *Event strings are
/// sent back through IconTalk or the reward window when their buttons are clicked.
/// </summary>
public class IHState 
{
    public bool isConquer;
    public string worshipNum;
    /// <summary>
    /// Seconds until the siege opens: -1 means no guild signed up, 0 means it has started, and
    /// above 0 it counts down.
    /// </summary>
    public int leftTime;
    public string conquerDay;
    public string guildName;
    public string chengzhuName;
    public string chengzhuFurenName;
    public string zuohufaName;
    public string youhufaName;
    public string dajiangjunName;
    public string yuanshuaiName;

    public string mbczEvent;
    public string czflEvent;
    public string ghjlEvent;
    public string sqgcEvent;
}

/// <summary>
/// Carries the name and ID of a player whose info arrived, for UpdatePlayerShow2.
/// </summary>
public class PlayerUpdateMsg
{
    public string targetName;
    public uint targetId;
}

/// <summary>
/// Controller of the screen. It owns the parsed state, the countdown, the buttons, and the
/// one-by-one player info round that feeds the six IHCharacter slots.
/// </summary>
public class ImperialHegemony : CustomBehavior
{
    //规格--总共6个人
    //城主
    //公会名字
    //帮助
    //我要膜拜
    //城主福利
    //公会奖励
    //每个角色的状态
    //空缺角色
    public GameObject conquerDay;
    public GameObject guildName; 
    public GameObject help;
    public GameObject worship;
    public GameObject lordBenefit;
    public GameObject award;
    public GameObject applyFight;
    public GameObject lord;
    public GameObject lordWife;
    public GameObject leftHufa;
    public GameObject rightHufa;
    public GameObject general;
    public GameObject marshal;

    public GameObject leftTime;
    public GameObject worshipNum;
    public GameObject openTip;

    public GameObject helpPanel;
    public GameObject bg;

    public Texture nakedMan;
    public Texture nakedWomen;

    public int mFromID;
    
    public GameObject countGameObject;
    public UILabel countLbl;

    /// <summary>
    /// True from a state message until its player info round ends. While true, new state messages
    /// are dropped and player replies are accepted.
    /// </summary>
    private bool MsgProcessing;
    
	void Start()
    {
        // Wires the buttons and gives each slot a reference back to this screen, which the slots
        // need for the help check and the lord name.
        UIEventListener.Get(worship).onClick = OnWorkshipClick;
        UIEventListener.Get(applyFight).onClick = OnApplyAttackClick;
        UIEventListener.Get(award).onClick = OnGuildAwardClick;
        UIEventListener.Get(lordBenefit).onClick = OnLordBenefitClick;
        UIEventListener.Get(bg).onClick = OnBgClick;
        UIEventListener.Get(help).onClick = OnHelpClick;
		
	    lord.GetComponent<IHCharacter>().imperialHegemony = this;
	    lordWife.GetComponent<IHCharacter>().imperialHegemony = this;
	    leftHufa.GetComponent<IHCharacter>().imperialHegemony = this;
	    rightHufa.GetComponent<IHCharacter>().imperialHegemony = this;
	    general.GetComponent<IHCharacter>().imperialHegemony = this;
	    marshal.GetComponent<IHCharacter>().imperialHegemony = this;
		
		// Asks the server for the state. The reply comes through the 3328 listener as
		// InterUpdateUI2.
		RequestUIRefresh();

        int tempActivityCount;
        // Shows the badge with the activity count only when it is above zero.
        AfWindowMgr.GetActivityCount("皇城争霸", out tempActivityCount);

        if (tempActivityCount > 0)
        {
            countGameObject.SetActive(true);
            countLbl.text = tempActivityCount.ToString();
            
        }
        else
        {
            countGameObject.SetActive(false);
        }
	}

    /// <summary>
    /// The listener is only held while enabled, so a hidden screen gets no updates.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener(3328, InterUpdateUI2);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(3328, InterUpdateUI2);
    }
	// Update is called once per frame
    float time;
    IHState lastState;
	/// <summary>
	/// Once a second it ticks the countdown down and redraws it. At zero it asks the server for
	/// fresh state instead of showing 00:00:00.
	/// </summary>
	void Update()
	{
        if (lastState != null && lastState.leftTime > 0)
        {
            time += Time.deltaTime;
            if (time > 1)
            {
                lastState.leftTime--;
                if (lastState.leftTime <= 0)
                {
                    RequestUIRefresh();
                }
                else
                {
                    SetLeftTime(lastState.leftTime);
                }
                time = 0;
            }
        }
    }

    void OnHelpCloseClick()
    {
        helpPanel.SetActive(false);
    }
    
    void OnBgClick(GameObject obj)
    {
        helpPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles the help panel; a background click only closes it.
    /// </summary>
    void OnHelpClick(GameObject obj)
    {
        if(helpPanel.activeSelf)
        {
            helpPanel.SetActive(false);
        }
        else
        {
            helpPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Each action button does nothing until a state with its event string has been parsed.
    /// </summary>
    void OnWorkshipClick(GameObject obj)
    {
        if (lastState != null && !string.IsNullOrEmpty(lastState.mbczEvent))
        {
            Global.mInterClient.IconTalk("WarKing", string.Empty, lastState.mbczEvent);
        }
    }

    void OnApplyAttackClick(GameObject obj)
    {
        if (lastState != null && !string.IsNullOrEmpty(lastState.sqgcEvent))
        {
            Global.OpenCloseSound();
            Global.mInterClient.IconTalk("WarKing", string.Empty, lastState.sqgcEvent);
        }
    }

    /// <summary>
    /// Opens the reward window for the parsed event and attaches a second FullShieldFormMsg for
    /// this screen as messageRollBack.
    /// </summary>
    void OnGuildAwardClick(GameObject obj)
    {
        
        if(lastState != null && !string.IsNullOrEmpty(lastState.ghjlEvent))
        {
            Global.OpenCloseSound();
            FullShieldWindowMsg msg = new FullShieldWindowMsg("皇城奖励", null, lastState.ghjlEvent);

            FullShieldWindowMsg msgRollBack = new FullShieldWindowMsg("皇城争霸", null, null, "menu_others");
            Msgparam paramRollBack = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msgRollBack);
            msg.messageRollBack = paramRollBack;
            Msgparam param2 = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msg);
            Global.mUIReceive.SendMessage("uiToui", param2);
        }
    }

    void OnLordBenefitClick(GameObject obj)
    {
        if (lastState != null && !string.IsNullOrEmpty(lastState.czflEvent))
        {
            Global.OpenCloseSound();
            Global.mInterClient.IconTalk("WarKing", string.Empty, lastState.czflEvent);
        }
    }

    /// <summary>
    /// Takes only window 53 with talk ID 0 and passes the text to UpdateMainUI. The casts throw if
    /// a key is missing or has another type.
    /// </summary>
    public void InterUpdateUI2(object msgParam)
    {
        Dictionary<object, object> msgDictionary = (Dictionary<object, object>)msgParam;
        int windowId = (int)msgDictionary["windowid"];
        if (windowId != 53)
        {
            return;
        }

        int dialogueId = (int)msgDictionary["talkid"];
        if (dialogueId != 0)
        {
            return;
        }

        UpdateMainUI((string)msgDictionary["msg"]);
    }

    #region

    /// <summary>
    /// Parses, fills the counters, then starts the player info round. On a bad message the guard is
    /// released at once, so the next message can try again.
    /// </summary>
    public void UpdateMainUI(string msg)
    {
        if (MsgProcessing)
        {
            return;
        }

        MsgProcessing = true;

        lastState = ParseMsg(msg);
        if (lastState == null)
        {
            MsgProcessing = false;
            return;
        }
        SetPartUI(lastState);

        GetInterGhostArray(lastState, PlayerInfoLoadDone);
    }

    private System.Action playInfoLoadCompleted;
    /// <summary>
    /// Slot order for both arrays: 0 lord, 1 lord's wife, 2 left Hufa, 3 right Hufa, 4 Dajiangjun,
    /// 5 marshal. PlayerInfoLoadDone maps indexes to slots in the same order.
    /// </summary>
    private string[] playerNames = new string[6];
    private InterGhost[] interGhosts = new InterGhost[6];
    /// <summary>
    /// Index of the player whose info reply is awaited. It moves forward in TryGetPlayerInfo and
    /// UpdatePlayerShow.
    /// </summary>
    private int curLoadGhost = -1;
    /// <summary>
    /// Clears the last round, fills names for filled roles, and starts at index 0. Empty names stay
    /// null and are skipped.
    /// </summary>
    private void GetInterGhostArray(IHState state, System.Action completed)
    {
        playInfoLoadCompleted = completed;
        for (int i = 0; i < interGhosts.Length; i++)
        {
            interGhosts[i] = null;
        }

        for (int i = 0; i < playerNames.Length; i++)
        {
            playerNames[i] = null;
        }

        if (!string.IsNullOrEmpty(state.chengzhuName)) playerNames[0] = state.chengzhuName;
        if (!string.IsNullOrEmpty(state.chengzhuFurenName)) playerNames[1] = state.chengzhuFurenName;
        if (!string.IsNullOrEmpty(state.zuohufaName)) playerNames[2] = state.zuohufaName;
        if (!string.IsNullOrEmpty(state.youhufaName)) playerNames[3] = state.youhufaName;
        if (!string.IsNullOrEmpty(state.dajiangjunName)) playerNames[4] = state.dajiangjunName;
        if (!string.IsNullOrEmpty(state.yuanshuaiName)) playerNames[5] = state.yuanshuaiName;

        curLoadGhost = 0;
        TryGetPlayerInfo(curLoadGhost);
    }

    /// <summary>
    /// Skips empty roles by recursion and asks for the next named player. The round waits for
    /// UpdatePlayerShow to move on. If every role is empty, it reaches 6 at once and completes in
    /// the same call.
    /// </summary>
    private void TryGetPlayerInfo(int playinfoIndex)
    {
        if (playinfoIndex >= 6)
        {
            if (playInfoLoadCompleted != null)
            {
                playInfoLoadCompleted();
            }
            return;
        }

        if (playerNames[playinfoIndex] != null)
        {
            Global.mInterClient.InfoPlayer(playerNames[playinfoIndex]);
        }
        else
        {
            curLoadGhost += 1;
            TryGetPlayerInfo(curLoadGhost);
        }
    }
    
    /// <summary>
    /// Gives each slot its ghost or the empty look, then releases the guard. A name that was
    /// requested but not found in the map also ends as an empty slot.
    /// </summary>
    private void PlayerInfoLoadDone()
    {
        for (int i = 0; i < interGhosts.Length; i++)
        {
            if (interGhosts[i] != null)
            {
                switch (i)
                {
                    case 0:
                        lord.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    case 1:
                        lordWife.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    case 2:
                        leftHufa.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    case 3:
                        rightHufa.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    case 4:
                        general.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    case 5:
                        marshal.GetComponent<IHCharacter>().LoadCharacter(playerNames[i], interGhosts[i]);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (i)
                {
                    case 0:
                        lord.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    case 1:
                        lordWife.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    case 2:
                        leftHufa.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    case 3:
                        rightHufa.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    case 4:
                        general.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    case 5:
                        marshal.GetComponent<IHCharacter>().SetEmptyCharater();
                        break;
                    default:
                        break;
                }
            }
        }
        MsgProcessing = false;
    }

    public void UpdatePlayerShow2(PlayerUpdateMsg playerUpdateMsg)
    {
        if (playerUpdateMsg == null)
        {
            return;
        }

        UpdatePlayerShow(playerUpdateMsg.targetName, playerUpdateMsg.targetId);
    }

    /// <summary>
    /// A reply counts only while a round is running and only if its name matches the awaited index.
    /// Other replies are ignored, so an unanswered request leaves the round waiting.
    /// </summary>
    public void UpdatePlayerShow(string targetName, uint targetID)
    {
        if (!MsgProcessing)
        {
            return;
        }

        if (targetName == playerNames[curLoadGhost])
        {
            interGhosts[curLoadGhost] = GetPlayer(targetID);
            curLoadGhost += 1;
            TryGetPlayerInfo(curLoadGhost);
        }
    }

    /// <summary>
    /// Needs at least 14 colon-separated fields; fewer gives null. Field 7 is the marshal and field
    /// 8 the Dajiangjun. A time field that won't parse becomes 0, which shows the "started" text.
    /// </summary>
    private IHState ParseMsg(string msg)
    {
        IHState state = new IHState();
        string[] strs = msg.Split(':');
        if (strs == null || strs.Length < 14)
        {
            return null;
        }
        state.guildName = strs[0];
        if (state.guildName == null)
        {
            state.isConquer = false;
        }
        else
        {
            state.isConquer = true;
        }
        state.worshipNum = strs[1];
        state.conquerDay = strs[2];
        state.chengzhuName = strs[3];
        state.chengzhuFurenName = strs[4];
        state.zuohufaName = strs[5];
        state.youhufaName = strs[6];
        state.yuanshuaiName = strs[7];
        state.dajiangjunName = strs[8];
        int iTime = 0;
        int.TryParse(strs[9],out iTime);
        state.leftTime = iTime;
        state.mbczEvent = strs[10];
        state.czflEvent = strs[11];
        state.sqgcEvent = strs[12];
        state.ghjlEvent = strs[13];

        // Cuts the reward event at its first '?'. "abc?x=1" becomes "abc", while a '?' at index 0
        // leaves the string whole.
        int tempIndex = state.ghjlEvent.IndexOf("?");
        if (tempIndex > 0)
        {

            state.ghjlEvent = state.ghjlEvent.Substring(0, tempIndex);
        }
        return state;
    }

    /// <summary>
    /// Sends event "100" to the WarKing talk; its reply brings the state.
    /// </summary>
    public void RequestUIRefresh()
    {
        Global.mInterClient.IconTalk("WarKing", string.Empty, "100");
    }

    /// <summary>
    /// A null counter shows "0". The guild label is always shown, even if its text is empty.
    /// </summary>
    public void SetPartUI(IHState state)
    {
        if (state == null)
        {
            return;
        }
        string startStr = "0";

        if (state.worshipNum != null)
        {
            worshipNum.GetComponent<UILabel>().text = state.worshipNum;
        }
        else
        {
            worshipNum.GetComponent<UILabel>().text = startStr;
        }

        if (state.conquerDay != null)
        {
            conquerDay.GetComponent<UILabel>().text = state.conquerDay;
        }
        else
        {
            conquerDay.GetComponent<UILabel>().text = startStr;
        }

        SetLeftTime(state.leftTime);
        guildName.GetComponent<UILabel>().text = state.guildName;
        guildName.SetActive(true);
    }

    /// <summary>
    /// Formats seconds as HH:MM:SS with two-digit parts. Example: 3725 gives h=1, m=125/60=2, s=5,
    /// shown as "01:02:05". -1 and 0 hide the clock and show a text instead; other negative values
    /// change nothing.
    /// </summary>
    private void SetLeftTime(int time)
    {
        if (time == -1)
        {
            leftTime.SetActive(false);
            openTip.GetComponent<UILabel>().text = "暂无公会报名";
        }
        else if (time == 0)
        {
            openTip.GetComponent<UILabel>().text = "皇城争霸已经开启";
            leftTime.SetActive(false);
        }
        else if (time > 0)
        {
            int h = time / 3600;
            int m = (time % 3600) / 60;
            int s = (time % 3600) % 60;

            string hStr = h < 10 ? "0" + h : h.ToString();
            string mStr = m < 10 ? "0" + m : m.ToString();
            string sStr = s < 10 ? "0" + s : s.ToString();

            openTip.GetComponent<UILabel>().text = "距离皇城争霸开启";
            leftTime.GetComponent<UILabel>().text = hStr + ":" + mStr + ":" + sStr;
            leftTime.SetActive(true);
        }
    }

    /// <summary>
    /// Passes a finished image path to all six slots. Each slot retries only its own pending parts
    /// with that path.
    /// </summary>
    public void UpdateImageShow(string imagePath)
    {
        lord.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
        lordWife.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
        leftHufa.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
        rightHufa.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
        general.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
        marshal.GetComponent<IHCharacter>().UpdateIconShow(imagePath);
    }

    /// <summary>
    /// Builds a separate InterGhost from the map's mini ghost with this ID, under the lock on that
    /// table. Items are keyed by slot position, which LoadCharacter reads. It returns null when the
    /// map, the table or the ID is missing.
    /// </summary>
    public InterGhost GetPlayer(uint targetID)
    {
        if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null)
        {
            return null;
        }
        InterGhost ghost = null;
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(targetID))
            {
                return null;
            }

            ghost = new InterGhost();

            ghost.mLevel = Global.mInterClient.mMap.mMiniGhosts[targetID].mLevel;
            ghost.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts[targetID].mRebornLevel;
            ghost.mName = Global.mInterClient.mMap.mMiniGhosts[targetID].mName;
            ghost.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts[targetID].yuanshenlevel;
            ghost.mAllce = Global.mInterClient.mMap.mMiniGhosts[targetID].mAllce;
            ghost.mGhostJob = Global.mInterClient.mMap.mMiniGhosts[targetID].mGhostJob;
            ghost.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts[targetID].mInfoMounts;
            ghost.mGhostGender = Global.mInterClient.mMap.mMiniGhosts[targetID].mGhostGender;
            ghost.mGemStone = Global.mInterClient.mMap.mMiniGhosts[targetID].mGemStone;
            ghost.mUpgradeCount = Global.mInterClient.mMap.mMiniGhosts[targetID].mUpgradeCount;

            foreach (object value in Global.mInterClient.mMap.mMiniGhosts[targetID].mInfoItems.Values)
            {
                InterItem item = (InterItem)value;
                ghost.mInfoItems[item.mPosition] = item;
            }
        }

        return ghost;
    }

    /// <summary>
    /// Name of the loaded lord ghost; null before any state or when the lord slot has no ghost.
    /// </summary>
    public string GetLordName()
    {
        if (lastState == null)
        {
            return null;
        }

        if (interGhosts[0] != null)
        {
            return interGhosts[0].mName;
        }

        return null;
    }
    #endregion
}
