/*
 * Shows one equipment entry built from an underscore-separated record. The name and level text go
 * to two labels, coloured from two colour fields, and the type id goes to the base RewardItem
 * setup.
 */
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
		// The fields are name, type id, level, top colour and bottom colour. Empty entries are
		// dropped, so an empty field would shift every later index.
		string[] array = content.Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		string itemName = array[0];
		string typeIdStr = array[1];
		string upColorStr = array[3];
		string downColorStr = array[4];
		string lvStr = array[2];
		this.ShowUpAndDownLabel(itemName, lvStr, upColorStr, downColorStr);
		this.HandleTypeId(typeIdStr);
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
		// Example: R255G128B0 splits on B to give blue 0, then on G to give green 128. Cutting the
		// first character from R255 gives red 255.
		string[] array = colorStr.Split(new char[]
		{
			'B'
		}, StringSplitOptions.RemoveEmptyEntries);
		string blue = array[1];
		array = array[0].Split(new char[]
		{
			'G'
		}, StringSplitOptions.RemoveEmptyEntries);
		string green = array[1];
		string red = array[0].Substring(1);
		return new Color(float.Parse(red) / 255f, float.Parse(green) / 255f, float.Parse(blue) / 255f);
	}

	private void HandleTypeId(string typeIdStr)
	{
		int typeId = int.Parse(typeIdStr);
		base.AutoSetData(typeId, "0", null);
	}
}
