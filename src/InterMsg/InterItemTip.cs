using System;
using System.Collections.Generic;
using System.Text;

namespace InterMsg
{
    // Item tips: the text ItemTipPanel lays out, one entry per section (Name, Power, Need, UpgradeCount,
    // Dissipative, Attribute, LingHunSuoLian, ShenQi, Strengthen, Stone, SellPrice, Desp). NGUI colour
    // codes; "Need" holds its lines separated by '_'.
    public partial class InterClient
    {
        static readonly string[] QualityColor = { "[ffffff]", "[00b1ff]", "[f100ff]", "[fffa00]", "[ff8400]", "[ff0000]" };
        static readonly Dictionary<int, string> JobName = new Dictionary<int, string> { { 100, "战士" }, { 101, "法师" }, { 102, "道士" } };

        // Extra share of the strengthen bonuses given by a whole-body strengthen level: 2% a level.
        public float GetCompleteUpgradePercent(int upgradeCount)
        {
            return Math.Max(0, upgradeCount) * 0.02f;
        }

        // item may be null (a description only); other/otherDef is the equipped item it is compared
        // with when compare is set; shop leaves out the sell price; strong adds the strengthen bonuses;
        // targetId is the owner when it is another player (-1: the hero).
        public Dictionary<string, string> ItemTip(InterItem item, InterItemDef def, InterItem other, InterItemDef otherDef, bool compare, bool shop, bool strong, int targetId)
        {
            Dictionary<string, string> tip = new Dictionary<string, string>();
            if (def == null)
                return tip;
            string color = QualityColor[Math.Max(0, Math.Min(QualityColor.Length - 1, def.mQuality))];
            tip["Name"] = color + def.GetInterItemName(item) + "[-]";

            int power = item != null && item.mComat_effectiveness > 0 ? item.mComat_effectiveness : def.mComatEffectiveness;
            if (power > 0)
            {
                string p = "战斗力 " + power;
                if (compare && otherDef != null)
                {
                    int otherPower = other != null && other.mComat_effectiveness > 0 ? other.mComat_effectiveness : otherDef.mComatEffectiveness;
                    if (power != otherPower)
                        p += power > otherPower ? " [00ff00]↑" + (power - otherPower) + "[-]" : " [ff0000]↓" + (otherPower - power) + "[-]";
                }
                tip["Power"] = p;
            }

            InterChar hero = mMainCharacter;
            List<string> need = new List<string>();
            if (def.mNeedParam > 0)
                need.Add((targetId < 0 && hero.mLevel < def.mNeedParam ? "[ff0000]" : "[ffffff]") + "需要等级：" + def.mNeedParam + "[-]");
            if (def.mNeedType != 0 && JobName.ContainsKey(def.mNeedType))
                need.Add((targetId < 0 && hero.mJob != def.mNeedType ? "[ff0000]" : "[ffffff]") + "需要职业：" + JobName[def.mNeedType] + "[-]");
            if (def.mNeedParam2 == InterDefine.GENDER_BOY || def.mNeedParam2 == InterDefine.GENDER_GIRL)
                need.Add((targetId < 0 && hero.mGender != def.mNeedParam2 ? "[ff0000]" : "[ffffff]") + "需要性别：" + (def.mNeedParam2 == InterDefine.GENDER_BOY ? "男" : "女") + "[-]");
            if (need.Count > 0)
                tip["Need"] = string.Join("_", need.ToArray());

            if (item != null && item.mUpgradeCount > 0)
                tip["UpgradeCount"] = "强化等级：+" + item.mUpgradeCount;
            if (InterItemDef.IsDissipative(def.mTypeID))
                tip["Dissipative"] = "数量：" + (item != null ? Math.Max(1, item.mZipNum) : 1);

            StringBuilder att = new StringBuilder();
            Line(att, "生命", def.mMaxHp, 0, item != null ? item.mAddHp : 0, 0);
            Line(att, "魔法", def.mMaxMp, 0, item != null ? item.mAddMp : 0, 0);
            Line(att, "攻击", def.mDC, def.mDCMax, item != null ? item.mAddDC : 0, item != null ? item.mAddDCMax : 0);
            Line(att, "魔法攻击", def.mMC, def.mMCMax, item != null ? item.mAddMC : 0, item != null ? item.mAddMCMax : 0);
            Line(att, "道术攻击", def.mSC, def.mSCMax, item != null ? item.mAddSC : 0, item != null ? item.mAddSCMax : 0);
            Line(att, "物理防御", def.mAC, def.mACMax, item != null ? item.mAddAC : 0, item != null ? item.mAddACMax : 0);
            Line(att, "魔法防御", def.mMAC, def.mMACMax, item != null ? item.mAddMAC : 0, item != null ? item.mAddMACMax : 0);
            if (def.mLuck != 0 || (item != null && item.mLuck != 0))
                att.Append("幸运：+").Append(item != null && item.mLuck != 0 ? item.mLuck : def.mLuck).Append('\n');
            if (def.mCritRate != 0)
                att.Append("暴击：").Append(def.mCritRate / 10f).Append("%\n");
            if (def.mDurationMax > 0)
                att.Append("持久：").Append(item != null ? item.mDuration : def.mDurationMax).Append('/').Append(item != null && item.mDuraMax > 0 ? item.mDuraMax : def.mDurationMax).Append('\n');
            if (att.Length > 0)
                tip["Attribute"] = att.ToString().TrimEnd('\n');

            if (item != null && targetId < 0)
            {
                string link = LingHunSuoLian(item.mPosition);
                if (link != null)
                    tip["LingHunSuoLian"] = link;
            }

            Dictionary<string, int> sq;
            lock (InterItemDef.shenqi)
                InterItemDef.shenqi.TryGetValue(def.mTypeID, out sq);
            if (sq != null && sq.ContainsKey("level"))
                tip["ShenQi"] = "[fffa00]神器 " + sq["level"] + "阶[-]";

            if (strong && item != null)
            {
                StringBuilder st = new StringBuilder();
                Line(st, "强化生命", item.mStrongHp, 0, 0, 0);
                Line(st, "强化魔法", item.mStrongMp, 0, 0, 0);
                Line(st, "强化攻击", item.mStrongDc, item.mStrongDcMax, 0, 0);
                Line(st, "强化魔攻", item.mStrongMc, item.mStrongMcMax, 0, 0);
                Line(st, "强化道攻", item.mStrongSc, item.mStrongScMax, 0, 0);
                Line(st, "强化物防", item.mStrongAc, item.mStrongAcMax, 0, 0);
                Line(st, "强化魔防", item.mStrongMac, item.mStrongMacMax, 0, 0);
                if (st.Length > 0)
                    tip["Strengthen"] = "[00ff00]" + st.ToString().TrimEnd('\n') + "[-]";
            }

            if (item != null)
            {
                List<string> stones = new List<string>();
                foreach (int s in new int[] { item.mStone1, item.mStone2, item.mStone3, item.mStone4 })
                {
                    if (s <= 0)
                        continue;
                    InterItemDef sd;
                    lock (mItemDesp2)
                        mItemDesp2.TryGetValue(s, out sd);
                    stones.Add(sd != null ? sd.mName : s.ToString());
                }
                if (stones.Count > 0)
                    tip["Stone"] = "宝石：" + string.Join("、", stones.ToArray());
            }

            if (!shop && def.mPrice > 0)
                tip["SellPrice"] = "出售价格：" + def.mPrice;
            if (!string.IsNullOrEmpty(def.mDesp))
                tip["Desp"] = def.mDesp;
            return tip;
        }

