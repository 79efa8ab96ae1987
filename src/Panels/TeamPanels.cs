using System.Collections.Generic;
using UnityEngine;

// 组队的两个弹窗：别人邀请我入队（TeamInvite，{"leader_name"}），别人申请加入我的队伍（TeamReq，申请人的名字）。
// 同意时向对方发组队请求（FastTeam），同意或拒绝后关掉弹窗（uiToui TEAM_OPEN / TEAM_CLOSE）

// 两个弹窗共用的部分：mName 为对方的名字
public abstract class TeamPopup : MonoBehaviour
{
	public UILabel mDesp;

	protected string mName = string.Empty;

	// 关掉这个弹窗的 uiToui 消息
	protected abstract int CloseCode { get; }

	// 同意：向对方发组队请求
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
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam(CloseCode, null));
	}
}

// 队长邀请我入队：同意即加入队长的队伍
public class TeamInvite : TeamPopup
{
	protected override int CloseCode { get { return InterSource.MsgCode.TEAM_OPEN; } }

	public void setData(object param)
	{
		Dictionary<object, object> data = (Dictionary<object, object>)param;
		mName = (string)data["leader_name"];
		mDesp.text = mName + " 邀请你加入队伍";
	}
}

// 有人申请加入我的队伍：同意即让他入队
public class TeamReq : TeamPopup
{
	protected override int CloseCode { get { return InterSource.MsgCode.TEAM_CLOSE; } }

	public void setData(object param)
	{
		mName = (string)param;
		mDesp.text = mName + " 申请加入你的队伍";
	}
}
