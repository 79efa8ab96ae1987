using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using AFEngine;

// 元神面板（spirit，角色/元神）：元神装备格（SpiritEquipItem，equipIdentifier 为其装备位置）显示身上的元神装备，
// 装备变了随之更新；点装备格显示该装备的tips，可以卸下
public class Spirit : CustomBehavior
{
	public List<SpiritEquipItem> mEquipItems = new List<SpiritEquipItem>();
	public Shader Item_Shader;

	private int mSelectPos;

	void Start()
	{
		foreach (SpiritEquipItem equip in mEquipItems)
			ShowEquip(equip);
	}

	void OnEnable()
	{
		MsgDispatch.AddListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, OnItemChange);
	}

	void OnDisable()
	{
		MsgDispatch.RemoveListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, OnItemChange);
	}

	void OnItemChange(object param)
	{
		Dictionary<string, int> change = param as Dictionary<string, int>;
		foreach (SpiritEquipItem equip in mEquipItems)
		{
			if (change != null && change["position"] == equip.equipIdentifier)
				ShowEquip(equip);
		}
	}

	// 装备格显示其位置上的装备：没有时为空格，有时先转圈，说明和图标到了再显示
	void ShowEquip(SpiritEquipItem equip)
	{
		InterItem item = ItemUtil.GetMainCharacterItem(equip.equipIdentifier);
		equip.SetInterItem(item);
		if (item == null)
		{
			equip.NoEquip();
			return;
		}
		equip.LoadingImage();
		EquipUtil.GetDesp(item.mTypeID, delegate (InterItemDef def, object param)
		{
			if (equip == null || ItemUtil.GetMainCharacterItem(equip.equipIdentifier) != item)
				return;
			equip.SetQuality(def.mQuality);
			Global.netload.LoadData("data/i/" + ToolsID2String.tran(def.mIconID) + ".png", delegate (object retValue, object p)
			{
				if (equip == null || ItemUtil.GetMainCharacterItem(equip.equipIdentifier) != item)
					return;
				byte[] bytes = retValue as byte[];
				Texture2D texture = bytes != null ? Global.byte2texture(bytes) : null;
				Material material = new Material(Item_Shader);
				material.mainTexture = texture;
				equip.ShowEquipImage(material, texture, item.mUpgradeCount);
			});
		});
	}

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
