/*
 * At Start, gives each label in mLabelList the runtime font Global.mFont14 and each label in
 * mZDLLabel Global.ZDLFont. The Replace context menu clears the font of each label on this object
 * and its children whose font is named "A750-14", and records those labels. Recover assigns
 * fontForRecover to the recorded labels. Labels cleared this way get the runtime font back at
 * Start, because a null font differs from Global.mFont14.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontTest : MonoBehaviour 
{
	public UIFont fontForRecover;
	public List<UILabel> mLabelList = new List<UILabel>();
	
	public List<UILabel> mZDLLabel = new List<UILabel>();
	
	void Start () 
	{
		if(mLabelList.Count > 0)
		{
			foreach(UILabel thisLabel in mLabelList)
			{
				if(thisLabel != null && thisLabel.bitmapFont != Global.mFont14)
				{
					thisLabel.bitmapFont = Global.mFont14;
				}
			}
		}
		if(mZDLLabel.Count > 0)
		{
			foreach(UILabel thisLabel in mZDLLabel)
			{
				if(thisLabel != null && thisLabel.bitmapFont != Global.ZDLFont)
				{
					thisLabel.bitmapFont = Global.ZDLFont;
				}
			}
		}
	}
	
	void SetEmpty (UILabel[] lbls)
	{
		if (lbls != null)
		{
			for (int i = 0; i < lbls.Length; ++i)
			{
				if (lbls[i] != null && lbls[i].bitmapFont != null && lbls[i].bitmapFont.name == "A750-14")
				{
					lbls[i].bitmapFont = null;
					if (!mLabelList.Contains(lbls[i])) mLabelList.Add(lbls[i]);
				}
			}
		}
	}
	
	[ContextMenu("Replace")]
	void Replace ()
	{
		UILabel thisLabel = GetComponent<UILabel>();
		
		List<UILabel> thisLabelList = new List<UILabel>();
		GetComponentsInChildren<UILabel>(true, thisLabelList);
		if (thisLabel != null) thisLabelList.Add(thisLabel);

		SetEmpty(thisLabelList.ToArray());
	}
	
	[ContextMenu("Recover")]
	void Recover ()
	{
		if(fontForRecover != null)
		{
			for(int i = 0; i < mLabelList.Count; ++i)
			{
				if(mLabelList[i] != null) mLabelList[i].bitmapFont = fontForRecover;
			}
			// The list is cleared only when a recover font is set; otherwise the recorded labels
			// stay recorded.
			mLabelList.Clear();
		}
	}
}
