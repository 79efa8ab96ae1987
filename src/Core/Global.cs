using System;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>全局数据与工具：网络客户端、消息接收者、服务器设置、路径、公共资源、音效和文件工具</summary>
public static class Global
{
    public static InterMsg.InterClient mInterClient;
    public static InterSource.NetLoadData netload = new InterSource.NetLoadData();

    // 服务器设置（settings.json，选服后由服务器列表改写）
    public static string server = config.server;
    public static string serverIP = config.serverIP;
    public static int serverPort = config.serverPort;
    public static string serverRes = config.serverRes;
    public static string serverkey = config.serverkey;

    // 路径
    public static string APP_Path = config.APP_Path;
    public static string ASSERT_PATH = config.ASSERT_PATH;
    public static string AF_PATH = config.AF_PATH;
    public static string INTER_ASSET_PATH = config.INTER_ASSET_PATH;
    public static int TextureFormatMode = config.TextureFormatMode;
    public static string platAsset = config.PlatAsset;

    public const int JieJiao = IDCode.ACCOUNT_JOB_SOLDIER;
    public static bool isChild;                     // 防沉迷：未成年
    public static bool ReplaceWelcomeName = true;   // 第一条欢迎语替换角色名
    public static int lastChatType;
    public static string saveLastWords = string.Empty;
    public static string saveLastName = string.Empty;
    public static tk2dSpriteCollectionData titleAfLiang;

    /// <summary>"ui"+id 鼠标事件频道与聊天界面发出的消息号</summary>
    public static class mResourceUIID
    {
        public const int Chat = 18432;
        public const int ChatLookInfo = (int)InterSource.MsgType.FullShieldFormMsg;
        public const int Friend = InterSource.MsgCode.FRIENDRECOMMEND;
        public const int Team = InterSource.MsgCode.TEAM_REQ;
    }

    #region 消息接收者
    private static UIMsgReceive sUIMsgReceive;
    private static GameObject sGameReceive;

    /// <summary>UI消息接收者（场景中的 UIMsgReceive）</summary>
    public static UIMsgReceive uiMsgReceive
    {
        get
        {
            if (sUIMsgReceive == null)
            {
                sUIMsgReceive = UnityEngine.Object.FindObjectOfType<UIMsgReceive>();
            }
            return sUIMsgReceive;
        }
        set { sUIMsgReceive = value; }
    }

    public static GameObject mUIReceive
    {
        get { return uiMsgReceive == null ? null : uiMsgReceive.gameObject; }
    }

    /// <summary>游戏逻辑接收者（GameObject "Game"，带 GameMsgReceive）</summary>
    public static GameObject mGameReceive
    {
        get
        {
            if (sGameReceive == null)
            {
                sGameReceive = GameObject.Find("Game");
            }
            return sGameReceive;
        }
    }
    #endregion

    #region 公共图集和字体
    private static UIAtlas sItemAtlas;
    private static UIFont sFont14, sZDLFont, sUpGradeFont, sQiangHuaFont, sShouChongFont, sLiBaoMoney, sRankFont;

    private static T LoadShared<T>(ref T cache, string path) where T : Component
    {
        if (cache == null)
        {
            GameObject go = Resources.Load(path, typeof(GameObject)) as GameObject;
            cache = go == null ? null : go.GetComponent<T>();
        }
        return cache;
    }

    public static UIAtlas ItemAtlas { get { return LoadShared(ref sItemAtlas, "Atlas/ItemAtlas"); } }
    public static UIFont mFont14 { get { return LoadShared(ref sFont14, "Font/Font14"); } }
    public static UIFont ZDLFont { get { return LoadShared(ref sZDLFont, "Font/ZDLFont"); } }
    public static UIFont UpGradeFont { get { return LoadShared(ref sUpGradeFont, "Font/UpGradeFont"); } }
    public static UIFont QiangHuaFont { get { return LoadShared(ref sQiangHuaFont, "Font/QiangHuaFont"); } }
    public static UIFont ShouChongFont { get { return LoadShared(ref sShouChongFont, "Font/ShouChongFont"); } }
    public static UIFont LiBaoMoney { get { return LoadShared(ref sLiBaoMoney, "Font/LiBaoMoney"); } }
    public static UIFont RankFont { get { return LoadShared(ref sRankFont, "Font/RankFont"); } }
    #endregion

