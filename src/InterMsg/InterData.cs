using System;
using System.Collections.Generic;

namespace InterMsg
{
    // A table keyed by number (item position, skill id) as the game reads it: object keys and values,
    // the int indexer hands the value out typed.
    public class InterTable<T> : Dictionary<object, object>
    {
        public T this[int key]
        {
            get { return (T)base[key]; }
            set { base[key] = value; }
        }
    }

    // Items keyed by position (bag 0.., equipment negative, depot, trade ...).
    public class InterItemTable : InterTable<InterItem> { }

    // An actor on the map (player, monster, NPC, dropped item) as the server describes it.
    public class InterGhost
    {
        public uint mID;
        public int mType;
        public string mName = string.Empty;
        public string mNamePre = string.Empty;
        public string mNamePro = string.Empty;
        public int mNameColor;
        public int mX;
        public int mY;
        public int mDir;
        public int mLevel;
        public int mRebornLevel;
        public int mHp;
        public int mMaxHp;
        public int mMp;
        public int mMaxMp;
        public int mDead;
        public int mGhostJob;
        public int mGhostGender;
        public int mCloth;
        public int mWeapon;
        public int mWing;
        public int mMount;
        public int mTeXiao;
        public int mEquipEffect;
        public int mVip;
        public int mAllce;
        public int mGemStone;
        public int mUpgradeCount;
        public int mGameMoney;
        public int mPKState;
        public int mPKValue;
        public int mGroupID;
        public int mTeamID;
        public string mTeamName = string.Empty;
        public string mGuildName = string.Empty;
        public int mGuildTitle;
        public List<int> mTitles = new List<int>();     // the titles worn (ids of title.json), INTER_PLAYER_TITLE
        public uint mMapItemOwner;
        public int mMapItemType;
        public int yuanshenlevel;
        public int yuanshenhplevel;
        public int yuanshenaclevel;
        public int yuanshenmaclevel;
        public int yuanshenpower1level;
        public int yuanshenpower2level;
        public Dictionary<int, InterStatus> mStatus = new Dictionary<int, InterStatus>();
        public InterItemTable mInfoItems = new InterItemTable();
        public InterMount mInfoMounts;
        public List<InterGoods> mNpcGoods = new List<InterGoods>();
    }

    // A character of the account: an entry of the character list, and the hero once loaded.
    public class InterChar : InterGhost
    {
        public int mJob;
        public int mGender;
        public int mArea;
        public int mLoadtime;
        public int mAttackMode;
        public int mExperience;
        public int mExperienceNext;
        public int mVCoin;
        public int mVCoinBind;
        public int mGameMoneyBind;
        public int mRunePiece;
        public int mShenshi;
        public int mLuckyValue;
        public int mAccuracy;
        public int mDodge;
        public int mCritRate;
        public int mAC;
        public int mMaxAC;
        public int mMAC;
        public int mMaxMAC;
        public int mDC;
        public int mMaxDC;
        public int mMC;
        public int mMaxMC;
        public int mSC;
        public int mMaxSC;
        public int mGuildSet;
        public string mTradeTarget = string.Empty;
        public int mTradeDesLevel;
        public int mTradeVcoin;
        public int mTradeGameMoney;
        public int mTradeDesVcoin;
        public int mTradeDesGameMoney;
        public int mTradeDesSubmit;
        public InterItemTable mItems = new InterItemTable();
        public InterItemTable mDesTradeItems = new InterItemTable();
        public InterTable<InterSkill> mSkills = new InterTable<InterSkill>();
        public Dictionary<int, object> mAchList = new Dictionary<int, object>();
        public Dictionary<object, object> mFriends = new Dictionary<object, object>();
        public Dictionary<object, object> mGroupMembers = new Dictionary<object, object>();
        public InterMount mMounts = new InterMount();
    }

    // The map the hero is on and the actors the server has shown there.
    public class InterMap
    {
        public string mMap_ID = string.Empty;
        public string mName = string.Empty;
        public string mMapFile = string.Empty;
        public int mNotmount;
        public bool mRunPlayer;
        public bool mRunMonster;
        public List<int[]> mSafeAreas = new List<int[]>();
        public List<InterMapConn> mConn = new List<InterMapConn>();
        public List<InterMapMiniNpc> mMiniNpc = new List<InterMapMiniNpc>();
        public Dictionary<string, InterGhost> mGhosts = new Dictionary<string, InterGhost>();
        public Dictionary<uint, InterGhost> mMiniGhosts = new Dictionary<uint, InterGhost>();

