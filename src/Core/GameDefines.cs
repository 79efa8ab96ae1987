// 游戏逻辑常量：职业、性别、状态、资源类型、技能、提示文字
public static class IDCode
{
    // 职业 性别
    public const int ACCOUNT_JOB_SOLDIER = 100;
    public const int ACCOUNT_JOB_MAGE = 101;
    public const int ACCOUNT_JOB_MONK = 102;
    public const int ACCOUNT_GENDER_FEMALE = 201;

    // 对象状态 自动战斗
    public const int PLAYER_STATUS_FREE = 0;
    public const int PLAYER_STATUS_EXCEPTED = 7;       // 死亡
    public const int COMMON_AUTO_FIGHT_STOP = 0;

    // 资源（对象）类型
    public const int RESOURCE_MONSTER = 502;
    public const int RESOURCE_NPC = 505;
    public const int RESOURCE_WEAPON_F_GUAI_WAIS = 1;    // 女 骑乘武器
    public const int RESOURCE_WEAPON_GUAI_WAIS = 1001;   // 男 骑乘武器

    // 默认技能
    public const int SKILL_SOL_SPIN = 100;          // 普通攻击
    public const int SKILL_MAG_FIRE = 401;          // 小炎球术
    public const int SKILL_MAG_DISPERSION = 405;    // 怒雷天噬
    public const int SKILL_MON_UTTERANCE = 504;     // 乾坤火符
}

/// <summary>其他玩家属性面板的称号图标类型</summary>
public enum ProPertyCheckType
{
    YuanShenLv = 1,
    Vip,
    GuildOwner,
    GameMoney1,
    GameMoney2,
    GameMoney3,
    Star5,
    Star6,
    Star7,
    ItemLevel,
}

/// <summary>音效号</summary>
public enum SoundEffectsIDDef
{
    UseItem = 1003,
}

/// <summary>提示文字</summary>
public static class PromptString
{
    public const string cItemTipDian = "点";
    public const string cItemTipEquiped = "[已装备]";
    public const string cStatusFashenlindun = "法神灵盾：受到的伤害降低";
    public const string cStatusYingshen = "隐身：怪物无法发现你";
    public const string cStatusYingshengBig = "群体隐身：怪物无法发现你";
    public const string cStatusMoshenpihu = "魔神庇护：魔法防御提升";
    public const string cStatusDoushenpihu = "斗神庇护：物理防御提升";
    public const string cStatusZhongdu = "中毒：持续减少生命";
    public const string cStatusZhongduJianshaofangyu = "中毒：防御降低";
    public const string cStatusHuifuHP = "每秒恢复生命";
    public const string cStatusHuifuMP = "每秒恢复魔法";
    public const string cStatusExpMul = "经验加成:";
    public const string cStatusACAdd = "物理防御提升:";
    public const string cStatusMACAdd = "魔法防御提升:";
    public const string cStatusDCAdd = "物理攻击提升:";
    public const string cStatusMCAdd = "魔法攻击提升:";
    public const string cStatusSCAdd = "道术攻击提升:";
    public const string cStatusMonDropAddProb = "怪物掉率提升:";
    public const string cStatusPaoDian = "泡点中，持续获得经验";
    public const string cStatusWudi = "无敌：伤害减免";
    public const string cStatusSiwangwupingbaohu = "死亡物品保护:";
    public const string cStatusPKDown1 = "每分钟减少";
    public const string cStatusPKDown2 = "点PK值";
    public const string cStatusMabi = "麻痹：无法行动";
}
