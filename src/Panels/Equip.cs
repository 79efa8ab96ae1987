using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 背包面板（EquipPanel）。在 NPC 处以出售模式打开：点背包物品显示tips，可卖给该 NPC
public class Equip : MonoBehaviour
{
	public enum EquipMode
	{
		Sell,
	}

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
	public uint NpcID;		// 出售给的 NPC

	private InterItem mSelectItem;

	/// <summary>背包格被点击（格子 SendMessage("Item_Click", 位置)）</summary>
	public void Item_Click(int pos)
	{
		mSelectItem = ItemUtil.GetMainCharacterItem(pos);
		if (mSelectItem == null || !InterItemDef.IsPosInBag(pos))
			return;
		mItemTipPanel.Init(mSelectItem, 0, string.Empty, true, true);
		if (mMode == EquipMode.Sell)
		{
			Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttons = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
			buttons.Add("SellButton", Sell);
			mItemTipPanel.InitButton(buttons);
		}
	}

	void Sell()
	{
		if (mSelectItem == null)
			return;
		int[] typeIdByPos = new int[InterItemDef.BagSize()];
		typeIdByPos[mSelectItem.mPosition] = mSelectItem.mTypeID;
		Global.mInterClient.BatchNpcSell(NpcID, typeIdByPos);
		mSelectItem = null;
	}
}
