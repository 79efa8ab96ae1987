using System;
using System.Collections.Generic;

namespace InterMsg
{
    // The requests: each sends {"req":"<method name>","args":[<its arguments in order>]}.
    public partial class InterClient
    {
        // login and characters
        public void Authenticate(int type, string key, int version, int flag) { Send("Authenticate", type, key, version, flag); }
        public void ListCharacter(int area) { Send("ListCharacter", area); }
        public void CreateCharacter(string name, int job, int gender, int area, string extra) { Send("CreateCharacter", name, job, gender, area, extra); }
        public void DeleteCharacter(string name) { Send("DeleteCharacter", name); }
        public void EnterGame(string name) { Send("EnterGame", name); }
        public void UpdateChinaLimit(string name, string idCard, bool isChild) { Send("UpdateChinaLimit", name, idCard, isChild); }
        public void Ping(object a, object b) { Send("Ping", a, b); }

        // moving and fighting
        public void Walk(int dir, int x, int y) { Send("Walk", dir, x, y); }
        public void SlowWalk(int dir, int x, int y) { Send("SlowWalk", dir, x, y); }
        public void Run(int dir, int x, int y) { Send("Run", dir, x, y); }
        public void Turn(int dir) { Send("Turn", dir); }
        public void MainPlayerLocalPosition(int x, int y, int dir) { Send("MainPlayerLocalPosition", x, y, dir); }
        public void UseSkill(int skill, int x, int y, uint target, int flag = 0) { Send("UseSkill", skill, x, y, target, flag); }
        public void ChangeAttackMode(int mode) { Send("ChangeAttackMode", mode); }
        public void CollectPlant(uint id) { Send("CollectPlant", id); }

        // NPCs, scripts, windows
        public void NpcTalk(int npcId, string talk) { Send("NpcTalk", npcId, talk); }
        public void PlayerTalk(int seed, string talk) { Send("PlayerTalk", seed, talk); }
        public void IconTalk(string name, string param, string talk) { Send("IconTalk", name, param, talk); }
        public void ServerScript(string script) { Send("ServerScript", script); }
        public void SendLuaMsg(string name, int id, string param) { Send("SendLuaMsg", name, id, param); }
        public void NpcBuy(uint shopId, int page, int pos, int goodId, int typeId, int count) { Send("NpcBuy", shopId, page, pos, goodId, typeId, count); }
        public void NpcRepair(uint shopId, int pos, int typeId, int type) { Send("NpcRepair", shopId, pos, typeId, type); }
        public void BatchNpcSell(uint shopId, int[] typeIdByPos) { Send("BatchNpcSell", shopId, typeIdByPos); }
        public void VcoinShopList(int page = 0, int type = 0) { Send("VcoinShopList", page, type); }
        public void GetChartInfo(int type, int page) { Send("GetChartInfo", type, page); }
        public void GetChartPlayerFacade(string name) { Send("GetChartPlayerFacade", name); }
        public void InfoPlayer(string name) { Send("InfoPlayer", name); }

        // items
        public void BagUseItem(int pos, int typeId, int count) { Send("BagUseItem", pos, typeId, count); }
        public void UndressItem(int pos) { Send("UndressItem", pos); }
        public void ItemPositionExchange(int from, int to) { Send("ItemPositionExchange", from, to); }
        public void EquipPrayerUpgrade(int pos, int type) { Send("EquipPrayerUpgrade", pos, type); }
        public void GetItemDesp(int typeId, string name = "") { Send("GetItemDesp", typeId, name); }
        public void GetSkillDesp(int skillId, int level) { Send("GetSkillDesp", skillId, level); }
        public void GetMountDesp(int typeId) { Send("GetMountDesp", typeId); }
        public void GetFromTreasuresDepot(int pos, int depot) { Send("GetFromTreasuresDepot", pos, depot); }
        public void RecoverEquipmentFromTreasuresDepot(int depot) { Send("RecoverEquipmentFromTreasuresDepot", depot); }
        public void SortTreasureDepot(int depot) { Send("SortTreasureDepot", depot); }

