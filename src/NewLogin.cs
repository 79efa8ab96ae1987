/*
 * Drives a login screen. It loads the last used zone, or a default one, by requesting server info
 * and copies the parsed fields into shared static state through SetData. The start button is
 * routed by name to SDKEnter_Game, which checks a remote minimum version before handing the stored
 * login name to the shared LoginController. PCEnter_Game instead fetches the held zone's info
 * again and, if the server is open, calls EnterGameWhenChecked to validate a typed account ID. The
 * ShowLoading flag is polled every frame by Update to swap the fading Enter panel for a spinning
 * loading icon, and every failure path sets it back to false.
 */
using System;

using System.Text;

using System.Text.RegularExpressions;


using System.Collections;

using System.Collections.Generic;

using System.Xml.Linq;

using System.Linq;
using LitJson;
using InterMsg;

using UnityEngine;

/// <summary>
/// Its public fields are expected to be assigned on the component before Awake runs; InitPos and
/// ReSetFont place widgets from LeftTopAnchor's position.
/// </summary>
public class NewLogin : MonoBehaviour
{
    public UITexture mLogo;

    public Transform ChangeServer;

    public Transform DownFont;

    public Transform LeftTopAnchor;

    public Transform RightDownFont;

    public UILabel mID;

    public UILabel mVer;

    public UILabel CurServer;

    public UILabel TipsLabel;

    /// <summary>
    /// Meshes moved onto the same render queue value as mRD by SetRender; null entries are skipped.
    /// </summary>
    public List<MeshRenderer> mMR = new List<MeshRenderer>();

    public UISprite mLoading;

    public UIPanel EnterGame;

    public UIInput IDInput;

    public BoxCollider StartCollider;

    public GameObject TipsPanel;

    public GameObject BackSDKButton;

    public UIButtonMessage mStartFunction;

    public ParticleRenderQ mRD;

    /// <summary>
    /// While true, Update hides the Enter panel, shows and spins mLoading and disables
    /// StartCollider so the start button can't be pressed again; every error branch below sets it
    /// back to false.
    /// </summary>
    public bool ShowLoading = false;

    private UIMsgReceive _uiMsgRec;

    private Recieve m_Recieve;

    /// <summary>
    /// AlphaUp and AlphaDown drive an endless cycle: fade in, hold 2 s, fade out, hold 2 s, then
    /// StartShow sets AlphaUp again.
    /// </summary>
    private bool AlphaUp;

    private bool AlphaDown;

    public string itunsUrl = string.Empty;

    private string mVersionStr = string.Empty;

    /// <summary>
    /// Built once when the class is first used, so a later change to config.serverRes does not
    /// change this URL.
    /// </summary>
    private static string GlobalNormalUrl = config.serverRes + "xml/global/login_control/login_normal.xml";

    private static string GlobalAppStoreUrl = config.serverRes +  "xml/global/login_control/login_appstore.xml";

    /// <summary>
    /// Find returns null when no object named "AF_Recieve" exists, and the GetComponent call then
    /// throws, so that object must be in the scene.
    /// </summary>
    private void Awake()
    {
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        _uiMsgRec = Global.uiMsgReceive;

        // Resets the shared LoginController's connect state so every new login screen starts with
        // no pending connection.
        _uiMsgRec._LoginController.ShowBullentin = true;
        _uiMsgRec.DengLuMusicUp = true;
        _uiMsgRec._LoginController.mStartConnect = false;
        _uiMsgRec._LoginController.mConnectTime = 0;

        // SDK版本号作为程序的版本号显示
        mVersionStr= SDKApi.getVersion();
        mVer.text = "v  " + mVersionStr;
    }

    // Use this for initialization
    void Start()
    {
        // Order matters: InitPos sets positions that the fade and the loading icon build on, and
        // Init starts the first server lookup.
        SetRender();
        InitPos();
        EnterGame.alpha = 0;
        AlphaUp = true;

        Init();

        BackSDKButton.SetActive(false);
    }


