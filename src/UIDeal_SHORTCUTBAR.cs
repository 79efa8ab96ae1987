/*
 * Shows the full-shield window when msgDirection is 0 and closes it for any other value; msg.param
 * must then be a FullShieldWindowMsg.
 */
using AFEngine;

public class UIDeal_SHORTCUTBAR : IMsgDeal
{
	public void Deal(InterSource.Msgparam msg)
	{
		UIMsgReceive uIMsg = Global.uiMsgReceive;
		if (msg.msgDirection == 0)
		{
			uIMsg.fullShiledMgr.Show((FullShieldWindowMsg)msg.param);
		}
		else
		{
			uIMsg.fullShiledMgr.Close();
		}
	}
}
