using System.Collections.Generic;
using UnityEngine;

// 连续关卡（闯关，地图 checkpointfb）的结算界面（SuccessiveLevelsManager.ShowResult）：通关或失败、奖励、
// 离开关卡的倒计时；通关且能挑战下一关时可以接着挑战。通关时播放光效（Anim1 转动时带出 Anim2 的
// 字，Anim2 播到第 3 帧带出 Anim3 的粒子，AnimCount 是 Anim2 还要播的次数）。倒计时结束时离开关卡
public class SuccessiveResult : MonoBehaviour
{
	public SuccessiveAnimTexture Anim1;
	public SuccessiveAnimTexture Anim2;
	public SuccessiveAnimTexture Anim3;
	public int AnimCount = 1;

	public GameObject WinObj;			// 通关
	public GameObject LoseObj;			// 挑战失败
	public GameObject NextButton;		// 挑战下一关
	public UILabel CountLabel;			// 倒计时
	public RewardItem RewardItemPrefab;
	public UIGrid Grid;

	private SuccessiveLevelsResult mResult;
	private List<RewardItem> mRewards = new List<RewardItem>();
	private int mCount;
	private float mTime;

	void Awake()
	{
		Anim1.mFBStatistics = Anim2.mFBStatistics = Anim3.mFBStatistics = this;
		Anim1.AllTexture.Add(Global.TextAssetToTexture("tongguan/guang/0"));
		for (int i = 0; i < 5; i++)
			Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/" + i));
		for (int i = 0; i < 4; i++)
			Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/" + i));
	}

	public void SetDate(SuccessiveLevelsResult result)
	{
		mResult = result;
		bool win = result.IsWin != 0;
		WinObj.SetActive(win);
		LoseObj.SetActive(!win);
		NextButton.SetActive(win && result.NextCanChallenge != 0);

		foreach (RewardItem item in mRewards)
			Destroy(item.gameObject);
		mRewards.Clear();
		foreach (RewardInfo reward in result.RewardInfos)
		{
			RewardItem item = Instantiate(RewardItemPrefab) as RewardItem;
			item.transform.parent = Grid.transform;
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive(true);
			item.AutoSetData(reward.Id, reward.Num.ToString());
			mRewards.Add(item);
		}
		Grid.repositionNow = true;

		mCount = result.CountDowm;
		mTime = 0f;
		CountLabel.text = "(" + mCount + "s)";
		if (win)
		{
			AnimCount = 1;
			Anim1.StartAnim();
		}
	}

	void Update()
	{
		if (mResult == null)
			return;
		mTime += Time.deltaTime;
		if (mTime < 1f)
			return;
		mTime = 0f;
		mCount--;
		if (mCount <= 0)
		{
			SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsBack();	// 如 FBStatistics 倒计时结束时的 Free_Click
			Close();
			return;
		}
		CountLabel.text = "(" + mCount + "s)";
	}

	// 挑战下一关
	public void Next_Click()
	{
		Global.OpenCloseSound();
		SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsFight(mResult.NextLevelsId);
		Close();
	}

	// 离开关卡
	public void Back_Click()
	{
		Global.OpenCloseSound();
		SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsBack();
		Close();
	}

	private void Close()
	{
		mResult = null;
		SuccessiveLevelsManager.Instance().ClearPanel();
	}
}