    void Update()
    {
        if (AlphaUp == true)
        {
            // At 1.5 alpha per second a fade takes about 0.67 s, so a full cycle with both 2 s
            // holds is about 5.3 s.
            EnterGame.alpha += Time.deltaTime * 1.5f;
            if (EnterGame.alpha == 1)
            {
                AlphaUp = false;
                Invoke("StartHide", 2);
            }
        }
        if (AlphaDown == true)
        {
            EnterGame.alpha -= Time.deltaTime * 1.5f;
            if (EnterGame.alpha == 0)
            {
                AlphaDown = false;
                Invoke("StartShow", 2);
            }
        }
        // Each SetActive and enabled change is guarded so it runs once per state change rather
        // than on every frame.
        if (ShowLoading == true)
        {
            if (EnterGame.gameObject.activeSelf)
            {
                EnterGame.gameObject.SetActive(false);
            }
            if (!mLoading.gameObject.activeSelf)
            {
                mLoading.gameObject.SetActive(true);
            }
            if (StartCollider.enabled == true)
            {
                StartCollider.enabled = false;
            }
            // 20 degrees per frame, so spin speed follows frame rate; at 60 fps that is 1200
            // degrees per second.
            mLoading.transform.eulerAngles -= new Vector3(0, 0, 20);
        }
        else
        {
            if (!EnterGame.gameObject.activeSelf)
            {
                EnterGame.gameObject.SetActive(true);
            }
            if (mLoading.gameObject.activeSelf)
            {
                mLoading.gameObject.SetActive(false);
            }
            if (StartCollider.enabled == false)
            {
                StartCollider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Puts the particle renderer and every listed mesh on one queue value so they share a single
    /// draw order.
    /// </summary>
    void SetRender()
    {
        mRD.SetRenderQ(3045, false);

        foreach (MeshRenderer rend in mMR)
        {
            if (rend != null && rend.material.renderQueue != 3045)
            {
                rend.material.renderQueue = 3045;
            }
        }
    }

    void StartShow()
    {
        AlphaUp = true;
    }

    void StartHide()
    {
        AlphaDown = true;
    }

    /// <summary>
    /// Clears every global server field first, so EnterGameWhenChecked's emptiness check fails
    /// until SetData fills them again. With no data it asks for the zone saved under
    /// "lastserver_id", or sends no parameters when none is saved; replies go to
    /// DealServerInfoFirst, which never enters the game.
    /// </summary>
    public void Init(ServerData serverData = null)
    {
        TipsPanel.SetActive(false);
        IDInput.gameObject.SetActive(false);

        mStartFunction.functionName = "SDKEnter_Game";
        DisplayMap.mGameArea = string.Empty;
        Global.server = string.Empty;
        Global.serverIP = string.Empty;
        InterSource.StaticData.MAINURL = string.Empty;
        Global.serverRes = string.Empty;
        DisplayMap.mServerName = string.Empty;

        if (serverData == null)
        {
            var hasLastServer = PlayerPrefs.HasKey("lastserver_id");
            if (hasLastServer)
            {
                var parameters = new Dictionary<string, string>();
                parameters["zoneid"] = PlayerPrefs.GetString("lastserver_id");
                StartCoroutine(LoginController.FindServerInfo("getServerInfo", parameters,
                                                              DealServerInfoFirst,
                                                              FirstServerInfoErrorProcess));

            }
            else
            {
                StartCoroutine(LoginController.FindServerInfo("getServerInfo", null,
                                                              DealServerInfoFirst,
                                                              FirstServerInfoErrorProcess));
            }
        }
        else
        {
            // Data passed in by the caller is applied at once, with no request.
            SetData(serverData);
        }
    }

    /// <summary>
    /// Shows the static background before asking Recieve to switch the account.
    /// </summary>
    public void BackToSDK()
    {
        _uiMsgRec._LoginController.ShowStaticBG();
        _uiMsgRec.m_Recieve.SwitchAccount();
    }

    public void Change_Server()
    {
        DisplayMap.mConnectState = (int)ENMU_CONNECT_STATE.LOGIN;

        PlayerPrefs.SetString("login_name", mID.text);
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)ENMU_MESSAGE_TYPE.SHOW_SERVER_LIST;
        param.msgDirection = (int)InterSource.Direction.NEGATIVE;
        // The current server data is passed on only when both the receiver and its data exist;
        // otherwise the list message carries null.
        if (_uiMsgRec != null && _uiMsgRec._LoginController.mServerData != null)
        {
            param.param = new FullShieldWindowMsg("选择服务器", null, _uiMsgRec._LoginController.mServerData);
        }
        else
            param.param = new FullShieldWindowMsg("选择服务器", null, null);
        _uiMsgRec.uiToui(param);
    }

    /// <summary>
    /// 屏蔽进入游戏
    /// </summary>
    private void PCEnter_Game()
    {
        ShowLoading = true;
        if(_uiMsgRec._LoginController.mServerData!=null &&
            !string.IsNullOrEmpty(_uiMsgRec._LoginController.mServerData.id))
        {
            var parameters = new Dictionary<string, string>();
            parameters["zoneid"] = _uiMsgRec._LoginController.mServerData.id;
            StartCoroutine(LoginController.FindServerInfo("getServerInfo", parameters,
                                                          DealServerInfoCheckOut,
                                                          CheckServerInfoErrorProcess));
        }
        else
        {
            ShowLoading = false;
            _uiMsgRec._LoginController.tipsText.text = "登录失败，请稍后再试！";
            _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
        }
    }
    
    /// <summary>
    /// Reached by name through mStartFunction.functionName, which Init sets to this method.
    /// </summary>
    private void SDKEnter_Game()
    {
        ShowLoading = true;
        StartCoroutine(CheckLogin());
    }
    /// <summary>
    /// Login is blocked only when the control XML downloads, parses, and ShouldPrompt finds the SDK
    /// version below minVersion. A download error or a missing "info" or "minVersion" element
    /// throws or skips into the empty catch and leaves shouldLogin true. If "description" is
    /// missing after a prompt, the catch keeps shouldLogin false with empty tips, so the default
    /// message is shown.
    /// </summary>
    System.Collections.IEnumerator CheckLogin()
    {
        string globalUrl = GlobalNormalUrl;
        WWW www = new WWW(globalUrl);
        yield return www;
        bool shouldLogin = true;
        string tips = string.Empty;
        if (www.error == null)
        {
            try
            {
                XDocument xmlFile = XDocument.Parse(www.text.Trim());
                XElement info = xmlFile.Element("info");
                string minVer = "0.0.0";
                minVer = info.Element("minVersion").Value;

                string currentVer = SDKApi.getVersion();
                if (ShouldPrompt(minVer, currentVer))
                {
                    shouldLogin = false;
                    tips = info.Element("description").Value;
                }

            }
            catch
            {
                
            }
        }
        // Every blocked path clears ShowLoading before showing the tip.
        if (shouldLogin)
        {
            OriginOtherEnterGame();
        }
        else
        {
            ShowLoading = false;

            if (!string.IsNullOrEmpty(tips))
            {
                _uiMsgRec._LoginController.tipsText.text = tips;
            }
            else
            {
                _uiMsgRec._LoginController.tipsText.text = "游戏版本过低，请更新后再进行游戏";
            }
            
            _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
        }
        yield return null;
    }

    /// <summary>
    /// 通过点击服务器进行登陆
    /// </summary>
    void OriginOtherEnterGame()
    {
        if (string.IsNullOrEmpty(Global.server))
        {
            ShowLoading = false;
            this._uiMsgRec._LoginController.tipsText.text = "正在加载服务器,请稍后!";
            _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
            return;
        }
        //GA统计
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)ENMU_MESSAGE_TYPE.GA_SEND_STEP;
        Global.mUIReceive.SendMessage("uiToui", param);
        //GA统计

        DisplayMap.mConnectState = (int)ENMU_CONNECT_STATE.CONNECTING;
        _uiMsgRec._LoginController.mCheckNet = true;

        // Copies the active zone to "lastserver_id" so the next Init reloads this zone.
        if (PlayerPrefs.HasKey("server_id"))
        {
            string lastServerId = PlayerPrefs.GetString("server_id");
            PlayerPrefs.SetString("lastserver_id", lastServerId);
        }

        if (!string.IsNullOrEmpty(DisplayMap.mLoginName))
        {
            _uiMsgRec._LoginController.SetLoginName(DisplayMap.mLoginName, DisplayMap.mPassword);
            _uiMsgRec._LoginController.EnterGame();
        }
        else
        {
            if (DisplayMap.mLoginName == string.Empty)
            {
                this.TipsLabel.text = "账号不能为空" + "\n\n" + "请重新输入!";
            }
            else
            {
                this.TipsLabel.text = "账号不能包含非法字符" + "\n\n" + "请重新输入!";
            }
            ShowLoading = false;
            TipsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Checks run in order: server loaded, then all five fields that Init clears and SetData fills,
    /// then the typed ID. Because SetData only sets serverIP when ip is non-empty, a reply with an
    /// empty ip blocks entry with the data-load tip.
    /// </summary>
    private void EnterGameWhenChecked()
    {
        if (string.IsNullOrEmpty(Global.server))
        {
            ShowLoading = false;
            this._uiMsgRec._LoginController.tipsText.text = "正在加载服务器,请稍后!";
            _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
            return;
        }
        if (string.IsNullOrEmpty(DisplayMap.mGameArea) || string.IsNullOrEmpty(Global.serverIP) || string.IsNullOrEmpty(DisplayMap.mServerName) ||
            string.IsNullOrEmpty(Global.serverRes) || string.IsNullOrEmpty(InterSource.StaticData.MAINURL))
        {
            ShowLoading = false;
            this._uiMsgRec._LoginController.tipsText.text = "数据加载失败，请重新选择服务器!";
            _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
            return;
        }
        // Rejects an empty ID and any ID containing a space or one of \ / : * ? " < > |.
        if (string.IsNullOrEmpty(mID.text) || mID.text.Contains(" ") || mID.text.Contains(@"\") || mID.text.Contains(@"/") ||
            mID.text.Contains(@":") || mID.text.Contains(@"*") || mID.text.Contains(@"?") || mID.text.Contains(@"""") || mID.text.Contains(@"<") ||
            mID.text.Contains(@">") || mID.text.Contains(@"|"))
        {
            if (mID.text == string.Empty)
            {
                this.TipsLabel.text = "账号不能为空" + "\n\n" + "请重新输入!";
            }
            else
            {
                this.TipsLabel.text = "账号不能包含非法字符" + "\n\n" + "请重新输入!";
            }
            ShowLoading = false;
            TipsPanel.SetActive(true);
            return;
        }

        PlayerPrefs.SetString("login_name", mID.text);
        DisplayMap.mLoginName = mID.text;
       
        if (PlayerPrefs.HasKey("server_id"))
        {
            string lastServerId = PlayerPrefs.GetString("server_id");
            PlayerPrefs.SetString("lastserver_id", lastServerId);
        }
        _uiMsgRec._LoginController.mCheckNet = true;

        DisplayMap.mConnectState = (int)ENMU_CONNECT_STATE.CONNECTING;

        if (_uiMsgRec._LoginController != null)
        {
            // Typed-ID entry always sends an empty password.
            _uiMsgRec._LoginController.SetLoginName(mID.text, string.Empty);
            _uiMsgRec._LoginController.EnterGame();
        }
    }

    /// <summary>
    /// Compares the first three dot-separated numbers found anywhere in each string, as numbers and
    /// not as text. Example: minimum "1.3.0" against current "1.2.10": the first parts are equal at
    /// 1 and 1, then 2 &lt; 3, so it returns true. Equal versions, or either string lacking the
    /// pattern, return false. A part too large for int makes int.Parse throw, which CheckLogin's
    /// catch turns into allowing login.
    /// </summary>
    private bool ShouldPrompt(string minVer, string currentVer)
    {
        var matchRule = new Regex("(?<v0>\\d+)\\.(?<v1>\\d+)\\.(?<v2>\\d+)");
        var minVerMatch = matchRule.Match(minVer);
        var currentVerMatch = matchRule.Match(currentVer);
        if (!minVerMatch.Success || !currentVerMatch.Success)
        {
            return false;
        }
        for (int i = 0; i < 3; ++i)
        {
            string key = "v" + i;
            int expect = int.Parse(minVerMatch.Groups[key].ToString());
            int actual = int.Parse(currentVerMatch.Groups[key].ToString());
            if (actual < expect)
            {
                return true;
            }
            if (actual > expect)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes one zone's fields into the LoginController and the DisplayMap, Global and StaticData
    /// statics, saves its id as "server_id", then notifies Recieve.
    /// </summary>
    void SetData(ServerData mdata)
    {
        if (_uiMsgRec != null)
        {
            _uiMsgRec._LoginController.mServerData = mdata;
        }

        _uiMsgRec._LoginController.mServerID = DisplayMap.mServerId = mdata.id;

        DisplayMap.mServerName = mdata.name;
        CurServer.text = "当前所在  :  " + mdata.name;

        DisplayMap.mGameArea = mdata.gamearea;

        Global.server = mdata.server;
        if (!string.IsNullOrEmpty(mdata.ip))
        {
            Global.serverIP = mdata.ip;
        }
        // TryParse sets Global.serverPort to 0 when the port text isn't a valid integer.
        int.TryParse(mdata.port, out Global.serverPort);

        InterSource.StaticData.MAINURL = Global.serverRes = mdata.res;
        PlayerPrefs.SetString("server_id", mdata.id);
        TipsPanel.SetActive(false);

        m_Recieve.OnChoosedServer();
    }

    /// <summary>
    /// Used for the first lookup, so the reply is only applied and never starts entry.
    /// </summary>
    bool DealServerInfoFirst(bool response, byte[] bytes)
    {
        return DealSingleServerInfoResponse(response, bytes);
    }

    /// <summary>
    /// Used by PCEnter_Game, so the reply may start entry.
    /// </summary>
    bool DealServerInfoCheckOut(bool response, byte[] bytes)
    {
        return DealSingleServerInfoResponse(response, bytes, true);
    }

    /// <summary>
    /// Returns true only when the request succeeded and the bytes parsed. SetData runs even for a
    /// closed server, so the screen still shows that zone. A server counts as closed when port is
    /// "0" or errormsg is set, and only the message case raises an alert. Otherwise entry is
    /// delayed by 0.4 s.
    /// </summary>
    bool DealSingleServerInfoResponse(bool response, byte[] bytes, bool entergame = false)
    {
        if (response)
        {
            ServerData data = ParseServerData(bytes);
            if (data != null)
            {
                SetData(data);
                if (entergame)
                {
                    bool isClosed = data.port == "0" || (!string.IsNullOrEmpty(data.errormsg));
                    if (isClosed)
                    {
                        if (!string.IsNullOrEmpty(data.errormsg))
                        {
                            Global.Alert(data.errormsg);
                        }
                        ShowLoading = false;
                    }
                    else
                        Invoke("EnterGameWhenChecked", 0.4f);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Maps short JSON keys to ServerData fields, for example "tj" to recommend and "area" to
    /// gamearea; a missing key becomes an empty string. Null bytes, a decode error or any exception
    /// while mapping gives null, which the caller treats as a failed response.
    /// </summary>
    ServerData ParseServerData(byte[] bytes)
    {
        string json = null;
        try
        {
            json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
        catch (System.Exception ex)
        {
            Debug.Log("get server data failed:" + ex.Message);
            return null;
        }
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            var data = JsonMapper.ToObject(json);
            return new ServerData()
            {
                id = JsonDataGetString(data, "zoneid"),
                name = JsonDataGetString(data, "name"),
                recommend = JsonDataGetString(data, "tj"),
                state = JsonDataGetString(data, "state"),
                gamearea = JsonDataGetString(data, "area"),
                server = JsonDataGetString(data, "server"),
                ip = JsonDataGetString(data, "ip"),
                res = JsonDataGetString(data, "res"),
                area_id = JsonDataGetString(data, "areaid"),
                playerstate = JsonDataGetString(data, "player_state"),
                port = JsonDataGetString(data, "port"),
                serverhost = JsonDataGetString(data, "host"),
                errormsg = JsonDataGetString(data, "errormsg")
            };
        }
        catch (System.Exception ex)
        {
            Debug.Log("get server data failed:" + ex.Message);
            return null;
        }
    }

    // 解析serverinfo错误处理
    void FirstServerInfoErrorProcess(int retCode)
    {
        switch (retCode)
        {
            case (int)LoginController.FindErrorCode.EC_SUCCESS:
                break;
            case (int)LoginController.FindErrorCode.EC_PARSERFAIL:
                ShowLoading = false;
                _uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
                _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
                break;
            case (int)LoginController.FindErrorCode.EC_NULLRESPONSE:
                break;
        }
    }

    // 解析serverinfo错误处理
    void CheckServerInfoErrorProcess(int retCode)
    {
        switch (retCode)
        {
            case (int)LoginController.FindErrorCode.EC_SUCCESS:
                break;
            case (int)LoginController.FindErrorCode.EC_PARSERFAIL:
                ShowLoading = false;
                _uiMsgRec._LoginController.tipsText.text = "读取服务器失败，请检查网络!";
                _uiMsgRec._LoginController.mAuthenTips.SetActive(true);
                break;
            case (int)LoginController.FindErrorCode.EC_NULLRESPONSE:
                SendConnectFailedMsg();
                break;
        }
    }

    /// <summary>
    /// The one param object is reused for both messages; Unity's SendMessage runs the receiver
    /// before returning, so the error-log message is handled before msgType changes.
    /// </summary>
    static void SendConnectFailedMsg()
    {
        DisplayMap.mConnectState = (int)ENMU_CONNECT_STATE.LOGIN;
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)ENMU_MESSAGE_TYPE.SOCKET_STATE_ERR_LOG;
        Global.mUIReceive.SendMessage("uiToui", param);
        param.msgType = (int)ENMU_MESSAGE_TYPE.SHOW_NEW_LOGIN;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    /// <summary>
    /// Gives an empty string for a missing key; the explicit cast expects a string value.
    /// </summary>
    static string JsonDataGetString(JsonData data, string key)
    {
        string str = string.Empty;
        System.Collections.IDictionary dic = data;
        if (dic.Contains(key))
        {
            str = (string)data[key];
        }
        return str;
    }

    public void CloseTipPanel()
    {
        TipsPanel.SetActive(false);
    }

    // 按钮音效
    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Mirrors the anchor's coordinates to reach other corners; with the anchor at (-480, 320),
    /// mVer lands at (475, 315) and ChangeServer at (-480, -320).
    /// </summary>
    void InitPos()
    {
        Global.SetLogo("Login", mLogo, LeftTopAnchor);
        mVer.transform.localPosition = new Vector3(-LeftTopAnchor.localPosition.x - 5, LeftTopAnchor.localPosition.y - 5f, 0);

        // Back按钮
        BackSDKButton.transform.localPosition = new Vector3(LeftTopAnchor.localPosition.x +83f, LeftTopAnchor.localPosition.y-23f, 0);
        // 登录 position
        EnterGame.transform.localPosition = new Vector3(0, 100 - LeftTopAnchor.localPosition.y, 0);
        // loading position
        mLoading.transform.position = new Vector3(EnterGame.transform.position.x, EnterGame.transform.position.y, 0);
        mLoading.transform.localPosition = new Vector3(mLoading.transform.localPosition.x, mLoading.transform.localPosition.y + 33, 0);
        // 更换服务器 position
        ChangeServer.localPosition = new Vector3(LeftTopAnchor.localPosition.x, -LeftTopAnchor.localPosition.y, 0);
        // 账号输入 position
        IDInput.transform.localPosition = new Vector3(LeftTopAnchor.localPosition.x, 109 - LeftTopAnchor.localPosition.y, 0);
        // 信息文字
        DownFont.localPosition = new Vector3(0, 8 - LeftTopAnchor.localPosition.y, 0);
        RightDownFont.localPosition = new Vector3(-LeftTopAnchor.localPosition.x - 10, 8 - LeftTopAnchor.localPosition.y, 0);
        //防止字体超屏
        StartCoroutine(ReSetFont(0));
    }

    /// <summary>
    /// While half the scaled bottom label width plus the scaled right label width reaches the
    /// negated anchor x, it shrinks the right label's font by 2 and checks again after 0.1 s.
    /// Example: widths 600 and 200 at scale 1 give 300 + 200 = 500 ≥ 480, so the right label
    /// shrinks.
    /// </summary>
    IEnumerator ReSetFont(float wait = 0)
    {
        yield return new WaitForSeconds(wait);
        UILabel DownLabel = DownFont.GetComponent<UILabel>();
        UILabel RightDownLabel = RightDownFont.GetComponent<UILabel>();

        if ((DownLabel.width / 2) * DownFont.transform.localScale.x + RightDownLabel.width * RightDownFont.transform.localScale.x
            >= -LeftTopAnchor.localPosition.x)
        {
            RightDownLabel.fontSize -= 2;
            //防止字体超屏
            StartCoroutine(ReSetFont(0.1f));
        }
    }

    /// <summary>
    /// Closes the bulletin that Awake enabled through ShowBullentin.
    /// </summary>
    void OnDestroy()
    {
        _uiMsgRec._LoginController.CloseBullentin();
    }
}
