using System.Collections.Generic;
using InterMsg;
using UnityEngine;

// 商城、公会商店、充值窗口。商店的商品在打开时（Init）或打开着时（SetData、公会商店的 UpdateGuildData）到达：
// 商城 {"page","srcid","data":[InterGoods]}，公会商店 {键:InterGoods}，逐个列出物品和价格；商城没有商品就打开时请求
// (RequestShopList)。服务器的窗口 70 发来 SetBGTex：背景图的路径（0 商城 1 充值 2 公会商店）
public class ShopWindow : CustomBehavior
{
	public UITexture mBGTex;
	public UIGrid mGrid;
	public RewardItem mItemPrefab;		// 一件商品：图标、名字，数量处显示价格

	public override void Init(object param)
	{
		if (param == null && Global.uiMsgReceive.fullShiledMgr.isOpen("商城"))
			Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.RequestShopList, null));
		else
			SetData(param);
	}

	public void SetData(object param)
	{
		Dictionary<object, object> shop = param as Dictionary<object, object>;
		List<InterGoods> goods = shop != null && shop.ContainsKey("data") ? (List<InterGoods>)shop["data"] : new List<InterGoods>();
		Dictionary<object, InterGoods> guildGoods = param as Dictionary<object, InterGoods>;
		if (guildGoods != null)
			goods.AddRange(guildGoods.Values);
		for (int i = mGrid.transform.childCount - 1; i >= 0; i--)
		{
			Transform old = mGrid.transform.GetChild(i);
			old.parent = null;
			Destroy(old.gameObject);
		}
		foreach (InterGoods good in goods)
		{
			RewardItem item = Instantiate(mItemPrefab) as RewardItem;
			item.transform.parent = mGrid.transform;
			item.transform.localScale = Vector3.one;
			item.AutoSetData(good.type_id);
			item.SetNumber(good.price + (good.price_type == 0 || good.price_type == 3 ? "金币" : "元宝"));
		}
		mGrid.Reposition();
	}

	public void UpdateGuildData(object param)
	{
		SetData(param);
	}

	public void SetBGTex(object msg)
	{
		Global.netload.LoadData(((string)msg).Split('?')[0], LoadDone);
	}

	private void LoadDone(object retVal, object param)
	{
		byte[] bytes = retVal as byte[];
		if (bytes != null)
			mBGTex.mainTexture = Global.byte2texture(bytes);
	}
}