        // chat
        public void NormalChat(string text, int itemPos) { Send("NormalChat", text, itemPos); }
        public void WorldChat(string text, int itemPos) { Send("WorldChat", text, itemPos); }
        public void GroupChat(string text, int itemPos) { Send("GroupChat", text, itemPos); }
        public void GuildChat(string text, int itemPos) { Send("GuildChat", text, itemPos); }
        public void HornChat(string text, int itemPos) { Send("HornChat", text, itemPos); }
        public void PrivateChat(string target, string text, int itemPos) { Send("PrivateChat", target, text, itemPos); }

        // friends and team
        public void FriendChange(string name, int op) { Send("FriendChange", name, op); }
        public void FriendFresh() { Send("FriendFresh"); }
        public void FastTeam(string name) { Send("FastTeam", name); }
        public void JoinGroup(int groupId) { Send("JoinGroup", groupId); }

        // guild
        public void ListGuild(int page) { Send("ListGuild", page); }
        public void CreateGuild(string name, int flag) { Send("CreateGuild", name, flag); }
        public void JoinGuild(string name, int flag) { Send("JoinGuild", name, flag); }
        public void UnapplyGuild(string name) { Send("UnapplyGuild", name); }
        public void LeaveGuild() { Send("LeaveGuild"); }
        public void GetGuildInfo(string name, int flag) { Send("GetGuildInfo", name, flag); }
        public void SetGuildInfo(string name, string notice, string info) { Send("SetGuildInfo", name, notice, info); }
        public void ListGuildMember(string name, int type) { Send("ListGuildMember", name, type); }
        public void ChangeGuildMemberTitle(string guild, string member, int title) { Send("ChangeGuildMemberTitle", guild, member, title); }
        public void ChangeGuildSet(string guild, int set) { Send("ChangeGuildSet", guild, set); }
        public void Donate(int type) { Send("Donate", type); }
        public void ReqGuildShop(int page) { Send("ReqGuildShop", page); }

        // trade
        public void TradeInvite(string name) { Send("TradeInvite", name); }
        public void AgreeTradeInvite(string name) { Send("AgreeTradeInvite", name); }
        public void TradeAddItem(int pos, int typeId) { Send("TradeAddItem", pos, typeId); }
        public void TradeAddGameMoney(int money) { Send("TradeAddGameMoney", money); }
        public void TradeAddVcoin(int vcoin) { Send("TradeAddVcoin", vcoin); }
        public void TradeSubmit() { Send("TradeSubmit"); }
        public void CloseTrade() { Send("CloseTrade"); }

        // mail, gifts, achievements
        public void OpenMail() { Send("OpenMail"); }
        public void GetMailTitle(int index) { Send("GetMailTitle", index); }
        public void GetMailData(int index) { Send("GetMailData", index); }
        public void GetMailItem(int index) { Send("GetMailItem", index); }
        public void GetGift(int type) { Send("GetGift", type); }
        public void FreshGift() { Send("FreshGift"); }
        public void ReqAchGift(int id) { Send("ReqAchGift", id); }

        // local
        public string SessionID() { return mSessionID; }

        public void SetLingHunSuoLianDefList(List<LingHunSuoLianDef> list)
        {
            lock (mLingHunSuoLianDefs) { mLingHunSuoLianDefs.Clear(); if (list != null) mLingHunSuoLianDefs.AddRange(list); }
        }

        public void SetLingHunSuoLianMaxDefList(List<LingHunSuoLianMaxDef> list)
        {
            lock (mLingHunSuoLianMaxDefs) { mLingHunSuoLianMaxDefs.Clear(); if (list != null) mLingHunSuoLianMaxDefs.AddRange(list); }
        }
    }
}