    #region 提示和音效
    /// <summary>屏幕中央的文字提示</summary>
    public static void Alert(string msg)
    {
        Debug.Log("Alert: " + msg);
        if (mUIReceive != null)
        {
            mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(InterSource.MsgCode.IntoTs, msg));
        }
    }

    public static void OpenCloseSound() { PlayUISound("openclose"); }
    public static void UIOpenSound() { PlayUISound("uiopen"); }
    public static void PlayTabSound() { PlayUISound("tab"); }
    public static void PlaySkillPageSound() { PlayUISound("skillpage"); }

    // 在UI接收者的 AudioSource 上播放 Resources/Sound/ 下的音效
    private static void PlayUISound(string name)
    {
        GameObject ui = mUIReceive;
        AudioClip clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
        if (ui == null || clip == null)
        {
            return;
        }
        AudioSource source = ui.GetComponent<AudioSource>();
        if (source == null) source = ui.AddComponent<AudioSource>();
        if (source.enabled)
        {
            source.spatialBlend = 0f;
            source.clip = clip;
            source.Play();
        }
    }
    #endregion

    #region 界面
    public static bool IsIpadScreen()
    {
        return (float)Screen.width / Screen.height < 1.5f;   // 4:3 屏
    }

    /// <summary>设置 Resources/Logo/&lt;place&gt; 的标志图，有锚点时放到锚点下方</summary>
    public static void SetLogo(string place, UITexture logo, Transform anchor = null)
    {
        Texture2D tex = TextAssetToTexture("Logo/" + place);
        if (tex != null)
        {
            logo.mainTexture = tex;
        }
        if (anchor != null)
        {
            logo.transform.localPosition = new Vector3(anchor.localPosition.x + logo.width / 2, anchor.localPosition.y - logo.height / 2, 0f);
        }
    }
    #endregion

    #region 网络
    /// <summary>PHP服务器地址（主机:端口），取设置中的第一个</summary>
    public static string GetBestIP()
    {
        return Initializer.GetInstance().Hosts[0];
    }
    #endregion

    #region 工具
    public static string getAPP_Path()
    {
        return APP_Path;
    }

    /// <summary>毫秒时钟</summary>
    public static uint getTime()
    {
        return (uint)(Time.realtimeSinceStartup * 1000f);
    }

    /// <summary>value 是否含有 flag 的全部位</summary>
    public static bool CheckBinary(int value, int flag)
    {
        return (value & flag) == flag;
    }

    /// <summary>数字简写：万、亿</summary>
    public static string GetShortNum(int num)
    {
        if (num >= 100000000)
        {
            return num / 100000000 + "亿";
        }
        return num >= 100000 ? num / 10000 + "万" : num.ToString();
    }

    public static string[] SplitString(string str, char separator)
    {
        return str.Split(separator);
    }

    public static XmlNode SelectNodeFromXmlDocument(XmlDocument doc, string name)
    {
        return doc.SelectSingleNode("//" + name);
    }

    public static byte[] ReadBytes(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static void WriteBytes(string path, byte[] bytes)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, bytes);
    }

    public static Texture2D byte2texture(byte[] data)
    {
        if (data == null)
        {
            return null;
        }
        Texture2D tex = new Texture2D(2, 2);
        return tex.LoadImage(data) ? tex : null;
    }

    /// <summary>Resources 中以 TextAsset 保存的图片</summary>
    public static Texture2D TextAssetToTexture(string path)
    {
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        return asset == null ? null : byte2texture(asset.bytes);
    }
    #endregion
}
