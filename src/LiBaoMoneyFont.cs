/*
 * At Start, assigns Global.LiBaoMoney to each non-null label in mLabelList that does not already
 * use it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiBaoMoneyFont : MonoBehaviour {

	public List<UILabel> mLabelList;
	
	void Start () 
	{
		if(mLabelList.Count > 0)
		{
			foreach(UILabel thisLabel in mLabelList)
			{
				if(thisLabel != null && thisLabel.bitmapFont != Global.LiBaoMoney)
				{
					thisLabel.bitmapFont = Global.LiBaoMoney;
				}
			}
		}
	}

}
