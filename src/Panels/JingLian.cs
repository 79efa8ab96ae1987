using System.Collections.Generic;
using UnityEngine;

// 神器神甲精炼：一排 SQSJ 轮换显示，当前的放大居中。SQSJ 点击/拖动时调用 Left_Click / Right_Click
public class JingLian : MonoBehaviour
{
	public List<SQSJ> mItems = new List<SQSJ>();
	public float mSpace = 200f;			// 相邻两项的间距
	public float mSelectScale = 1f;
	public float mOtherScale = 0.7f;
	public float mScaleTime = 0.2f;

	private int mCurIndex;

	void Start()
	{
		Show();
	}

	// 向左翻：显示下一项
	public void Left_Click()
	{
		if (mCurIndex < mItems.Count - 1)
		{
			mCurIndex++;
			Show();
		}
	}

	// 向右翻：显示上一项
	public void Right_Click()
	{
		if (mCurIndex > 0)
		{
			mCurIndex--;
			Show();
		}
	}

	void Show()
	{
		for (int i = 0; i < mItems.Count; i++)
		{
			SQSJ item = mItems[i];
			if (item == null)
				continue;
			item.mTarget = gameObject;
			item.mIndex = i;
			Vector3 pos = item.transform.localPosition;
			item.transform.localPosition = new Vector3((i - mCurIndex) * mSpace, pos.y, pos.z);
			if (i == mCurIndex)
				item.ScaleUp(mSelectScale, mScaleTime);
			else
				item.ScaleDown(mOtherScale, mScaleTime);
		}
	}
}
