using System.Collections.Generic;
using UnityEngine;

// 组队界面（菜单“组队”）：队员（名字、等级、在线），队伍信息或队员状态变化时刷新（UIMsgReceive 的 setInfoData /
// setStaData）；“允许组队”的勾选存于 PlayerPrefs "group"（1 允许，0 不允许），别人邀请我入队、申请加入我的队伍的
// 弹窗只在允许时出现（UIMsgReceive UPDATE_TEAMINVITE / UPDATE_TEAMREQ），不允许时自动拒绝；邀请组队的各处在不允许时
// 提示“已关闭组队,请前往队伍界面勾选允许组队”
public class TeamPanel : CustomBehavior
{
	public UILabel mMembers;		// 队员，一行一个
	public UISprite mAllowTeam;		// 允许组队的勾

	public override void Init(object param)
	{
		ShowAllow();
		setInfoData();
	}

	public void setInfoData()
	{
		List<string> lines = new List<string>();
		lock (Global.mInterClient.mMainCharacter.mGroupMembers)
		{
			foreach (KeyValuePair<object, object> m in Global.mInterClient.mMainCharacter.mGroupMembers)
			{
				Dictionary<object, object> info = m.Value as Dictionary<object, object>;
				bool online = info != null && info.ContainsKey("online") && System.Convert.ToInt32(info["online"]) == 1;
				lines.Add(m.Key + "  Lv." + (info != null && info.ContainsKey("level") ? info["level"] : string.Empty) + "  " + (online ? "在线" : "离线"));
			}
		}
		mMembers.text = string.Join("\n", lines.ToArray());
	}

	public void setStaData()
	{
		setInfoData();
	}

	public void AllowTeam_Click()
	{
		Global.OpenCloseSound();
		PlayerPrefs.SetInt("group", IsAllowed() ? 0 : 1);
		ShowAllow();
	}

	private static bool IsAllowed()
	{
		return PlayerPrefs.GetInt("group", 0) == 1;
	}

	private void ShowAllow()
	{
		mAllowTeam.spriteName = IsAllowed() ? "zuoan_hong" : "zuoan_hei";
	}
}
