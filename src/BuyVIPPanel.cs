/*
 * Shows a purchase prompt whose button calls methods by name. Init sets the text for a state and
 * points the button at BuyVIP. When mVCoin covers Needed, BuyVIP asks Global.mUIReceive to open
 * the VIP panel; otherwise it rewrites the text and points the button at BuyYuanbao. Cancel, a
 * successful BuyVIP and BuyYuanbao each destroy the panel.
 */
using UnityEngine;

public class BuyVIPPanel : MonoBehaviour 
{
	public UILabel mLabel;
	
	public UILabel mButtonFont;
	
	//VIP
	public Transform	mVIP;
	
	//按钮
	public UIButtonMessage mButton;
	
	/// <summary>
	/// Cost in mVCoin, also shown in the shortfall text.
	/// </summary>
	private int Needed = 120;
	
	public void Init(int state)
	{
		//飞鞋不足
		if(state == 0)
		{
			this.mLabel.fontSize = 56;
			this.mLabel.text = "您的飞鞋不足，成为      即享无限专属飞鞋！";
			this.mVIP.localPosition = new Vector3(49,112,0);
			this.mVIP.gameObject.SetActive(true);
		}
		//表情不足
		if(state == 1)
		{
			this.mLabel.fontSize = 56;
			this.mLabel.text = "您暂不能使用此表情，成为      即可享受专属表情！";
			this.mVIP.localPosition = new Vector3(155,112,0);
			this.mVIP.gameObject.SetActive(true);
		}
		this.mButton.functionName = "BuyVIP";
		this.mButtonFont.text = "立即购买";
	}
	
	//购买VIP接口
	private void BuyVIP()
	{
		Global.OpenCloseSound();
		//发送信息给VIP面板打开~
		if (Global.mInterClient.mMainCharacter.mVCoin >= Needed)
		{
			InterSource.Msgparam vip_param = new InterSource.Msgparam();
			vip_param.msgType = (int)InterSource.MsgType.mtSmallVipPanel;
			Global.mUIReceive.SendMessage("uiToui",vip_param);
			
			Object.Destroy(this.gameObject);
		}
		else
		{
			this.mLabel.text = "亲,您的元宝不足[ff0000]"+Needed.ToString()+"[-]，点击去充值元宝吧!";
			this.mVIP.gameObject.SetActive(false);
			// The next click now opens the top-up panel instead of retrying the purchase.
			mButton.functionName = "BuyYuanbao";
			this.mButtonFont.text = "立即充值";
		}
	}
	
	//取消
	public void Cancel()
	{
		Global.OpenCloseSound();
		Object.Destroy(this.gameObject);
	}	
	
	private void BuyYuanbao()
	{
		Global.OpenCloseSound();
		//发送信息打开充值面板
		InterSource.Msgparam yuanbao_param = new InterSource.Msgparam();
		yuanbao_param.msgType = InterSource.MsgCode.MoneyShopMsg;
		Global.mUIReceive.SendMessage("uiToui", yuanbao_param);
			
		Object.Destroy(this.gameObject);
	}
}
