/*
 * Answers questions about the main character's skills by reading
 * Global.mInterClient.mMainCharacter: whether an id belongs to its job, whether it owns the id,
 * and whether an id is one of the three ultimates.
 */
using InterMsg;
public class SkillUtil
{
	public static bool IsMyJobSkill(int skillID)
	{
		// 100 and 800 count for every job and are checked before the job switch.
		if (skillID == 100 || skillID == 800)
		{return true;}
		// Each job maps to an exclusive id range. For example, DAOSHI accepts 401 to 499, while
		// 400 and 500 return false. Any other job returns false.
		switch (Global.mInterClient.mMainCharacter.mJob)
		{
			case Job.FAQI:  return skillID > 100 && skillID < 200;
			case Job.DAOSHI:  return skillID > 400 && skillID < 500;
			case Job.MOQI:  return skillID > 500 && skillID < 600;
			default: return false;
		}
	}
	public static bool IsHasSkill(int skillID)
	{
		return Global.mInterClient.mMainCharacter.mSkills.ContainsKey(skillID);
	}
	public static bool IsUtimateSkill(int skillID)
	{
		switch (skillID)
		{
			case 106:
			case 414:
			case 514: return true;
			default:return false;
		}
	}

	public static bool HaveUtimateSkill()
	{
		int[] utimateSkillIds=new int[]{106,414,514};
		for (int i=0;i<utimateSkillIds.Length;i++)
		{
			if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(utimateSkillIds[i]))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsFirstGetZhudongjineng(int id)
	{
		return id == 401 || id == 103 || id == 504;
	}
}
