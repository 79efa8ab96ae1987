using System.Collections.Generic;
using UnityEngine;

// 离线经验窗口（窗口号 41，资源包 offlineexp）：服务器以 talkid 3 打开本窗口，talkid 1 交来离线经验（UIMsgReceive 的
// Init2，msg 同 talkid 3 的 "经验#截止时间?"），本窗口显示其中的经验；talkid 4（Clear）时经验已没有了，清掉它
public class OfflineExp : MonoBehaviour
{
	public UILabel mExp;		// 可领的离线经验

	public void Init2(InterSource.Msgparam msg)
	{
		string data = (string)((Dictionary<object, object>)msg.param)["msg"];
		mExp.text = data.Split('?')[0].Split('#')[0];
	}

	public void Clear()
	{
		mExp.text = string.Empty;
	}
}
