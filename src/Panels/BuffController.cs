using System.Collections.Generic;
using UnityEngine;

// 主角的状态图标栏（GameMsgReceive.Buff）：每种状态（BuffSelector 按状态号给出图标和说明）一个图标，
// 按出现的先后排成一行；点图标显示它的说明和剩余时间。剩余时间（dura，秒）用完或为 0 时图标去掉
public class BuffController : MonoBehaviour
{
	public UIAtlas mAtlas;			// 状态图标所在的图集
	public UILabel mDesp;			// 点中的状态的说明
	public int mIconSize = 40;		// 图标的大小，也是图标的间距

	private class BuffItem
	{
		public int id;
		public UISprite icon;
		public string desp;
		public double endTime;		// 结束的时刻（Time.time；double：float 的 Time.time + dura 会进位，剩余时间多出一秒）
	}

	private List<BuffItem> mItems = new List<BuffItem>();
	private BuffItem mSelected;

	// 新的状态：加一个图标（已有同号的状态时改它）
	public void CreateBuffItem(string spriteName, int id, string desp, int dura)
	{
		if (Find(id) != null || dura <= 0)
		{
			BuffItemChange(spriteName, id, desp, dura);
			return;
		}
		GameObject go = new GameObject(spriteName);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		UISprite icon = go.AddComponent<UISprite>();
		icon.atlas = mAtlas;
		icon.SetDimensions(mIconSize, mIconSize);
		BoxCollider col = go.AddComponent<BoxCollider>();
		col.size = new Vector3(mIconSize, mIconSize, 0f);
		UIEventListener.Get(go).onClick = OnIconClick;

		BuffItem item = new BuffItem();
		item.id = id;
		item.icon = icon;
		mItems.Add(item);
		SetItem(item, spriteName, desp, dura);
		Reposition();
	}

	// 状态变化：改图标、说明和剩余时间；剩余时间为 0 时状态已结束，去掉图标
	public void BuffItemChange(string spriteName, int id, string desp, int dura)
	{
		BuffItem item = Find(id);
		if (dura <= 0)
		{
			if (item != null)
				Remove(item);
			return;
		}
		if (item == null)
		{
			CreateBuffItem(spriteName, id, desp, dura);
			return;
		}
		SetItem(item, spriteName, desp, dura);
	}

	void Update()
	{
		for (int i = mItems.Count - 1; i >= 0; i--)
		{
			if (Time.time >= mItems[i].endTime)
				Remove(mItems[i]);
		}
		if (mSelected != null)
			ShowDesp(mSelected);
	}

	private BuffItem Find(int id)
	{
		return mItems.Find(item => item.id == id);
	}

	private void SetItem(BuffItem item, string spriteName, string desp, int dura)
	{
		item.icon.spriteName = spriteName;
		item.desp = desp;
		item.endTime = (double)Time.time + dura;
		if (mSelected == item)
			ShowDesp(item);
	}

	private void Remove(BuffItem item)
	{
		mItems.Remove(item);
		Destroy(item.icon.gameObject);
		if (mSelected == item)
		{
			mSelected = null;
			mDesp.gameObject.SetActive(false);
		}
		Reposition();
	}

	private void Reposition()
	{
		for (int i = 0; i < mItems.Count; i++)
			mItems[i].icon.transform.localPosition = new Vector3(i * mIconSize, 0f, 0f);
	}

	// 点图标：显示（再点一次收起）它的说明
	private void OnIconClick(GameObject go)
	{
		BuffItem item = mItems.Find(i => i.icon.gameObject == go);
		if (item == null || item == mSelected)
		{
			mSelected = null;
			mDesp.gameObject.SetActive(false);
			return;
		}
		mSelected = item;
		mDesp.gameObject.SetActive(true);
		ShowDesp(item);
	}

	private void ShowDesp(BuffItem item)
	{
		int left = Mathf.Max(0, (int)System.Math.Ceiling(item.endTime - Time.time));
		mDesp.text = item.desp + "\n剩余时间: " + (left / 60) + ":" + (left % 60).ToString("00");
	}
}
