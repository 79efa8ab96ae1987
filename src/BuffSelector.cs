using UnityEngine;
using InterMsg;

public class BuffSelector {
    private BuffController Buff;
	
	public BuffSelector(BuffController buff){
		Buff = buff;
	}

    /// <summary>
    /// 根据状态类型创建或修改Buff图标，返回特殊Buff类型
    /// </summary>
    /// <param name="isMain"></param>
    /// <param name="i"></param>
    /// <param name="ns"></param>
    /// <param name="obj"></param>
    /// <param name="SpecialBuffType"></param>
    /// <param name="ChangeBuff"></param>
    public int Buff_Hander(bool isMain, int i, InterStatus ns, DisplayPixesObject obj, int SpecialBuffType, bool ChangeBuff)
    {
        switch (i)
        {
            case 0://法神摧毁
                {
                    if (obj.mMofadun)
                    {
                        SpecialBuffType = -1;
                        obj.mMofadun = false;
                    }
                    else
                    {
                        SpecialBuffType = 0;
                        obj.mMofadun = true;
                    }

                    //小地图上的图标
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff0", i, PromptString.cStatusFashenlindun, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff0", i, PromptString.cStatusFashenlindun, ns.dura);
                        }
                    }

                }
                break;
            case 1://隐身
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff2", i, PromptString.cStatusYingshen, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff2", i, PromptString.cStatusYingshen, ns.dura);
                        }
                    }
                    obj.mAlphaColor = true;
                }
                break;
            case 2://魔移屏蔽
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff13", i, PromptString.cStatusMoshenpihu, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff13", i, PromptString.cStatusMoshenpihu, ns.dura);
                        }
                    }
                }
                break;
            case 3://都神屏蔽
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff8", i, PromptString.cStatusDoushenpihu, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff8", i, PromptString.cStatusDoushenpihu, ns.dura);
                        }
                    }
                }
                break;
            case 4://中毒
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff15", i, PromptString.cStatusZhongdu, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff15", i, PromptString.cStatusZhongdu, ns.dura);
                        }
                    }
                }
                break;
            case 5://中毒减少防御
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff15", i, PromptString.cStatusZhongduJianshaofangyu, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff15", i, PromptString.cStatusZhongduJianshaofangyu, ns.dura);
                        }
                    }
                    obj.mGreenColor = true;
                }
                break;
            case 6://自动回复HPMP
                {
                    if (isMain)
                    {
                        string desp = string.Empty;
                        int mp = ns.param & 0x00ff;
                        int hp = (ns.param & 0xff00) >> 8;
                        desp = desp + PromptString.cStatusHuifuHP + " " + hp + " " + PromptString.cItemTipDian;
                        desp = desp + "\n" + PromptString.cStatusHuifuMP + " " + mp + " " + PromptString.cItemTipDian;
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff16", i, desp, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff16", i, desp, ns.dura);
                        }
                    }
                }
                break;
            case 7://打怪经验加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff10", i, PromptString.cStatusExpMul + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff10", i, PromptString.cStatusExpMul + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                    }
                }
                break;
            case 8://物防加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff8", i, PromptString.cStatusACAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff8", i, PromptString.cStatusACAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 9://魔防加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff13", i, PromptString.cStatusMACAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff13", i, PromptString.cStatusMACAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 10://物攻加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff9", i, PromptString.cStatusDCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff9", i, PromptString.cStatusDCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 11://魔攻加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff12", i, PromptString.cStatusMCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff12", i, PromptString.cStatusMCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 12://道攻加成
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff6", i, PromptString.cStatusSCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff6", i, PromptString.cStatusSCAdd + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 13://怪物掉落物品概率增加
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff9", i, PromptString.cStatusMonDropAddProb + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff9", i, PromptString.cStatusMonDropAddProb + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                    }
                }
                break;
            case 14://炮店
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff5", i, PromptString.cStatusPaoDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff5", i, PromptString.cStatusPaoDian, ns.dura);
                        }
                    }
                }
                break;
            case 15://无敌
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff1", i, PromptString.cStatusWudi + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff1", i, PromptString.cStatusWudi + System.Convert.ToDouble(ns.param / 100f).ToString("0.0") + "%", ns.dura);
                        }
                    }
                }
                break;
            case 16://大隐身
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff2", i, PromptString.cStatusYingshengBig, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff2", i, PromptString.cStatusYingshengBig, ns.dura);
                        }
                    }
                }
                break;
            case 17://死亡物品保护
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff21", i, PromptString.cStatusSiwangwupingbaohu + System.Convert.ToDouble(ns.param).ToString("0.0") + "%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff21", i, PromptString.cStatusSiwangwupingbaohu + System.Convert.ToDouble(ns.param).ToString("0.0") + "%", ns.dura);
                        }
                    }
                }
                break;
            case 18://PK处罚中
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff18", i, PromptString.cStatusPKDown1 + ns.param + PromptString.cStatusPKDown2, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff18", i, PromptString.cStatusPKDown1 + ns.param + PromptString.cStatusPKDown2, ns.dura);
                        }
                    }
                }
                break;
            case 20://麻痹
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff11", i, PromptString.cStatusMabi, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff11", i, PromptString.cStatusMabi, ns.dura);
                        }
                    }
                    obj.mPetrifaction = true;
                    obj.mGrayColor = true;
                }
                break;
            case 23:
                {
                    //状态给予生命  
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff4", i, "增加生命值:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff4", i, "增加生命值:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 24:
                {
                    //状态给予魔法   
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff12", i, "增加魔法值:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff12", i, "增加魔法值:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 27:
                {
                    //状态多倍攻击  
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff7", i, "多倍攻击:" + System.Convert.ToDouble((float)ns.param / 10000.0f + 1f).ToString("0.00") + "倍", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff7", i, "多倍攻击:" + System.Convert.ToDouble((float)ns.param / 10000.0f + 1f).ToString("0.00") + "倍", ns.dura);
                        }
                    }
                }
                break;
            case 28:
                {  //气血
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff1", i, "气血术:生命上限+" + ns.param / 100 + "%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff1", i, "气血术:生命上限+" + ns.param / 100 + "%", ns.dura);
                        }
                    }
                }
                break;
            //幻天宝石效果
            case 29:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff8", i, "宝石精华增加物理防御:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff8", i, "宝石精华增加物理防御:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 30:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff13", i, "宝石精华增加魔法防御:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff13", i, "宝石精华增加魔法防御:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 31:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff9", i, "宝石精华增加物理攻击:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff9", i, "宝石精华增加物理攻击:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 32:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff12", i, "宝石精华增加魔法攻击:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff12", i, "宝石精华增加魔法攻击:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 33:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff6", i, "宝石精华增加道术攻击:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff6", i, "宝石精华增加道术攻击:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 34://经验宝石
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff5", i, "经验宝石打怪经验加成30%", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff5", i, "经验宝石打怪经验加成30%", ns.dura);
                        }

                    }
                }
                break;
            case 35://经验宝石
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff17", i, "经验宝石未激活，请穿戴在身上.:" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff17", i, "经验宝石未激活，请穿戴在身上.:" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 40: //皇城BUFF
                {
                    if (isMain)
                    {
                        string temp = "皇城荣耀：全属性提升" + ns.param / 100f + "%";

                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff23", i, temp, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff23", i, temp, ns.dura);
                        }
                    }
                }
                break;
            case 41:
                {  //全属性提升
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff22", i, "全属性提升:" + System.Convert.ToDouble((float)ns.param / 10000.0f + 1f).ToString("0.00") + "倍", ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff22", i, "全属性提升:" + System.Convert.ToDouble((float)ns.param / 10000.0f + 1f).ToString("0.00") + "倍", ns.dura);
                        }
                    }
                }
                break;
            case 42:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff8", i, "最大物防提升:" + ns.param + PromptString.cItemTipDian + "\n最小物防提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff8", i, "最大物防提升:" + ns.param + PromptString.cItemTipDian + "\n最小物防提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 43:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff13", i, "最大魔防提升:" + ns.param + PromptString.cItemTipDian + "\n最小魔防提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff13", i, "最大魔防提升:" + ns.param + PromptString.cItemTipDian + "\n最小魔防提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 44:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff9", i, "最大物攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小物攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff9", i, "最大物攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小物攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 45:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff12", i, "最大魔攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小魔攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff12", i, "最大魔攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小魔攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 46:
                {
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff6", i, "最大道攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小道攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff6", i, "最大道攻提升:" + ns.param + PromptString.cItemTipDian + "\n最小道攻提升:" + ns.param + PromptString.cItemTipDian, ns.dura);
                        }
                    }
                }
                break;
            case 47:
                {
                    //炮店
                    if (isMain)
                    {
                        //小地图上的图标
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff5", i, "烤火:" + PromptString.cStatusPaoDian, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff5", i, "烤火:" + PromptString.cStatusPaoDian, ns.dura);
                        }
                    }
                }
                break;
            case 48: 
                {

                    //全职业
                    if (isMain)
                    {
                        if (ChangeBuff)//修改，否则创建
                        {
                            Buff.BuffItemChange("buff24", i, "全职业攻击提升：" + ns.param, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff24", i, "全职业攻击提升：" + ns.param, ns.dura);
                        }
                    }
                }
                break;
            case 49:
                {
                    if (isMain)
                    {
                        int AttackPower = ns.param;
                        int AttackPowerMin = AttackPower / 1000;
                        int AttackPowerMax = AttackPower - AttackPowerMin * 1000;
                        string Desic = "VIP攻击力提升：" + AttackPowerMax + "%\nVIP攻击力提升：" + AttackPowerMin;
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff25", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff25", i, Desic, ns.dura);
                        }
                    }
                }
                break;
            case 51: //昔日荣光
                {
                    if (isMain)
                    {

                        string Desic = "昔日荣光：全属性提升" + ns.param / 100f + "%";
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff24", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff24", i, Desic, ns.dura);
                        }
                    }
                }
                break;
            case 52: //时装
                {
                    if (isMain)
                    {
                        string Desic = "时装";
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff24", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff24", i, Desic, ns.dura);
                        }
                    }
                }
                break;
            case 53: //越挫越勇
                {
                    if (isMain)
                    {
                        int AttackPowerMax = ns.param / 100;
                        string Desic = "越挫越勇：全属性提升" + AttackPowerMax + "%";
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff30", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff30", i, Desic, ns.dura);
                        }
                    }
                }
                break;

            case 54://金钟罩
                {
                    if (obj.mJinZhongZhao)
                    {
                        SpecialBuffType = -1;
                        obj.mJinZhongZhao = false;
                    }
                    else
                    {
                        SpecialBuffType = (int)i;
                        obj.mJinZhongZhao = true;
                    }
                }
                break;
            case 55://狂暴状态
                {
                    if (obj.mKuangBao)
                    {
                        SpecialBuffType = -1;
                        obj.mKuangBao = false;
                    }
                    else
                    {
                        SpecialBuffType = (int)i;
                        obj.mKuangBao = true;
                    }
                }
                break;
            case 56:
                {
                    if (isMain)
                    {
                        string Desic = "死亡时，穿戴在身上的神器、神甲不会掉落";
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff56", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff56", i, Desic, ns.dura);
                        }
                    }
                }
                break;
            case 57:
                {
                    if (isMain)
                    {
                        string Desic = "死亡时，穿戴在身上的角色装备不会掉落";
                        if (ChangeBuff)
                        {
                            Buff.BuffItemChange("buff57", i, Desic, ns.dura);
                        }
                        else
                        {
                            Buff.CreateBuffItem("buff57", i, Desic, ns.dura);
                        }
                    }
                }
                break;
            default:
                {

                }break;
        }
        return SpecialBuffType;
    }
}
