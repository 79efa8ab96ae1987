using System;
using UnityEngine;

public class EquipObtainWayItem : RewardItem
{
	public UILabel labelUp;

	public UILabel labelDown;

	public GameObject spriteArrow;

	public UIDragScrollView dragView;

	public void Init(string content)
	{
		string[] array = content.Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		string name = array[0];
		string text = array[1];
		string upColorStr = array[3];
		string downColorStr = array[4];
		string lvStr = array[2];
		this.ShowUpAndDownLabel(name, lvStr, upColorStr, downColorStr);
		this.HandleTypeId(text);
	}

	public void HideArrow()
	{
		this.spriteArrow.SetActive(false);
	}

	public void SetDragView(UIScrollView view)
	{
		this.dragView.scrollView = view;
	}

	private void ShowUpAndDownLabel(string name, string lvStr, string upColorStr, string downColorStr)
	{
		this.labelUp.text = name;
		this.labelDown.text = lvStr;
		Color gradientTop = this.AnalyzeColor(upColorStr);
		Color gradientBottom = this.AnalyzeColor(downColorStr);
		this.labelUp.gradientTop = gradientTop;
		this.labelUp.gradientBottom = gradientBottom;
		this.labelDown.color = gradientTop;
	}

	private Color AnalyzeColor(string colorStr)
	{
		string[] array = colorStr.Split(new char[]
		{
			'B'
		}, StringSplitOptions.RemoveEmptyEntries);
		string text = array[1];
		array = array[0].Split(new char[]
		{
			'G'
		}, StringSplitOptions.RemoveEmptyEntries);
		string text2 = array[1];
		string text3 = array[0].Substring(1);
		return new Color(float.Parse(text3) / 255f, float.Parse(text2) / 255f, float.Parse(text) / 255f);
	}

	private void HandleTypeId(string typeIdStr)
	{
		int stateID = int.Parse(typeIdStr);
		base.AutoSetData(stateID, "0", null);
	}
}
