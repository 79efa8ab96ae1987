using UnityEngine;

// 通用说明面板（UIMsgReceive.HelpPanel）：寻宝、签到、勋章、炼器等界面的“说明”按钮用它显示标题和规则文字，
// 层级、排序层和背景大小由调用者给出
public class HelpPanel : MonoBehaviour
{
	public UIPanel mPanel;
	public UILabel mTitle;
	public UILabel mDesp;
	public UISprite mBg;

	public void ShowHelp(string title, string desp, int depth, string sortingLayer, int width, int height)
	{
		mTitle.text = title;
		mDesp.text = desp;
		mPanel.depth = depth;
		mPanel.sortingLayerName = sortingLayer;
		mBg.width = width;
		mBg.height = height;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
