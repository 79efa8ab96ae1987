/*
 * Shows one obtain-way row. On click it leaves the current panel, marks the owning panel and
 * parses the row's link text.
 */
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
		int linkStart = content.IndexOf("<");
		string linkPart = content.Substring(linkStart);
		// The link runs from the first '<' to the end, minus the last character, so a_b<xyz>
		// yields xyz. The content must contain '<'.
		this.eventText = linkPart.Substring(1, linkPart.Length - 2);
		string[] array = content.Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		string leftStr = array[0];
		string midStr = array[1];
		this.ShowLabel(leftStr, midStr);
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
		// ClickRow is set before the link is parsed, so if the panel is then destroyed, its
		// OnDestroy skips re-showing the small assistant.
		this.uiMsgReceive.PanelOut(true, false);
		this.panel.ClickRow();
		this.xmlDataParse.ParseLinkText(this.eventText, string.Empty, false, 0);
	}
}
