/*
 * Sorts guilds in descending order by one field chosen at construction, by comparing y against x.
 */
using System;
using System.Collections.Generic;

public class GuildComparerDown : IComparer<GuildType>
{
    public enum ComparerType
    {
        Name = 0,
        Level,
        Fanrong,
        Renshu,
        Mastername,
    }
    private ComparerType type;
    public GuildComparerDown(ComparerType type)
    {
        this.type = type;
    }
   


    public int Compare(GuildType x, GuildType y)
    {
        switch (type)
        {
            case ComparerType.Name:
                return y.Name.CompareTo(x.Name);
            case ComparerType.Level:
                // Swapping the operands reverses the natural order: with x.Level 3 and y.Level 7
                // the result is positive, so x sorts after y.
                return y.Level.CompareTo(x.Level);
            case ComparerType.Fanrong:
                return y.Fanrong.CompareTo(x.Fanrong);
            case ComparerType.Renshu:
                return y.Renshu.CompareTo(x.Renshu);
            case ComparerType.Mastername:
                return y.Mastername.CompareTo(x.Mastername);
            // Any value outside the enum falls back to descending name order.
            default:
                return y.Name.CompareTo(x.Name);
        }
    }
}
