/*
 * At Start, assigns Global.QiangHuaFont to each non-null label in mLabelList that does not already
 * use it.
 */
using UnityEngine;
using System.Collections.Generic;

public class QiangHuaFont : MonoBehaviour 
{

	public List<UILabel> mLabelList;
	// Use this for initialization
	void Start () 
	{
		if(mLabelList.Count > 0)
		{
			foreach(UILabel thisLabel in mLabelList)
			{
				if(thisLabel != null && thisLabel.bitmapFont != Global.QiangHuaFont)
				{
					thisLabel.bitmapFont = Global.QiangHuaFont;
				}
			}
		}
	}
}