        static void Line(StringBuilder sb, string label, int min, int max, int addMin, int addMax)
        {
            if (min == 0 && max == 0 && addMin == 0 && addMax == 0)
                return;
            sb.Append(label).Append("：").Append(min);
            if (max != 0)
                sb.Append('-').Append(max);
            if (addMin != 0 || addMax != 0)
            {
                sb.Append(" [00ff00](+").Append(addMin);
                if (addMax != 0)
                    sb.Append('-').Append(addMax);
                sb.Append(")[-]");
            }
            sb.Append('\n');
        }

        // 灵魂锁链 of the equipment in slot pos: lit when the hero wears the named item in the linked slot;
        // the max def of that slot (group) for the number lit (flag) adds its bonuses (ExtraType -> value).
        string LingHunSuoLian(int pos)
        {
            List<string> lines = new List<string>();
            int litCount = 0;
            lock (mLingHunSuoLianDefs)
            {
                foreach (LingHunSuoLianDef d in mLingHunSuoLianDefs)
                {
                    if (d.selfPos != pos)
                        continue;
                    bool lit = false;
                    InterItemTable items = mMainCharacter.mItems;
                    lock (items)
                    {
                        object o;
                        InterItemDef nd = null;
                        if (items.TryGetValue(d.needPos, out o) && o is InterItem)
                            lock (mItemDesp2)
                                mItemDesp2.TryGetValue(((InterItem)o).mTypeID, out nd);
                        lit = nd != null && nd.mName == d.needName;
                    }
                    if (lit)
                        litCount++;
                    lines.Add((lit ? "[00ff00]" : "[808080]") + "灵魂锁链：" + d.needName + "[-]");
                }
            }
            lock (mLingHunSuoLianMaxDefs)
                foreach (LingHunSuoLianMaxDef m in mLingHunSuoLianMaxDefs)
                    if (litCount > 0 && m.group == pos && m.flag == litCount)
                        foreach (KeyValuePair<int, int> kv in m.valueDic)
                        {
                            InterItemExtraInfo.ExtraType t = (InterItemExtraInfo.ExtraType)kv.Key;
                            string n;
                            lines.Add("[00ff00]" + (InterItemExtraInfo.ExtraTypeName.TryGetValue(t, out n) ? n : kv.Key.ToString())
                                + " +" + (InterItemExtraInfo.TypeUnitIsPer(t) ? kv.Value / 10f + "%" : kv.Value.ToString()) + "[-]");
                        }
            return lines.Count > 0 ? string.Join("\n", lines.ToArray()) : null;
        }
    }
}
