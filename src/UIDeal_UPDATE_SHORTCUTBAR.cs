/*
 * Passes the update payload to the global full-shield manager's UpdateUI.
 */
using AFEngine;

public class UIDeal_UPDATE_SHORTCUTBAR : IMsgDeal
{
	public void Deal(InterSource.Msgparam msg)
	{
		UIMsgReceive uIMsg = Global.uiMsgReceive;
		uIMsg.fullShiledMgr.UpdateUI((FullShieldUpdateMsg)msg.param);
	}
}
