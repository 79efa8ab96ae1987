using System;
using UnityEngine;

public class EquipObtainWayRow : MonoBehaviour
{
	public UILabel labelLeft;

	public UILabel labelMid;

	public UIDragScrollView dragView;

	private UIMsgReceive uiMsgReceive;

	private XmlDataParse xmlDataParse;

	private string eventText;

	private EquipObtainWayPanel panel;

	public void Init(string content)
	{
		this.uiMsgReceive = UIMsgReceive.instance;
		this.xmlDataParse = XmlDataParse.mInstance;
		int num = content.IndexOf("<");
		string text = content.Substring(num);
		this.eventText = text.Substring(1, text.Length - 2);
		string[] array = content.Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		string str = array[0];
		string str2 = array[1];
		this.ShowLabel(str, str2);
	}

	public void SetDragView(UIScrollView view)
	{
		this.dragView.scrollView = view;
	}

	public void SetEquipObtainWayPanel(EquipObtainWayPanel panel)
	{
		this.panel = panel;
	}

	private void ShowLabel(string leftStr, string midStr)
	{
		this.labelLeft.text = leftStr;
		this.labelMid.text = midStr;
	}

	public void OnClick()
	{
		this.uiMsgReceive.PanelOut(true, false);
		this.panel.ClickRow();
		this.xmlDataParse.ParseLinkText(this.eventText, string.Empty, false, 0);
	}
}
