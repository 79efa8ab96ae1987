using System.Text.RegularExpressions;
using UnityEngine;
using InterMsg;

// 公会界面的“我的公会”页：公会名、等级、繁荣度、人数、会长
public class MyGuild : MonoBehaviour
{
	public UILabel GuildName;
	public UILabel GuildLevel;
	public UILabel GuildFanrong;
	public UILabel GuildRenshu;
	public UILabel GuildHuizhang;

	private const string NUM_COLOR = "[00ff00]";
	private const string COLOR_END = "[-]";
	private static readonly Regex AreaTag = new Regex("【(.*?)区】");	// 名字前的区服标记，不显示（同 GuildList）
	private GameObject DUQUZHONG;	// 读取中

	public void init(GameObject target)
	{
		DUQUZHONG = target;
	}

	/// <summary>公会信息到达（打开本页时请求的）：显示并结束读取中</summary>
	public void mguildsetdata(string guildname)
	{
		Show(guildname);
		if (DUQUZHONG != null)
		{
			DUQUZHONG.SetActive(false);
		}
	}

	/// <summary>公会信息有变化：刷新显示</summary>
	public void mguildresetdata(string guildname)
	{
		Show(guildname);
	}

	private void Show(string guildname)
	{
		InterGuild guild;
		if (string.IsNullOrEmpty(guildname) || !Global.mInterClient.mGuildList.TryGetValue(guildname, out guild))
		{
			return;
		}
		GuildName.text = AreaTag.Replace(guild.mName, string.Empty);
		GuildLevel.text = guild.mLevel.ToString();
		GuildFanrong.text = guild.mDonation.ToString();
		GuildRenshu.text = NUM_COLOR + guild.mMemberNumber + COLOR_END + "/" + guild.Member_Max;
		GuildHuizhang.text = AreaTag.Replace(guild.mMasterName, string.Empty);
	}
}
