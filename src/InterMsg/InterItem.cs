using System;
using System.Collections.Generic;

namespace InterMsg
{
    // An item the hero (or another player) holds, at mPosition.
    public class InterItem
    {
        public int mTypeID;
        public int mPosition;
        public int mSubType;
        public int mIconID;
        public int mItemlevel;
        public int mItemexp;
        public int mItemFlags;
        public int mLuck;
        public int mDuration;
        public int mDuraMax;
        public int mZipNum;
        public int mProtect;
        public int mCritRate;
        public int mComat_effectiveness;
        public int mUpgradeCount;
        public int mAddHp;
        public int mAddMp;
        public int mAddAC;
        public int mAddACMax;
        public int mAddMAC;
        public int mAddMACMax;
        public int mAddDC;
        public int mAddDCMax;
        public int mAddMC;
        public int mAddMCMax;
        public int mAddSC;
        public int mAddSCMax;
        public int mStone1;
        public int mStone2;
        public int mStone3;
        public int mStone4;
        public int mStrongHp;
        public int mStrongMp;
        public int mStrongAc;
        public int mStrongAcMax;
        public int mStrongMac;
        public int mStrongMacMax;
        public int mStrongDc;
        public int mStrongDcMax;
        public int mStrongMc;
        public int mStrongMcMax;
        public int mStrongSc;
        public int mStrongScMax;
        public int mWashPrayAdd;
        public int mWashPrayflags;
        public int rankAttrFlag;
        public int rankValue;
        public int show_flags;
        public int activeFlag;
        public int mTalisman_level;
        public int mTalisman_hp;
        public int mTalisman_ac;
        public int mTalisman_acm;
        public int mTalisman_mac;
        public int mTalisman_macm;
        public int mTalisman_dc;
        public int mTalisman_dcm;
        public int mTalisman_mc;
        public int mTalisman_mcm;
        public int mTalisman_sc;
        public int mTalisman_scm;
        // rune attributes: InterItemExtraInfo.ExtraType -> value (percent types in tenths of a percent)
        public Dictionary<int, string> mExtraAttr = new Dictionary<int, string>();
    }

    // The description of an item type (InterClient.mItemDesp2). Item type ids group by typeId / 10000:
    // 1 consumables, 2-12 equipment slots, 13 gem stones, 15 runes, 19-24 spirit (灵装) equipment,
    // 31 wings, 42 fashion clothes, 43 fashion weapons, 61-64 mount equipment.
    public class InterItemDef
    {
        public int mTypeID;
        public string mName = string.Empty;
        public string mDesp = string.Empty;
        public int mIconID;
        public int mInnerID;
        public int mResourceID;
        public int mQuality;
        public int mPrice;
        public int mHoldType;
        public int mNeedType;
        public int mNeedParam;
        public int mNeedParam2;
        public int SubType;
        public int ZipType;
        public int mLuck;
        public int mDurationMax;
        public int mCritRate;
        public int mComatEffectiveness;
        public int mMaxHp;
        public int mMaxMp;
        public int mAC;
        public int mACMax;
        public int mMAC;
        public int mMACMax;
        public int mDC;
        public int mDCMax;
        public int mMC;
        public int mMCMax;
        public int mSC;
        public int mSCMax;
        public List<InterItemPlusDef> mPlusA = new List<InterItemPlusDef>();
        // {"type": .., "level": ..} when this type is a 神器; registered into shenqi on arrival
        public Dictionary<string, int> mShenqi;

        public static Dictionary<int, Dictionary<string, int>> shenqi = new Dictionary<int, Dictionary<string, int>>();
        static int sBagSize = 49;

        public static int BagSize() { return sBagSize; }
        public static void SetBagSize(int size) { if (size > 0) sBagSize = size; }
        public static bool IsPosInBag(int pos) { return pos >= 0 && pos < sBagSize; }

        static int Kind(int typeId) { return typeId / 10000; }
        public static bool IsDissipative(int typeId) { return Kind(typeId) == 1; }
        public static bool IsDrug(int typeId) { return Kind(typeId) == 1 && typeId % 10000 < 100; }
        public static bool IsEquipment(int typeId) { int k = Kind(typeId); return k >= 2 && k <= 12; }
        public static bool IsCloth(int typeId) { return Kind(typeId) == 3; }
        public static bool IsGemStone(int typeId) { return Kind(typeId) == 13; }
        public static bool IsRune(int typeId) { return Kind(typeId) == 15; }
        public static bool IsMagicEquipment(int typeId) { int k = Kind(typeId); return k >= 19 && k <= 24; }
        public static bool IsWingEquip(int typeId) { return Kind(typeId) == 31; }
        public static bool IsfashionCloth(int typeId) { return Kind(typeId) == 42; }
        public static bool IsfashionWeapon(int typeId) { return Kind(typeId) == 43; }
        public static bool Isshenqi(int typeId) { lock (shenqi) return shenqi.ContainsKey(typeId); }

        // The item's name as shown: renamed grade and strengthen level included.
        public string GetInterItemName(InterItem item)
        {
            if (item == null)
                return mName;
            string name = ReplaceRepName(mName, item.rankAttrFlag);
            return item.mUpgradeCount > 0 ? name + " +" + item.mUpgradeCount : name;
        }

