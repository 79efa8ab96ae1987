using UnityEngine;

// 右上角的小地图面板（UIMsgReceive.littleMap）：地图名、离开副本的按钮、活动提示的红点，地图部分可以收起。
// 显示别的玩家的头像时收起地图（PickUpMapPanel），头像关掉后再展开。
// mapEmergy：小地图展开在屏幕上，LittleMapCamera 才刷新上面的人物点。
// OffDeadTime：离线经验剩余的时间（秒），0 为没有可领的离线经验
public class LittleMap : MonoBehaviour
{
	public static int OffDeadTime;
	public static bool mapEmergy;

	public UILabel Label_MapName;
	public GameObject mLeaveButton;
	public GameObject mMapPanel;		// 收起/展开的地图部分
	public GameObject mActivityTip;		// 活动按钮上的红点：有未读邮件、可领的离线经验或待处理的活动
	public GameObject mOtherActivity;	// 服务器开放的其它活动的按钮

	public bool ShowRightTop = true;	// 地图部分展开着

	void OnEnable()
	{
		mapEmergy = ShowRightTop;
	}

	void OnDisable()
	{
		mapEmergy = false;
	}

	// 收起或展开地图部分
	public void PickUpMapPanel()
	{
		ShowRightTop = !ShowRightTop;
		mMapPanel.SetActive(ShowRightTop);
		mapEmergy = ShowRightTop && gameObject.activeInHierarchy;
	}

	// 活动提示：有未读邮件、可领的离线经验，或有待处理的活动（UIMsgReceive.mDisposeFlag）时显示红点
	public void SetActivityParam()
	{
		UIMsgReceive rec = Global.uiMsgReceive;
		bool pending = OffDeadTime != 0;
		if (rec != null)
			pending = pending || rec.mEmailNum > 0 || (rec.mDisposeFlag != null && rec.mDisposeFlag.Count > 0);
		mActivityTip.SetActive(pending);
	}

	// 服务器通知显示活动图标（ACTIVE_OPEN）：显示其它活动的按钮
	public void OtherActivity()
	{
		mOtherActivity.SetActive(true);
	}
}
