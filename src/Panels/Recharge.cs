using System;
using UnityEngine;

// 充值活动（RechargeActivity）左侧的活动按钮。数据："活动编号_活动名称"
public class RechargeActivityButton : MonoBehaviour
{
	public UILabel mName;
	public GameObject mLight;			// 选中高亮
	public UIDragScrollView dragView;

	private int mId;
	private RechargeActivity mOwner;

	public void newInit(string info, RechargeActivity owner)
	{
		mOwner = owner;
		string[] parts = info.Split(new char[] { '_' }, 2);
		int.TryParse(parts[0], out mId);
		mName.text = parts.Length > 1 ? parts[1] : string.Empty;
		SetButtonLight(false);
	}

	public void SetScrollView(UIScrollView view)
	{
		dragView.scrollView = view;
	}

	public int GetId()
	{
		return mId;
	}

	public void SetButtonLight(bool isLight)
	{
		mLight.SetActive(isLight);
	}

	public void OnClick()
	{
		if (mOwner != null)
			mOwner.OnButtonClick(mId);
	}
}

// 充值活动右侧的一档奖励。数据："条件说明_物品编号*数量_..._状态_领取参数"，状态 0 未达成 1 可领取 2 已领取
public class RechargeRow : MonoBehaviour
{
	public UILabel mDesc;
	public UIGrid mItemGrid;
	public RewardItem mItemPrefab;
	public GameObject mGetButton;		// 领取
	public GameObject mGot;				// 已领取
	public UIDragScrollView dragView;

	private string mParam = string.Empty;

	public void Init(string info, UIScrollView view)
	{
		dragView.scrollView = view;
		string[] parts = info.Split('_');
		mDesc.text = parts[0];
		string state = parts.Length > 2 ? parts[parts.Length - 2] : "0";
		mParam = parts.Length > 2 ? parts[parts.Length - 1] : string.Empty;
		for (int i = 1; i < parts.Length - 2; i++)
			RechargeReward.Add(mItemPrefab, mItemGrid, parts[i]);
		mItemGrid.Reposition();
		mGetButton.SetActive(state == "1");
		mGot.SetActive(state == "2");
	}

	// 领取：以活动按钮的 czhd 请求形式发出本档的领取参数
	public void OnGetClick()
	{
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("czhd", string.Empty, mParam);
	}
}

// 累计充值的一档礼包（SevenDayCz）。数据："需要的充值数值_状态_物品编号*数量_..."，状态 0 未达成 1 可领取 2 已领取；
// 显示的元数为 数值 / DuiHuanLv。领取参数为 BTMsg
public class CZLB : MonoBehaviour
{
	public UILabel mNeed;
	public UIGrid mItemGrid;
	public RewardItem mItemPrefab;
	public UIButton LQButton;			// 领取
	public GameObject YLQ;				// 已领取

	[HideInInspector]
	public string BTMsg = string.Empty;
	[HideInInspector]
	public int DuiHuanLv = 1;
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;

	private string mState = "0";

	public void SetDate(string data)
	{
		string[] parts = data.Split('_');
		int need = 0;
		int.TryParse(parts[0], out need);
		mNeed.text = (need / Math.Max(1, DuiHuanLv)).ToString();
		mState = parts.Length > 1 ? parts[1] : "0";
		for (int i = 2; i < parts.Length; i++)
			RechargeReward.Add(mItemPrefab, mItemGrid, parts[i]);
		mItemGrid.Reposition();
		LQButton.gameObject.SetActive(mState != "2");
		YLQ.SetActive(mState == "2");
	}

	public void LingQu()
	{
		if (mState != "1")
			return;
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("qtcz", string.Empty, BTMsg);
	}
}

// 奖励物品 "物品编号*数量" 放进格子
static class RechargeReward
{
	public static void Add(RewardItem prefab, UIGrid grid, string reward)
	{
		string[] info = reward.Split('*');
		int typeID;
		if (!int.TryParse(info[0], out typeID) || typeID <= 0)
			return;
		RewardItem item = UnityEngine.Object.Instantiate(prefab) as RewardItem;
		item.transform.parent = grid.transform;
		item.transform.localScale = Vector3.one;
		item.gameObject.SetActive(true);
		item.AutoSetData(typeID, info.Length > 1 ? info[1] : "0", null);
	}
}
