using System.Collections.Generic;
using UnityEngine;

// 一键加好友面板（窗口号 63，资源包 onekeyaddfriendspanel）：好友界面的“一键添加”向服务器要推荐的玩家
// （IconTalk friendrecomm 100），服务器打开本面板并给出他们的名字（msg，名字间以 ';' 分开，'?' 后不读，同其他窗口）；
// “添加”把他们一个个加为好友（FRIENDRECOMMEND，同拾取推荐界面：FriendChange(名字, ITEMRECOMMENDPANEL)），然后关掉面板
public class OneKeyAddFriends : MonoBehaviour
{
	public UILabel mNames;		// 推荐的玩家，一行一个

	public void SetData(Dictionary<object, object> param)
	{
		string msg = ((string)param["msg"]).Split('?')[0];
		mNames.text = string.Join("\n", msg.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	public void Add_Click()
	{
		Global.OpenCloseSound();
		foreach (string name in mNames.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.FRIENDRECOMMEND, name));
		}
		Close_Click();
	}

	public void Close_Click()
	{
		Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.MainCityBtnBackClick, null));
	}
}
