using System.Collections.Generic;
using UnityEngine;

// 神器神甲精炼（菜单“神器精炼”，资源包 shenqijinglian）：一排 SQSJ 轮换显示，当前的放大居中。SQSJ 点击/拖动时调用
// Left_Click / Right_Click。服务器的窗口 59 给出预览（talkid 201、202：CreatPreViewItem）和精炼结果（200：JLResult）；
// 本页不发请求（第一版没有精炼的请求）
public class JingLian : MonoBehaviour
{
	public List<SQSJ> mItems = new List<SQSJ>();
	public Transform mRows;				// 预览行的父物体
	public GameObject mRowPrefab;		// 一行（SQSJ）的模板
	public UILabel mResult;				// 精炼得到的神器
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

	/// <summary>预览：神器的类型号，以 '_' 分开（'?' 后不读）；一个一行，显示其名字，第一行居中</summary>
	public void CreatPreViewItem(object msg)
	{
		foreach (SQSJ old in mItems)
		{
			if (old != null)
				Destroy(old.gameObject);
		}
		mItems.Clear();
		mCurIndex = 0;
		foreach (string id in ((string)msg).Split('?')[0].Split('_'))
		{
			int typeID;
			if (!int.TryParse(id, out typeID))
				continue;
			GameObject row = (GameObject)Instantiate(mRowPrefab);
			row.transform.parent = mRows;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);
			SQSJ item = row.GetComponent<SQSJ>();
			item.TypeID = typeID;
			item.SetTexture();
			EquipUtil.GetDesp(typeID, delegate (InterMsg.InterItemDef def, object p) { item.mName.text = def.mName; });
			mItems.Add(item);
		}
		Show();
	}

	/// <summary>精炼结果：得到的神器的类型号（'?' 后不读）；转到它那一行，显示它的名字</summary>
	public void JLResult(object msg)
	{
		int typeID;
		int.TryParse(((string)msg).Split('?')[0], out typeID);
		int index = mItems.FindIndex(delegate (SQSJ item) { return item != null && item.TypeID == typeID; });
		if (index >= 0)
		{
			mCurIndex = index;
			Show();
		}
		EquipUtil.GetDesp(typeID, delegate (InterMsg.InterItemDef def, object p) { mResult.text = def.mName; });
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
