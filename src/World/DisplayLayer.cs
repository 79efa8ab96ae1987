using System.Collections.Generic;

// 地图上的显示对象层：按 id 或格子查找对象，限制/屏蔽其他玩家的显示
public class DisplayLayer
{
	public List<DisplayPixesObject> mObjs = new List<DisplayPixesObject>();
	public List<DisplayPixesObject> UnHideObjs = new List<DisplayPixesObject>();	// 正在显示的其他玩家
	public bool mSort;	// 按行（像素 y）排列对象，后面的画在前面

	public void TheInit()
	{
		mObjs.Clear();
		UnHideObjs.Clear();
	}

	public void add_object(DisplayPixesObject obj)
	{
		if (obj == null || mObjs.Contains(obj))
			return;
		obj.set_owner(this);
		mObjs.Add(obj);
		if (mSort)
			mObjs.Sort((a, b) => a.mPixelPositionY.CompareTo(b.mPixelPositionY));
		if (IsOtherPlayer(obj))
			SetHidePlayer();
	}

	public void remove_object(DisplayPixesObject obj)
	{
		if (obj == null || !mObjs.Remove(obj))
			return;
		if (UnHideObjs.Remove(obj))
			SetHidePlayer();
	}

	public DisplayPixesObject find_object(uint id)
	{
		foreach (DisplayPixesObject obj in mObjs)
		{
			if (obj != null && obj.mParam == id)
				return obj;
		}
		return null;
	}

	// 站在格子 (x, y) 上的对象，其他对象优先于主角
	public DisplayPixesObject find_object_position(int x, int y)
	{
		DisplayPixesObject main = null;
		foreach (DisplayPixesObject obj in mObjs)
		{
			if (obj == null || obj.mLogicPositionX != x || obj.mLogicPositionY != y)
				continue;
			if (!obj.mIsMain)
				return obj;
			main = obj;
		}
		return main;
	}

	public void Hide_PlayerObj(bool hide)
	{
		DisplayMap.PlayerHide = hide;
		SetHidePlayer();
	}

	// 屏蔽玩家时隐藏所有其他玩家，否则最多显示 DisplayMap.mShowPlayerNum 个（-1 不限）
	public void SetHidePlayer()
	{
		UnHideObjs.Clear();
		foreach (DisplayPixesObject obj in mObjs)
		{
			if (!IsOtherPlayer(obj))
				continue;
			bool hide = DisplayMap.PlayerHide || (DisplayMap.mShowPlayerNum != -1 && UnHideObjs.Count >= DisplayMap.mShowPlayerNum);
			((DisplayObjectPlayer)obj).ApplyHide(hide);
			if (!hide)
				UnHideObjs.Add(obj);
		}
	}

	private static bool IsOtherPlayer(DisplayPixesObject obj)
	{
		return obj is DisplayObjectPlayer && !obj.mIsMain && obj.mObjectType == (int)GhostTypeDef.player;
	}
}
