using XEngine;

// 按技能号选特效的样式（施法者身上、目标身上、飞行、落点……），建好并初始化，由调用者 start()
public static class DisplayEffectFactory
{
	public static DisplayEffect BuildEffect(Eff e)
	{
		if (e == null || DisplayMap.mLayerMid == null)
			return null;
		bool hasOwner = DisplayMap.mLayerMid.find_object(e.ownerID) is DisplayObjectPlayer;
		DisplayEffect effect;
		switch (hasOwner ? e.skill_type : -1)
		{
		case -1:	// 施法者不在视野里：只在目标（或目标格子）上放
		case 405:	// 怒雷天噬
		case 411:	// 镇狱狂雷
			DisplayEffectTarget target = new DisplayEffectTarget();
			target.Display_EffectTarget(e);
			effect = target;
			break;
		case 105:	// 力量冲撞
			DisplayEffectYeManChongZhuang charge = new DisplayEffectYeManChongZhuang();
			charge.Display_EffectYeManChongZhuang(e);
			effect = charge;
			break;
		case 412:	// 灵力护盾
			DisplayEffectMoFaDun shield = new DisplayEffectMoFaDun();
			shield.Display_EffectMoFaDun(e, 1);
			effect = shield;
			break;
		case 401:	// 小炎球术
		case 407:	// 大火球
		case 504:	// 乾坤火符
			DisplayEffectOwnerFlyTarget flyTarget = new DisplayEffectOwnerFlyTarget();
			flyTarget.Display_EffectOwnerFlyTarget(e);
			effect = flyTarget;
			break;
		case 408:	// 炎球爆裂
		case 514:
			DisplayEffectOwnerFlyPosition flyPosition = new DisplayEffectOwnerFlyPosition();
			flyPosition.Display_EffectOwnerFlyPosition(e);
			effect = flyPosition;
			break;
		case 403:	// 诱惑之光
			DisplayEffectFly fly = new DisplayEffectFly();
			fly.Display_EffectFly(e);
			effect = fly;
			break;
		case 404:	// 地狱火
		case 409:	// 烈焰火网
		case 414:	// 大冰咆哮
		case 512:	// 群体圣疗术
			DisplayEffectOwnerPosition position = new DisplayEffectOwnerPosition();
			position.Display_EffectOwnerPosition(e);
			effect = position;
			break;
		case 410:	// 黑狱激光
		case 501:	// 小圣疗术
		case 503:	// 蛊毒术
		case 508:	// 乾坤魔御术
		case 509:	// 乾坤防御术
			DisplayEffectOwnerTarget ownerTarget = new DisplayEffectOwnerTarget();
			ownerTarget.Display_EffectOwnerTarget(e);
			effect = ownerTarget;
			break;
		default:	// 战士技能、召唤、隐身、坐骑光效等：施法者身上
			DisplayEffectOwner owner = new DisplayEffectOwner();
			owner.Display_EffectOwner(e);
			effect = owner;
			break;
		}
		effect.TheInit();
		return effect;
	}

	// 通知技能轮盘开始该技能的冷却（冷却秒数见 SkillParam）
	public static void SendSkillCDMsg(int skillID)
	{
		for (int i = 0; i < SkillParam.data.GetLength(0); i++)
		{
			if (SkillParam.data[i, 0] == skillID)
			{
				if (SkillParam.data[i, 2] > 0)
					Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(InterSource.MsgCode.HPROTARYEND, SkillParam.data[i, 2], skillID));
				return;
			}
		}
	}
}
