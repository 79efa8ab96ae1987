/*
 * Drives a loading overlay that runs in one of two modes chosen by mType. Each time it is enabled
 * it picks one of three background images and a matching logo position. StartLoadProcess resets
 * the progress bar, computes its step size and sets StartProcess so that Update advances the bar.
 * Update also spins the loading icon every frame and fades in the tip label after UpdateTips picks
 * a new hint. In LoadingPanel mode with Hide set, the panel deactivates itself once the bar
 * reaches its 992-pixel limit; otherwise the bar stays full while the object stays active.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public enum MyType
    {
        LoadingPanel,
        ConnectAgainTips,
    }

    public MyType mType;
    public Transform LeftTopAnchor;
    /// <summary>
    /// Index of the tip last shown, 1 to 12; SetCurShowtips compares against it so the same tip
    /// never appears twice in a row.
    /// </summary>
    private int CurShowtips = 1;
    public UILabel Tips;
    public UILabel LoadingType;
    public UISprite mLoading;
    public UITexture mLoadTexture;
    public UITexture mLogo;
    public UITexture ProcessBar;
    public GameObject Logo;
    public Texture LoadTexture1;
    public Texture LoadTexture2;
    public Texture LoadTexture3;
    public bool Hide;//=true 用于ios进度条
    private int tipsRandom;
    private int AddWidth;
    private float LoadTime;
    private bool IsChangeAlphe;
    private bool StartProcess;
    public UIMsgReceive _uiMsgRce;
	// Use this for initialization
    void Start()
    {
        Tips.transform.localPosition = new Vector3(Tips.transform.localPosition.x, 280f - LeftTopAnchor.transform.localPosition.y, 0);
        // Places the spinner at the anchor's world position mirrored through the origin; the next
        // line then moves it half its width left and half its height up.
        mLoading.transform.position = new Vector3(LeftTopAnchor.position.x*-1, LeftTopAnchor.position.y*-1, mLoading.transform.position.z);
        mLoading.transform.localPosition = new Vector3(mLoading.transform.localPosition.x - mLoading.width / 2, mLoading.transform.localPosition.y + mLoading.height / 2);
        mLogo.mainTexture = TextAssetToTexture("Logo/" + Application.productName);
        mLogo.transform.localScale = new Vector3(0.5f, 0.8f, 1);
    }

    public void OnEnable()
    {
        // Random.Range with float bounds is inclusive, and each third of 0 to 1 maps to one
        // background image and its logo position.
        float a = Random.Range(0f, 1f);
        if (a <= 0.33f)
        {
            mLoadTexture.mainTexture = LoadTex("login_loading1");
             Logo.gameObject.transform.localPosition = new Vector3(-620, -172, 0);
        }
        else if (a > 0.33f && a <= 0.66f)
        {
            mLoadTexture.mainTexture = LoadTex("login_loading2");
            Logo.gameObject.transform.localPosition = new Vector3(80, 340, 0);
        }
        else if (a > 0.66f)
        {
            mLoadTexture.mainTexture = LoadTex("login_loading3");
            Logo.gameObject.transform.localPosition = new Vector3(-92, 350, 0);
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (IsChangeAlphe)
        {
            // Alpha rises by 0.1 per frame, so the tip is fully visible after ten frames.
            Tips.alpha += 0.1f;
            if (Tips.alpha >= 1)
            {
                Tips.alpha = 1;
                IsChangeAlphe = false;

            }
        }

        if (this.gameObject.activeSelf)
        {
            // Turns the spinner 20 degrees per frame, so its speed depends on frame rate.
            mLoading.transform.eulerAngles -= new Vector3(0f, 0f, 20f);
        }
        if (StartProcess)
        {
            // Dividing deltaTime by timeScale approximates unscaled time, so the bar's pace does
            // not follow game time scaling.
            LoadTime += Time.deltaTime / Time.timeScale;
            if (LoadTime >= 0.05f)
            {
                LoadTime = 0;
                // A step is added only while the result fits under 992; the step that would
                // overshoot clamps the bar to exactly 992.
                if (ProcessBar.width + AddWidth <= 992)
                {
                    ProcessBar.width += AddWidth;
                }
                else
                {
                    ProcessBar.width = 992;
                    if (mType == MyType.LoadingPanel && Hide == true)
                    {
                        StartProcess = false;
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    private Texture LoadTex(string name)
    {
        string str = "Login";
        Texture texture = Global.TextAssetToTexture( str + "/" + name);

        return texture;
    }
    public static Texture TextAssetToTexture(string path)
    {

        // Image bytes are stored as a TextAsset under Resources; a missing asset gives null rather
        // than an exception.
        TextAsset t = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (t != null)
        {
            return byte2texture(t.bytes);
        }
        return null;
    }

    public static Texture2D byte2texture(byte[] bytes)
    {
        if (bytes == null)
            return null;
        // LoadImage resizes this 0x0 placeholder to the decoded image's size.
        Texture2D texture2D = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        texture2D.LoadImage(bytes);
        texture2D.wrapMode = TextureWrapMode.Repeat;
        return texture2D;
    }
    public void StartLoadProcess(int Type = 0, bool hide = false)
    {
        // If the object was inactive, this also runs OnEnable, which picks a new background.
        gameObject.SetActive(true);
        switch (mType)
        {
            case MyType.LoadingPanel:
                LoadingType.gameObject.SetActive(false);
                Tips.gameObject.SetActive(true);
                ProcessBar.width = 2;
                // The step is chosen so the bar fills in about LoginLoadingTime seconds: 5 s gives
                // 100 ticks and 990/100 = 9 px, which reaches 992 after 110 ticks (5.5 s) because
                // of integer division. LoginLoadingTime must be at least 0.05 so that the divisor
                // is not zero.
                AddWidth = (992 - ProcessBar.width) / (int)(_uiMsgRce.LoginLoadingTime / 0.05f);
                StartProcess = true;
                Tips.alpha = 0;
                UpdateTips();
                break;
            case MyType.ConnectAgainTips:
                LoadingType.gameObject.SetActive(true);
                Tips.gameObject.SetActive(false);
                LoadingType.text = "连接已断开,正在重新连接 ...";
                LoadingType.transform.localPosition = new Vector3(0, -80, 0);
                Tips.text = string.Empty;
                ProcessBar.width = 2;
                // A fixed 4-px step fills the 990-pixel span in 248 ticks, about 12.4 s, after
                // which the bar stays full.
                AddWidth = 4;
                StartProcess = true;
                break;
        }


    }

    public void UpdateTips()
    {
        SetCurShowtips();
        switch (CurShowtips)
        {
            case 1:
                Tips.text = "温馨提示：主线任务结束后，完成“降妖除魔”任务以及“经验试炼”副本升级最快哦！";
                break;
            case 2:
                Tips.text = "温馨提示：需要批量使用物品时,请将物品放入快捷栏，然后猛戳即可！";
                break;
            case 3:
                Tips.text = "温馨提示：主动技能、恢复药品可放置到右下角的快捷栏中，接下来就要看你的手速了。";
                break;
            case 4:
                Tips.text = "温馨提示：按住右下虚拟摇杆可以操控角色自由转动，除非撞到了墙上。";
                break;
            case 5:
                Tips.text = "温馨提示：装备破损后可以打开背包里的随身商店进行修理，当然土城药店的店主也会修东西。";
                break;
            case 6:
                Tips.text = "温馨提示：点击道士的宝宝是可以开启或关闭自动攻击模式的喔！";
                break;
            case 7:
                Tips.text = "温馨提示：亲，只有第一次加载地图资源才消耗流量的喔！";
                break;
            case 8:
                Tips.text = "温馨提示：人物和界面的缩放比例可以在设置里调整，四周一览无遗更有安全感。";
                break;
            case 9:
                Tips.text = "温馨提示：按住右下角的大攻击键，向右上滑动可锁定人物，向左下滑动可锁定怪物，向左上滑动是快捷栏翻页。";
                break;
            case 10:
                Tips.text = "温馨提示：为保障您流畅的游戏体验，请使用3G/WIFI网络";
                break;
            case 11:
                Tips.text = "温馨提示：点击“设置-性能设置”对同屏显示人数以及游戏性能进行调节，更贴合你的手机性能。";
                break;
            case 12:
                Tips.text = "温馨提示：进入游戏后将自动开启快捷键，WSAD控制移动，0~9施放技能";
                break;
        }

        if (Global.IsIpadScreen())
        {
            Tips.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        else
        {
            Tips.transform.localScale = new Vector3(1, 1, 1);
        }

        IsChangeAlphe = true;
    }

    private void SetCurShowtips()
    {
        // Integer Random.Range excludes the upper bound, so this gives 1 to 12. When the result
        // repeats the current tip, the method calls itself again until a different value comes up.
        tipsRandom = Random.Range(1, 13);
        if (CurShowtips == tipsRandom)
        {
            SetCurShowtips();
        }
        else
        {
            CurShowtips = tipsRandom;
        }
    }
}
