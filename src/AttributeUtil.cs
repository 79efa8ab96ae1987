/*
 * Holds a star-level table and two helpers: GetStatTest maps an id to a colour-tagged title, and
 * hasRingEffect reads one flag digit counted from the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttributeUtil
{
    /// <summary>
    /// Maps each key from 5 to 10 onto the value two higher.
    /// </summary>
    public static Dictionary<int, int> starLevelDictionary = new Dictionary<int, int>()
    {
        {5, 7},
        {6, 8},
        {7, 9},
        {8, 10},
        {9, 11},
        {10, 12}
    };

    public string GetStatTest(int id, InterMsg.InterGhost interGhost)
    {
        // The whole table is built on every call, so interGhost must be non-null for any id; an
        // unlisted id throws KeyNotFoundException. Entry 100 shows the percent times 100, e.g.
        // 0.15 gives 15%.
        Dictionary<int, string> statTestDictionary = new Dictionary<int, string>()
		{
			{1,"[f29e0c]元神" + interGhost.yuanshenlevel.ToString() + "级[-]"},
			{2,"[f29e0c]VIP会员[-]"},
			{3,"[f29e0c]行会老大[-]"},
			{4,"[f29e0c]大富翁[-]"},
			{5,"[f29e0c]大财神[-]"},
			{6,"[f29e0c]富甲天下[-]"},
			{7,"[f29e0c]五芒星耀[-]"},
			{8,"[f29e0c]六合凤翼[-]"},
			{9,"[f29e0c]七曜龙焰[-]"},
            {10,"[f29e0e]八面威风[-]"},
            {11,"[f29e0e]九天揽月[-]"},
            {12,"[f29e0e]十方俱灭[-]"},
            {100, "[f29e0e]全身强化" + interGhost.mUpgradeCount + "级\n追加强化属性" 
                    + Global.mInterClient.GetCompleteUpgradePercent(interGhost.mUpgradeCount) * 100 + "%[-]"},
            {50103,"[f29e0c]麻痹神戒[-]"},
            {50104,"[f29e0c]护身神戒[-]"},
            {50105,"[f29e0c]复活神戒[-]"},
            {50107,"[f29e0c]反击神戒[-]"},
            {50108,"[f29e0c]隐身神戒[-]"},
            {50109,"[f29e0c]嗜血神戒[-]"},
            {50110,"[f29e0c]幸运神戒[-]"},
            {50111,"[f29e0c]暴击神戒[-]"}
        };
        return statTestDictionary[id];
    }

    //判断神戒特效字符串最靠后数第rightPosition个是否有效果
    public bool hasRingEffect(string flags, int rightPosition)
    {
        // Counting from 1 at the last character: for "0101", 1 reads '1' (true), 2 reads '0'
        // (false), and 5 exceeds the length (false).
        return flags.Length >= rightPosition && flags[flags.Length - rightPosition] == '1';
    }



}