        // A renamed (整容) item shows its grade after the name: "name·N".
        public static string ReplaceRepName(string name, int repStatus)
        {
            if (repStatus <= 0 || string.IsNullOrEmpty(name))
                return name;
            return name + "·" + repStatus;
        }
    }

    // One level of a medal (勋章): what it needs and what it adds.
    public class InterItemPlusDef
    {
        public int mNeedType;
        public int mNeedParam1;
        public int mNeedParam2;
        public int mComatEffectiveness;
        public int MaxHP;
        public int mAC;
        public int mACMax;
        public int mMAC;
        public int mMACMax;
        public int mDC;
        public int mDCMax;
        public int mMC;
        public int mMCMax;
        public int mSC;
        public int mSCMax;
    }

    // Rune (符文) attributes. A ranged attribute comes as a pair (low, high) that map to each other;
    // a single or percent attribute maps to itself. Percent values are in tenths of a percent.
    public class InterItemExtraInfo
    {
        public enum ExtraType
        {
            Extra_None = 0,
            Extra_HP = 1,
            Extra_MP = 2,
            Extra_DC = 3,
            Extra_DCMax = 4,
            Extra_MC = 5,
            Extra_MCMax = 6,
            Extra_SC = 7,
            Extra_SCMax = 8,
            Extra_AC = 9,
            Extra_ACMax = 10,
            Extra_MAC = 11,
            Extra_MACMax = 12,
            Extra_Crit = 13,
            Extra_JinGang = 14,
            Extra_ChuanCi = 15,
            Extra_LianJi = 16,
        }

        public static Dictionary<ExtraType, string> ExtraTypeName = new Dictionary<ExtraType, string>
        {
            { ExtraType.Extra_HP, "气血" }, { ExtraType.Extra_MP, "魔法" },
            { ExtraType.Extra_DC, "攻击" }, { ExtraType.Extra_DCMax, "攻击" },
            { ExtraType.Extra_MC, "魔法攻击" }, { ExtraType.Extra_MCMax, "魔法攻击" },
            { ExtraType.Extra_SC, "道术攻击" }, { ExtraType.Extra_SCMax, "道术攻击" },
            { ExtraType.Extra_AC, "物理防御" }, { ExtraType.Extra_ACMax, "物理防御" },
            { ExtraType.Extra_MAC, "魔法防御" }, { ExtraType.Extra_MACMax, "魔法防御" },
            { ExtraType.Extra_Crit, "暴击" }, { ExtraType.Extra_JinGang, "金刚" },
            { ExtraType.Extra_ChuanCi, "穿刺" }, { ExtraType.Extra_LianJi, "连击" },
        };

        // Short names for the rune shop lists.
        public static Dictionary<ExtraType, string> ExtraTypeName2 = new Dictionary<ExtraType, string>
        {
            { ExtraType.Extra_HP, "血" }, { ExtraType.Extra_MP, "魔" },
            { ExtraType.Extra_DC, "攻" }, { ExtraType.Extra_DCMax, "攻" },
            { ExtraType.Extra_MC, "魔攻" }, { ExtraType.Extra_MCMax, "魔攻" },
            { ExtraType.Extra_SC, "道攻" }, { ExtraType.Extra_SCMax, "道攻" },
            { ExtraType.Extra_AC, "物防" }, { ExtraType.Extra_ACMax, "物防" },
            { ExtraType.Extra_MAC, "魔防" }, { ExtraType.Extra_MACMax, "魔防" },
            { ExtraType.Extra_Crit, "暴击" }, { ExtraType.Extra_JinGang, "金刚" },
            { ExtraType.Extra_ChuanCi, "穿刺" }, { ExtraType.Extra_LianJi, "连击" },
        };

        public static ExtraType GetMappingType(ExtraType type)
        {
            int t = (int)type;
            if (t >= (int)ExtraType.Extra_DC && t <= (int)ExtraType.Extra_MACMax)
                return t % 2 == 1 ? (ExtraType)(t + 1) : ExtraType.Extra_None;    // a range shows once, from its min: min-max
            if (t >= (int)ExtraType.Extra_HP && t <= (int)ExtraType.Extra_LianJi)
                return type;
            return ExtraType.Extra_None;
        }

        public static bool TypeUnitIsPer(ExtraType type)
        {
            return type >= ExtraType.Extra_Crit && type <= ExtraType.Extra_LianJi;
        }

        // Main attributes of a rune are those its description gives a base value for.
        public static bool IsMainAtt(ExtraType type, InterItemDef def)
        {
            if (def == null)
                return false;
            switch (type)
            {
                case ExtraType.Extra_HP: return def.mMaxHp != 0;
                case ExtraType.Extra_MP: return def.mMaxMp != 0;
                case ExtraType.Extra_DC: case ExtraType.Extra_DCMax: return def.mDC != 0 || def.mDCMax != 0;
                case ExtraType.Extra_MC: case ExtraType.Extra_MCMax: return def.mMC != 0 || def.mMCMax != 0;
                case ExtraType.Extra_SC: case ExtraType.Extra_SCMax: return def.mSC != 0 || def.mSCMax != 0;
                case ExtraType.Extra_AC: case ExtraType.Extra_ACMax: return def.mAC != 0 || def.mACMax != 0;
                case ExtraType.Extra_MAC: case ExtraType.Extra_MACMax: return def.mMAC != 0 || def.mMACMax != 0;
                case ExtraType.Extra_Crit: return def.mCritRate != 0;
                default: return false;
            }
        }
    }
}
