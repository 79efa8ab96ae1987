// 页码图标（PageIcon）被点击时通知翻页控件（Page 实现），参数为显示页码的标签
public interface PageClick
{
	void OnPageClick(UILabel label);
}
