/*
 * A rune bag cell that keeps the bag mode and item given by SetInfo and reacts to a click
 * according to that mode. Fitting and Sell open the shared item tip panel with a dress or sell
 * button, and those buttons ask RuneSystemManager to act on the item's bag position. Challenge
 * opens no tip; it dispatches the position as LOCALMSGUI_RUNE_BAG_SELECT, the message
 * RuneChangePanel listens for. Default opens the tip without extra buttons.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;

public class RuneBagItem : RewardItem 
{
    public RuneBagPanel.BagShowModel CurrentBagShowModel;

    private InterItem bagInteritem;

    public void SetInfo(RuneBagPanel.BagShowModel type,InterItem gooditem)
    {
        this.CurrentBagShowModel = type;
        bagInteritem = gooditem;
    }

	public void OnClick()
	{
		ShowItemTips();
	}

    void ShowItemTips()
    {
        // An empty cell opens nothing.
        if (isEmpty)
        {
			return;
        }
        // Maps a button name to its callback; only Fitting and Sell fill it and pass it to
        // InitButton.
        Dictionary<string, ItemTipButtonMsg.ClickCallBack> dic = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
        switch (CurrentBagShowModel)
        {
            case RuneBagPanel.BagShowModel.Fitting:
                dic.Add("DressButton", new ItemTipButtonMsg.ClickCallBack(this.DressButtonhandler));
                Global.uiMsgReceive.itemTipPanel.InitButton(dic);
                Global.uiMsgReceive.itemTipPanel.Init(bagInteritem, mTypeID, mName, true, true);
                // The tip panel is told which XuanZhong marker it belongs to, and that marker is
                // shown.
                Global.uiMsgReceive.itemTipPanel.mTargetTip = XuanZhong.gameObject;
                XuanZhong.gameObject.SetActive(true);
                break;
            case RuneBagPanel.BagShowModel.Sell:
                dic.Add("SellButton", new ItemTipButtonMsg.ClickCallBack(this.SellButtonhandler));
                Global.uiMsgReceive.itemTipPanel.InitButton(dic);
                Global.uiMsgReceive.itemTipPanel.Init(bagInteritem, mTypeID, mName, true, true);
                Global.uiMsgReceive.itemTipPanel.mTargetTip = XuanZhong.gameObject;
                XuanZhong.gameObject.SetActive(true);
                break;
            case RuneBagPanel.BagShowModel.Challenge:
                // Challenge mode sends only the bag position, so the listener looks the item up
                // itself.
                AFEngine.MsgDispatch.SendMsg((int)MessageType.LOCALMSGUI_RUNE_BAG_SELECT, bagInteritem.mPosition);   
            break;
            default:
                Global.uiMsgReceive.itemTipPanel.Init(bagInteritem, mTypeID, mName, true, true);
                Global.uiMsgReceive.itemTipPanel.mTargetTip = XuanZhong.gameObject;
                XuanZhong.gameObject.SetActive(true);
                break;
        }   
    }

    void SellButtonhandler()
    {
        // bagInteritem stays null until SetInfo runs, so an unset cell sends no request.
        if (bagInteritem != null)
        {
            RuneSystemManager.Instance().ReqSellRune(bagInteritem.mPosition);
        }
    }

    void DressButtonhandler()
    {
        if (bagInteritem != null)
        {
            RuneSystemManager.Instance().ReqDressRune(bagInteritem.mPosition, 0);
        }
    }
}
