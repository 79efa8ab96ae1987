using InterMsg;

// 装备分解（宝藏仓库里的装备）
public class EquipBreakDowner
{
	/// <summary>只有装备可以分解</summary>
	public static bool CheckCanBreakDown(int typeID)
	{
		return InterItemDef.IsEquipment(typeID) || InterItemDef.IsMagicEquipment(typeID);
	}

	/// <summary>请求分解：IconTalk("equipbreakdown", "", "位置_物品编号")</summary>
	public void BreakDown(InterItem item)
	{
		if (item == null || !CheckCanBreakDown(item.mTypeID))
			return;
		Global.mInterClient.IconTalk("equipbreakdown", string.Empty, item.mPosition + "_" + item.mTypeID);
	}
}
