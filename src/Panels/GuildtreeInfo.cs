// 公会神树祈福的数据（窗口 85 的消息，字段以 | 分隔）
//   talkid 1 全部：树等级|成长值|1级成长|2级成长|3级成长|绑元祈福花费|元宝祈福花费|绑元祈福次数|绑元祈福次数上限|已领奖励(1)|免费祈福倒计时(秒)|领奖倒计时(秒)|奖励物品|奖励数量
//   talkid 2 免费祈福：树等级|成长值|免费祈福倒计时
//   talkid 3 绑元祈福：树等级|成长值|绑元祈福次数
//   talkid 4 元宝祈福：树等级|成长值
//   talkid 5 暴击：树等级|成长值|暴击倍数
//   talkid 6 领奖：已领奖励|领奖倒计时|奖励数量
public class GuildtreeInfo
{
	public int treeLv;				// 0 萌芽 1 成萌 2 繁茂 3 参天
	public int grow;				// 当前成长值
	public int grow1;				// 升到 1、2、3 级的成长值
	public int grow2;
	public int grow3;
	public int needBindGold;
	public int needGold;
	public int bindParyCount;
	public int bindParyMaxCount;
	public int isCanGetReward;		// 1 已领取
	public int freeWaterCountdown;
	public int countDowm;
	public int rewardId;
	public int rewardNum;
	public int ElevateGrow;			// 最近一次祈福的暴击倍数

	public void Parse(string content)
	{
		string[] f = Global.SplitString(content, '|');
		int i = 0;
		treeLv = ToInt(f, i++);
		grow = ToInt(f, i++);
		grow1 = ToInt(f, i++);
		grow2 = ToInt(f, i++);
		grow3 = ToInt(f, i++);
		needBindGold = ToInt(f, i++);
		needGold = ToInt(f, i++);
		bindParyCount = ToInt(f, i++);
		bindParyMaxCount = ToInt(f, i++);
		isCanGetReward = ToInt(f, i++);
		freeWaterCountdown = ToInt(f, i++);
		countDowm = ToInt(f, i++);
		rewardId = ToInt(f, i++);
		rewardNum = ToInt(f, i++);
	}

	/// <summary>部分更新，part 为消息的 talkid</summary>
	public void ParsePartAtt(int part, string content)
	{
		string[] f = Global.SplitString(content, '|');
		if (part == 6)
		{
			isCanGetReward = ToInt(f, 0);
			countDowm = ToInt(f, 1);
			rewardNum = ToInt(f, 2);
			return;
		}
		treeLv = ToInt(f, 0);
		grow = ToInt(f, 1);
		switch (part)
		{
			case 2:
				freeWaterCountdown = ToInt(f, 2);
				break;
			case 3:
				bindParyCount = ToInt(f, 2);
				break;
			case 5:
				ElevateGrow = ToInt(f, 2);
				break;
		}
	}

	private static int ToInt(string[] fields, int index)
	{
		int value = 0;
		if (index < fields.Length)
		{
			int.TryParse(fields[index].Trim(), out value);
		}
		return value;
	}
}
