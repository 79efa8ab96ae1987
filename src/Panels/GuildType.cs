// 公会列表中的一个公会（由 InterGuild 生成，GuildComparerUp/Down 按各项排序）
public class GuildType
{
	public string Name;			// 公会名
	public int Level;			// 等级
	public int Fanrong;			// 繁荣度
	public int Renshu;			// 人数
	public int MaxRenshu;		// 人数上限
	public int Paiming;			// 列表中的排名
	public string Mastername;	// 会长
	public int Guildset;		// 1 自动批准申请

	public GuildType(string name, int level, int fanrong, int renshu, int maxRenshu, int paiming, string mastername, int guildset)
	{
		Name = name;
		Level = level;
		Fanrong = fanrong;
		Renshu = renshu;
		MaxRenshu = maxRenshu;
		Paiming = paiming;
		Mastername = mastername;
		Guildset = guildset;
	}
}
