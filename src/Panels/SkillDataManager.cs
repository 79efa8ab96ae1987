// 快捷盘（RotaryButton）按技能号区分施放方式用到的技能号，名字为 BUTTON_按钮类_技能号（同 VMHotkey 中的同一组技能）
public static class SkillDataManager
{
	public const int NORMAL_ATTACK = 100;	// 普通攻击：不耗魔法
	public const int SHIDAN_ATTACK = 104;	// 弧月剑法：同 VMHotkey，不检查魔法

	public const int BUTTON_3_100 = 100;	// 普通攻击
	public const int BUTTON_3_101 = 101;	// 初级剑法
	public const int BUTTON_3_103 = 103;	// 斩月刺杀
	public const int BUTTON_3_104 = 104;	// 弧月剑法
	public const int BUTTON_3_105 = 105;	// 力量冲撞
	public const int BUTTON_3_106 = 106;	// 烈火斩
	public const int BUTTON_3_401 = 401;	// 小炎球术
	public const int BUTTON_3_409 = 409;	// 烈焰火网
	public const int BUTTON_3_501 = 501;	// 小圣疗术
	public const int BUTTON_3_503 = 503;	// 蛊毒术
	public const int BUTTON_3_505 = 505;	// 多元召唤
	public const int BUTTON_3_506 = 506;	// 隐形遁
	public const int BUTTON_3_507 = 507;	// 群体隐形遁
	public const int BUTTON_3_508 = 508;	// 乾坤魔御术
	public const int BUTTON_3_509 = 509;	// 乾坤防御术
	public const int BUTTON_3_512 = 512;	// 群体圣疗术
	public const int BUTTON_3_800 = 800;	// 自动拾取
	public const int BUTTON_7_402 = 402;	// 天元拒
	public const int BUTTON_7_406 = 406;	// 魔力穿梭
	public const int BUTTON_7_411 = 411;	// 镇狱狂雷
	public const int BUTTON_7_412 = 412;	// 灵力护盾
}
