using UnityEngine;

// 对话框控件（DialogLabel、DialogSpite、NewDialogButton）被点击时，把控件的事件链接交给宿主处理
public interface DialogEventHandler
{
	void handle(string event_link, MonoBehaviour sender);
}
