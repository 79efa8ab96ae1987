using UnityEngine;

// 活动提示（HDTS）的控制：进入游戏时重新开始接收活动和 PK 提示（玩家上次勾的“不再提示”只在本次登录有效）
public class HDTSController : MonoBehaviour
{
	public void InitStart()
	{
		Global.uiMsgReceive.RecPKHDTS = true;
		Global.uiMsgReceive.HDTSSeed = -1;
	}
}
