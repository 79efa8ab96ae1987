using InterMsg;

// 主角物品的查询
public static class ItemUtil
{
	/// <summary>主角在该位置上的物品，没有时为 null</summary>
	public static InterItem GetMainCharacterItem(int pos)
	{
		if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
			return null;
		InterItemTable items = Global.mInterClient.mMainCharacter.mItems;
		lock (items)
		{
			object item;
			return items.TryGetValue(pos, out item) ? item as InterItem : null;
		}
	}

	/// <summary>背包里该类物品的总数（叠加数累加，不叠加的算 1 个）</summary>
	public static int CountItemNumber(int typeID)
	{
		int count = 0;
		if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
			return count;
		InterItemTable items = Global.mInterClient.mMainCharacter.mItems;
		lock (items)
		{
			foreach (object value in items.Values)
			{
				InterItem item = value as InterItem;
				if (item != null && item.mTypeID == typeID && InterItemDef.IsPosInBag(item.mPosition))
					count += item.mZipNum > 0 ? item.mZipNum : 1;
			}
		}
		return count;
	}
}
