/*
 * Builds one day's reward cell from a server string. SetData names the day sprites, keeps the last
 * '_' field as the claim parameter, maps the second-to-last field to a state sprite, and
 * instantiates a scaled, spaced item for each earlier field. The state sprite's name then doubles
 * as the cell's state: LingQu sends the claim request only while it is "lingqu_a", and SuccessLq
 * switches it to "yilingqu" so later clicks do nothing. Awake must run before ShowItemTips, which
 * uses the UIMsgReceive reference that Awake caches.
 */
using UnityEngine;

public class SevenDayCzObj : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;

    public Transform m_ItemTransform;
    public GameObject m_ItemPrefab;

    public UISprite m_DaySp;

    public UISprite m_DaySpRight;

    public UISprite m_LqStateSp;

    private string mLqStr = string.Empty;
    private int mIndex;
    public string mDay = string.Empty;

    void Awake()
    {
        // Replaces any value set in the Inspector; ShowItemTips relies on this reference to open
        // the tip panel.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    public void SetData(string msg, int index,string day)
    {
        mIndex = index;
        mDay = day;
        // Both day sprites are named by the index itself, so the atlas needs a sprite for each
        // index number; for example, index 3 shows sprite "3".
        m_DaySp.spriteName = m_DaySpRight.spriteName = mIndex.ToString();
        m_DaySp.MakePixelPerfect();
        m_DaySpRight.MakePixelPerfect();

        // 数据格式为：物品1*数量1_物品2*数量2_..._状态_领取参数
        string[] temp = msg.Split(new char[] { '_' });
        // A message with no '_' leaves the state sprite, claim parameter and items unchanged.
        // Example: "A*1_B*2_4_xyz" splits into four fields, giving claim parameter "xyz", state
        // "4" and items at indexes 1 and 0.
        if (temp.Length > 1)
        {
            // The walk runs from the end so the two trailing fields are read first; item placement
            // comes from the index, not from creation order.
            for (int i = temp.Length - 1; i >= 0; i--)
            {
                if (i == (temp.Length - 1))
                {
                    mLqStr = temp[i];
                }
                else if (i == (temp.Length - 2))
                {
                    switch (temp[i])
                    {
                        case "1": // 未开启
                            m_LqStateSp.spriteName = "weikaiqi";
                            break;
                        case "2":
                            m_LqStateSp.spriteName = "lingqu_b";
                            break;
                        case "3": // 已经过期，未领取
                            m_LqStateSp.spriteName = "yijisu";
                            break;
                        case "4":
                            m_LqStateSp.spriteName = "lingqu_a";
                            break;
                        case "5": // 已经过期，已领取
                            m_LqStateSp.spriteName = "yilingqu";
                            break;
                        // An unknown state value leaves the previous sprite name in place.
                        default:
                            break;
                    }
                    m_LqStateSp.MakePixelPerfect();
                }
                else
                {
                    // 显示物品
                    if (i > 8) break;
                    GameObject ItemObj = GameObject.Instantiate(m_ItemPrefab) as GameObject;
                    ItemObj.transform.parent = m_ItemTransform;
                    // 物品大概偏移值为105,中间间隔为5
                    if (temp.Length < 8)
                    {
                        ItemObj.transform.localPosition = new Vector3(110 * (i), 0f, 0f);
                        ItemObj.transform.localScale = Vector3.one;
                    }
                    else if (temp.Length == 8)
                    {
                        ItemObj.transform.localPosition = new Vector3(90 * (i), -10f, 0f);
                        ItemObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    else if (temp.Length == 9)
                    {
                        ItemObj.transform.localPosition = new Vector3(80 * (i), -15f, 0f);
                        ItemObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }
                    else if (temp.Length == 10)
                    {
                        ItemObj.transform.localPosition = new Vector3(70 * (i), -20f, 0f);
                        ItemObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    UIButtonMessage mUIBMessage = ItemObj.GetComponent<UIButtonMessage>();
                    if (mUIBMessage != null)
                    {
                        // Clicks on the spawned item are routed to this object, which is how
                        // handlers here such as ShowItemTips can receive the clicked item.
                        mUIBMessage.target = this.gameObject;
                    }
                    RewardItem _UIRewardItem = ItemObj.GetComponent<RewardItem>();
                    if (_UIRewardItem != null)
                    {
                        string[] itemInfo = temp[i].Split(new char[] { '*' });
                        if (itemInfo.Length == 0)
                        {
                            continue;
                        }
                        int num = 0;
                        // A non-numeric first part leaves num at 0; the second part is passed on
                        // as text, so each item field is expected to contain a '*'.
                        int.TryParse(itemInfo[0], out num);
                        _UIRewardItem.AutoSetData(num, itemInfo[1], null);
                    }
                }
            }
        }
    }


    // 显示tips
    private void ShowItemTips(GameObject go)
    {
        // Reads the type and name from the clicked object's RewardItem for the tip; objects
        // without one are ignored.
        if (go != null)
        {
            RewardItem _UIRewardItem = go.GetComponent<RewardItem>();
            if (_UIRewardItem != null)
            {
                _UIMsgReceive.itemTipPanel.Init(null,
                    _UIRewardItem.mTypeID, _UIRewardItem.mName, true, true, -1);
            }
        }
    }

    // 领取
    void LingQu()
    {
        // Only the sprite set for state "4" counts as claimable; every other state returns without
        // sending anything.
        if (m_LqStateSp.spriteName == "lingqu_a")
        {
            Global.OpenCloseSound();
            // The claim parameter kept from the last field of SetData's message is sent back as
            // the request argument.
            Global.mInterClient.IconTalk("qtcz", string.Empty, mLqStr);
            return; 
        }
        else
        {
            return;
        }
    }

    public void SuccessLq()
    {
        // Marks the cell as claimed; because LingQu checks the sprite name, this blocks repeat
        // claims until SetData runs again.
        m_LqStateSp.spriteName = "yilingqu";
        m_LqStateSp.MakePixelPerfect();
        Vector3 temp = m_LqStateSp.transform.localScale;
        m_LqStateSp.transform.localScale = new Vector3(temp.x, temp.y, temp.z);
    }
}
