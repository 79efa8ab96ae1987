using UnityEngine;
using InterMsg;

// 随身商店、交易栏里的一个物品格：图标、数量、强化等级、绑定锁、品质特效、与身上装备比较的标记
public class EquipSpr : MonoBehaviour
{
	public EquipButton EquipBt;
	public UITexture TheTexture;
	public UILabel TheLabel;	// 叠加数量
	public UISprite ItemEffect;	// 品质特效
	public UILabel mUpgradeCount;	// 强化等级
	public UISprite mLockSprite;	// 绑定锁
	public UISprite mTitleSprite;	// 比身上装备好/差/不能穿
	[HideInInspector]
	public UIToggle mGraySprite;
	[HideInInspector]
	public UIMsgReceive _UiMsgReceive;
	[HideInInspector]
	public InterItem it;
	[HideInInspector]
	public bool Binding;
	[HideInInspector]
	public bool OpenEffect;
	[HideInInspector]
	public string EffectColor = string.Empty;
	[HideInInspector]
	public bool mTradeItem;	// 交易对方放上来的物品

	public void SetUpgradeCount(int upgradeCount)
	{
		if (mUpgradeCount == null)
			return;
		mUpgradeCount.text = upgradeCount > 0 ? "+" + upgradeCount : string.Empty;
		mUpgradeCount.gameObject.SetActive(upgradeCount > 0);
	}

	public void SetEquipItemLockStatus(bool locked)
	{
		if (mLockSprite != null)
			mLockSprite.gameObject.SetActive(locked);
	}

	// state: -1 不是装备 0 比身上的差 1 比身上的好 2 不能穿 3 一样
	public void EquipTitleInit(int state)
	{
		if (mTitleSprite == null)
			return;
		string spriteName = state == 0 ? "down" : state == 1 ? "up" : state == 2 ? "ban" : string.Empty;
		mTitleSprite.gameObject.SetActive(spriteName.Length > 0);
		if (spriteName.Length > 0)
			mTitleSprite.spriteName = spriteName;
	}

	void Update()
	{
		if (ItemEffect == null)
			return;
		bool show = OpenEffect && !string.IsNullOrEmpty(EffectColor) && it != null;
		if (show)
		{
			if (_UiMsgReceive != null && ItemEffect.atlas == null)
				ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
			EquipUtil.AddItemEffect(ItemEffect, EffectColor, it);
		}
		if (ItemEffect.gameObject.activeSelf != show)
			ItemEffect.gameObject.SetActive(show);
	}
}
