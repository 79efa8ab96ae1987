// 界面用到的常量：成就状态位、自动战斗状态、地图对象类型、界面事件号、窗口处理号、连续关卡状态

// 成就的状态（服务器发来的 state 的位）：EXIST 已达成，SHOW 奖励已领取（Global.CheckBinary 判断所有位）
public static class ACHIEVESTATE
{
	public const int EXIST = 1;
	public const int SHOW = 2;
}

// DisplayMap.mAutoFightState：0 没有自动战斗（1 挂机，2 飞到目标后自动打）
public static class AutoFightingState
{
	public const int NONE = IDCode.COMMON_AUTO_FIGHT_STOP;
}

// 地图对象类型（DisplayPixesObject.mObjectType）：小地图上画的 NPC 和玩家
public static class Character
{
	public const int TYPE_GHOST_NPC = IDCode.RESOURCE_NPC;
	public const int TYPE_GHOST_PLAYER = (int)AF.ObjectType.GHOST_TYPE_PLAYER;
}

// MsgDispatch 的界面事件号
public static class FSMEvent
{
	public const int Event_FBTaskTime = EventID.UI_FBTIME;		// 副本倒计时（FBCOUNTTIME 发出）
	public const int Event_MapEntered = InterRecEvent.MAP_ENTER;	// 进入地图（BasicRecver 发出）
}

// 打开全屏窗口时的处理号（uiToui 的 msgDirection：0 打开窗口）
public enum ProcessIDDefine
{
	None = (int)InterSource.MsgDirection.Send,
}

// 连续关卡（闯关）的关卡状态：SuccessiveLevelsItem.LevelState
public enum SuccessiveLevelsState
{
	Lock = 0,		// 未解锁
	UnLock = 1,		// 已解锁，可挑战
	Success = 2,	// 已通关
}
