using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using AFEngine;

// 背包面板（EquipPanel，角色/背包）：每个背包位置一格（Res_EquipSpr 的复制，排在 mGrid 里），有物品的格子显示图标、
// 叠加数和强化等级；点格子显示物品tips，可以使用（装备）或出售。在 NPC 处以出售模式打开时只能出售给该 NPC
public class Equip : MonoBehaviour
{
	public enum EquipMode
	{
		Bag,
		Sell,
	}

	public UIGrid mGrid;			// 背包格
	public EquipSpr Res_EquipSpr;	// 一格的模板

	[HideInInspector]
	public ItemTipPanel mItemTipPanel;
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	[HideInInspector]
	public RotaryContrillers _RotaryContrillers;
	[HideInInspector]
	public OtherPlayerStatus _OtherPlayerStatus;
	[HideInInspector]
	public EquipMode mMode;
	[HideInInspector]
	public uint NpcID;		// 出售给的 NPC（背包里为随身商店）

	private InterItem mSelectItem;
	private readonly List<EquipSpr> mCells = new List<EquipSpr>();

	void Start()
	{
		if (mItemTipPanel == null)
			mItemTipPanel = Global.uiMsgReceive.itemTipPanel;
		Refresh(null);
	}

	void OnEnable()
	{
		MsgDispatch.AddListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, Refresh);
	}

	void OnDisable()
	{
		MsgDispatch.RemoveListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, Refresh);
	}

	/// <summary>背包格子数变了（INTER_SLOT_ADD）</summary>
	public void SetBagSize(object size)
	{
		Refresh(size);
	}

	/// <summary>出售之后刷新背包</summary>
	public void SellRep(object param)
	{
		Refresh(param);
	}

	/// <summary>按背包格子数排好格子，显示每个位置上的物品（物品或其说明变了时）</summary>
	public void Refresh(object param)
	{
		int size = InterItemDef.BagSize();
		while (mCells.Count < size)
		{
			int pos = mCells.Count;
			EquipSpr cell = (EquipSpr)Instantiate(Res_EquipSpr);
			cell.gameObject.SetActive(true);
			cell.name = pos.ToString();
			cell.transform.parent = mGrid.transform;
			cell.transform.localScale = Vector3.one;
			cell._UiMsgReceive = Global.uiMsgReceive;
			UIEventListener.Get(cell.gameObject).onClick = delegate (GameObject go) { Item_Click(pos); };
			mCells.Add(cell);
		}
		while (mCells.Count > size)
		{
			Destroy(mCells[mCells.Count - 1].gameObject);
			mCells.RemoveAt(mCells.Count - 1);
		}
		for (int pos = 0; pos < mCells.Count; pos++)
			ShowItem(mCells[pos], ItemUtil.GetMainCharacterItem(pos));
		mGrid.Reposition();
	}

	// 格子显示物品 item（null 为空格）
	void ShowItem(EquipSpr cell, InterItem item)
	{
		InterItem shown = cell.it;
		cell.it = item;
		cell.TheLabel.text = item != null && item.mZipNum > 1 ? item.mZipNum.ToString() : string.Empty;
		cell.SetUpgradeCount(item != null ? item.mUpgradeCount : 0);
		cell.SetEquipItemLockStatus(item != null && (item.mItemFlags & (int)ItemFlags.ItemFlagBind) != 0);
		if (item == null)
		{
			cell.OpenEffect = false;
			cell.TheTexture.mainTexture = null;
			cell.TheTexture.gameObject.SetActive(false);
			return;
		}
		if (shown != null && shown.mTypeID == item.mTypeID && cell.TheTexture.gameObject.activeSelf)
			return;
		EquipUtil.GetDesp(item.mTypeID, delegate (InterItemDef def, object p)
		{
			if (cell == null || cell.it == null || cell.it.mTypeID != item.mTypeID)
				return;
			cell.EffectColor = EquipUtil.GetEffectColor(def.mQuality, cell.it);
			cell.OpenEffect = cell.EffectColor.Length > 0;
			string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
			EquipUtil.LoadIcon(cell.TheTexture, null, url, delegate (string u) { return cell != null && cell.it != null && cell.it.mTypeID == item.mTypeID; });
		});
	}

	/// <summary>背包格被点击：显示其物品的tips，可以使用（装备）或出售</summary>
	public void Item_Click(int pos)
	{
		mSelectItem = ItemUtil.GetMainCharacterItem(pos);
		if (mSelectItem == null || !InterItemDef.IsPosInBag(pos))
			return;
		mItemTipPanel.Init(mSelectItem, 0, string.Empty, true, true);
		Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttons = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
		if (mMode == EquipMode.Bag)
			buttons.Add("UseButton", Use);
		buttons.Add("SellButton", Sell);
		mItemTipPanel.InitButton(buttons);
	}

	void Use()
	{
		if (mSelectItem == null)
			return;
		Global.mInterClient.BagUseItem(mSelectItem.mPosition, mSelectItem.mTypeID, 1);
		mSelectItem = null;
	}

	void Sell()
	{
		if (mSelectItem == null)
			return;
		if (mMode == EquipMode.Bag)
			NpcID = Global.mInterClient.mVcoinShopNpcID;
		int[] typeIdByPos = new int[InterItemDef.BagSize()];
		typeIdByPos[mSelectItem.mPosition] = mSelectItem.mTypeID;
		Global.mInterClient.BatchNpcSell(NpcID, typeIdByPos);
		mSelectItem = null;
	}

	// 背包里的随身商店的按钮（买卖、修理：LoadingPanel 的提示）
	public void OpenPortableShop()
	{
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg("随身商店", null, null, "menu_others")));
	}
}