        // mSafeAreas: rectangles {x0, y0, x1, y1} in logic cells, inclusive.
        public bool IsInSafeArea(int x, int y)
        {
            lock (mSafeAreas)
            {
                foreach (int[] a in mSafeAreas)
                {
                    if (a != null && a.Length >= 4 && x >= a[0] && y >= a[1] && x <= a[2] && y <= a[3])
                        return true;
                }
            }
            return false;
        }
    }

    // A way out of the current map: stepping on (mFromX, mFromY) takes the hero to mDesMapID.
    public class InterMapConn
    {
        public int mFromX;
        public int mFromY;
        public string mDesMapID = string.Empty;
    }

    // An NPC shown on the mini map.
    public class InterMapMiniNpc
    {
        public uint mID;
        public string mName = string.Empty;
        public int mX;
        public int mY;
    }

    public class InterStatus
    {
        public int dura;
        public int param;
    }

    public class InterEquipWindow
    {
        public int mPosition;
        public int mLevel;
    }

    public class InterGoods
    {
        public int good_id;
        public int type_id;
        public int pos;
        public int number;
        public int price;
        public int price_type;
    }

    public class InterGuild
    {
        public string mName = string.Empty;
        public string mMasterName = string.Empty;
        public int mLevel;
        public int mDonation;
        public int mMemberNumber;
        public int Member_Max;
        public int guild_set;
        public Dictionary<object, object> mRealMembers = new Dictionary<object, object>();
        public Dictionary<object, object> mEnteringMembers = new Dictionary<object, object>();
    }

    public class InterSkill
    {
        public int mTypeID;
        public int mLevel;
        public int mExp;
        public int mParam1;

        // Skills that strike the cell next to the caster: the normal attack (100) and the warrior's
        // skills (101-199) but his 天火 (106), which like the other jobs' last skills is cast at a spot.
        public static bool IsNearSkill(int skillType)
        {
            return skillType >= 100 && skillType < 200 && skillType != 106;
        }
    }

    public class InterSkillDef
    {
        public int mTypeID;
        public string mName = string.Empty;
        public int spell;
        public int spell_def;
        public int L1_need;
        public int L1_train;
        public int L2_need;
        public int L2_train;
        public int L3_need;
        public int L3_train;
    }

    public class InterMount
    {
        public int mTypeId;
        public int mUExp;
        public int mAdd_hp;
        public int mAdd_ac;
        public int mAdd_acmax;
        public int mAdd_mac;
        public int mAdd_macmax;
        public int mAdd_dc;
        public int mAdd_dcmax;
        public int mAdd_mc;
        public int mAdd_mcmax;
        public int mAdd_sc;
        public int mAdd_sc_max;
        public int mAdd_comat_effectiveness;
    }

    public class InterMountDef
    {
        public int mType_id;
        public int mUp_to_type_id;
        public string mName = string.Empty;
        public string mDesp = string.Empty;
        public int mResource_id;
        public int mGrade;
        public int mNextExp;
        public int mCoin_id;
        public int mNeed_player_level;
        public int mAdd_hp;
        public int mAdd_mp;
        public int mAdd_ac;
        public int mAdd_acmax;
        public int mAdd_mac;
        public int mAdd_macmax;
        public int mAdd_dc;
        public int mAdd_dcmax;
        public int mAdd_mc;
        public int mAdd_mcmax;
        public int mAdd_sc;
        public int mAdd_sc_max;
        public int mAdd_Speed;
        public int mAdd_comat_effectiveness;

        // Mount type ids carry the phase in their leading digits (phase * 10000000 + grade * 1000 + ...).
        public static int GetPhase(int typeId)
        {
            return typeId / 10000000;
        }
    }

    // 灵魂锁链: an equipment in slot selfPos links with the item named needName in slot needPos.
    public class LingHunSuoLianDef
    {
        public int selfPos;
        public int needPos;
        public string needName = string.Empty;
    }

    public class LingHunSuoLianMaxDef
    {
        public int group;
        public int flag;
        public Dictionary<int, int> valueDic = new Dictionary<int, int>();
    }
}
