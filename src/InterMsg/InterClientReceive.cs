using System;
using System.Collections.Generic;
using System.Text.Json;

namespace InterMsg
{
    // What each server message carries, what it changes here and what its event hands on.
    // Events not listed hand on their data untyped (InterJson.Untyped).
    public partial class InterClient
    {
        Dictionary<string, Func<JsonElement, object>> Handlers()
        {
            Dictionary<string, Func<JsonElement, object>> h = new Dictionary<string, Func<JsonElement, object>>();

            // login
            h["INTER_YOUKE_SESSIONID"] = d => mSessionID = InterJson.To<string>(d) ?? string.Empty;
            h["INTER_LIST_CHARACTER"] = d =>
            {
                List<InterChar> list = InterJson.To<List<InterChar>>(d) ?? new List<InterChar>();
                lock (mCharList) { mCharList.Clear(); mCharList.AddRange(list); }
                return mCharList;
            };
            h["INTER_CREATE_CHARACTER"] = d =>
            {
                Dictionary<string, object> res = InterJson.To<Dictionary<string, object>>(d) ?? new Dictionary<string, object>();
                JsonElement c;
                if (d.TryGetProperty("char", out c) && c.ValueKind == JsonValueKind.Object)
                    lock (mCharList) mCharList.Add(InterJson.To<InterChar>(c));
                return res;
            };
            h["INTER_CHARACTER_LOAD"] = d =>
            {
                InterChar hero = InterJson.To<InterChar>(d) ?? new InterChar();
                mMainCharacter = hero;
                return hero;
            };
            h["INTER_LOAD_PLAYSETTING"] = d =>
            {
                JsonElement v;
                if (d.TryGetProperty("mMaxWarEmailNum", out v)) mMaxWarEmailNum = v.GetInt32();
                if (d.TryGetProperty("mTradeLimitVcoinDay", out v)) mTradeLimitVcoinDay = v.GetInt32();
                if (d.TryGetProperty("mWalkSpeedWarriorClientParam", out v)) mWalkSpeedWarriorClientParam = v.GetSingle();
                return InterJson.Untyped(d);
            };

            // map and actors
            h["INTER_MAP_ENTER"] = d =>
            {
                InterMap map = InterJson.To<InterMap>(d) ?? new InterMap();
                mMap = map;
                return map;
            };
            h["INTER_MAP_MEET"] = d =>
            {
                InterGhost g = InterJson.To<InterGhost>(d);
                lock (mMap.mGhosts) mMap.mGhosts[g.mID.ToString()] = g;
                return g;
            };
            h["INTER_MAP_BYE"] = d =>
            {
                InterGhost g = InterJson.To<InterGhost>(d);
                lock (mMap.mGhosts)
                {
                    InterGhost known;
                    if (mMap.mGhosts.TryGetValue(g.mID.ToString(), out known))
                    {
                        mMap.mGhosts.Remove(g.mID.ToString());
                        return known;
                    }
                }
                return g;
            };
            h["INTER_MAP_CONN"] = d =>
            {
                List<InterMapConn> conns = InterJson.To<List<InterMapConn>>(d) ?? new List<InterMapConn>();
                lock (mMap.mConn) { mMap.mConn.Clear(); mMap.mConn.AddRange(conns); }
                List<string> to = new List<string>();
                foreach (InterMapConn c in conns)
                    if (!to.Contains(c.mDesMapID)) to.Add(c.mDesMapID);
                lock (mMiniMapConn) mMiniMapConn[mMap.mMap_ID] = to;
                return mMap.mConn;
            };
            h["INTER_MAP_SAFEAREA"] = d =>
            {
                List<int[]> areas = InterJson.To<List<int[]>>(d) ?? new List<int[]>();
                lock (mMap.mSafeAreas) { mMap.mSafeAreas.Clear(); mMap.mSafeAreas.AddRange(areas); }
                return mMap.mSafeAreas;
            };
            // partial InterGhost: the fields sent change the actor with that mID (the hero when mID is absent)
            foreach (string ev in new string[] { "INTER_WALK", "INTER_SLOW_WALK", "INTER_RUN", "INTER_TURN",
                "INTER_WALK_RES", "INTER_RUN_RES", "INTER_FORCE_MOVE", "INTER_NOTIFY_MAIN_PLAYER_POSITION",
                "INTER_HPMP_CHANGE", "INTER_LEVEL_CHANGE", "INTER_PLAYER_CHANGE", "INTER_PLAYER_TITLE",
                "INTER_PKSTATE_CHANGE", "INTER_STATUS_CHANGE", "INTER_NPC_NAME_CHANGE", "INTER_NOTIFY_OPERATOR_MOUNT" })
                h[ev] = d => UpdateGhost(d);
            h["INTER_DIE"] = d => { InterGhost g = UpdateGhost(d); g.mDead = 1; return g; };
            h["INTER_RELIVE_NOTIFY"] = d => { InterGhost g = UpdateGhost(d); g.mDead = 0; return g; };
            h["INTER_PLAYER_ADD_INFO"] = d => UpdateGhost(d).mID;
            h["INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE"] = d => UpdateGhost(d).mID;
            h["INTER_INFO_PLAYER"] = d =>
            {
                InterGhost g = InterJson.To<InterGhost>(d.GetProperty("ghost"));
                Dictionary<int, InterEquipWindow> windows = new Dictionary<int, InterEquipWindow>();
                JsonElement eq;
                if (d.TryGetProperty("equip", out eq))
                    foreach (InterEquipWindow w in InterJson.To<List<InterEquipWindow>>(eq))
                        windows[w.mPosition] = w;
                lock (mMap.mMiniGhosts) mMap.mMiniGhosts[g.mID] = g;
                lock (mTargetEquipWindow) mTargetEquipWindow[(int)g.mID] = windows;
                return new Dictionary<object, object> { { "player_id", g.mID } };
            };

            // the hero
            h["INTER_ATTRIBUTE_CHANGE"] = d => { InterJson.Populate(mMainCharacter, d); return mMainCharacter; };
            h["INTER_REBORNATTRIBUTE_CHANGE"] = h["INTER_ATTRIBUTE_CHANGE"];
            h["INTER_TRADE_INFO"] = h["INTER_ATTRIBUTE_CHANGE"];
            h["INTER_GROUP_INFO_CHANGE"] = h["INTER_ATTRIBUTE_CHANGE"];
            h["INTER_CHANGE_ATTACK_MODE_RES"] = d => mMainCharacter.mAttackMode = InterJson.To<int>(d);
            h["INTER_GAMEMONEY_CHANGE"] = d =>
            {
                Dictionary<object, object> c = (Dictionary<object, object>)InterJson.Untyped(d);
                InterChar hero = mMainCharacter;
                hero.mGameMoney += Num(c, "gm_change");
                hero.mVCoin += Num(c, "vc_change");
                hero.mGameMoneyBind += Num(c, "gmb_change");
                hero.mVCoinBind += Num(c, "vcb_change");
                hero.mRunePiece += Num(c, "rune_piece_change");
                return c;
            };
            h["INTER_EXP_CHANGE"] = d =>
            {
                Dictionary<object, object> c = (Dictionary<object, object>)InterJson.Untyped(d);
                mMainCharacter.mExperience += Num(c, "ExperienceChangeValue");
                if (c.ContainsKey("mExperienceNext"))
                    mMainCharacter.mExperienceNext = Num(c, "mExperienceNext");
                return c;
            };
            h["INTER_ITEM_CHANGE"] = d =>
            {
                int pos = d.GetProperty("position").GetInt32();
                JsonElement flags, item;
                int show = d.TryGetProperty("show_flags", out flags) ? flags.GetInt32() : 0;
                InterItemTable items = mMainCharacter.mItems;
                lock (items)
                {
                    if (d.TryGetProperty("item", out item) && item.ValueKind == JsonValueKind.Object)
                    {
                        InterItem it = InterJson.To<InterItem>(item);
                        it.mPosition = pos;
                        items[pos] = it;
                    }
                    else
                        items.Remove(pos);
                }
                return new Dictionary<string, int> { { "position", pos }, { "show_flags", show } };
            };
            h["INTER_SLOT_ADD"] = d => { int size = InterJson.To<int>(d); InterItemDef.SetBagSize(size); return size; };
            h["INTER_SKILL_CHANGE"] = d =>
            {
                Dictionary<object, object> c = (Dictionary<object, object>)InterJson.Untyped(d);
                int type = Num(c, "skill_type");
                JsonElement s;
                lock (mMainCharacter.mSkills)
                {
                    if (d.TryGetProperty("skill", out s) && s.ValueKind == JsonValueKind.Object)
                        mMainCharacter.mSkills[type] = InterJson.To<InterSkill>(s);
                    else
                        mMainCharacter.mSkills.Remove(type);
                }
                return c;
            };
            h["INTER_NOTIFY_MOUNT_CHANGE"] = d =>
            {
                JsonElement m;
                if (d.TryGetProperty("mount", out m) && m.ValueKind == JsonValueKind.Object)
                    mMainCharacter.mMounts = InterJson.To<InterMount>(m);
                if (d.TryGetProperty("desp", out m))
                    lock (mMountDesp)
                        foreach (InterMountDef def in InterJson.To<List<InterMountDef>>(m))
                            mMountDesp[def.mType_id] = def;
                return mMainCharacter.mMounts;
            };
            h["INTER_NOTIFY_ACHIEVE_CHANGE"] = d =>
            {
                Dictionary<object, object> a = (Dictionary<object, object>)InterJson.Untyped(d);
                lock (mMainCharacter.mAchList) mMainCharacter.mAchList[Num(a, "id")] = a;
                return a;
            };
            h["INTER_RES_FRIEND_FRESH"] = d =>
            {
                Dictionary<object, object> f = InterJson.To<Dictionary<object, object>>(d) ?? new Dictionary<object, object>();
                lock (mMainCharacter.mFriends) { mMainCharacter.mFriends.Clear(); foreach (KeyValuePair<object, object> kv in f) mMainCharacter.mFriends[kv.Key] = kv.Value; }
                return f;
            };

            // descriptions
            h["INTER_NOTIFY_ITEM_DESP"] = d =>
            {
                List<InterItemDef> defs = InterJson.To<List<InterItemDef>>(d) ?? new List<InterItemDef>();
                lock (mItemDesp2)
                    foreach (InterItemDef def in defs)
                    {
                        mItemDesp2[def.mTypeID] = def;
                        if (def.mShenqi != null)
                            lock (InterItemDef.shenqi) InterItemDef.shenqi[def.mTypeID] = def.mShenqi;
                    }
                return defs;
            };
            h["INTER_SKILL_DESP"] = d =>
            {
                Dictionary<string, object> tips = InterJson.To<Dictionary<string, object>>(d);
                JsonElement def;
                if (d.TryGetProperty("def", out def) && def.ValueKind == JsonValueKind.Object)
                {
                    InterSkillDef sd = InterJson.To<InterSkillDef>(def);
                    lock (mSkillDesp) mSkillDesp[sd.mTypeID] = sd;
                }
                return tips;
            };

            // guilds
            h["INTER_LIST_GUILD"] = d =>
            {
                List<InterGuild> list = InterJson.To<List<InterGuild>>(d) ?? new List<InterGuild>();
                lock (mGuildList) { mGuildList.Clear(); foreach (InterGuild g in list) mGuildList[g.mName] = g; }
                return mGuildList;
            };
            foreach (string ev in new string[] { "INTER_GUILD_INFO", "INTER_GET_GUILD_INFO", "INTER_LIST_GUILD_MEMBER", "INTER_NOTIFY_GUILD_LEVEL" })
                h[ev] = d => UpdateGuild(d);
            h["INTER_APPLY_GUILD_CHANGE"] = d =>
            {
                List<string> names = InterJson.To<List<string>>(d) ?? new List<string>();
                lock (applyGuildNameList) { applyGuildNameList.Clear(); applyGuildNameList.AddRange(names); }
                return applyGuildNameList;
            };
            h["INTER_NOTIFY_GUILD_SHOP"] = h["INTER_NOTIFY_GUILD_SHOP_UPDATE"] = d => InterJson.To<Dictionary<object, InterGoods>>(d);

            // shops, ranks, windows, mail
            h["INTER_NPC_SHOP"] = d =>
            {
                Dictionary<object, object> shop = (Dictionary<object, object>)InterJson.Untyped(d);
                JsonElement goods;
                if (d.TryGetProperty("data", out goods))
                    shop["data"] = InterJson.To<List<InterGoods>>(goods);
                if (d.TryGetProperty("srcid", out goods))
                    shop["srcid"] = goods.GetUInt32();
                return shop;
            };
            // the vcoin shop (as INTER_NPC_SHOP): its npc id and goods are also kept as mVcoinShopNpc
            h["INTER_VCOIN_SHOP_LIST"] = d =>
            {
                Dictionary<object, object> shop = (Dictionary<object, object>)h["INTER_NPC_SHOP"](d);
                mVcoinShopNpc = new InterGhost();
                if (shop.ContainsKey("srcid")) mVcoinShopNpc.mID = (uint)shop["srcid"];
                if (shop.ContainsKey("data")) mVcoinShopNpc.mNpcGoods = (List<InterGoods>)shop["data"];
                return shop;
            };
            h["INTER_CHART_INFO"] = d =>
            {
                JsonElement v;
                if (d.TryGetProperty("mChartMyRank", out v)) mChartMyRank = v.GetInt32();
                List<Dictionary<object, object>> rows = new List<Dictionary<object, object>>();
                if (d.TryGetProperty("list", out v))
                    foreach (object row in (List<object>)InterJson.Untyped(v))
                        rows.Add((Dictionary<object, object>)row);
                return rows;
            };
            h["INTER_CHART_PLAYER_FACADE"] = d => InterJson.To<Dictionary<string, int>>(d);
            // an NPC's window: {"windowid","talkid","msg"}, "srcid" the NPC's id (uint, as the shop's)
            h["INTER_NPC_TALKWINDOW"] = d =>
            {
                Dictionary<object, object> w = (Dictionary<object, object>)InterJson.Untyped(d);
                if (w.ContainsKey("srcid"))
                    w["srcid"] = Convert.ToUInt32(w["srcid"]);
                return w;
            };
            h["INTER_WAR_INFO"] = d => mWarState = InterJson.To<int>(d);
            h["INTER_BLACK_BOARD_NOTIFY"] = d => mBlackBoardMsg = InterJson.To<string>(d) ?? string.Empty;
            h["INTER_ENABLE_WINDOW"] = d =>
            {
                JsonElement ids;
                List<int> list = d.TryGetProperty("windownid", out ids) ? InterJson.To<List<int>>(ids) : new List<int>();
                lock (mEnable_Window) mEnable_Window["windownid"] = list;
                return mEnable_Window;
            };
            h["INTER_RES_DISPOSE_FLAG"] = d => InterJson.To<Dictionary<string, int>>(d);
            h["INTER_NOTIFY_EMAIL_CHANGE_PACK"] = d => InterJson.To<Dictionary<int, int>>(d);
            h["INTER_NOTIFY_MAIL"] = d => InterJson.To<List<Dictionary<string, int>>>(d);
            h["INTER_NOTIFY_MAIL_ITEM"] = d => InterJson.To<Dictionary<string, int>>(d);
            foreach (string ev in new string[] { "INTER_NOTIFY_MAIL_TITLE", "INTER_NOTIFY_MAIL_DATA", "INTER_NOTIFY_NEW_MAIL", "INTER_NOTIFY_DELETE_MESSAGES" })
                h[ev] = d => Mail(d);
            return h;
        }

