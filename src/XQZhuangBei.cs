/*
 * Drives one equipment slot in the UI each frame. While the slot's texture is still missing it
 * spins a loading indicator, and it shows or hides the item effect sprite. It also refreshes the
 * cross and status tag from Item through EquipUtil, and forwards clicks to mTarget.
 */
using UnityEngine;
using InterMsg;

public class XQZhuangBei : MonoBehaviour
{
	
	public UISprite mState;//物品状态，如已穿戴、可升级等提示
	public UISprite ItemEffect;//物品特效，如紫装以上特效
	public UITexture EquipTex;//装备图片
	public UILabel mName;//装备名称
	public UILabel UpgradeCount;//强化等级
	public GameObject Loading;//加载圆点图片
	public GameObject mTarget;//响应事件
	public string EffectColor = string.Empty;//特效颜色标识
	public bool StartLoading = false;//是否开始加载
	public bool OpenEffect = false;//开启特效
	private float mItemEffectTime = 0f;//物品计时
	private float LoadingTime = 0f;//计时
	public InterItem Item = null;//装备信息
	public InterItemDef ItemDef = null; //装备说明信息
	public int Pos = 0;//位置
	public GameObject spriteX;       //成品不足用的叉号
	public UISprite   spriteTag;     //装备状态标记
	
	void Start()
	{
		UpgradeCount.transform.localPosition = new Vector3(-52,41,0);
	}
	
	
	void Update () 
	{
		if(Loading != null)
		{
			// A hidden equipment texture also hides the spinner, whatever StartLoading says.
			if(!EquipTex.gameObject.activeSelf)
				Loading.SetActive(false);
		}
		
		if(Loading != null)
		{
			if(StartLoading && EquipTex.mainTexture == null)
			{
				// Dividing by timeScale keeps the spin at real-time speed when game time is
				// slowed.
				LoadingTime += Time.deltaTime/Time.timeScale;
				// Every 0.01 seconds the spinner turns 8 degrees about its z axis and the timer
				// restarts.
				if(LoadingTime >= 0.01f)
				{
					if(!Loading.activeSelf)
						Loading.SetActive(true);
					LoadingTime = 0f;
					Loading.transform.Rotate(new Vector3(0, 0, -8));
				}
			}
			else
			{
				if(Loading.activeSelf)
					Loading.SetActive(false);
			}
		}
		
		StartItemEffect();
		EquipUtil.SetSpriteXActive(spriteX, Item);
		EquipUtil.SetEquipTag(spriteTag, Item);
	}
	
	//装备点击
	public void EquipClick()
	{
		// The receiver gets this slot, so it can read Item, ItemDef and Pos.
		mTarget.SendMessage("Equip_Click", this);
		
	}
	
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// 开启物品特效
	/// </summary>
	void StartItemEffect()
	{
		// The atlas comes from the shared Global resource again each frame, before the checks
		// below.
		ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
		if(OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
		{
			if(!ItemEffect.gameObject.activeSelf)
				ItemEffect.gameObject.SetActive(true);
			EquipUtil.AddItemEffect(ItemEffect,EffectColor,Item);
			if(ItemEffect.color.a < 98 || ItemEffect.color.a >  102)
				ItemEffect.color = Color.white;
		}
		// Hides the effect when it is switched off, has no atlas, or has no colour key.
		if(!OpenEffect || ItemEffect.atlas == null || EffectColor == string.Empty)
		{
			if(ItemEffect != null && ItemEffect.gameObject.activeSelf)
				ItemEffect.gameObject.SetActive(false);
		}
	}
}
