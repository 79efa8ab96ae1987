using System.Collections.Generic;
using UnityEngine;

// NPC 的对话小窗（NPC 窗口 3，UIMsgReceive.toastPanel）：显示服务器发来的对话内容（"内容?..." 取 ? 前）；
// toastID 是正在对话的 NPC，玩家走远时 UIMsgReceive.CloseToastWhenFarFromNPC 关掉小窗
public class NewToast : MonoBehaviour
{
	public UILabel mContent;
	public int toastID;

	public void SetData(Dictionary<object, object> param)
	{
		string msg = (string)param["msg"];
		mContent.text = msg.Split('?')[0];
		XmlDataParse xml = Global.uiMsgReceive._xmlDataParse;
		toastID = xml != null ? xml.mCurNpcID : 0;
	}
}
