using UnityEngine;

// 物品格（EquipSpr）的点击：随身商店里勾选出售，交易栏里显示物品tips
public class EquipButton : MonoBehaviour
{
	[HideInInspector]
	public GameObject ItemPanel;			// 物品格所在的面板
	[HideInInspector]
	public Transaction TransactionTarget;	// 交易界面
	[HideInInspector]
	public PortableShop mPortableShop;		// 随身商店
	[HideInInspector]
	public int buttonNum;					// 随身商店里的格子号 / 交易里的物品编号
	[HideInInspector]
	public int ItemPos;						// 物品位置
	[HideInInspector]
	public bool isEquip;					// 身上的装备
	[HideInInspector]
	public bool isPortable;					// 随身商店的格子
	[HideInInspector]
	public bool isSend;						// 点击时通知随身商店
	[HideInInspector]
	public bool TransactionClick;			// 点击可用

	public void OnClick()
	{
		if (!TransactionClick)
			return;
		if (isPortable)
		{
			if (isSend && mPortableShop != null)
				mPortableShop.ItemClick(buttonNum);
			return;
		}
		if (TransactionTarget != null)
		{
			EquipSpr spr = GetComponentInParent<EquipSpr>();
			if (spr != null)
				TransactionTarget.showPanel(spr.gameObject);
		}
	}
}
