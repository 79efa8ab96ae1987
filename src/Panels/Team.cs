// 组队界面
public static class Team
{
	/// <summary>组队界面正在显示</summary>
	public static bool IsShowingTeam()
	{
		AfWindowMgr mgr = Global.uiMsgReceive != null ? Global.uiMsgReceive.fullShiledMgr : null;
		return mgr != null && mgr.curWindow != null && mgr.curWindow.curMainMenu == "组队";
	}
}
