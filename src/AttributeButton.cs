/*
 * Displays one equipment slot. SetItem stores an InterItem, resets the overlays and starts a
 * description lookup whose callback sets EffectColor. Update then passes that colour and the item
 * to EquipUtil every frame for the effect, cross and tag sprites, and spins Loading while a
 * texture is awaited. FixedUpdate cycles the XuanZhong highlight, and OnClick hands that highlight
 * to the shared tip panel before forwarding the click and buttonPos to Target.
 */
using UnityEngine;
using InterMsg;

public class AttributeButton:MonoBehaviour 
{
	public UIMsgReceive _UiMsgReceive;	
	public string DargMessage = string.Empty;
	public GameObject Target;
	public string   ClickMessage;
	public int    buttonPos;
	
	//用来显示物品图标的texture
	public UITexture BuiTexture;
	//显示物品特效的sprite
	public UISprite ItemEffect;
	public bool OpenEffect;
	
	public string EffectColor = string.Empty;
	
	float LoadingTime;
	public GameObject Loading;
	public bool StartLoading;

	private float mTime = 0f;
	private int ShinePicState = 1;
	public UISprite XuanZhong;
	/// <summary>
	/// Fetched in Start from Global.mUIReceive, separately from the inspector-set _UiMsgReceive,
	/// and used by OnClick to reach the item tip panel.
	/// </summary>
	private UIMsgReceive _uimsg;

    public UILabel mUpgradeCount;//左侧强化等级
    public UILabel labelTip;//没有装备时的提示文字
    public GameObject spriteX;
    public UISprite spriteTag;

	//关闭物品的texture
	public void HideTexture()
	{
		this.BuiTexture.gameObject.SetActive(false);
	    SetLabelTipActive(true);
		// With the colour cleared, the next Update passes an empty colour to
		// EquipUtil.AddItemEffect.
		EffectColor = string.Empty;
	}

    public void SetLabelTipActive(bool isActive)
    {
        if (this.labelTip != null)
        {
            this.labelTip.gameObject.SetActive(isActive);
        }
    }

    public void ClearData()
    {
        if (this.spriteX != null)
        {
            this.spriteX.SetActive(false);
        }
        if (this.spriteTag != null)
        {
            this.spriteTag.gameObject.SetActive(false);
        }

        if (this.ItemEffect != null)
        {
            this.ItemEffect.gameObject.SetActive(false);
        }
        OpenEffect = false;

        if (this.Loading != null)
        {
            this.Loading.SetActive(false);
        }
    }
	
	void Start () 
	{
        _uimsg = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(ItemEffect != null && _UiMsgReceive != null)
		{
			ItemEffect.gameObject.SetActive(false);
			ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		}
	}

    public void Init()
    {
        if (this.mUpgradeCount != null)
        {
            this.mUpgradeCount.text = string.Empty;
        }
        SetLabelTipActive(true);
    }
	
	//把物品信息交给这个button表示
	public void SetItem(InterItem it)
	{
        SetLabelTipActive(false);
        // The tip label is hidden, then ClearData switches off the cross, tag, effect and loading
        // objects left by the previous item before the new item is stored.
        ClearData();
        this.it = it;
        this.SetUpgradeCount(it.mUpgradeCount);
        EquipUtil.GetDesp(it.mTypeID, new EquipUtilHelper.GetDespCallBack(this.OnGetDespCallBack), null);
	}

    private void OnGetDespCallBack(InterItemDef itemDef, object param)
    {
        EffectColor = EquipUtil.GetEffectColor(itemDef.mQuality, it);
    }

    public void SetUpgradeCount(int upgradeCount)
    {
        if (mUpgradeCount == null)
        {
            return;
        }

        // Only positive levels are shown, e.g. 3 gives "+3"; zero or a negative level hides the
        // label.
        if (upgradeCount > 0)
        {
            this.mUpgradeCount.text = "+" + upgradeCount;
            this.mUpgradeCount.gameObject.SetActive(true);
        }
        else
        {
            this.mUpgradeCount.gameObject.SetActive(false);
        }
    }
	private void  FixedUpdate() 
	{
		// Dividing by timeScale keeps the period near 0.2 s of real time; the state runs 1, 2, 3,
		// 4, 1, giving sprite names "0001" to "0004".
		mTime += Time.deltaTime / Time.timeScale;
		if(mTime >= 0.2f)
		{
			mTime = 0f;
			ShinePicState++;
			if(ShinePicState > 4)
			{
				ShinePicState = 1;
			}
			if (XuanZhong != null)
			{
				XuanZhong.spriteName = "000" + ShinePicState;
			}
		}
	}
	private InterItem it;
	void Update () 
	{
		//如果图片不显示时，关闭loading
		if (Loading != null && !BuiTexture.gameObject.activeSelf)
			Loading.SetActive(false);
		
		//开始更新loading
		if (Loading != null)
		{
			// On a frame where at least 0.01 s has built up, the spinner turns -8 degrees about z;
			// once a texture arrives or StartLoading is cleared it is hidden.
			if (StartLoading && BuiTexture.mainTexture == null)
			{
				LoadingTime += Time.deltaTime / Time.timeScale;
				if (LoadingTime >= 0.01f)
				{
					if (!Loading.activeSelf)
					{
						Loading.SetActive(true);
					}
					LoadingTime = 0f;
					Loading.transform.Rotate(new Vector3(0,0,-8));
				}
			}
			else if (Loading.activeSelf)
			{
				Loading.SetActive(false);
			}
		}

        EquipUtil.AddItemEffect(ItemEffect, EffectColor, it);
        EquipUtil.SetSpriteXActive(spriteX, it);
        EquipUtil.SetEquipTag(spriteTag, it);

		if(BuiTexture != null && BuiTexture.material != null)
			BuiTexture.MakePixelPerfect();
	}
	
	//按钮被点击响应
	public void OnClick()
	{
		// The highlight is taken over only while the tip panel is closed, but the click reaches
		// Target either way.
		if(!_uimsg.itemTipPanel.gameObject.activeSelf)
		{
		if (XuanZhong != null)
		{
			XuanZhong.gameObject.SetActive(true);
			_uimsg.itemTipPanel.mTargetTip = XuanZhong.gameObject;
		}
		}
		
		if (Target != null)
			Target.SendMessage(ClickMessage, buttonPos);
	}
}
