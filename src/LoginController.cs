/*
 * Runs a game's login screen: it fetches bulletins, server lists and resource-version data over
 * HTTP, opens the socket client, authenticates it and reacts to the login result.
 * Global.mInterClient is the shared connection: EnterGame and GETVesion replace it, GET
 * authenticates through it and ListCharacter uses it after checkLogin receives LS_OK. The expected
 * order is client creation (which starts an 8-second connect timer), then Connect, which stops
 * that timer and runs GET, then Authenticate, then the IMT_CHECK_LOGIN message. Update drives
 * three timers each frame: a 15-second network-check cutoff, a stepwise camera zoom and the
 * connect timeout. The static helpers post to the server script and turn its JSON into ServerArea
 * lists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using System.Collections.Generic;
using InterMsg;
using System.IO;
using System.Text;
using LitJson;
using System.Net;
using System.Security.Cryptography;
using AFEngine;

/// <summary>
/// One server tab: ParseServerArea fills one of these for each "nav" entry, taking its servers from
/// the matching "sublistN" object.
/// </summary>
public class ServerArea
{
    /// <summary>
    /// Sized to the count of the matching sublist, so each slot is filled in the inner parse loop.
    /// </summary>
    public ServerData[] servers;
    public string navName;
}

public class LoginController : MonoBehaviour
{
    public ServerData mServerData = new ServerData();
    string Authenticatekey;
    Recieve m_Recieve;
    UIMsgReceive _uiMsgRec;
    string mIPAddr = string.Empty;
    public string mServerID = string.Empty;
    public GameObject QQButton;
    public GameObject WeiChatButton;
    public GameObject GameCon;
    public GameObject LittleMap;
    public GameObject mBg;
    public GameObject mAuthenTips;
    public GameObject mServerFullTips;
    public UITexture StaticBG;
    public GameObject NetStateTips;
    public UISprite NetStateBG;
    public UILabel tipsText;
    public UILabel NetStateLabel;
    /// <summary>
    /// Reset after StartGame sends the play request.
    /// </summary>
    public TaskLabelData mTaskLabels;
    public float connectTime = 0f;
    /// <summary>
    /// Counts up while mStartConnect is set; Update closes the network tip once it reaches 8
    /// seconds, and Connect resets it to zero.
    /// </summary>
    public float mConnectTime = 0f;

    // 声明一个委托类型
    public delegate bool ProcessOneServerResponse(bool response, byte[] bytes);

    /// <summary>
    /// Receives one of the FindErrorCode values as an int from FindServerInfo.
    /// </summary>
    public delegate void FindErrorProcess(int retCode);

    // FindServerInfo 交给 FindErrorProcess 的结果
    public enum FindErrorCode { EC_SUCCESS = 0, EC_NULLRESPONSE = -1, EC_PARSERFAIL = -2 }


    public string mPassword;
    public string mCharacterName;
    public string mUrl;
    public string mUid;
    public string mSession_id;
    public string mPid;
    public bool IsCutover = false;
    public bool CutoverOver = false;
    public List<BullentinData> mBullentinDataList = new List<BullentinData>();
    /// <summary>
    /// Set when a new InterClient is created and cleared by Connect or by the timeout in Update.
    /// </summary>
    public bool mStartConnect = false;
    /// <summary>
    /// While true, Update counts mCheckNetTime up to 15 seconds and then drops the connection.
    /// </summary>
    public bool mCheckNet = false;

    /// <summary>
    /// Static, so any code can start the camera zoom toward DisplayMap.ChangeCameraParam; Update
    /// clears it when the target size is reached.
    /// </summary>
    public static bool startChange = false;
    float Change_time = 0f;

    float mCheckNetTime = 0f;

    //! 是否需要主动弹出公告
    public bool ShowBullentin = false;

    /// <summary>
    /// Shows the background before Start runs and hides the network-state tip until ShowNetStateTip
    /// decides to show it.
    /// </summary>
    private void Awake()
    {
        ShowStaticBG();

        NetStateTips.SetActive(false);
    }

    /// <summary>
    /// The listener is added on enable and removed on disable, so a disabled controller ignores
    /// login results.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener((int)InterMsgType.IMT_CHECK_LOGIN, checkLogin);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)InterMsgType.IMT_CHECK_LOGIN, checkLogin);
    }

    /// <summary>
    /// Handles the login result, which arrives as a boxed int holding a LoginState value. LS_OK
    /// goes on to list characters, five failure states show the generic failure tip and
    /// LS_SERVER_FULL shows its own tip. Any value other than LS_OK, including one the switch does
    /// not handle, also turns off the login panel's loading display.
    /// </summary>
    void checkLogin(object param)
    {
        switch ((int)param)
        {
            case LoginState.LS_OK:
                ListCharacter();
                break;
            case LoginState.LS_PHP_CHECK:
            case LoginState.LS_AUTHENTICATE:
            case LoginState.LS_ALREADY_LOGIN:
            case LoginState.LS_DOING_LOGIN:
            case LoginState.LS_OTHER_LOGIN:
                {
                    tipsText.text = "登录失败，请稍后再试！";
                    mAuthenTips.SetActive(true);
                }
                break;
            case LoginState.LS_SERVER_FULL:
                {
                    mServerFullTips.SetActive(true);
                }
                break;
        }

        if ((int)param != LoginState.LS_OK)
        {
            if (Global.uiMsgReceive.loginPanel != null)
            {
                NewLogin loginPanel = Global.uiMsgReceive.loginPanel.GetComponent<NewLogin>();
                loginPanel.ShowLoading = false;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Both buttons start hidden in Start.
        QQButton.SetActive(false);
        WeiChatButton.SetActive(false);
        mAllIPList = Initializer.GetInstance().GetAllIps();

        // Cached because PostBullentinData and GetDeviceData read the channel and uid from this
        // component.
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();

        Invoke("CheckIsNoNetwork", 2.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // The elapsed time is divided by timeScale, so the 15-second limit is measured in real
        // time even when the game is slowed or sped up. When it expires, the client is destroyed,
        // the flag is cleared and the net tip is closed, so the disconnect happens once.
        if (mCheckNet)
        {
            if (mCheckNetTime < 15.0f)
            {
                mCheckNetTime += Time.deltaTime / Time.timeScale;
            }
            else
            {
                mCheckNetTime = 0f;

                //! 断开连接
                if (Global.mInterClient != null)
                {
                    Global.mInterClient.DestroyTheEnd();
                    Global.mInterClient = null;
                }
                mCheckNet = false;

                InterSource.Msgparam msg1 = new InterSource.Msgparam();
                msg1.msgType = (int)InterMsgType.IMT_CLOSE_NET_TIP;
                Global.mUIReceive.SendMessage("uiToui", msg1);
            }
        }
        else
        {
            mCheckNetTime = 0;
        }

        // Moves the camera size by 0.01 at most once every 0.02 seconds, toward ChangeCameraParam
        // from either side. For example, going from 5.0 to 5.5 takes 50 steps, or at least one
        // second. On arrival the size is clamped to the target so it cannot overshoot, then
        // dependent UI is rescaled and the flag is cleared.
        if (startChange)
        {
            Change_time += Time.deltaTime / Time.timeScale;

            if (Change_time >= 0.02f)
            {
                if (DisplayMap.ChangeCameraParam > UICamera.mainCamera.orthographicSize)
                {
                    UICamera.mainCamera.orthographicSize += 0.01f;
                    Change_time = 0f;
                    if (UICamera.mainCamera.orthographicSize >= DisplayMap.ChangeCameraParam)
                    {
                        UICamera.mainCamera.orthographicSize = DisplayMap.ChangeCameraParam;
                        _uiMsgRec.fullShiledMgr.SetScaleSize(DisplayMap.ChangeCameraParam);
                        _uiMsgRec._GamePanelController.experiencePanel.ExpSizeChange();
                        startChange = false;
                    }
                }
                else
                {
                    UICamera.mainCamera.orthographicSize -= 0.01f;
                    Change_time = 0f;

                    if (UICamera.mainCamera.orthographicSize <= DisplayMap.ChangeCameraParam)
                    {
                        UICamera.mainCamera.orthographicSize = DisplayMap.ChangeCameraParam;
                        _uiMsgRec.fullShiledMgr.SetScaleSize(DisplayMap.ChangeCameraParam);
                        _uiMsgRec._GamePanelController.experiencePanel.ExpSizeChange();
                        startChange = false;
                    }
                }
            }

            //刷新界面
            MsgDispatch.SendMsg("ui" + (int)InterMsgType.IMT_AUTOHIDE_CHANGE, null);
        }

        // Uses scaled deltaTime, unlike the other two timers.
        if (mStartConnect)
        {
            if (mConnectTime < 8.0f)
            {
                mConnectTime += Time.deltaTime;
            }
            else
            {
                mConnectTime = 0f;
                mStartConnect = false;
                //! 登录界面是否已经关闭
                UIMsgReceive UIMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
                // If the login panel still exists when the 8 seconds run out, the method returns
                // and the net tip stays open.
                if (UIMsgRec != null && UIMsgRec.loginPanel != null)
                {
                    return;
                }
                InterSource.Msgparam msg = new InterSource.Msgparam();
                msg.msgType = (int)InterMsgType.IMT_CLOSE_NET_TIP;
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
        }
    }

    void CheckIsNoNetwork()
    {
    }

    /// <summary>
    /// Requests the notice list and sorts the entries by their "type" field. Types "11" and "12" go
    /// into mBullentinString under fixed keys, with "[br]" turned into line breaks. Types "21" and
    /// "22" become BullentinData, added only when FreshDate is true and the current time lies
    /// within the entry's start and end times, inclusive.
    /// </summary>
    private IEnumerator PostBullentinData(bool FreshDate)
    {
        string channel = m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        string uid = m_Recieve.uid;
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
        string currentVer = SDKApi.getVersion();

        // A channel such as "x_y" gives operating "x" and platform "y"; with no underscore, both
        // stay empty.
        if (!string.IsNullOrEmpty(channel))
        {
            string[] data = channel.Split('_');
            if (data.Length > 1)
            {
                operating = data[0];
                platform = data[1];
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("func", "getNoticeList");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("uid", uid);
        form.AddField("extra", extra);
        form.AddField("version", currentVer);

        WWW getData = new WWW("http://" + Global.GetBestIP() + "/server/getjson.php", form);


        if (getData != null)
        {
            yield return getData;
            if (getData.error != null)
            {
                Debug.Log("getData.error = " + getData.error);
                yield break;
            }

            if (string.IsNullOrEmpty(getData.text))
            {
                yield break;
            }
            else if (getData.text.Contains("null"))
            {
                yield break;
            }

            // Cleared only after a usable response arrives, so a failed request keeps the last
            // bulletin strings.
            mBullentinString.Clear();

            JsonData jsons = JsonMapper.ToObject(getData.text);
            for (int index = 0; index < jsons.Count; ++index)
            {
                JsonData json = jsons[index];
                string type = string.Empty;
                if (JsonDataContainsKey(json, "type"))
                {
                    type = (string)json["type"];
                    string ggid = string.Empty;
                    string starttime = string.Empty;
                    string endtime = string.Empty;
                    string title = string.Empty;
                    string url = string.Empty;
                    if (JsonDataContainsKey(json, "ggid"))
                    {
                        ggid = (string)json["ggid"];
                    }
                    if (JsonDataContainsKey(json, "starttime"))
                    {
                        starttime = (string)json["starttime"];
                    }
                    if (JsonDataContainsKey(json, "endtime"))
                    {
                        endtime = (string)json["endtime"];
                    }
                    if (JsonDataContainsKey(json, "title"))
                    {
                        title = (string)json["title"];
                    }
                    if (JsonDataContainsKey(json, "url"))
                    {
                        url = (string)json["url"];
                    }

                    switch (type)
                    {
                        case "11":
                            {
                                if (!string.IsNullOrEmpty(title))
                                {
                                    mBullentinString.Add("AboutGameString", TipStringHander(title));
                                }
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    mBullentinString.Add("AboutGameggID", ggid);
                                }
                                if (JsonDataContainsKey(json, "ver"))
                                {
                                    mBullentinString.Add("AboutGameVersion", (string)json["ver"]);
                                }
                                break;
                            }
                        case "12":
                            {
                                if (!string.IsNullOrEmpty(title))
                                {
                                    mBullentinString.Add("FAQString", TipStringHander(title));
                                }
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    mBullentinString.Add("FAQggID", ggid);
                                }
                                if (JsonDataContainsKey(json, "ver"))
                                {
                                    mBullentinString.Add("FAQVersion", (string)json["ver"]);
                                }
                                break;
                            }
                        case "21":
                        case "22":
                            {
                                BullentinData data = new BullentinData();
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    int id = -1;
                                    int.TryParse(ggid, out id);
                                    data.ggID = id;
                                }
                                if (!string.IsNullOrEmpty(type))
                                {
                                    data.Type = type;
                                }
                                if (!string.IsNullOrEmpty(starttime))
                                {
                                    data.startTime = starttime;
                                }
                                if (!string.IsNullOrEmpty(endtime))
                                {
                                    data.endTime = endtime;
                                }
                                if (!string.IsNullOrEmpty(title))
                                {
                                    data.title = title;
                                }
                                if (!string.IsNullOrEmpty(url))
                                {
                                    data.textureUrl = url;
                                }

                                DateTime start = Convert.ToDateTime(data.startTime);
                                DateTime end = Convert.ToDateTime(data.endTime);
                                DateTime now = DateTime.Now;

                                // Compare <= 0 on start and >= 0 on end makes both bounds
                                // inclusive.
                                if (DateTime.Compare(start, now) <= 0 && DateTime.Compare(end, now) >= 0)
                                {
                                    if (FreshDate)
                                    {
                                        mBullentinDataList.Add(data);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            if (getData != null && getData.assetBundle != null)
            {
                getData.assetBundle.Unload(false);
            }
            getData = null;
            yield return null;

            // The popup opens only when no target is set and ShowBullentin was turned on; the
            // dictionary is passed as the window content.
            if (DisplayMap.mTarget == null && ShowBullentin == true)
            {
                InterSource.Msgparam msg = new InterSource.Msgparam();

                msg.msgType = (int)UI_MSG.UM_FULLSHIELD_OPEN;
                msg.msgDirection = 0;

                msg.param = new FullShieldWindowMsg("公告", null, mBullentinString);

                _uiMsgRec.uiToui(msg);
            }
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Converts the server's "[br]" markers into newlines and returns null or empty input as it is.
    /// </summary>
    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("[br]", "\n");
        }
        return desp;
    }

    /// <summary>
    /// Holds the popup text and ids built by PostBullentinData; it is rebuilt on each successful
    /// fetch.
    /// </summary>
    Dictionary<string, string> mBullentinString = new Dictionary<string, string>();
    public void GetBullentin(bool FreshDate = false)
    {
        // Clearing here before the fetch keeps a refresh from appending the same notices twice.
        if (FreshDate)
        {
            mBullentinDataList.Clear();
        }
        StartCoroutine(PostBullentinData(FreshDate));
    }

    /// <summary>
    /// 关闭公告
    /// </summary>
    public void CloseBullentin()
    {
        // Stops the fetch, turns off the auto-popup and sends a UI message to close the window.
        StopCoroutine("PostBullentinData");
        ShowBullentin = false;
        InterSource.Msgparam msg = new InterSource.Msgparam(1, 1, null);
        _uiMsgRec.uiToui(msg);
    }

    /// <summary>
    /// 设置登录名
    /// </summary>
    /// <param name="name"></param>
    public void SetLoginName(string name, string password)
    {
        // GET reads this name from DisplayMap when building its request.
        DisplayMap.mLoginName = name;
        mPassword = password;
    }

    /// <summary>
    /// 对字符串进行MD5哈希
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public string GetMD5HashHex(string input)
    {
        // Hashes the bytes from the platform's default encoding, then builds hex from each byte
        // through Uri.HexEscape, which yields "%XX" in upper case. Removing every "%" and
        // lowercasing gives 32 lowercase hex characters. For example, byte 0x0A becomes "%0A" and
        // then "0a".
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
        byte[] hashedDataBytes = md5Hasher.ComputeHash(inputBytes, 0, inputBytes.Length);
        string hashedDataString = "";
        for (int i = 0; i < hashedDataBytes.Length; i++)
        {
            hashedDataString += Uri.HexEscape((char)hashedDataBytes[i]);
        }

        if (!string.IsNullOrEmpty(hashedDataString))
        {
            hashedDataString = hashedDataString.Replace("%", string.Empty);
        }
        hashedDataString = hashedDataString.ToLower();
        return hashedDataString;
    }

    /// <summary>
    /// Posts the login name, a fixed union id and the server id, with a sign that is the MD5 of
    /// those three joined with Global.serverkey. On success, the response text becomes the key
    /// passed to the socket client's Authenticate. It needs Global.mInterClient to exist when the
    /// response arrives, or it reports a validation failure.
    /// </summary>
    IEnumerator GET()
    {
        string username = DisplayMap.mLoginName;
        const string unionid = "melvero";
        string servernum = mServerID;
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("unionid", unionid);
        form.AddField("servernum", servernum);
        // The sign concatenates the values in the same order as the fields above, with no
        // separators.
        form.AddField("sign", GetMD5HashHex(username + unionid + servernum + Global.serverkey));
        form.AddField("device", GetDeviceData());
        form.AddField("channel", Recieve.GetSDKValue("SDK_MAIN_CHANNEL"));
        form.AddField("subChannel", Recieve.GetSDKValue("SDK_SUB_CHANNEL"));
        WWW getData = new WWW(Global.server, form);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("error = " + getData.error);
            tipsText.text = "网络异常！";
            mAuthenTips.SetActive(true);

            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)UI_MSG.UM_RELEASE_TIPS;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
        else if (getData.text.Length < 4 || Global.mInterClient == null)
        {
            tipsText.text = "验证失败！";
            mAuthenTips.SetActive(true);

            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)UI_MSG.UM_RELEASE_TIPS;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
        else
        {
            Authenticatekey = getData.text;
            Global.mInterClient.Authenticate(101, Authenticatekey, 1999, 0);
        }
    }

    /// <summary>
    /// Builds a JSON object string by formatting the values straight into quoted fields, with no
    /// escaping; os and aid come from DeviceData's own values.
    /// </summary>
    private string GetDeviceData()
    {
        DeviceData data = new DeviceData();
        data.uid = m_Recieve.uid;
        data.u3d_id = SystemInfo.deviceUniqueIdentifier;
        data.mac = AndroidNotification.U3D_GetFromLibrary<string>("A_GetMac");
        data.device_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetDeviceId");
        data.serial = AndroidNotification.U3D_GetFromLibrary<string>("A_GetSerialNumber");
        data.android_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetAndroidId");
        data.imsi = AndroidNotification.U3D_GetFromLibrary<string>("A_GetImsi");

        string format = "\"uid\":\"{0}\",\"os\":\"{1}\",\"u3d_id\":\"{2}\",\"mac\":\"{3}\",\"device_id\":\"{4}\",\"serial\":\"{5}\",\"android_id\":\"{6}\",\"imsi\":\"{7}\",\"aid\":\"{8}\"";

        string device = string.Format(format, data.uid, data.os, data.u3d_id, data.mac, data.device_id, data.serial, data.android_id, data.imsi, data.aid);
        device = "{" + device + "}";
        return device;
    }

    IpAddr[] mAllIPList;

    /// <summary>
    /// Opens a new socket connection to Global.serverIP. It stops early with an error tip when no
    /// IP is set, or with the network-break popup when the device reports no reachability. Any
    /// previous client is destroyed first, so only one connection exists, and mStartConnect starts
    /// the 8-second timeout in Update.
    /// </summary>
    public void EnterGame()
    {
        if (string.IsNullOrEmpty(Global.serverIP))
        {
            tipsText.text = "网络异常！";
            mAuthenTips.SetActive(true);

            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)InterMsgType.IMT_CLOSE_NET_TIP;
            Global.mUIReceive.SendMessage("uiToui", msg);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //! 断网
            InterSource.Msgparam msg1 = new InterSource.Msgparam();
            msg1.msgType = (int)UI_MSG.UM_POP_NETBREAK;
            Global.mUIReceive.SendMessage("uiToui", msg1);

            msg1.msgType = (int)InterMsgType.IMT_CLOSE_NET_TIP;
            Global.mUIReceive.SendMessage("uiToui", msg1);

            // Records the login stage in the connection state when the connection is abandoned
            // because the network is down.
            DisplayMap.mConnectState = (int)InterConnect.LOGIN;
            return;
        }

        if (Global.mInterClient != null)
        {
            Global.mInterClient.DestroyTheEnd();
            Global.mInterClient = null;
        }
        mStartConnect = true;
        Global.mInterClient = new InterClient();
        // Dns.GetHostAddresses resolves the host synchronously before TheInit is called.
        Global.mInterClient.TheInit(Global.serverIP, Global.serverPort, Dns.GetHostAddresses(Global.serverIP));
    }

    /// <summary>
    /// Sends the stored resource version, or "1.0.1" when no version file exists, and reads the XML
    /// reply. When a "resversion" entry is newer, the folders it lists are deleted under APP_Path,
    /// and each version read is saved. Whether or not the request or parse succeeded, it then opens
    /// a fresh client connection the same way EnterGame does.
    /// </summary>
    IEnumerator GETVesion()
    {
        string oldVesion = string.Empty;
        if (File.Exists(Global.APP_Path + "/version.txt"))
        {
            byte[] bt = Global.ReadBytes(Global.APP_Path + "/version.txt");
            oldVesion = Encoding.UTF8.GetString(bt, 0, bt.Length);
        }
        else
        {
            oldVesion = "1.0.1";
        }

        WWWForm form = new WWWForm();
        form.AddField("type", "res");
        form.AddField("version", oldVesion);
        WWW getData = new WWW("http://" + Global.GetBestIP() + "/update/update.php", form);
        if (getData != null)
        {
            yield return getData;
            if (getData.error == null)
            {
                // 检查文件更新版本
                XmlDocument xmlDoc = new XmlDocument();
                string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
                XmlNodeList nodeList = null;
                try
                {
                    // Removes the exact BOM-plus-declaration prefix before loading; a parse
                    // failure is swallowed, which leaves nodeList null and skips all update
                    // handling.
                    xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));
                    nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "info").ChildNodes;
                }
                catch (System.Exception)
                {

                }

                if (nodeList != null)
                {
                    List<string> folderList = new List<string>();
                    foreach (XmlNode xn in nodeList)
                    {
                        if (xn.Name == "resversion")
                        {
                            string newVersion = xn.Attributes["ver"].Value;
                            if (!string.IsNullOrEmpty(newVersion))
                            {
                                if (!string.IsNullOrEmpty(oldVesion))
                                {
                                    //只判断最后一位——四段式的第三位是程序版本才变的
                                    bool isNewVesion = false;
                                    string[] oldData = oldVesion.Split('.');
                                    string[] newData = newVersion.Split('.');
                                    // The first three dot-separated numbers are compared in order,
                                    // and any part that is not numeric parses to 0. For example,
                                    // 1.0.1 against 1.0.2 is newer at the third part, and 1.1.0
                                    // against 1.0.9 is newer at the second. A version with fewer
                                    // than three parts is never treated as newer.
                                    if (oldData.Length > 2 && newData.Length > 2)
                                    {
                                        List<int> oldNumList = new List<int>();
                                        List<int> newNumList = new List<int>();
                                        int num = 0;
                                        for (int i = 0; i < 3; ++i)
                                        {
                                            int.TryParse(oldData[i], out num);
                                            oldNumList.Add(num);
                                            int.TryParse(newData[i], out num);
                                            newNumList.Add(num);
                                        }
                                        if (newNumList[0] > oldNumList[0])
                                        {
                                            isNewVesion = true;
                                        }
                                        else if (newNumList[0] == oldNumList[0])
                                        {
                                            if (newNumList[1] > oldNumList[1])
                                            {
                                                isNewVesion = true;
                                            }
                                            else if (newNumList[1] == oldNumList[1])
                                            {
                                                if (newNumList[2] > oldNumList[2])
                                                {
                                                    isNewVesion = true;
                                                }
                                            }
                                        }
                                    }

                                    if (isNewVesion)
                                    {
                                        //遍历
                                        foreach (XmlNode xnItem in xn.ChildNodes)
                                        {
                                            if (xnItem.Name == "folder")
                                            {
                                                if (!string.IsNullOrEmpty(xnItem.InnerText))
                                                {
                                                    // Duplicate folder names are kept out, so each
                                                    // folder is deleted once.
                                                    if (!folderList.Contains(xnItem.InnerText))
                                                    {
                                                        folderList.Add(xnItem.InnerText);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //保存最新版本号
                                Global.WriteBytes(Global.APP_Path + "/version.txt", Encoding.UTF8.GetBytes(newVersion));
                            }
                        }
                    }

                    //删除这些文件夹
                    if (folderList.Count > 0)
                    {
                        string url = string.Empty;
                        foreach (string dir in folderList)
                        {
                            url = Global.APP_Path + "/" + dir;
                            DeleteFolder(url);
                        }
                    }

                }
                if (getData != null && getData.assetBundle != null)
                {
                    getData.assetBundle.Unload(false);
                }

            }
            getData = null;


            if (Global.mInterClient != null)
            {
                Global.mInterClient.DestroyTheEnd();
                Global.mInterClient = null;
            }

            mStartConnect = true;           //开始连接计时
            Global.mInterClient = new InterClient();
            Global.mInterClient.TheInit(Global.serverIP, Global.serverPort, Dns.GetHostAddresses(Global.serverIP));
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Deletes a file or a whole directory tree. Read-only flags are cleared on each file before it
    /// is deleted, subdirectories are handled recursively, and the directory itself is removed
    /// last. A path that is neither a file nor a directory is ignored.
    /// </summary>
    private void DeleteFolder(string dir)
    {
        if (File.Exists(dir)) //如果是文件则直接删除  
        {
            FileInfo fileInfo = new FileInfo(dir);

            if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
            {
                fileInfo.Attributes = FileAttributes.Normal;
            }

            File.Delete(dir);
        }
        else if (Directory.Exists(dir))// 如果是文件夹则遍历它下面的文件来  
        {
            string this_path = string.Empty;
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                // Backslashes are turned into forward slashes so the File.Exists check and the
                // recursion work with one separator style.
                this_path = d.Replace("\\", "/");
                if (File.Exists(this_path))
                {
                    FileInfo fileInfo = new FileInfo(this_path);

                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        fileInfo.Attributes = FileAttributes.Normal;
                    }

                    File.Delete(this_path);
                }
                else
                {
                    DeleteFolder(this_path);    //同样   
                }
            }
            Directory.Delete(dir, true);  //再删自己   
        }
    }

    /// <summary>
    /// Clearing the flag and timer first keeps Update's 8-second timeout from closing the tip while
    /// authentication runs.
    /// </summary>
    public void Connect()
    {
        mStartConnect = false;
        mConnectTime = 0f;
        StartCoroutine(GET());             //登录验证     
    }

    /// <summary>
    /// A non-numeric area string makes TryParse give 0, which is then sent as the area.
    /// </summary>
    void ListCharacter()
    {
        int area;
        int.TryParse(DisplayMap.mGameArea, out area);
        Global.mInterClient.ListCharacter(area);
    }

    public void SetCharacterName(string character_name)
    {
        mCharacterName = character_name;
    }

    /// <summary>
    /// Asks the game side to play the character chosen through SetCharacterName.
    /// </summary>
    public void StartGame()
    {
        InterSource.Msgparam msg = new InterSource.Msgparam();
        msg.msgType = (int)UIGame_MSG.UIGM_DESIGNATE_PLAY;
        msg.param = mCharacterName;
        Global.mGameReceive.SendMessage("uiTogame", msg);
        mTaskLabels.ResetEffectPos();
    }

    /// <summary>
    /// Switches from the login screen to the in-game UI by releasing the server data, moving the
    /// Buff object under the left panel's parent and showing the chat and minimap.
    /// </summary>
    public void InGame()
    {
        mServerData = null;
        GameCon.SetActive(true);
        _uiMsgRec._gameMsgReceive.Buff.transform.parent = _uiMsgRec.LeftPanel.transform.parent;
        _uiMsgRec._gameMsgReceive.Buff.transform.localPosition = new Vector3(151, 10f, 0f);
        _uiMsgRec._ChatMessage.gameObject.SetActive(true);
        LittleMap.SetActive(true);
        _uiMsgRec.mMainPanel.alpha = 0.001f;

        //显示网络提示
        //非wifi
        CancelInvoke("ShowNetStateTip");
        Invoke("ShowNetStateTip", 13);
    }


    //判断网络是否连通
    public bool IsNetworkConnect()
    {
        // Only NotReachable counts as disconnected; both mobile data and LAN count as connected.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    public void SetSDKData(string url, string uid, string session_id, string pid)
    {
        mUrl = url;
        // The SDK uid also becomes the login name that GET sends.
        DisplayMap.mLoginName = mUid = uid;
        mSession_id = session_id;
        mPid = pid;
    }

    public void StopAccountChar()
    {
        StopCoroutine("AccountChar");
    }

    public void CloseTips()
    {
        // Checks whether the authentication tip was showing before it is hidden, so the account
        // switch happens only after a login failure.
        if (mAuthenTips.activeSelf)
        {
            m_Recieve.SwitchAccount();
        }
        mAuthenTips.SetActive(false);

        mServerFullTips.SetActive(false);
    }

    /// <summary>
    /// Closes the server-full tip and opens server selection.
    /// </summary>
    public void ShowSelectServer()
    {
        mServerFullTips.SetActive(false);
        InterSource.Msgparam msg = new InterSource.Msgparam();
        msg.msgType = (int)UI_MSG.UM_SELECT_SERVER_CLICK;
        msg.param = null;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }


    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Forces collection of generations 0, 1 and 2 in turn before the texture loads. The texture is
    /// loaded only when none is assigned, with the asset chosen by the application's product name.
    /// </summary>
    public void ShowStaticBG()
    {
        System.GC.Collect(0, GCCollectionMode.Forced);
        System.GC.Collect(1, GCCollectionMode.Forced);
        System.GC.Collect(2, GCCollectionMode.Forced);
        if (StaticBG.mainTexture == null)
        {
            if (Application.productName == "全民PK")
            {
                StaticBG.mainTexture = Global.TextAssetToTexture("login/login_loading");
            }
            else
            {
                StaticBG.mainTexture = Global.TextAssetToTexture("login/login_bj");
            }
        }
        mBg.SetActive(true);
    }

    /// <summary>
    /// The texture reference is released before UnloadUnusedAssets so that the call can free it,
    /// then a full collection runs.
    /// </summary>
    public void HideStaticBG()
    {
        mBg.SetActive(false);
        StaticBG.mainTexture = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    #region login

    /// <summary>
    /// Static coroutine that posts postFun, together with the channel, uid, version and extra
    /// fields and any postFields, to the best IP's server script. The raw bytes go to the response
    /// callback. errorProcess then receives -1 when the request failed, -2 when the callback
    /// returned false and 0 when it returned true, matching FindErrorCode.
    /// </summary>
    public static IEnumerator FindServerInfo(string postFun, Dictionary<string, string> postFields, ProcessOneServerResponse response, FindErrorProcess errorProcess)
    {

        // Waits one frame before doing any work.
        yield return null;

        WWW getData = null;

        // Looks up the Recieve component itself because a static method has no cached m_Recieve.
        Recieve AF_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        string channel = AF_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        string uid = AF_Recieve.uid;
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");

        if (!string.IsNullOrEmpty(channel))
        {
            string[] data = channel.Split('_');
            if (data.Length > 1)
            {
                operating = data[0];
                platform = data[1];
            }
        }
        WWWForm form = new WWWForm();
        form.AddField("func", postFun);
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("uid", uid);
        form.AddField("version", SDKApi.getVersion());
        form.AddField("extra", extra);

        if (postFields != null)
        {
            foreach (string key in postFields.Keys)
            {
                form.AddField(key, postFields[key]);
            }
        }

        bool noServerReturn = true;
        bool allParseWrong = true;

        if (allParseWrong)
        {
            getData = new WWW("http://" + Global.GetBestIP() + "/server/getjson.php", form);

            yield return getData;
            if (getData.error == null)
            {
                noServerReturn = false;

                bool parse_success = response(true, getData.bytes);
                if (parse_success)
                {
                    allParseWrong = false;
                }
            }
            else
            {
                Debug.Log("ip: " + Global.GetBestIP() + " doesn't work!");
            }
        }
        if (noServerReturn)
        {
            if (errorProcess != null)
                errorProcess(-1);
        }
        else
        {
            if (allParseWrong)
            {
                if (errorProcess != null)
                    errorProcess(-2);
            }
            else
            {
                if (errorProcess != null)
                    errorProcess(0);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Passes the bytes through ByteArray.ZOutput and decodes the result as UTF-8. It returns null
    /// if that step throws or yields empty text, and otherwise hands the text to the string
    /// overload.
    /// </summary>
    public static List<ServerArea> ParseServerArea(byte[] bytes)
    {
        string serverlist = null;
        try
        {
            byte[] buffer2 = ByteArray.ZOutput(bytes, false);
            serverlist = Encoding.UTF8.GetString(buffer2, 0, buffer2.Length);
        }
        catch(Exception e)
        {
            Debug.Log("ZOutputStream > CopyStream Error:\n" + e.Message);
            return null;
        }
        
        if (string.IsNullOrEmpty(serverlist))
            return null;

        return ParseServerArea(serverlist);
    }

    /// <summary>
    /// Expects "nav" as an array and "list" holding "sublist0", "sublist1" and so on, one for each
    /// nav entry. For example, nav ["A","B"] reads sublist0 and sublist1. Any exception, such as a
    /// missing sublist, returns null for the whole list, so partial results are never returned.
    /// </summary>
    public static List<ServerArea> ParseServerArea(string json)
    {
        try
        {
            List<ServerArea> result = new List<ServerArea>();

            JsonData all_data = JsonMapper.ToObject(json);
            JsonData nav_data = all_data["nav"];
            JsonData list_data = all_data["list"];

            for (int i = 0; i < nav_data.Count; i++)
            {
                string sublist_key = "sublist" + i;
                JsonData serverlist = list_data[sublist_key];

                ServerArea sa = new ServerArea();
                sa.servers = new ServerData[serverlist.Count];
                sa.navName = nav_data[i].ToString();

                result.Add(sa);

                for (int j = 0; j < serverlist.Count; j++)
                {
                    ServerData sd = new ServerData();
                    JsonData data = serverlist[j];

                    sd.id = JsonDataGetString(data, "zoneid");
                    sd.name = JsonDataGetString(data, "name");
                    sd.recommend = JsonDataGetString(data, "tj");
                    sd.state = JsonDataGetString(data, "state");
                    sd.gamearea = JsonDataGetString(data, "area");
                    sd.server = JsonDataGetString(data, "server");
                    sd.ip = JsonDataGetString(data, "ip");
                    sd.res = JsonDataGetString(data, "res");
                    sd.area_id = JsonDataGetString(data, "areaid");
                    sd.playerstate = JsonDataGetString(data, "player_state");
                    sd.port = JsonDataGetString(data, "port");
                    sd.serverhost = JsonDataGetString(data, "host");
                    sd.errormsg = JsonDataGetString(data, "errormsg");
                    // Stores the tab index as text so each server records which tab it belongs to.
                    sd.nav = i.ToString();

                    sa.servers[j] = sd;
                }
            }
            return result;
        }
        catch (Exception e)
        {
            Debug.Log("parse server list failed:" + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Returns an empty string for a missing key. A value that is not a JSON string makes the cast
    /// throw, which ParseServerArea's catch turns into null.
    /// </summary>
    static string JsonDataGetString(JsonData data, string key)
    {
        string text = string.Empty;
        IDictionary dictionary = data;
        if (dictionary.Contains(key))
        {
            text = (string)data[key];
        }
        return text;
    }

    /// <summary>
    /// Checks the type before the dictionary lookup so that null, array or scalar data return false
    /// instead of being searched.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        bool ret = false;

        if (data == null)
            return ret;

        if (data.IsObject == false)
            return ret;

        IDictionary dictionary = data;

        if (dictionary == null)
            return ret;

        if (dictionary.Contains(key))
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Called 13 seconds after InGame. It shows the data-charges warning on any connection other
    /// than LAN, including no connection at all.
    /// </summary>
    void ShowNetStateTip()
    {
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            NetStateLabel.fontSize = 24;
            NetStateLabel.spacingX = 1;
            NetStateLabel.spacingY = 6;
            NetStateLabel.color = Color.red;
            NetStateLabel.text = "你正在使用非wifi网络，继续游戏将产生流量费用";

            StartCoroutine(SetBGSize());
        }
    }

    /// <summary>
    /// Waits 0.1 seconds before measuring, and falls back to the shared font if none is set so
    /// printedSize can be computed. The background is the text size plus 10 pixels each way; the
    /// collider matches its width but uses a fixed height of 160 centred 45 below.
    /// </summary>
    IEnumerator SetBGSize()
    {
        yield return new WaitForSeconds(0.1f);
        if (NetStateLabel.bitmapFont == null)
        {
            NetStateLabel.bitmapFont = Global.mFont14;
        }

        NetStateLabel.UpdateNGUIText();
        NetStateBG.width = (int)NetStateLabel.printedSize.x + 10;
        NetStateBG.height = (int)NetStateLabel.printedSize.y + 10;
        BoxCollider col = NetStateBG.GetComponent<BoxCollider>();
        if (col != null)
        {
            col.size = new Vector3(NetStateBG.width, 160, 0);
            col.center = new Vector3(0, -45, 0);
        }

        ShowTipAnim();
    }

    /// <summary>
    /// The slide takes animtime seconds; the tip stays showtime seconds after it arrives.
    /// </summary>
    float animtime = 0.3f;
    float showtime = 10f;
    /// <summary>
    /// Starts the tip at the top anchor's height and slides it down by the background height, then
    /// schedules the hide for 10.3 seconds later, which is the slide time plus the display time.
    /// </summary>
    void ShowTipAnim()
    {
        NetStateTips.SetActive(true);
        NetStateTips.transform.localPosition = new Vector3(0, _uiMsgRec.TopAnchor.transform.localPosition.y, 0);
        iTween.MoveTo(NetStateTips, iTween.Hash("position", new Vector3(0, _uiMsgRec.TopAnchor.transform.localPosition.y - NetStateBG.height, 0), "time", animtime, "EaseType", iTween.EaseType.linear, "islocal", true));
        Invoke("HideTipAnim", animtime + showtime);
    }

    /// <summary>
    /// Slides the tip back to the anchor's height and deactivates it once that 0.3-second move has
    /// finished.
    /// </summary>
    public void HideTipAnim()
    {
        iTween.MoveTo(NetStateTips, iTween.Hash("position", new Vector3(0, _uiMsgRec.TopAnchor.transform.localPosition.y, 0), "time", animtime, "EaseType", iTween.EaseType.linear, "islocal", true));
        Invoke("StopAnim", animtime);
    }

    void StopAnim()
    {
        // Stops any running iTween on the tip before hiding it.
        iTween.Stop(NetStateTips);
        NetStateTips.SetActive(false);
    }

    #endregion

}