        static int Num(Dictionary<object, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
        }

        // The actor the message names (mID; the hero when absent or the hero's id), changed by the fields sent.
        InterGhost UpdateGhost(JsonElement d)
        {
            JsonElement idv;
            InterChar hero = mMainCharacter;
            uint id = d.TryGetProperty("mID", out idv) ? idv.GetUInt32() : hero.mID;
            InterGhost g = null;
            lock (mMap.mGhosts)
            {
                if (!mMap.mGhosts.TryGetValue(id.ToString(), out g) && id == hero.mID)
                    g = hero;
                if (g == null)
                {
                    g = new InterGhost();
                    g.mID = id;
                    mMap.mGhosts[id.ToString()] = g;
                }
                InterJson.Populate(g, d);
            }
            if (id == hero.mID && g != hero)
                InterJson.Populate(hero, d);
            return id == hero.mID ? hero : g;
        }

        InterGuild UpdateGuild(JsonElement d)
        {
            string name = d.GetProperty("mName").GetString();
            InterGuild g;
            lock (mGuildList)
            {
                if (!mGuildList.TryGetValue(name, out g))
                    mGuildList[name] = g = new InterGuild();
                InterJson.Populate(g, d);
            }
            return g;
        }

        // Mail panels read Dictionary<string, object>; "index" may be a list of mail indexes (List<int>),
        // "items" the rewards (List<Dictionary<string, int>>).
        static Dictionary<string, object> Mail(JsonElement d)
        {
            Dictionary<string, object> m = new Dictionary<string, object>();
            foreach (JsonProperty p in d.EnumerateObject())
            {
                if (p.Name == "index" && p.Value.ValueKind == JsonValueKind.Array)
                    m[p.Name] = InterJson.To<List<int>>(p.Value);
                else if (p.Name == "items" && p.Value.ValueKind == JsonValueKind.Array)
                    m[p.Name] = InterJson.To<List<Dictionary<string, int>>>(p.Value);
                else
                    m[p.Name] = InterJson.Untyped(p.Value);
            }
            return m;
        }
    }
}
