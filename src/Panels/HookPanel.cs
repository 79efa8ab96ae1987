using System.Collections.Generic;
using UnityEngine;

// 设置界面中的挂机设置页：mOptions[i] 勾选 HookController.mHookSelectedList[i]（捡取、自动吃药、技能、范围……），
// mValues 依次为 HookController.SaveSetting 的参数（吃药、随机药水、逃生的血量/蓝量百分比和间隔秒数）。
// 打开时显示已保存的设置，保存后挂机按它运行，离开时没有保存的改动作废。
public class HookPanel : MonoBehaviour
{
	public List<UIToggle> mOptions;
	public List<UIInput> mValues;

	void OnEnable()
	{
		HookController hook = Hook();
		if (hook == null || hook.mHookSelectedList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < mOptions.Count; i++)
		{
			mOptions[i].value = hook.mHookSelectedList[i] == 1;
		}
		int[] values = { hook.mNormalAutoHPHighBP, hook.mNormalAutoHPHighGP, hook.mNormalAutoMPHighBP, hook.mNormalAutoMPHighGP,
			hook.mSpecialAutoHPLowBP, hook.mSpecialAutoHPLowGP, hook.mSpecialAutoMPLowBP, hook.mSpecialAutoMPLowGP,
			hook.mRandomLowHPBP, hook.mRandomProHPLowTime, hook.mEscapeLowHPBP, hook.mEscapeHPLowTime };
		for (int i = 0; i < mValues.Count; i++)
		{
			mValues[i].value = values[i].ToString();
		}
	}

	/// <summary>保存按钮：勾选项和数值存下来</summary>
	public void SaveSetting()
	{
		HookController hook = Hook();
		for (int i = 0; i < mOptions.Count; i++)
		{
			hook.mHookSelectedList[i] = mOptions[i].value ? 1 : 0;
		}
		hook.SaveSetting(mValues[0].value, mValues[1].value, mValues[2].value, mValues[3].value, mValues[4].value, mValues[5].value,
			mValues[6].value, mValues[7].value, mValues[8].value, mValues[9].value, mValues[10].value, mValues[11].value);
	}

	/// <summary>离开挂机设置页：没有保存的改动作废，挂机按已保存的设置运行</summary>
	public void BackSetting()
	{
		HookController hook = Hook();
		if (hook != null)
		{
			hook.CloseHookUI();
		}
	}

	private static HookController Hook()
	{
		return Global.mGameReceive == null ? null : Global.mGameReceive.GetComponent<HookController>();
	}
}
