using System.Collections.Generic;
using UnityEngine;

// 技能面板“装备”技能时弹出的灰色快捷栏选择层：点一个快捷栏格，把技能（或物品）放上去，然后关闭
public class ShortcutGrayPanel : MonoBehaviour
{
	[HideInInspector]
	public int targetid;		// 要放上快捷栏的技能号或物品类型号
	[HideInInspector]
	public int flag;			// 0 物品 1 技能（同 RotaryContrillers.SetKuaijiejian）
	[HideInInspector]
	public bool guide;			// 新手指引中：只能选指引的格子
	public Transform zhiyinbtn;	// 新手指引指向的格子（第 0 格）

	private const int GUIDE_SLOT = 0;
	private List<int> mSlotIDs = new List<int>();

	/// <summary>快捷栏现在的内容（RotaryContrillers.RotaryDetailString：每格 ID;类型;位置;图标;标记;）</summary>
	public void SetDetail(string detail)
	{
		mSlotIDs.Clear();
		if (string.IsNullOrEmpty(detail))
		{
			return;
		}
		string[] fields = detail.Split(';');
		for (int i = 0; i + 4 < fields.Length; i += 5)
		{
			int id;
			int.TryParse(fields[i], out id);
			mSlotIDs.Add(id);
		}
	}

	/// <summary>点了第 pos 格</summary>
	public void KuaijielanClick(string pos)
	{
		int index;
		if (!int.TryParse(pos, out index) || index < 0 || (guide && index != GUIDE_SLOT))
		{
			return;
		}
		RotaryContrillers rotary = Global.uiMsgReceive != null ? Global.uiMsgReceive.Rotary : null;
		bool already = index < mSlotIDs.Count && mSlotIDs[index] == targetid;
		if (!already && rotary != null && index < rotary.ButtonTrans.Count)
		{
			rotary.SetKuaijiejian(targetid, index, flag);
		}
		Destroy(gameObject);
	}
}
