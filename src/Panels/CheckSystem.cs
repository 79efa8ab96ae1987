using UnityEngine;

// 主界面的提示检查：TipsObj 为提示窗口，显示着时不弹出装备更换提示
public class CheckSystem : MonoBehaviour
{
	public GameObject TipsObj;

	void Awake()
	{
		// 提示窗口平时隐藏，有提示时才显示
		if (TipsObj != null)
		{
			TipsObj.SetActive(false);
		}
	}
}
