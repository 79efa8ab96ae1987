using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 一个装备格（坐骑装备、神器神甲、元神装备、升级所需道具）：图标、强化等级、品质流光；
// 点击显示物品tips，ShowXiexia 之后身上的装备在tips里可以卸下
public class EquipItem : MonoBehaviour
{
	public UITexture mIcon;
	public UISprite ItemEffect;
	public UILabel mUpgradeCount;
	public GameObject mLoading;

	private InterItem mItem;
	private int mTypeID;
	private bool mShowXiexia;
	private string mEffectColor = string.Empty;
	private string mUrl = string.Empty;

	/// <summary>清空成空格子</summary>
	public void Init()
	{
		ClearEquipInfo();
	}

	public void ClearEquipInfo()
	{
		mItem = null;
		mTypeID = 0;
		mUrl = string.Empty;
		SetQuality(0);
		if (mIcon != null)
		{
			mIcon.mainTexture = null;
			mIcon.gameObject.SetActive(false);
		}
		if (mUpgradeCount != null)
			mUpgradeCount.text = string.Empty;
		if (mLoading != null)
			mLoading.SetActive(false);
	}

	/// <summary>显示一件身上（或别人身上）的装备</summary>
	public void SetEquipInfo(InterItem item)
	{
		if (item == null)
		{
			ClearEquipInfo();
			return;
		}
		mItem = item;
		Show(item.mTypeID, item.mUpgradeCount);
	}

	/// <summary>按物品编号显示（升级所需道具等）</summary>
	public void SetEquipInfo(int typeID)
	{
		mItem = null;
		if (typeID <= 0)
		{
			ClearEquipInfo();
			return;
		}
		Show(typeID, 0);
	}

	/// <summary>只显示品质流光</summary>
	public void SetQuality(int quality)
	{
		mEffectColor = EquipUtil.GetEffectColor(quality, mItem);
		EquipUtil.ShowItemEffect(ItemEffect, mEffectColor, mItem);
	}

	/// <summary>此格的装备可以在tips里卸下</summary>
	public void ShowXiexia()
	{
		mShowXiexia = true;
	}

	void Show(int typeID, int upgradeCount)
	{
		mTypeID = typeID;
		if (mUpgradeCount != null)
			mUpgradeCount.text = upgradeCount > 0 ? "+" + upgradeCount : string.Empty;
		EquipUtil.GetDesp(typeID, OnGetDesp, null);
	}

	void OnGetDesp(InterItemDef itemDef, object param)
	{
		if (itemDef.mTypeID != mTypeID)
			return;
		SetQuality(itemDef.mQuality);
		mUrl = "data/i/" + ToolsID2String.tran(itemDef.mIconID) + ".png";
		EquipUtil.LoadIcon(mIcon, mLoading, mUrl, IsShownIcon);
	}

	bool IsShownIcon(string url)
	{
		return this != null && url == mUrl;
	}

	void Update()
	{
		if (mLoading != null && mLoading.activeSelf)
			mLoading.transform.Rotate(new Vector3(0, 0, -8));
		if (mEffectColor.Length > 0)
			EquipUtil.AddItemEffect(ItemEffect, mEffectColor, mItem);
	}

	public void OnClick()
	{
		if (mTypeID == 0)
			return;
		Global.OpenCloseSound();
		ItemTipPanel tip = Global.uiMsgReceive.itemTipPanel;
		tip.Init(mItem, mTypeID, string.Empty, mItem == null, true);
		if (mShowXiexia && mItem != null)
		{
			Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttons = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
			buttons.Add("UndressButton", Undress);
			tip.InitButton(buttons);
		}
	}

	void Undress()
	{
		if (mItem != null)
			Global.mInterClient.UndressItem(mItem.mPosition);
	}
}
