using UnityEngine;

// 设置界面中的挂机设置页
public class HookPanel : MonoBehaviour
{
	/// <summary>离开挂机设置页：没有保存的改动作废，挂机按已保存的设置运行</summary>
	public void BackSetting()
	{
		if (Global.mGameReceive == null)
		{
			return;
		}
		HookController hook = Global.mGameReceive.GetComponent<HookController>();
		if (hook != null)
		{
			hook.CloseHookUI();
		}
	}
}
