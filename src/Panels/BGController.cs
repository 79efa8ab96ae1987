using UnityEngine;

// 中间窗口（出售、交易）的父节点（UIMsgReceive.BGController），带一层遮住主界面的背景；
// 窗口关闭时（UIMsgReceive.ClosePanel）HideBG 把背景收起
public class BGController : MonoBehaviour
{
	public GameObject mBG;

	public void HideBG()
	{
		mBG.SetActive(false);
	}
}
