using UnityEngine;

// 屏幕上方的一条提示（NewFunctionPanel 生成，NewFunctionNoticeController 排列）：系统公告（字符串，
// 可含 [url=] 链接，点击由 LabelClick 处理）或达成的成就（AchieveParam）。Key 用来去掉重复的提示；
// 公告显示一段时间后自己关掉（成就提示由 NewFunctionNoticeController 关）
public class NewFunctionNotice : MonoBehaviour
{
	public UILabel mContent;
	public float mShowTime = 5.4f;

	public string Key = string.Empty;

	private bool mIsAchieve;

	public GameObject ParseXml(object param)
	{
		AchieveParam achieve = param as AchieveParam;
		if (achieve != null)
		{
			mIsAchieve = true;
			Key = "achieve_" + achieve.mID;
			mContent.text = "达成成就：" + achieve.mName + (string.IsNullOrEmpty(achieve.mAchieve) ? string.Empty : "\n" + achieve.mAchieve);
		}
		else
		{
			Key = (string)param;
			mContent.text = Key;
			Invoke("Close", mShowTime);
		}
		return gameObject;
	}

	public void Close()
	{
		CancelInvoke("Close");
		NewFunctionNoticeController control = NewFunctionNoticeController.Instance;
		if (control != null)
			control.CloseTween(gameObject, mIsAchieve);
		else
			Destroy(gameObject);
	}
}
