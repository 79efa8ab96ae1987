using UnityEngine;

// 复活后的掉落提示（HelpTip/DeadGiftPanel）：死亡时掉落的装备（服务器对话 2000 "凶手||掉落的装备" 的后一段），
// 点确定关闭
public class DeadGift : MonoBehaviour
{
	public UILabel mEquips;

	public void SetData(string equips)
	{
		mEquips.text = equips;
		gameObject.SetActive(true);
	}

	// 确定
	public void Close_Click()
	{
		Global.OpenCloseSound();
		Destroy(gameObject);
	}
}
