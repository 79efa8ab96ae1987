/*
 * Shows one reward item as an icon with a count. SetData starts an async icon download, stores the
 * item id, and reads the item's quality from the shared item table, requesting the item from the
 * server when it is missing. Start binds the frames to the item atlas and hides the background,
 * icon and count; Update then fades them in together and spins the loading placeholder. LoadDone
 * swaps in the downloaded image, FixedUpdate cycles the selection frame, and a click opens the
 * item tip anchored on that frame.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;
using AFEngine;

/// <summary>
/// 活跃度项
/// </summary>
public class LivenessItem : MonoBehaviour
{

    public string mItemName;
    public EquipItem equipItem;
    private UIMsgReceive _uiMsgRec = null; //全局消息接受器
    public int mIndex;  //递归算法最多请求物品信息多少次
    private float mTime = 0; //中框闪烁时间记录
    public List<UISprite> mItemSprite = new List<UISprite>();//全部边框索引
    private int ShinePicState = 1;  //边框闪烁状态
    public UISprite XuanZhong;

    private XmlDataParse _xmlDataParse;//全局数据提取器
    public Texture lodingtexture;
    void Start()
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        
        foreach (UISprite item in mItemSprite)
        {
            if (item != null)
            {
                item.atlas = Global.ItemAtlas;
            }
        }
        // All three start transparent. Update raises mBg alpha by frame time, so they reach full
        // opacity after about one second.
        mBg.alpha = 0;
        texture.alpha = 0;
        numLab.alpha = 0;
        if (texture.mainTexture == null)
        {
            texture.mainTexture = lodingtexture;
        }
    }


    void Update()
    {
        if (mBg.alpha < 1)
        {
            mBg.alpha += Time.deltaTime;
            texture.alpha = numLab.alpha = mBg.alpha;

        }
        // Spins the placeholder 8 degrees per frame until LoadDone assigns the real image and
        // zeroes the rotation.
        if (texture.mainTexture != null && texture.mainTexture.name == "MapLoading")
        {
            texture.transform.localEulerAngles -= new Vector3(0, 0, 8);

        }
    }
    void FixedUpdate()
    {
        // Dividing by timeScale makes the step unscaled time, so the blink speed ignores game
        // slow-down. ShinePicState cycles 1 to 4, giving sprite names 0001 to 0004.
        mTime += Time.deltaTime / Time.timeScale;
        if (mTime >= _uiMsgRec.SelectedEffectTime)
        {
            mTime = 0;
            ShinePicState++;
            if (ShinePicState > 4)
                ShinePicState = 1;
            if (XuanZhong != null)
            {
                XuanZhong.spriteName = "000" + ShinePicState;

            }
        }
    }

    public void OnClick()
    {
        showitemtips();
    }

    private void showitemtips()
    {
        int key = 0;
        // A non-numeric id leaves key at 0, and 0 is still passed on.
        int.TryParse(mItemName, out key);
        _xmlDataParse.ShowItemTips(key);

        _uiMsgRec.itemTipPanel.mTargetTip = XuanZhong.gameObject;
        XuanZhong.gameObject.SetActive(true);
    }
    public UITexture texture;
    public UILabel numLab;
    private void LoadDone(object retValue, object param)
    {
        // A null download result leaves the current texture in place.
        byte[] ret = (byte[])retValue;
        if (ret != null)
        {
            Texture2D tex = Global.byte2texture(ret);
            if (tex != null)
            {
                texture.mainTexture = tex;
                texture.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
    public UISprite mBg;
    /// <summary>
    /// 设置图片和名称
    /// </summary>
    /// <param name="url">Url.</param>
    /// <param name="num">数量</param>
    /// <param name="id">物品ID</param>
    public void SetData(string url, string num, string id)
    {

        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        Global.netload.LoadData(url, LoadDone, null, false);
        numLab.text = num;
        mItemName = id;


        int quality = 0; //装备品质
        bool flag = false;
        // Holding the lock across ContainsKey and the read keeps the two consistent with any other
        // code that locks the same table.
        lock (Global.mInterClient.mItemDesp2)  //先锁住检查查找一下物品是存在，再去获取数据
        {
            int b;
            if (int.TryParse(id, out b) && Global.mInterClient.mItemDesp2.ContainsKey(b))
            {

                quality = Global.mInterClient.mItemDesp2[b].mQuality;
                flag = true;
            }

        }
        // On a miss, mIndex counts requests for this instance. After ten misses, quality stays 0
        // and is applied anyway. When a request is sent, SetQuality is not called here.
        if (!flag && mIndex < 10)
        {

            mIndex++;
            Global.mInterClient.GetItemDesp(0, id);

        }
        else
        {
            equipItem.SetQuality(quality);
        }


    }
    /// <summary>
    /// 更新数据
    /// </summary>
    private IEnumerator UpdateData(string url, string num, string name)
    {
        yield return new WaitForSeconds(0.2f);
        SetData(url, num, name);
    }
}
