/*
 * Static skill lookup data: a name table keyed by skill id as a string, a per-skill int table, and
 * two checks against fixed id sets. The name table is empty until Init runs, and Init fills it
 * only once per process. The name table also covers ids that have no row in data, such as 800 and
 * 900 to 902.
 */
using System.Collections.Generic;
public class SkillParam {
	public static Dictionary<string,string> SkillName = new Dictionary<string, string>();
	/// <summary>
	/// Each row holds seven ints with the skill id first. Rows fall into 1xx, 4xx and 5xx blocks,
	/// and within each block column 3 rises. Column 3 is -1 only in the 106, 414 and 514 rows,
	/// which are the same ids isUltimate accepts.
	/// </summary>
	public static int[,] data =
		new int[,] {//技能id，初始是否主动，升级到几级解锁按键
			{100,0,0,0,0,0,0}, //技能id，初始是否主动，升级到几级解锁主动技能位，1位 , 2重合度
			{103,0,0,4,3,0,0},
			{108,1,0,5,0,0,0},
			{101,1,0,8,0,0,0},
			{102,1,0,12,0,0,0},
			{104,0,0,18,4,5,3},
			{105,0,6,30,4,15,0},
			{107,0,10,45,4,0,0},
			{106,0,10,-1,5,20,5},
			{401,0,0,4,2,4,4},
			{402,0,8,8,0,80,0},
			{405,0,0,12,4,4,5},
			{408,0,0,28,3,100,20},
			{406,0,3,32,0,69,30},
			{412,0,0,35,0,180,30},
			{410,0,0,39,3,300,80},
			{409,0,0,45,3,60,25},
			{411,0,0,54,4,16,0},
			{414,0,0,-1,5,100,40},
			{504,0,0,4,3,4,5},
			{502,1,0,8,0,0,0},
			{505,0,0,12,4,20,20},
			{503,0,0,28,3,15,0},
			{501,0,0,32,0,15,0},
			{506,0,0,35,0,50,0},
			{508,0,0,39,0,40,0},
			{509,0,0,45,0,40,0},
			{512,0,0,48,0,60,10},
			{507,0,0,50,0,60,0},
			{514,0,0,-1,5,20,10}
		};
	/// <summary>
	/// Set on the first Init call so that later calls return at once. Without it a second call
	/// would throw, because Dictionary.Add rejects a duplicate key.
	/// </summary>
	private static bool Initflag=false;

	public static void Init()
	{
		if (Initflag)
			return;
		Initflag=true;
		SkillName.Add("800","自动拾取");
		SkillName.Add("100","普通攻击");
		// config.SongShen picks one of two labels for 102 and 103. Both branches add 107 with the
		// same text, so the key set is identical either way.
		if (config.SongShen)
		{
			SkillName.Add("102","斩月攻击");
			SkillName.Add("103","斩月刺击");
			SkillName.Add("107","穿刺地钉");
		}
		else
		{
			SkillName.Add("102","斩月攻杀");
			SkillName.Add("103","斩月刺杀");
			SkillName.Add("107","穿刺地钉");
		}
		SkillName.Add("101","初级剑法");
		SkillName.Add("104","弧月剑法");
		SkillName.Add("105","力量冲撞");
		SkillName.Add("106","烈火斩");
		SkillName.Add("108","抗魔心法");

		SkillName.Add("401","小炎球术");
		SkillName.Add("402","天元拒");
		SkillName.Add("403","诱惑之光");
		SkillName.Add("404","地狱火");
		SkillName.Add("405","怒雷天噬");
		SkillName.Add("406","魔力穿梭");
		SkillName.Add("407","大火球");
		SkillName.Add("408","炎球爆裂");
		SkillName.Add("409","烈焰火网");
		SkillName.Add("410","黑狱激光");
		SkillName.Add("411","镇狱狂雷");
		SkillName.Add("412","灵力护盾");
		SkillName.Add("413","圣言术");
		SkillName.Add("414","大冰咆哮");

		SkillName.Add("501","小圣疗术");
		SkillName.Add("502","念力无限");
		SkillName.Add("503","蛊毒术");
		SkillName.Add("504","乾坤火符");
		SkillName.Add("505","多元召唤");
		SkillName.Add("506","隐形遁");
		SkillName.Add("507","群体隐形遁");
		SkillName.Add("508","乾坤魔御术");
		SkillName.Add("509","乾坤防御术");
		SkillName.Add("510","心灵启示");
		SkillName.Add("511","困魔咒");
		SkillName.Add("512","群体圣疗术");
		SkillName.Add("513","无极召唤");
		SkillName.Add("514","群体施蛊术");

		SkillName.Add("900","雷光火雨");
		SkillName.Add("901","开天辟地");
		SkillName.Add("902","玄冰穿刺");
	}
	/// <summary>
	/// Matches the same three ids as SkillUtil.IsUtimateSkill; a change to one list needs the same
	/// change in the other.
	/// </summary>
	public static bool isUltimate(int skill_id)
	{
		if (skill_id==106 || skill_id==414 || skill_id==514)
		{
			return true;
		}
		return false;
	}
	public static bool isNormalAttackOrPick(int skill_id)
	{
		if (skill_id==100 || skill_id==800)
		{
			return true;
		}
		return false;
	}
}
