using System.Collections.Generic;

// 公会成员列表中的一个成员
public class MemberType
{
	public string Name;			// 昵称
	public int Level;			// 等级
	public int Gongxian;		// 贡献
	public int Zhiwei;			// 职位：1000 会长 200 长老 102 会员
	public string Zuijin;		// 最近登录日期
	public int RebornLevel;		// 转生等级

	public MemberType(string name, int level, int gongxian, int zhiwei, string zuijin, int rebornLevel)
	{
		Name = name;
		Level = level;
		Gongxian = gongxian;
		Zhiwei = zhiwei;
		Zuijin = zuijin;
		RebornLevel = rebornLevel;
	}
}

// 成员升序
public class MemberComparerUp : IComparer<MemberType>
{
	public enum ComparerType
	{
		Name = 0,
		Level,
		Gongxian,
		Zhiwei,
	}
	private ComparerType type;
	public MemberComparerUp(ComparerType type)
	{
		this.type = type;
	}

	public virtual int Compare(MemberType x, MemberType y)
	{
		switch (type)
		{
			case ComparerType.Level:
				return x.Level.CompareTo(y.Level);
			case ComparerType.Gongxian:
				return x.Gongxian.CompareTo(y.Gongxian);
			case ComparerType.Zhiwei:
				return x.Zhiwei.CompareTo(y.Zhiwei);
			default:
				return x.Name.CompareTo(y.Name);
		}
	}
}

// 成员降序：升序的比较，两边对调（ComparerType 同 MemberComparerUp.ComparerType）
public class MemberComparerDown : MemberComparerUp
{
	public MemberComparerDown(ComparerType type) : base(type)
	{
	}

	public override int Compare(MemberType x, MemberType y)
	{
		return base.Compare(y, x);
	}
}
