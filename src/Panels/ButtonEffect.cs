using UnityEngine;

// 按钮上的提示特效（如成就可以领取时“领取”按钮上的光效）：SetActive 显示或收起
public class ButtonEffect : MonoBehaviour
{
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
