// 挂机（HookController）用到的常量：药品子类、公用物品、拾取、技能、状态

/// <summary>药品子类型 (InterItemDef.SubType)；同 RotaryButton 中使用物品播放音效的子类 1,2,4,5,7,8</summary>
public enum DrugSubTypeDef
{
	HPItem = 1,				// 金创药
	MPItem = 2,				// 魔法药
	rHpMpItem = 3,			// 同时恢复生命和魔法
	SPHPItem = 4,			// 特效生命药（低血时先用）
	SPMPItem = 5,			// 特效魔法药
	ZipItem = 6,			// 药包，ZipType 为包内的药
	instant_restore_hp = 7,	// 瞬回生命
	instant_restore_mp = 8,	// 瞬回魔法
}

/// <summary>公用物品的类型号 (InterItem.mTypeID)：挂机自动使用的卷轴，从好到差</summary>
public enum GongYongDef
{
	huo_yan_rong_ye = 10200,	// 火焰熔液：在包里时不再自动使用卷轴
	RedScroll = 10201,
	OrangeScroll = 10202,
	GoldScroll = 10203,
	GoldScroll_2 = 10204,
	PurpleScroll_2 = 10205,
	PurpleScroll = 10206,
	BlueScroll = 10207,
}

/// <summary>DisplayMap.mIsPickUpItem 的值：0 未在拾取</summary>
public enum IsPickUpItemDef
{
	mCanPickUp = 1,		// 已找到要捡的物品，正走过去
}

/// <summary>地上物品：钱和回城卷的类型号 (InterGhost.mMapItemType)，装备的品质 (InterItemDef.mQuality)</summary>
public enum PickUpItemDef
{
	// 品质：同物品名字的颜色 1蓝 2紫 3金 4橙 5红
	Blue = 1,
	Purple = 2,
	Golden = 3,
	Orange = 4,
	Red = 5,
	// 类型号
	ScrollHome_0 = 10120,	// 回城卷
	ScrollHome_7 = 10127,	// 回城卷（7 次）
	YingLi = 19007,			// 银两（地上显示为图标，不显示名字，同 DisplayObjectItem）
	Money = 19008,			// 金币（地上为 Coin_ 动画）
}

/// <summary>挂机用到的技能号 (SkillParam 的技能表)</summary>
public static class SkillDef
{
	public const int AttackSkill = 100;			// 普通攻击
	public const int picong_id = 102;			// 斩月攻杀：施放时英雄喊话（SkillSoundPlayer），挂机设置 11 项定时使用
	public const int TwinBladeSwordID = 104;	// 弧月剑法：没有上次技能时的默认技能
}

/// <summary>主角的状态 (DisplayObjectPlayer.mState，正在做的动作 Action.*)</summary>
public enum StatusDef
{
	stand = Action.noAction,	// 站立
	do_pickup_item = 11,		// 拾取中（Action 之后的编号）
}
