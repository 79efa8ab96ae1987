using UnityEngine;

// 开服活动（KaiFuHuoDong）左侧的一个活动按钮。服务器给的按钮信息是 "名字x可领个数"（没有 x 时无可领的）；
// 第 index 个按钮的消息号是 index*100，它下面各奖励的消息号是 index*100+n（领取后按 n/100*100 找回按钮）。
// 点按钮向服务器要这个活动的右侧面板；领了一个奖励后 RefreshNum 把可领个数减一
public class KaiFuButton : MonoBehaviour
{
	public UILabel mName;
	public UILabel mNum;			// 可领的个数
	public GameObject mNumBG;		// 个数的红点底

	public KaiFuHuoDong mTarget;
	public string ButtonMSG = string.Empty;

	private int mIndex;
	private int mCount;

	public void SetButton(int index, string msg)
	{
		mIndex = index;
		ButtonMSG = (index * 100).ToString();
		string[] data = msg.Split('x');
		mName.text = data[0];
		mCount = 0;
		if (data.Length > 1)
			int.TryParse(data[1], out mCount);
		ShowNum();
	}

	public void RefreshNum()
	{
		if (mCount > 0)
			mCount--;
		ShowNum();
	}

	void OnClick()
	{
		mTarget.PlaySound();
		mTarget.SelectButton = mIndex;
		Global.mInterClient.IconTalk("sservergift", string.Empty, ButtonMSG);
	}

	private void ShowNum()
	{
		mNum.text = mCount.ToString();
		mNumBG.SetActive(mCount > 0);
	}
}
