/*
 * Sorts guilds in ascending order by one field chosen at construction, comparing x against y with
 * each field's own CompareTo.
 */
using System;
using System.Collections.Generic;

public class GuildComparerUp : IComparer<GuildType>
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
    public GuildComparerUp(ComparerType type)
    {
        this.type = type;
    }
   


    public int Compare(GuildType x, GuildType y)
    {
        switch (type)
        {
            case ComparerType.Name:
                return x.Name.CompareTo(y.Name);
            case ComparerType.Level:
                // With x.Level 3 and y.Level 7 the result is negative, so x sorts first.
                return x.Level.CompareTo(y.Level);
            case ComparerType.Fanrong:
                return x.Fanrong.CompareTo(y.Fanrong);
            case ComparerType.Renshu:
                return x.Renshu.CompareTo(y.Renshu);
            case ComparerType.Mastername:
                return x.Mastername.CompareTo(y.Mastername);
            // An undefined enum value falls back to ascending name order.
            default:
                return x.Name.CompareTo(y.Name);
        }
    }
}
