// 公会玩法（神树祈福、圣坛技能、公会BOSS、公会任务、公会商店）：打开界面，向服务器脚本发请求
// 服务器的回应为对话窗口消息（MsgDispatch 16403）：84 公会BOSS 85 神树祈福 86 圣坛技能 88 公会活动，由各界面自己处理
public class NewGuildManager
{
	#region instance
	static NewGuildManager instance;
	#endregion

	private const string SCRIPT_TREE = "guildtree";			// 神树祈福
	private const string SCRIPT_SKILL = "guildskill";		// 圣坛技能
	private const string SCRIPT_BOSS = "guildboss";			// 公会BOSS
	private const string SCRIPT_TASK = "guildtask";			// 公会任务
	private const string SCRIPT_ACTIVITY = "guildactivity";	// 公会活动

	#region Instance
	public static NewGuildManager Instance()
	{
		if (instance == null)
		{
			instance = new NewGuildManager();
		}
		return instance;
	}
	#endregion

	#region 打开界面
	public void OpenGuildChancel()
	{
		OpenWindow("公会圣坛");
	}

	public void OpenGuildPrayPanel()
	{
		OpenWindow("公会祈福");
	}

	public void OpenGuildBoss()
	{
		OpenWindow("公会BOSS");
	}

	/// <summary>公会商店：请求商品，到达后打开“公会商店”</summary>
	public void OpenGuildShop()
	{
		Global.mInterClient.ReqGuildShop(0);
	}

	/// <summary>公会任务：向公会大使领取任务</summary>
	public void OpenGuildTask()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TASK, 100, string.Empty);
	}

	private void OpenWindow(string name)
	{
		FullShieldWindowMsg msg = new FullShieldWindowMsg(name, null, null, "menu_others");
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, msg));
	}
	#endregion

	#region 神树祈福
	public void ReqGuildTreeInfo()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TREE, 100, string.Empty);
	}

	public void ReqFreePray()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TREE, 101, string.Empty);
	}

	public void ReqBindGoldPray()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TREE, 102, string.Empty);
	}

	public void ReqGoldPray()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TREE, 103, string.Empty);
	}

	public void ReqGetReward()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_TREE, 104, string.Empty);
	}
	#endregion

	#region 圣坛技能
	public void ReqGuildSkillInfo()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_SKILL, 100, string.Empty);
	}

	public void ReqIllumeGuildSkill()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_SKILL, 101, string.Empty);
	}

	public void ReqResetGuildSkill()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_SKILL, 102, string.Empty);
	}

	public void ReqSaveGuildSkill()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_SKILL, 103, string.Empty);
	}
	#endregion

	#region 公会BOSS
	public void ReqGuildCurrentBossInfo()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_BOSS, 100, string.Empty);
	}

	public void ReqGotoBoss()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_BOSS, 101, string.Empty);
	}

	public void ReqGuildBossActivityInfo()
	{
		Global.mInterClient.SendLuaMsg(SCRIPT_ACTIVITY, 100, string.Empty);
	}
	#endregion
}
