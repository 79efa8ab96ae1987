/*
 * A shop list entry for one item. Init stores the item's id, price, goods record and owning shop,
 * and fills in the name and price labels. The quality is only cached at that point and is applied
 * once SetItemIcon assigns the icon material. Each frame, Update spins a loading indicator until
 * the icon has a texture, and steps the shining sprite through its frames while that object is
 * active. Buy passes this entry to the shop, and IconClick passes the goods type id together with
 * the shining object.
 */
using UnityEngine;


public class PortableShopBuyItem : MonoBehaviour {

    public int mItemID;
    public int mPrice;
    private PortableShop mPortableShop;
    public InterMsg.InterGoods mInterGoods;

    public UILabel mItemName;
    public UILabel mItemPrice;
    public UISprite mTitle;
    public UITexture mItemIcon;
    public GameObject mLoading;    //图标加载
    private float mLoadingTime = 0.0f; //图标加载时间
    public UISprite itemeffect;     //品质特效
    private int quality = 0;

    //闪光
    public GameObject shining;
    private float shineTime = 0f;
    private int shineIndex = 0;
    public void Init(int itemID,string itemName,int price,int mquality, InterMsg.InterGoods interGoods, PortableShop portableShop)
    {
        mItemID = itemID;
        mItemName.text = itemName;
        mInterGoods = interGoods;
        mPrice = price;
        mItemPrice.text = price.ToString();
        mPortableShop = portableShop;

        // Name colour and the quality effect are not set here; SetQuality does that when
        // SetItemIcon runs.
        quality = mquality;
    }

    void Update()
    {
        if (mItemIcon.mainTexture == null)
        {
            // Dividing by timeScale keeps the spinner's pace tied to real time when the game's
            // time scale changes.
            mLoadingTime += Time.deltaTime / Time.timeScale;
            if (mLoadingTime >= 0.01f)
            {
                if (!mLoading.activeSelf)
                {   
                    mLoading.SetActive(true);
                }
                mLoadingTime = 0f;
                // Once at least 0.01 s has built up, the spinner turns by -8 degrees about z,
                // which in practice happens about once a frame.
                mLoading.transform.Rotate(new Vector3(0, 0,  - 8f));
            }
            
        }
        else
        {
            if (mLoading.activeSelf)
            {
                mLoading.SetActive(false);
            }
        }

        if (shining != null)
        {
            if (shining.activeSelf)
            {
                shineTime += Time.deltaTime / Time.timeScale;
                if (shineTime >= 0.2f)
                {
                    shineTime = 0;
                    // shineIndex runs 1, 2, 3, 4 and then wraps to 1, so the sprite names cycle
                    // from "0001" to "0004", one step every 0.2 s.
                    shineIndex++;
                    if (shineIndex > 4)
                        shineIndex = 1;
                    shining.GetComponent<UISprite>().spriteName = "000" + shineIndex;
                }
            }
        } 
    }

    public void SetItemIcon(Material mat)
    {
        mItemIcon.material = mat;
        SetQuality(quality);
        
    }

    public void SetQuality(int quality)
    {
        itemeffect.gameObject.SetActive(true);
        itemeffect.spriteName = EquipUtil.GetEffectColor(quality);
        // When EquipUtil gives no sprite name for this quality, the effect stays hidden.
        if (itemeffect.spriteName.Equals(string.Empty))
        {
            itemeffect.gameObject.SetActive(false);
        } 

        switch (quality)
        {
            case 1:
                mItemName.color = Color.blue;
                break;
            case 2:
                mItemName.color = new Color(192f / 255f, 0, 1);
                break;
            case 3:
                mItemName.color = Color.yellow;
                break;
            case 4:
                mItemName.color = new Color(255f / 255f, 132f / 255f, 0f);
                break;
            case 5:
                mItemName.color = Color.red;
                break;
            // A quality outside 1 to 5 hides the effect and leaves the name colour as it was.
            default:
                itemeffect.gameObject.SetActive(false);
                break;
        }
    }

    public void Buy()
    {
        mPortableShop.BuyPanel(this);
    }

    public void IconClick()
    {
        mPortableShop.ItemTip(mInterGoods.type_id,shining);
    }
}
