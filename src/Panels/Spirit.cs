using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 元神面板：点元神装备格显示该装备的tips，可以卸下
public class Spirit : CustomBehavior
{
	private int mSelectPos;

	public void OnEquipItemClick(int pos, GameObject equipObj)
	{
		InterItem item = ItemUtil.GetMainCharacterItem(pos);
		if (item == null)
			return;
		Global.OpenCloseSound();
		mSelectPos = pos;
		ItemTipPanel tip = Global.uiMsgReceive.itemTipPanel;
		tip.Init(item, 0, string.Empty, false, true);
		Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttons = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
		buttons.Add("UndressButton", Undress);
		tip.InitButton(buttons);
		SpiritEquipItem equip = equipObj != null ? equipObj.GetComponent<SpiritEquipItem>() : null;
		if (equip != null && equip.particleSelected != null)
		{
			equip.particleSelected.gameObject.SetActive(true);
			tip.mTargetTip = equip.particleSelected.gameObject;
		}
	}

	void Undress()
	{
		Global.mInterClient.UndressItem(mSelectPos);
	}
}
