// 物品、装备、商店用到的常量

// 角色面板的定义：装备位置 (InterItem.mPosition)、鼠标事件、性别
public static class KPDef
{
	public enum POSITION
	{
		POSITION_WEAPON = (int)GhostDefine.PAK_POS_WEAPON,
		POSITION_CLOTH = (int)GhostDefine.PAK_POS_DRESS,
		POSITION_HAT = (int)GhostDefine.PAK_POS_HELM,
		POSITION_NECKLACE = (int)GhostDefine.PAK_POS_NACKLACE,
		POSITION_GLOVE1 = (int)GhostDefine.PAK_POS_LHAND,
		POSITION_GLOVE2 = (int)GhostDefine.PAK_POS_RHAND,
		POSITION_EARRING1 = (int)GhostDefine.PAK_POS_LEFTEARRING,
		POSITION_EARRING2 = (int)GhostDefine.PAK_POS_RIGHTEARRING,
		POSITION_MEDAL = (int)GhostDefine.PAK_POS_MEDAL,
		POSITION_BELT = (int)GhostDefine.PAK_POS_BELT,
		POSITION_SHOES = (int)GhostDefine.PAK_POS_FOOT,
		POSITION_JEWEL_1 = (int)GhostDefine.PAK_POS_LEFT_GEMSTONE,
		POSITION_JEWEL_2 = (int)GhostDefine.PAK_POS_RIGHT_GEMSTONE,
		POSITION_WING = (int)GhostDefine.PAK_POS_WING,
		POSITION_HChengYun_WEAPON = -84,	// 皇城争霸的武器外观（同 ImperialHegemony）
		POSITION_HChengYun_CLOTH = -86,		// 皇城争霸的衣服外观
		POSITION_HUANGCHENGZHIREN = -88,	// 皇城之刃
		POSITION_SHENQI = -90,				// 神器
		POSITION_SHENJIA = -92,				// 神甲
	}

	// MsgDispatch "ui18432" 的鼠标事件
	public enum INFO_TYPE
	{
		INFO_EXIT = MouseEventDispatch.TYPE_LEFT_UP,
	}

	public enum ROLE_JOB_TYPE
	{
		TYPE_WOMAN = 201,
	}
}

// 角色性别 (InterChar.mGender / InterGhost.mGhostGender)
public class CharacterRelated
{
	public enum RoleGender
	{
		RG_MALE = 200,
		RG_FEMALE = 201,
	}
}

// InterItem.mItemFlags 的位
[System.Flags]
public enum ItemFlags
{
	ItemFlagBind = 1,
}

// 装备类别；穿戴位置为其负值
public enum EquipLeiBie
{
	faBao = 100,
}

// MsgDispatch：主角物品变化，参数 {"position": 位置}
public enum TEAMMSG
{
	MSG_UPDATE_EQUIP = InterRecEvent.ITEM_CHANGE,
}

// 兑换商店的分页（也是页签按钮的序号）
public enum ShopType
{
	None = -1,
	WWShop = 0,		// 威望商店
	RYShop = 1,		// 荣誉商店
	JFShop = 2,		// 积分商店
	GHShop = 3,		// 公会商店
}

// 兑换商店的消耗货币
public enum CostType
{
	WEIWANG,
	RONGYU,
	JIFEN,
	GONGHUI,
}

// 兑换货币在物品说明里的物品编号
public enum GoldExchangeType
{
	JIFEN = 19009,
}

// 符文商店的服务端窗口 (windowid) 与消息 (talkid)
public enum ShopBase
{
	WindowRuneSell = 87,
	RuneShopInfoMenu = 1,
	RuneShopInfo = 2,
	RuneClickSell = 3,
}
