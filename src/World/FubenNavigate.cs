using UnityEngine;

// 副本里自动挂机时的巡逻：依次走向地图四角和中心（DisplayGameObjectMain.FunbenNavigate）
public class FubenNavigate
{
	public bool isInFuben;	// 当前地图需要巡逻
	public int navigateIndex;	// 下一个巡逻点 0 中心 1..4 四角
	public bool movingToDes;	// 正在走向 desPos
	public Vector2 desPos;

	public void NeedNavigate()
	{
		isInFuben = true;
	}

	public void NoNavigate()
	{
		isInFuben = false;
		movingToDes = false;
		navigateIndex = 0;
	}
}
