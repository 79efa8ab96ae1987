using UnityEngine;
using InterMsg;

// 奖励/消耗物品格：图标、数量、名字、品质流光、选中框。点击由所在面板处理（UIButtonMessage -> ShowItemTips）
public class RewardItem : MonoBehaviour
{
	public UITexture mTexture;		// 物品图标
	public UILabel mCount;			// 数量
	public UILabel mNameLabel;		// 名字
	public UISprite ItemEffect;		// 品质流光
	public UISprite XuanZhong;		// 选中框（打开物品tips时闪烁）
	public GameObject mLoading;		// 图标加载中

	[HideInInspector]
	public int mTypeID;
	[HideInInspector]
	public string mName = string.Empty;
	[HideInInspector]
	public bool isEmpty = true;

	private string mUrl = string.Empty;
	private string mEffectColor = string.Empty;
	private float mShineTime;
	private int mShineState = 1;

	/// <summary>按物品编号显示；number 为 "0" 或空时不显示数量。callBack 在物品说明到达后调用</summary>
	public void AutoSetData(int typeID, string number = "0", EquipUtilHelper.GetDespCallBack callBack = null)
	{
		mTypeID = typeID;
		isEmpty = false;
		SetNumber(number);
		EquipUtil.GetDesp(typeID, OnGetDesp, callBack);
	}

	/// <summary>消耗物品：显示 拥有/需要，不够时标红</summary>
	public void AutoSetData(int typeID, int haveNum, int needNum)
	{
		AutoSetData(typeID, "0", null);
		UpdateNumber(haveNum, needNum);
	}

	/// <summary>没有物品编号的奖励（任务奖励图片）</summary>
	public void AutoSetData(string url, string name, string number)
	{
		mTypeID = 0;
		isEmpty = false;
		SetName(name);
		SetNumber(number);
		LoadIcon(url);
		SetEffect(string.Empty);
	}

	public void SetNumber(string number)
	{
		if (mCount == null)
			return;
		int value;
		if (string.IsNullOrEmpty(number) || number == "0")
			mCount.text = string.Empty;
		else if (int.TryParse(number, out value))
			mCount.text = value > 0 ? Global.GetShortNum(value) : string.Empty;
		else
			mCount.text = number;
	}

	public void UpdateNumber(int haveNum, int needNum)
	{
		if (mCount != null)
			mCount.text = (haveNum < needNum ? "[ff0000]" : "[00ff00]") + Global.GetShortNum(haveNum) + "[-]/" + Global.GetShortNum(needNum);
	}

	/// <summary>清空成空格子</summary>
	public void ClearData()
	{
		mTypeID = 0;
		isEmpty = true;
		mUrl = string.Empty;
		SetName(string.Empty);
		SetNumber(string.Empty);
		SetEffect(string.Empty);
		if (mTexture != null)
		{
			mTexture.mainTexture = null;
			mTexture.gameObject.SetActive(false);
		}
		if (mLoading != null)
			mLoading.SetActive(false);
		if (XuanZhong != null)
			XuanZhong.gameObject.SetActive(false);
	}

	public void setEmpty()
	{
		ClearData();
	}

	void OnGetDesp(InterItemDef itemDef, object param)
	{
		if (this == null || itemDef.mTypeID != mTypeID)
			return;
		SetName(itemDef.mName);
		LoadIcon("data/i/" + ToolsID2String.tran(itemDef.mIconID) + ".png");
		SetEffect(EquipUtil.GetEffectColor(itemDef.mQuality));
		if (mNameLabel != null && itemDef.mQuality >= 0 && itemDef.mQuality < MountAndWing.colors.Length)
			mNameLabel.color = MountAndWing.colors[itemDef.mQuality];
		EquipUtilHelper.GetDespCallBack callBack = param as EquipUtilHelper.GetDespCallBack;
		if (callBack != null)
			callBack(itemDef, this);
	}

	void SetName(string name)
	{
		mName = name ?? string.Empty;
		if (mNameLabel != null)
			mNameLabel.text = mName;
	}

	void SetEffect(string effectColor)
	{
		mEffectColor = effectColor;
		EquipUtil.ShowItemEffect(ItemEffect, mEffectColor, null);
	}

	void LoadIcon(string url)
	{
		mUrl = url;
		EquipUtil.LoadIcon(mTexture, mLoading, url, IsShownIcon);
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
			EquipUtil.AddItemEffect(ItemEffect, mEffectColor, null);
		if (XuanZhong != null && XuanZhong.gameObject.activeSelf)
		{
			mShineTime += Time.deltaTime;
			if (mShineTime >= 0.2f)
			{
				mShineTime = 0f;
				mShineState = mShineState % 4 + 1;
				XuanZhong.spriteName = "000" + mShineState;
			}
		}
	}
}

// 活跃度奖励的一项：图标地址、数量、名字
public class RewardData
{
	public string url;
	public string num;
	public string name;
}

// 活跃度奖励的领取状态：可领取 / 已领取 / 活跃度不足
public class GetStates : MonoBehaviour
{
	public GameObject get;
	public GameObject already;
	public GameObject need;
}
