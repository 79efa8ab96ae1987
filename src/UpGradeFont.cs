/*
 * At Start, gives each non-null label in mLabelList Global.UpGradeFont and, unless noadjust is
 * set, a fixed single-line white style. A label already on that font is skipped, so its style is
 * not applied either. The Replace context menu clears the font of labels on this object and its
 * children whose font is named "mUpGradeFont" and records them. Recover assigns fontForRecover to
 * them and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpGradeFont : MonoBehaviour 
{
	public bool noadjust = false;
	public UIFont fontForRecover;
	public List<UILabel> mLabelList = new List<UILabel>();
	
	// Use this for initialization
	void Start () 
	{
		if(mLabelList.Count > 0)
		{
			foreach(UILabel thisLabel in mLabelList)
			{
				if(thisLabel != null && thisLabel.bitmapFont != Global.UpGradeFont)
				{
					thisLabel.bitmapFont = Global.UpGradeFont;
					if( !noadjust )
                    {
                        // ResizeFreely with maxLineCount 1 lets the label widen to fit its text on
                        // one line, and the TopRight pivot keeps its top-right corner fixed as it
                        // grows.
                        thisLabel.fontSize = 26;
                        thisLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        thisLabel.alignment = NGUIText.Alignment.Automatic;
                        thisLabel.applyGradient = false;
                        thisLabel.effectStyle = UILabel.Effect.None;
                        thisLabel.useFloatSpacing = false;
                        thisLabel.spacingX = -3;
                        thisLabel.maxLineCount = 1;
                        thisLabel.color = Color.white;
                        thisLabel.pivot = UILabel.Pivot.TopRight;
                    }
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
				if (lbls[i] != null && lbls[i].bitmapFont != null && lbls[i].bitmapFont.name == "mUpGradeFont")
				{
					// A label cleared here has a null font, which differs from Global.UpGradeFont,
					// so the next Start gives it the font and the style again.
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
			// The list is kept when no recover font is set.
			mLabelList.Clear();
		}
	}
}
