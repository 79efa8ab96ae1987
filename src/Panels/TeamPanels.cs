using System.Collections.Generic;
using UnityEngine;

// 组队的两个弹窗：别人邀请我入队（TeamInvite，{"leader_name"}），别人申请加入我的队伍（TeamReq，申请人的名字）。
// 同意时向对方发组队请求（FastTeam），同意或拒绝后关掉弹窗（uiToui TEAM_OPEN / TEAM_CLOSE）

// 队长邀请我入队
public class TeamInvite : MonoBehaviour
{
	public UILabel mDesp;

	private string mLeader = string.Empty;

	public void setData(object param)
	{
		Dictionary<object, object> data = (Dictionary<object, object>)param;
		mLeader = (string)data["leader_name"];
		mDesp.text = mLeader + " 邀请你加入队伍";
	}

	// 同意：加入队长的队伍
	public void Agree_Click()
	{
		Global.OpenCloseSound();
		Global.mInterClient.FastTeam(mLeader);
		Close();
	}

	public void Refuse_Click()
	{
		Global.OpenCloseSound();
		Close();
	}

	private void Close()
	{
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.TEAM_OPEN, null));
	}
}

// 有人申请加入我的队伍
public class TeamReq : MonoBehaviour
{
	public UILabel mDesp;

	private string mName = string.Empty;

	public void setData(object param)
	{
		mName = (string)param;
		mDesp.text = mName + " 申请加入你的队伍";
	}

	// 同意：让他入队
	public void Agree_Click()
	{
		Global.OpenCloseSound();
		Global.mInterClient.FastTeam(mName);
		Close();
	}

	public void Refuse_Click()
	{
		Global.OpenCloseSound();
		Close();
	}

	private void Close()
	{
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.TEAM_CLOSE, null));
	}
}
