// 公会的申请状态
public static class GuildUtil
{
	private const int TITLE_APPLYING = 101;	// 公会职位：申请中，还不是成员（同 GuildMember.checkInReqGuild）

	/// <summary>主角已向这个公会提出申请</summary>
	public static bool IsApplyingGuild(string guildName)
	{
		if (Global.mInterClient == null || string.IsNullOrEmpty(guildName))
		{
			return false;
		}
		lock (Global.mInterClient.applyGuildNameList)
		{
			return Global.mInterClient.applyGuildNameList.Contains(guildName);
		}
	}

	/// <summary>主角只是在申请公会，还没有加入</summary>
	public static bool IsInReqGuild()
	{
		return Global.mInterClient != null && Global.mInterClient.mMainCharacter != null
			&& Global.mInterClient.mMainCharacter.mGuildTitle == TITLE_APPLYING;
	}
}
