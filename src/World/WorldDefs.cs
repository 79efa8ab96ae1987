// 地图世界的常量：方向、对象类型、职业、装备位置、攻击模式、地图格子
// 方向 自顶按顺时针编号（同 ToolsDirHelper），5..7 为 3..1 的镜像
public enum DisplayDirection
{
	DIR_TOP = 0,
	DIR_TOP_RIGHT = 1,
	DIR_RIGHT = 2,
	DIR_BOT_RIGHT = 3,
	DIR_BOTTOM = 4,
	DIR_BOT_LEFT = 5,
	DIR_LEFT = 6,
	DIR_TOP_LEFT = 7,
}

// 地图对象类型 (InterGhost.mType / DisplayPixesObject.mObjectType)
public enum GhostTypeDef
{
	player = 501,
	monster = 502,
	item = 503,	// 掉落物品 (DisplayObjectItem)
	bigboss = 504,
}

public enum OBJECT_TYPE
{
	OBJECT_TYPE_MONSTER = 502,
	OBJECT_TYPE_NPC = 505,
	OBJECT_TYPE_COLLECT = 507,	// 采集物
}

public enum PlayerJob
{
	Warrior = 100,
	FaShi = 101,
	Taoist = 102,
}

public enum JobDef
{
	MoJin = 101,	// 法师 (魔法盾)
}

// 装备栏位置 (InterItem.mPosition; 武器-4 衣服-6 勋章-16 翅膀-62 同 Medal/ImperialHegemony)
public enum GhostDefine
{
	PAK_POS_WEAPON = -4,
	PAK_POS_DRESS = -6,
	PAK_POS_HELM = -8,
	PAK_POS_NACKLACE = -10,
	PAK_POS_LHAND = -11,
	PAK_POS_RHAND = -12,
	PAK_POS_LEFTEARRING = -13,
	PAK_POS_RIGHTEARRING = -14,
	PAK_POS_MEDAL = -16,
	PAK_POS_RING = -18,
	PAK_POS_BELT = -20,
	PAK_POS_FOOT = -22,
	PAK_POS_LEFT_GEMSTONE = -24,
	PAK_POS_RIGHT_GEMSTONE = -26,
	PAK_POS_WING = -62,
}

// 攻击模式 (InterChar.mAttackMode)
public static class Championship
{
	public const int PEACE = 100;
	public const int TEAM = 101;
	public const int GROUP = 102;
	public const int GUILD = 103;
	public const int KILL = 104;
	public const int ASSISTANTTEAM = 105;
}

public static class GuildMessage
{
	public const int NIGHTONGLE_LEADER = 101;	// 高于此职位才算行会成员
}

public static class PlayerMessage
{
	public const int PLAYER_PKTYPE_WHITE = 100;	// PK值不低于此为黄名/红名
}

public static class BackGround
{
	public const int MAP_GRID_WIDTH = 48;
	public const int MAP_GRID_HEIGHT = 32;
}
