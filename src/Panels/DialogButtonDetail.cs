// 对话框按钮（NewDialogButton.init）的外观和事件
public class DialogButtonDetail
{
	public string buttonevent = string.Empty;	// 点击时交给 DialogEventHandler 的事件链接
	public string spname = string.Empty;		// 文字图片精灵
	public string text = string.Empty;			// 按钮文字
	public int w = 100;							// 宽高，均为 100 时按背景图原大小
	public int h = 100;
	public string alname = string.Empty;		// 文字图片所在图集（GameUI..GameUI4）
	public string bgname = string.Empty;		// 背景精灵
	public int fontsize;
	public float bgSpriteOffsetX;
	public float bgSpriteOffsetY;
	public string bgAtlas = string.Empty;		// 背景所在图集
}
