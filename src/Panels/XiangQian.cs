using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 宝石镶嵌（锻造/宝石镶嵌，资源包 xiangqian）：主角身上可镶嵌宝石的装备一件一格（XQZhuangBei，点击时 Equip_Click
// 回到本页），选中的装备显示其名字和镶着的宝石（InterItem.mStone1..4）。服务器的窗口 49 给出镶嵌、摘除的结果
// （talkid 1 InlaySuccess、2 DigoutSuccess，msg 为那件装备的位置，'?' 后不读）：选中它，显示它现在的宝石。
// 本页不发请求（第一版没有镶嵌、摘除的请求）
public class XiangQian : MonoBehaviour
{
	public Transform mGrid;				// 装备格的父物体
	public GameObject mCellPrefab;		// 一格（XQZhuangBei）的模板
	public UILabel mName;				// 选中的装备
	public UILabel mStones;				// 它镶着的宝石，一行一颗

	private readonly List<XQZhuangBei> mCells = new List<XQZhuangBei>();

	void Start()
	{
		List<int> positions = new List<int>();
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				if (item.mPosition < 0 && EquipUtil.IsHeroEquip(item.mTypeID))
					positions.Add(item.mPosition);
			}
		}
		positions.Sort(delegate (int a, int b) { return b.CompareTo(a); });
		for (int i = 0; i < positions.Count; i++)
		{
			GameObject go = (GameObject)Instantiate(mCellPrefab);
			go.name = positions[i].ToString();
			go.transform.parent = mGrid;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, -125f * i, 0f);
			go.SetActive(true);
			XQZhuangBei cell = go.GetComponent<XQZhuangBei>();
			cell.mTarget = gameObject;
			cell.Pos = positions[i];
			cell.Item = ItemUtil.GetMainCharacterItem(cell.Pos);
			cell.ItemDef = EquipUtil.FindDesp(cell.Item.mTypeID);
			if (cell.ItemDef != null)
			{
				cell.mName.text = cell.ItemDef.mName;
				cell.EffectColor = EquipUtil.GetEffectColor(cell.ItemDef.mQuality, cell.Item);
				cell.OpenEffect = cell.EffectColor.Length > 0;
			}
			cell.UpgradeCount.text = cell.Item.mUpgradeCount > 0 ? "+" + cell.Item.mUpgradeCount : string.Empty;
			mCells.Add(cell);
		}
	}

	/// <summary>装备格被点击：选中它</summary>
	public void Equip_Click(XQZhuangBei cell)
	{
		Select(cell.Pos);
	}

	public void InlaySuccess(object msg)
	{
		ShowResult(msg);
	}

	public void DigoutSuccess(object msg)
	{
		ShowResult(msg);
	}

	void ShowResult(object msg)
	{
		int pos;
		if (int.TryParse(((string)msg).Split('?')[0], out pos))
			Select(pos);
	}

	// 显示位置 pos 的装备（现在的样子）和它的宝石
	void Select(int pos)
	{
		InterItem item = ItemUtil.GetMainCharacterItem(pos);
		XQZhuangBei cell = mCells.Find(delegate (XQZhuangBei c) { return c.Pos == pos; });
		if (item == null || cell == null)
			return;
		cell.Item = item;
		InterItemDef def = EquipUtil.FindDesp(item.mTypeID);
		mName.text = def != null ? def.mName : string.Empty;
		List<string> stones = new List<string>();
		foreach (int stone in new int[] { item.mStone1, item.mStone2, item.mStone3, item.mStone4 })
		{
			InterItemDef stoneDef = stone > 0 ? EquipUtil.FindDesp(stone) : null;
			if (stoneDef != null)
				stones.Add(stoneDef.mName);
		}
		mStones.text = string.Join("\n", stones.ToArray());
	}
}
