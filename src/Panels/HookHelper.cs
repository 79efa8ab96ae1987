using UnityEngine;
using InterMsg;

// 挂机的技能助手：魔法够不够、法师自动开灵力护盾、乾坤道士自动召唤
public class HookHelper
{
	private const int SKILL_MOFADUN = 412;		// 灵力护盾（魔法盾）
	private const int SKILL_ZHAOHUAN_1 = 513;	// 无极召唤
	private const int SKILL_ZHAOHUAN_2 = 505;	// 多元召唤
	private const int USE_SKILL_FLAG = 6;		// 挂机设置：使用技能
	private const float ZHAOHUAN_WAIT = 10f;	// 召唤后等召唤兽出现的时间

	private HookController mHook;
	private float mLastZhaoHuanTime = -ZHAOHUAN_WAIT;

	public HookHelper(HookController hook)
	{
		mHook = hook;
	}

	/// <summary>主角有这个技能，且魔法够施放一次（同快捷盘的算法）</summary>
	public bool IsEnoughMp(int skillID)
	{
		InterChar hero = Global.mInterClient.mMainCharacter;
		if (hero == null || !hero.mSkills.ContainsKey(skillID) || !Global.mInterClient.mSkillDesp.ContainsKey(skillID))
		{
			return false;
		}
		InterSkill skill = hero.mSkills[skillID];
		InterSkillDef def = Global.mInterClient.mSkillDesp[skillID];
		return hero.mMp >= def.spell_def + def.spell * (skill.mLevel + 1) / 4;
	}

	/// <summary>法师身上没有灵力护盾时开盾</summary>
	public void TryUseMofadun()
	{
		DisplayGameObjectMain hero = DisplayMap.mTarget;
		if (hero == null || hero.mMofadun || !CanUseSkill())
		{
			return;
		}
		if (IsEnoughMp(SKILL_MOFADUN))
		{
			Global.mInterClient.UseSkill(SKILL_MOFADUN, hero.mLogicPositionX, hero.mLogicPositionY, hero.mParam);
		}
	}

	/// <summary>挂机中的乾坤道士没有召唤兽时召唤（先无极召唤，再多元召唤）</summary>
	public void TryUesZhaoHuan()
	{
		DisplayGameObjectMain hero = DisplayMap.mTarget;
		if (hero == null || DisplayMap.mAutoFightState == 0 || !CanUseSkill())
		{
			return;
		}
		if (Global.mInterClient.mMainCharacter.mJob != IDCode.ACCOUNT_JOB_MONK || HasSlave())
		{
			return;
		}
		if (Time.time - mLastZhaoHuanTime < ZHAOHUAN_WAIT)
		{
			return;
		}
		int skillID = IsEnoughMp(SKILL_ZHAOHUAN_1) ? SKILL_ZHAOHUAN_1 : (IsEnoughMp(SKILL_ZHAOHUAN_2) ? SKILL_ZHAOHUAN_2 : 0);
		if (skillID != 0)
		{
			mLastZhaoHuanTime = Time.time;
			Global.mInterClient.UseSkill(skillID, hero.mLogicPositionX, hero.mLogicPositionY, hero.mParam);
		}
	}

	private bool CanUseSkill()
	{
		return Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mHp > 0
			&& mHook.mHookSelectedList.Count > USE_SKILL_FLAG && mHook.mHookSelectedList[USE_SKILL_FLAG] == 1;
	}

	// 地图上有主角自己的召唤兽
	private bool HasSlave()
	{
		if (DisplayMap.mLayerMid == null)
		{
			return false;
		}
		foreach (DisplayPixesObject obj in DisplayMap.mLayerMid.mObjs)
		{
			if (obj.mIsMainSlave)
			{
				return true;
			}
		}
		return false;
	}
}
