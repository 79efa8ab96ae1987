using InterMsg;

namespace Hook
{
	// 挂机时自动使用背包物品：随机传送（卷或卷包）、回城逃生
	public class ItemUser
	{
		private const string RANDOM_NAME = "随机传送";

		/// <summary>使用背包里的这个物品</summary>
		public static void UseItem(InterItem item)
		{
			Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID, 1);
		}

		/// <summary>用一张随机传送卷，没有时返回 false</summary>
		public bool TryUseRandomItem()
		{
			return UseFirst(delegate (InterItemDef def)
			{
				return def.SubType != (int)DrugSubTypeDef.ZipItem && def.mName.Contains(RANDOM_NAME);
			});
		}

		/// <summary>打开一个随机传送卷包（包内为随机传送卷），没有时返回 false</summary>
		public bool TryUseRandomPackage()
		{
			return UseFirst(delegate (InterItemDef def)
			{
				InterItemDef inner;
				return def.SubType == (int)DrugSubTypeDef.ZipItem && Global.mInterClient.mItemDesp2.TryGetValue(def.ZipType, out inner)
					&& inner.mName.Contains(RANDOM_NAME);
			});
		}

		/// <summary>用一张回城卷逃生，没有时返回 false</summary>
		public bool TryUseEscapeItem()
		{
			return UseFirst(delegate (InterItemDef def)
			{
				return def.mTypeID == (int)PickUpItemDef.ScrollHome_0 || def.mTypeID == (int)PickUpItemDef.ScrollHome_7;
			});
		}

		// 按背包位置找第一个合要求的物品并使用
		private bool UseFirst(System.Predicate<InterItemDef> match)
		{
			InterItem found = null;
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						InterItemDef def;
						if (!InterItemDef.IsPosInBag(item.mPosition) || !Global.mInterClient.mItemDesp2.TryGetValue(item.mTypeID, out def))
						{
							continue;
						}
						if (match(def) && (found == null || item.mPosition < found.mPosition))
						{
							found = item;
						}
					}
				}
			}
			if (found == null)
			{
				return false;
			}
			UseItem(found);
			return true;
		}
	}
}
