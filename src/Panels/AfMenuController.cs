using UnityEngine;

// 全屏窗口的菜单栏：显示窗口的标题。打开着的那个菜单栏记为 instance，
// 窗口里的界面（如 EquipObtainWayPanel）用 InstanceSetTitle 改它的标题
public class AfMenuController : MonoBehaviour
{
	public UILabel mTitle;

	private static AfMenuController instance;

	void OnEnable()
	{
		instance = this;
	}

	void OnDisable()
	{
		if (instance == this)
			instance = null;
	}

	public static void InstanceSetTitle(string title)
	{
		if (instance != null)
			instance.mTitle.text = title;
	}
}
