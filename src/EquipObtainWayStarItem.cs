/*
 * Fills a list row from one underscore-separated string holding a sprite name, a label and a star
 * count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipObtainWayStarItem : MonoBehaviour
{
	public UISprite spritePicture;

	public List<UISprite> starList;

	public UILabel labelName;

	public void Init(string content)
	{
		string[] array = content.Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		this.ShowPicture(array[0]);
		this.ShowName(array[1]);
		this.ShowStar(int.Parse(array[2]));
	}

	private void ShowPicture(string spriteName)
	{
		this.spritePicture.spriteName = spriteName;
	}

	private void ShowName(string name)
	{
		this.labelName.text = name;
	}

	private void ShowStar(int number)
	{
		for (int i = 0; i < this.starList.Count; i++)
		{
			// Stars below number use xingL and the others xingH; number 3 with five stars gives
			// three xingL, then two xingH.
			this.starList[i].spriteName = ((i >= number) ? "xingH" : "xingL");
		}
	}
}
