/*
 * Routes UI messages to the right panels and windows. uiToui casts its argument to an
 * InterSource.Msgparam and first looks in uiMsgFunMap for a handler registered under msgType; a
 * match handles the message alone. Otherwise the message passes through two switches in turn, and
 * a return in either one ends the call early. Many cases do not act directly: they build a
 * FullShieldWindowMsg and feed it back in as a new FullShieldFormMsg message, either by calling
 * uiToui directly or through Unity's SendMessage. State on the partial class links calls: panel
 * fields whose null checks mark a panel as open or closed, mLoginUIState for the login flow,
 * TipsPanelState and TipsNum for tips, and the Delay fields that hold unlock messages while a
 * guide panel is showing.
 */
using AFEngine;
using InterMsg;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIMsgReceive : MonoBehaviour
{    
    /// <summary>
    /// obj must be an InterSource.Msgparam, or the cast throws InvalidCastException. This method is
    /// reached by name through SendMessage and also called recursively by its own cases. Each
    /// nested call finishes before the outer case goes on, so an outer case sees any state the
    /// inner message changed.
    /// </summary>
    public void uiToui(object obj)
    {
        // This is the default passed to the ClosePanel calls. Only some cases overwrite it from a
        // bool in param.param; the rest always pass true.
        bool flag = true;
		InterSource.Msgparam param = (InterSource.Msgparam)obj;
        // A type registered in uiMsgFunMap is handled only by its Deal handler and skips both
        // switches, so registering a code there hides any switch case for the same code.
        if (uiMsgFunMap.ContainsKey(param.msgType))
        {
            // For Send-direction messages, the current panel is cleared with PanelOut(true, false)
            // before the handler runs. Other directions go straight to Deal.
            if (param.msgDirection == (int)InterSource.MsgDirection.Send)
            {
                PanelOut(true, false);
            }
            uiMsgFunMap[param.msgType].Deal(param);
            return;
        }
		// A break in this first switch falls through to the second switch below. A return ends
		// handling without reaching it.
		switch (param.msgType)
		{
			// SmallMenu1 and SmallMenu2 call the same method, with true and false respectively.
			case InterSource.MsgCode.SmallMenu1	:
				_DisplayGround._LeftTopController.HideRolePanel(true);
			break;
			case InterSource.MsgCode.SmallMenu2:
				_DisplayGround._LeftTopController.HideRolePanel(false);
			break;
			case InterSource.MsgCode.ActiveInit:
			break;
			case InterSource.MsgCode.ActiveBegin:
			break;
			case InterSource.MsgCode.RoleLevelUpFail :
				_DisplayGround._LeftTopController.RebornlevelUp();
			break;
			case InterSource.MsgCode.NEWSELFHELP :
				// The null check means a repeat message sends no second request once the panel
				// exists. JiaZai is shown while the bundle loads, and loadNewPlayerTips receives
				// the loaded result.
				if(null == newPlayerTipsPanel){
					PanelOut(true);
					JiaZai.SetActive(true);
					SecPanel = true;
					loadAssetBundle("newplayertips", loadNewPlayerTips);
				}
			break;
			case InterSource.MsgCode.RESTORE :
				// Brings the main HUD back after a panel closes. The minimap, chat and game panel
				// are re-enabled only if they are hidden, and AddMainPanelAlpha is then set.
				PanelOut(true,false);

				if(!littleMap.gameObject.activeSelf){
					littleMap.gameObject.SetActive(true);
				}
				if(!_ChatMessage.gameObject.activeSelf){
					_ChatMessage.gameObject.SetActive(true);
				}
				if(!_GamePanelController.gameObject.activeSelf){
					_GamePanelController.gameObject.SetActive(true);
				}
				AddMainPanelAlpha = true;
			break;
			case InterSource.MsgCode.RefreshPack:
				// Asks the full-screen window manager to run its "SellRep" update on the window
				// and tab named by the first two strings. No data object is passed.
				fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色", "背包", "SellRep", null));
				break;
			case InterSource.MsgCode.PlayerDie :
				// Both paths end in loadRevival. An already-loaded RevivalPanel is reused by
				// calling loadRevival directly with null arguments. Otherwise the "revivalpanel"
				// bundle is loaded with loadRevival as its callback.
				_GameCameraEffect.enabled = true;
				SecPanel = false;
				IsDie = true;
				if(RevivalPanel != null){
					loadRevival(null, null);
				}else{
					loadAssetBundle("revivalpanel",loadRevival);
				}
			break;
			case InterSource.MsgCode.PlayerLive:

				// Undoes PlayerDie. The camera effect is turned off and any revival panel
				// destroyed, then unused assets are unloaded and a full GC is forced so the
				// panel's resources are released.
				_GameCameraEffect.enabled = false;
				WhoKillMe = string.Empty;
				if(RevivalPanel != null)
				{
					GameObject.Destroy(RevivalPanel);
					RevivalPanel = null;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
				IsDie = false;
				// 512 is the single bit 1 << 9, so both the UI event mask and the camera culling
				// mask are narrowed to layer index 9 alone.
				_UICamera.eventReceiverMask = 512;
				_Camera.cullingMask = 512;

				// A pending dead-gift string is shown once. The DeadGift panel is created from
				// Resources under Windows if needed and given the data. Then both DeadGiveEquip
				// and the mDeadGift reference are cleared, so the next gift instantiates a fresh
				// panel.
				if(!string.IsNullOrEmpty(DeadGiveEquip))
				{
					if(mDeadGift == null)
					{
						GameObject deadGiftObj = GameObject.Instantiate(Resources.Load("HelpTip/DeadGiftPanel",typeof(GameObject)) as GameObject) as GameObject;
						deadGiftObj.transform.parent = Windows.transform;
						deadGiftObj.transform.localPosition = Vector3.zero;
						deadGiftObj.transform.localScale = Vector3.one;
						mDeadGift = deadGiftObj.GetComponent<DeadGift>();
						
					}
					mDeadGift.SetData(DeadGiveEquip);
					DeadGiveEquip = string.Empty;
					mDeadGift = null;
				}
			break ;
			case InterSource.MsgCode.FRIENDRECOMMEND :
				// param.param must be a string here. The explicit cast throws for any other
				// non-null type.
				Global.mInterClient.FriendChange((string)param.param,ITEMRECOMMENDPANEL);
			break;
			
			case InterSource.MsgCode.TEAM:
				
				// Opens a full-screen window by sending a FullShieldFormMsg back through uiToui
				// via SendMessage. The VIP, recharge and other window cases below repeat this and
				// differ only in the title and an optional fourth argument.
				FullShieldWindowMsg  team = new FullShieldWindowMsg("组队", null, null);
				InterSource.Msgparam msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, team);
				Global.mUIReceive.SendMessage("uiToui", msg);
			break ;
				
			case InterSource.MsgCode.TEAM_REQ:
				Global.mInterClient.FastTeam((string)param.param);
			break ;
				
			case InterSource.MsgCode.TEAM_STATUS:
			break ;
				
			case InterSource.MsgCode.TEAM_MEMBER:
			break ;

			case InterSource.MsgCode.TEAM_OPEN:
				// TEAM_OPEN destroys teaminvitePanel, and TEAM_CLOSE below destroys teamreqPanel.
				// Each one clears its reference and open flag, then unloads assets and forces a
				// GC, only if the panel exists.
				if(teaminvitePanel != null){
					GameObject.Destroy(teaminvitePanel);
					teaminvitePanel = null;
					TeamInviteopenFlag = false;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
			break;
			
			case InterSource.MsgCode.TEAM_CLOSE:
				if(teamreqPanel != null){
					GameObject.Destroy(teamreqPanel);
					teamreqPanel = null;
					TeamReqopenFlag = false;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
			break;
				
			case InterSource.MsgCode.VIPDiscountShopMsg:
				FullShieldWindowMsg vipDiscount = new FullShieldWindowMsg ("VIP福利",null,null);
				InterSource.Msgparam vipDiscountSetSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, vipDiscount);
				Global.mUIReceive.SendMessage("uiToui", vipDiscountSetSet);
			break;
				
			case InterSource.MsgCode.MoneyShopMsg:
				FullShieldWindowMsg moneyShop = new FullShieldWindowMsg ("充值",null,null);
				InterSource.Msgparam moneyShopSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, moneyShop);
				Global.mUIReceive.SendMessage("uiToui", moneyShopSet);
			break;
			
			case InterSource.MsgCode.FBKILLMANMSG :
				// SetGhostName is called only when a map target exists, because the target is its
				// second argument.
				if (DisplayMap.mTarget != null) {
					DisplayMap.SetGhostName (Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
				}
			break ;
			
			case InterSource.MsgCode.VIPproperty :
				FullShieldWindowMsg VIPproperty = new FullShieldWindowMsg ("至尊会员",null,null,"menu_others");
				InterSource.Msgparam msgVIPproperty = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, VIPproperty);
				Global.mUIReceive.SendMessage("uiToui", msgVIPproperty);
			break ;

			#region //提示框     
			case InterSource.MsgCode.IntoActivity:
				// Each Into case stores the tip kind in TipsPanelState and appends it to TipsNum
				// before SetTipsPanel builds the tip from the payload. The null check on the panel
				// field stops a second message from adding a duplicate entry.
				if(activityTipsPanel == null){
					TipsPanelState = ACTIPS;
					TipsNum.Add(ACTIPS);
					SetTipsPanel(param.param);
				}
			break;
			case InterSource.MsgCode.CloseActivity:
				// An optional bool payload overrides the default true. isShowingActTip on the chat
				// is cleared whether or not a panel was closed.
				if(param.param != null){
					flag = (bool)param.param;
				}
				ClosePanel(ACTIPS, flag);
				
				_ChatMessage.isShowingActTip = false;
			break;
			case InterSource.MsgCode.IntoActivate:
				if(activateTipsPanel == null){
					TipsPanelState = AVATIPS;
					TipsNum.Add(AVATIPS);
					SetTipsPanel(param.param);
				}
			break;
			case InterSource.MsgCode.CloseActivate:
				// The payload is not read here, so flag is always true at this point. The same
				// holds for the other Close cases in this switch except CloseActivity.
				ClosePanel(AVATIPS, flag);
			break;
			case InterSource.MsgCode.IntoEquip:
				if(equipTipsPanel == null){
					TipsPanelState = EQTIPS;
					TipsNum.Add(EQTIPS);
					SetTipsPanel(param.param);
				}else{
					// If an equip tip already exists, its content is replaced through
					// ShowEquipTips and then ClosePanel(EQTIPS, true) runs. No second panel is
					// created.
					EquipTips tip = equipTipsPanel.GetComponent<EquipTips>();
					tip.ShowEquipTips(param.param);
					ClosePanel(EQTIPS, true);
				}
			break;
			case InterSource.MsgCode.CloseEquip:
				ClosePanel(EQTIPS, flag);
			break;
			case InterSource.MsgCode.IntoTs:
				// There is no existence check, so each IntoTs message adds another TSTIPS entry to
				// TipsNum and builds another tip.
				TipsPanelState = TSTIPS;
				TipsNum.Add(TSTIPS);
				SetTipsPanel(param.param);
			break;
			case InterSource.MsgCode.CloseTs:
				ClosePanel(TSTIPS, flag);
			break;
			case InterSource.MsgCode.IntoChangItem:
				// Returns here while the new-function tips panel is up, or while a change-item tip
				// is showing with isChangItem set. These returns also skip the second switch.
				if(mNewFunctionTipsSpecial != null)
				{
					return;
				}
                if (ChatMessage.isChangItem && changItemTipsPanel != null)
                {
                    return;
                }
				TipsPanelState = CITIPS;
				TipsNum.Add(CITIPS);
				// Unlike the other tip cases, the whole Msgparam is handed to SetTipsPanel, not
				// param.param.
				SetTipsPanel(param);
			break;
			case InterSource.MsgCode.CloseChangItem:
				ClosePanel(CITIPS, flag);
			break;
			case InterSource.MsgCode.IntoVipAlert:
				if(vipalertPanel == null){
					TipsPanelState = VIPALERT;
					TipsNum.Add(VIPALERT);
					SetTipsPanel(param.param);
				}
			break;
			case InterSource.MsgCode.CloseVipAlert:
				ClosePanel(VIPALERT, flag);
			break;
			case InterSource.MsgCode.IntoHdTsMsg:
				// Ignored while a guide panel is shown or no map target exists. An existing panel
				// is closed first, so the new message replaces the old tip instead of being
				// dropped.
				if(GuidePanel != null || DisplayMap.mTarget == null)
				{
					return;
				}
				if(hdtsPanel != null){
					ClosePanel(HDTSMSG, flag);
				}
				TipsPanelState = HDTSMSG;
				TipsNum.Add(HDTSMSG);
				SetTipsPanel(param.param);
			break;
			case InterSource.MsgCode.CloseHdTsMsg:
				ClosePanel(HDTSMSG, flag);
			break;
			case InterSource.MsgCode.IntoZhSuccess:
				ClosePanel(ZHUANSHENSUCESS, true);
			break;
			#endregion

			case InterSource.MsgCode.OpenActive:
				// The activity kind is read from msgDirection, not from the payload. 0 opens one
				// window and 1 another, and each receives msgDirection as its third argument; any
				// other value opens nothing.
				int activeType = (int)param.msgDirection;
				switch(activeType){
				case 0:	//每日活动
					FullShieldWindowMsg everydayActivity = new FullShieldWindowMsg ("每日活动",null,param.msgDirection,"menu_others");
					InterSource.Msgparam everydayActivitySet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, everydayActivity);
					Global.mUIReceive.SendMessage("uiToui", everydayActivitySet);
					break;
				case 1:	//日常任务
					FullShieldWindowMsg missionNormalAssist = new FullShieldWindowMsg ("日常任务",null,param.msgDirection,"menu_others");
					InterSource.Msgparam missionNormalAssistSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, missionNormalAssist);
					Global.mUIReceive.SendMessage("uiToui", missionNormalAssistSet);
					break;
				}
			break;

            case InterSource.MsgCode.OpenSevenDaysGift:
                FullShieldWindowMsg sevenDaysGift = new FullShieldWindowMsg("七日豪礼", null, null);
                InterSource.Msgparam sevenDaysGiftSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, sevenDaysGift);
                Global.mUIReceive.SendMessage("uiToui", sevenDaysGiftSet);
                break;
            case InterSource.MsgCode.OpenActivityReward:
                // param.param must hold a boxed int, because unboxing any other value throws. 0
                // and 1 pick between two reward windows, and other values do nothing.
                int actiType = (int)param.param;
                switch (actiType)
                {
                    case 0:  //累计充值
                        FullShieldWindowMsg rechargeTotal = new FullShieldWindowMsg("七日充值", null, null, "menu_others");
                        InterSource.Msgparam rechargeTotalSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, rechargeTotal);
                        Global.mUIReceive.SendMessage("uiToui", rechargeTotalSet);
                        break;
                    case 1:
                        FullShieldWindowMsg totalSignInOld = new FullShieldWindowMsg("累充豪礼", null, null, "menu_others");
                        InterSource.Msgparam totalSignInOldSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, totalSignInOld);
                        Global.mUIReceive.SendMessage("uiToui", totalSignInOldSet);
                        break;
                }
                break;
            case InterSource.MsgCode.OpenDailySignReward:
                FullShieldWindowMsg dailySignIn = new FullShieldWindowMsg("每日签到", null, null);
                InterSource.Msgparam dailySignInSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, dailySignIn);
                Global.mUIReceive.SendMessage("uiToui", dailySignInSet);
                break;
            case InterSource.MsgCode.OpenOnlineReward:
                // This also needs an int payload. Only 0 and 2 open a window; 1 or any other value
                // passes through with no effect.
                int activityType = (int)param.param;
                switch (activityType)
                {
                    case 0:
                        FullShieldWindowMsg onlineReward = new FullShieldWindowMsg("等级礼包", null, null);
                        InterSource.Msgparam onlineRewardSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, onlineReward);
                        Global.mUIReceive.SendMessage("uiToui", onlineRewardSet);
                        break;
                    case 2:  //在线奖励
                        FullShieldWindowMsg onlineReward2 = new FullShieldWindowMsg("在线奖励", null, null);
                        InterSource.Msgparam onlineRewardSet2 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, onlineReward2);
                        Global.mUIReceive.SendMessage("uiToui", onlineRewardSet2);
                        break;
                }
                break;
            case InterSource.MsgCode.OpenGrowthFund:
                FullShieldWindowMsg GrowthFund = new FullShieldWindowMsg("成长基金", null, null,"menu_others");
                InterSource.Msgparam GrowthFundSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, GrowthFund);
                Global.mUIReceive.SendMessage("uiToui", GrowthFundSet);
                break;
            // This case matches a numeric value instead of a named MsgCode member, and opens its
            // window the same way as the cases above.
            case 13589:
                FullShieldWindowMsg firstRecharge = new FullShieldWindowMsg("首充礼包", null, null, "menu_others");
                InterSource.Msgparam firstRechargeSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, firstRecharge);
                Global.mUIReceive.SendMessage("uiToui", firstRechargeSet);
                break;
			default:
				break;
		}
		// This second dispatch runs after the first switch for any message the first switch did
		// not end with a return.
		switch (param.msgType)
		{
			case InterSource.MsgCode.MainCityBtnBackClick:
				PanelOut(true, false);
				break;
			case InterSource.MsgCode.ShowRolePanel :
				FullShieldWindowMsg show = new FullShieldWindowMsg("设置", null, null);
				InterSource.Msgparam showSetting = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show);
				// Calls uiToui directly, not through SendMessage, so the settings-window message
				// is fully handled before this case breaks.
				this.uiToui(showSetting);
			break;
			case InterSource.MsgCode.JystOpen :
				ShowJoystic();
			break;
			case InterSource.MsgCode.HPSKILLSHOW :
				AddSkillEffect(param.param);
			break;
			case InterSource.MsgCode.HPROTARY :
				AddRotary(param.param);
			break;
			case InterSource.MsgCode.HPROTARYEND :
				// The skill cooldown takes the int payload as its first argument and msgDirection
				// as its second.
				Rotary.BeginSkillCD((int)param.param,param.msgDirection);
			break;
			case InterSource.MsgCode.OpenGameShop :
				FullShieldWindowMsg shopping = new FullShieldWindowMsg("商城", null, null);
				InterSource.Msgparam shoppingSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, shopping);
				Global.mUIReceive.SendMessage("uiToui", shoppingSet);
			break;
			case InterSource.MsgCode.RequestShopList:
				Global.mInterClient.VcoinShopList(0, 0);
			break;
			case InterSource.MsgCode.CloseShop :
				PanelOut(true, false);
			break;
			case InterSource.MsgCode.EnterChat :
				PanelOut(true, false);
				_ChatMessage.OpenChatButton();
			break;
			case InterSource.MsgCode.PlayerInfoHeadClick :
				openOtherPlayerPanel(param.param);
			break;
			case InterSource.MsgCode.FameHallButtonClick:
				FullShieldWindowMsg fameHall = new FullShieldWindowMsg("元神殿堂",null,param.param);
				InterSource.Msgparam fameHallSet = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, fameHall);
				Global.mUIReceive.SendMessage("uiToui", fameHallSet);
			break;

			case InterSource.MsgCode.TaskBtnClick :
				// Blocked while a guide panel is shown, and the panel is only built when none
				// exists. The prefab loads synchronously from Resources, so JiaZai is switched on
				// and off within this same call.
				if(GuidePanel != null)
				{
					return;
				}
				if(taskPanel == null)
				{
					PanelOut(true);
					
					FullShieldWindowMsg show1 = new FullShieldWindowMsg("close", null, null);
					// Sends a Click-direction FullShieldFormMsg with a null payload before the
					// task panel is built. Most panels opened later in this switch send this same
					// step first.
					InterSource.Msgparam showSetting1 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
					this.uiToui(showSetting1);
					JiaZai.SetActive(true);
					SecPanel = true;
					string prePath1 = "GameController/Prefab/Task/TaskPanel";
					taskPanel = GameObject.Instantiate(Resources.Load(prePath1,typeof(GameObject)) as GameObject) as GameObject;
					taskPanel.transform.parent = Windows.transform;
					taskPanel.transform.localScale = Vector3.one; 
					Global.UIOpenSound();
					UIPanelState = TASKPANEL;
					taskPanel.transform.localPosition = new Vector3(0f,0f,0f);
					JiaZai.SetActive(false);

				}
			break;
			case InterSource.MsgCode.CloseTaskPanel :
				PanelOut(true, false);
			break;
			case InterSource.MsgCode.TALKOPEN :
				// NPC dialog entry. It is ignored while a guide panel or the new-function tips
				// panel is showing.
				if(GuidePanel != null)
				{
					return;
				}
				if(mNewFunctionTipsSpecial != null)
				{
					return;
				}
				// When the parsed dialog text contains this marker, the NPC name is replaced and
				// param.param becomes that dialog text. The item-use dialog is then routed by its
				// own content below.
				if(_xmlDataParse.mDialogHtml.Contains("覆盖当前状态"))
				{
					_xmlDataParse.mTalkNPCName = "使用物品";
					param.param = _xmlDataParse.mDialogHtml;
					itemTipPanel.CloseTip();
				}
                // content must not be null; param.param has to be a string, or IndexOf below
                // throws. The markers are tested in the order taskroot, window, tip, so text
                // holding several goes to the first match.
                string content = param.param as string;
				// The taskroot branch also needs _dialogController. Without it, even taskroot text
				// moves on to the window and tip tests.
				if(_dialogController != null && content.IndexOf("<taskroot>") >= 0)
                {
					// Task dialogs use PanelOut(false), not PanelOut(true). The regular dialog
					// controller is filled from _xmlDataParse.mDialogHtml, not from content.
					PanelOut(false);

					FullShieldWindowMsg show2 = new FullShieldWindowMsg("close", null, null);
					InterSource.Msgparam showSetting2 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
					this.uiToui(showSetting2);

					UIPanelState = DIALOGPANEL;
					_dialogController.gameObject.SetActive(true);
					_dialogController.StartInsertData(_xmlDataParse.mDialogHtml);

				}
				else if(content.IndexOf("<window>") >= 0) // 被动说话 div 里面的内容
				{
					// Passive talk needs a map target; without one, the message is dropped.
					if (DisplayMap.mTarget == null) {
						return;
					}

					PanelOut(false);
					
					FullShieldWindowMsg show6 = new FullShieldWindowMsg("close", null, null);
					InterSource.Msgparam showSetting6 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
					this.uiToui(showSetting6);
					UIPanelState = DIALOGPANEL;
					// The special dialog is placed at z = -55 before it is activated, and it loads
					// the payload string, not mDialogHtml.
					_dialogControllerSpecial.gameObject.transform.localPosition = new Vector3(0f,0f,-55f);
					_dialogControllerSpecial.gameObject.SetActive(true);
					_dialogControllerSpecial.StartLoad(param.param as string);
				}
				else if(content.IndexOf("<tip>") >= 0) // 被动说话 div 里面的内容
				{
					if (DisplayMap.mTarget == null) {
						return;
					}
					
					PanelOut(false);
					// The common tip is reset to the origin and shown. No full-screen Click
					// message is sent for tips.
					commonTipPanel.gameObject.transform.localPosition = Vector3.zero;
					commonTipPanel.gameObject.SetActive(true);
					commonTipPanel.StartLoad(param.param as string);
				}
				else
				{
					// No markup matched, so the NPC name stored by _xmlDataParse picks the window.
					// A name with no case of its own falls to a normal dialog.
					switch(_xmlDataParse.mTalkNPCName)
					{
						//如果是传送NPC时
						case "传送员" :
							FullShieldWindowMsg show5 = new FullShieldWindowMsg("传送", null, 0);
							InterSource.Msgparam showSetting5 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show5);
							this.uiToui(showSetting5);
						break;
						//转生NPC
						case "转生使者" :
							PanelOut(true,false);
							InterSource.Msgparam showSetting2;
							// If this NPC's window is already open, an update message with method
							// "UpdateShow" and the parser as its data refreshes that window.
							// Otherwise the window opens with the parser as its payload. Both
							// paths go through uiToui directly.
							if(Global.uiMsgReceive.fullShiledMgr.isOpen("转生使者"))
							{
								FullShieldUpdateMsg fuMsg = new FullShieldUpdateMsg("转生使者", null, "UpdateShow", _xmlDataParse);
								showSetting2 = new InterSource.Msgparam((int)InterSource.MsgType.UIFullShieldUpdateMsg, fuMsg);
							}
							else
							{
								FullShieldWindowMsg show2 = new FullShieldWindowMsg("转生使者",null,_xmlDataParse);
								showSetting2 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show2);
							}
							this.uiToui(showSetting2);
						break;
						//如果是圣坛NPC的神坛
						case "圣坛使者" :
							// The guild NPC cases open their panels through the NewGuildManager
							// instance and do not call PanelOut first.
							NewGuildManager.Instance().OpenGuildChancel();
						break;
						//如果是公会商人
						case "公会商人" :
							NewGuildManager.Instance().OpenGuildShop();
						break;
						//如果是祈福使者
						case "祈福使者" :
							NewGuildManager.Instance().OpenGuildPrayPanel();
						break;
						case "公会大使" :
							NewGuildManager.Instance().OpenGuildTask();
						break;
						case "公会BOSS" :
							NewGuildManager.Instance().OpenGuildBoss();
						break;
						case "兑换商店" :
							PanelOut(true,false);
							FullShieldWindowMsg show7 = new FullShieldWindowMsg("兑换商店", null, "OpenRongYuShop");
							InterSource.Msgparam showSetting7 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show7);
							this.uiToui(showSetting7);
						break;
						case "勇闯天关" :
							PanelOut(true,false);
							SuccessiveLevelsManager.Instance();
							// The window opens only if it is not already open. PanelOut(true,
							// false) runs either way.
							if(!Global.uiMsgReceive.fullShiledMgr.isOpen("勇闯天关"))
							{
								FullShieldWindowMsg enterTrialTower = new FullShieldWindowMsg("勇闯天关",null,_xmlDataParse);
								InterSource.Msgparam msgEnterTrialTower = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, enterTrialTower);
								this.uiToui(msgEnterTrialTower);
							}
						break;
						//正常的对话
						default:
							// Unlike the taskroot path, this plain dialog clears the current panel
							// with PanelOut(true) before showing mDialogHtml.
							PanelOut(true);
							FullShieldWindowMsg show4 = new FullShieldWindowMsg("close", null, null);
							InterSource.Msgparam showSetting4 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
							this.uiToui(showSetting4);
							UIPanelState = DIALOGPANEL;
							_dialogController.gameObject.SetActive(true);
							_dialogController.StartInsertData(_xmlDataParse.mDialogHtml);
						break;
					}
				}
			break;
			case InterSource.MsgCode.TALOSCLOSE :
				// Only one controller is closed: the regular one if it is active, otherwise the
				// special one. UIPanelState returns to OTHER only when one was active, but the
				// asset unload and GC run every time.
				if(_dialogController.gameObject.activeSelf) 
				{
					_dialogController.CleanData();
					_dialogController.gameObject.SetActive(false);
					UIPanelState = OTHER;
					// The chat's item panel is removed only when DisplayMap.mShowXunzhang is set.
					// mIsDoingTask is cleared whenever the regular dialog closes.
					if(DisplayMap.mShowXunzhang && _ChatMessage.ShowItemPanel != null)
					{
						GameObject.Destroy(_ChatMessage.ShowItemPanel);
						_ChatMessage.ShowItemPanel = null;
					}
					DisplayMap.mIsDoingTask = false;
				} else if(_dialogControllerSpecial.gameObject.activeSelf) {
					
                    _dialogControllerSpecial.gameObject.SetActive(false);
					UIPanelState = OTHER;
				}
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			break;
			case InterSource.MsgCode.TASKDATAUPDATE :
				// Task data is refreshed first. Only when the task panel exists is
				// TASKPADATAUPDATE then sent recursively, as a new Msgparam with just msgType set,
				// so the panel redraws from the updated data.
				_xmlDataParse.UpdateTaskData();
				if(taskPanel != null){
					InterSource.Msgparam msgTask = new InterSource.Msgparam();
					msgTask.msgType = InterSource.MsgCode.TASKPADATAUPDATE;
					uiToui(msgTask);
				}
			break;
			case InterSource.MsgCode.TASKPADATAUPDATE :
				if(taskPanel != null){
					TaskController _task = taskPanel.GetComponent<TaskController>() as TaskController;
					_task.UpdateTaskUI();
				}
			break;
			case InterSource.MsgCode.TALKUPDATE :
				if(_dialogController != null) {
					_dialogController.UpdateDialogUI();
				}
			break;
			case InterSource.MsgCode.LOGINBG :
				// The background opens only if it is missing, but the code is always forwarded
				// through MsgDispatch under "ui" followed by the code's string form.
				if(bgPanel == null){
					OpenLoginUI(BGPANEL);
				}
				MsgDispatch.SendMsg("ui" + InterSource.MsgCode.LOGINBG, null);
			break;
			case InterSource.MsgCode.CLOSELOGINBG :
				if(bgPanel != null)
				{
					// flag is reset to true and then replaced by an optional bool payload before
					// ClosePanel.
					flag = true;
					if(param.param != null){
						flag = (bool)param.param;
					}
					ClosePanel(BGPANEL,flag);
				}
			break;
			case InterSource.MsgCode.OPENLOGIN :
				// On first open, whatever panel mLoginUIState points at is closed, then LOGINPANEL
				// is recorded and opened with the payload. On a repeat, the existing NewLogin is
				// re-initialised; the as-cast yields null for a non-ServerData payload, the same
				// as a null payload.
				if(loginPanel == null)
				{
					ClosePanel(mLoginUIState, true);
					mLoginUIState = LOGINPANEL;
					OpenLoginUI(LOGINPANEL,param.param);
				}else{
					NewLogin login = loginPanel.GetComponent<NewLogin>() as NewLogin;
					if(param.param != null){
						ServerData data = param.param as ServerData;
						login.Init(data);
					}else{
						login.Init(null);
					}
				}	
			break;
			case InterSource.MsgCode.CLOSELOGIN :
				if(loginPanel != null)
				{
					ClosePanel(LOGINPANEL, true);
					if(bgPanel != null){
						bgPanel.SetActive(false);
					}
					_LoginController.ShowStaticBG();
				}
			break;
			case InterSource.MsgCode.loginOpeousberuserpanel:
				ClosePanel(AIFENGLOGIN, true);
				m_Recieve.OnAifengLogin();
			break;
			case InterSource.MsgCode.CHAR :
				// Opens the character panel in select mode (argument 1) unless it is already in
				// Select mode. If the create panel is open, mLoginUIState is already CHAR, so
				// ClosePanel closes it before the select panel replaces it. CREATECHAR mirrors
				// this with argument 0.
				if(mCharacterPanel == null || (mCharacterPanel != null && mCharacterPanel.mType != mCharacter.CharPanelType.Select))
				{
					ClosePanel(mLoginUIState, true);
					mLoginUIState = CHAR;
					OpenLoginUI(CHAR,1);
				}
			break;
			case InterSource.MsgCode.CLOSECHAR :
				// Acts only on a Select-mode panel, so CLOSECHAR does nothing while the create
				// panel is up. CLOSECREATECHAR below makes the mirror check for Creat.
				if(mCharacterPanel != null && mCharacterPanel.mType == mCharacter.CharPanelType.Select)
				{
					JiaZai.SetActive(false);
					ClosePanel(CHAR,true);
					if(bgPanel != null){
						bgPanel.SetActive(false);
					}
				}
			break;
			case InterSource.MsgCode.CREATECHAR :
				if(mCharacterPanel == null || (mCharacterPanel != null && mCharacterPanel.mType != mCharacter.CharPanelType.Creat))
				{
                    ClosePanel(mLoginUIState, true);
					mLoginUIState = CHAR;
					OpenLoginUI(CHAR,0);
				}
			break;
			case InterSource.MsgCode.CLOSECREATECHAR :
				if(mCharacterPanel != null && mCharacterPanel.mType == mCharacter.CharPanelType.Creat)
				{
					ClosePanel(CHAR,true);
					if(bgPanel != null){
						bgPanel.SetActive(false);
					}
				}
			break;
			case InterSource.MsgCode.SELECTSERV :
				// Unlike the login and character cases, the panel recorded in mLoginUIState is not
				// closed before the server list opens.
				if(selectServerPanel == null)
				{
					mLoginUIState = SELECTSERV;
					OpenLoginUI(SELECTSERV,param.param);
				}
			break;
			case InterSource.MsgCode.CLOSESELECTSERV :
				if(selectServerPanel != null)
				{
					ClosePanel(SELECTSERV,true);
				}
			break;
			case InterSource.MsgCode.LOADING :
				// A second LOADING message while the panel exists calls LoadingComplete instead of
				// opening another panel.
				if(loadingPanel == null)
				{
					OpenLoginUI(LOADING);
				}else{
					LoadingComplete();
				}
			break;
			case InterSource.MsgCode.CLOSELOADING :
				if(loadingPanel != null)
				{
					flag = true;
					if(param.param != null){
						flag = (bool)param.param;
					}
					ClosePanel(LOADING, flag);
				}
				// The loading background is destroyed on its own null check, whether or not a
				// loading panel was open.
				if(loadingBgPanel != null)
				{
					GameObject.Destroy(loadingBgPanel);
					loadingBgPanel = null;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
				break;
			//创建角色动画，进入游戏地图的动画，被打动画
			case InterSource.MsgCode.CharcreateActive :
				// These three camera effects are triggered through static methods on
				// GameCameraEffect and take no payload.
				GameCameraEffect.StartInstantiate();
			break;
			case InterSource.MsgCode.MapActive :
				GameCameraEffect.InMap();
			break;
			case InterSource.MsgCode.DamageActive :
				GameCameraEffect.Shake();
			break;
			case InterSource.MsgCode.ENTERTIPS :
				// The payload is resent as an IntoTs message through SendMessage, so the tip
				// branch of the first switch handles it.
				InterSource.Msgparam fillinfoparm = new InterSource.Msgparam();
				fillinfoparm.msgType = InterSource.MsgCode.IntoTs;
				fillinfoparm.param = param.param;
				Global.mUIReceive.SendMessage("uiToui", fillinfoparm);
			break;
			case InterSource.MsgCode.TELEPORT :
				// The payload becomes the teleport window's third argument. The NPC dialog path
				// above passes 0 instead.
				FullShieldWindowMsg teleport = new FullShieldWindowMsg("传送", null, param.param);
				InterSource.Msgparam teleportSetting = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, teleport);
				this.uiToui(teleportSetting);
			break;
			case InterSource.MsgCode.SUCCESSLOGIN :
                // param.param must be a Dictionary<string, string> holding the keys uid, sessionId
                // and pid. A missing key throws KeyNotFoundException before mBgState is set. The
                // first SetSDKData argument is always empty here.
                Dictionary<string, string> values = (Dictionary<string, string>)param.param;
                _LoginController.SetSDKData(string.Empty, values["uid"], values["sessionId"], values["pid"]);
				mBgState = GAME;
                if (bgPanel == null)
                {
                    loadAssetBundle("bgpanel", loadBgPanel);
                }
			break;
			case InterSource.MsgCode.FBCOUNTTIMEDESTROY:
				if(fbcounttimePanel != null)
				{
					FBCOUNTTIME fbcounttime = fbcounttimePanel.GetComponent<FBCOUNTTIME>() as FBCOUNTTIME;
					// The component's TimeAnchor object is destroyed separately, before the panel
					// itself. Then the reference and open flag are cleared and assets are
					// released.
					if(fbcounttime.TimeAnchor != null)
					{
						GameObject.Destroy(fbcounttime.TimeAnchor);
					}
					GameObject.Destroy(fbcounttimePanel);
					fbcounttimePanel = null;
					fbcountopenFlag = false;
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
				}
			break;
			case InterSource.MsgCode.CHANGELOGIN:
				// Returns to login with an optional bool payload (default true) and clears chat.
				// It then tears down the change-item tip, every object in mTSTIPSList, the equip
				// tip, the power animation and the mthj panel. The activity and activate tips are
				// not closed here, unlike CHANGECHARACTER.
				flag = true;
				if(param.param != null){
					flag = (bool)param.param;
				}
				BackToLogin(flag);
				_ChatMessage.Clear();
				if(changItemTipsPanel != null)
				{
					_ChatMessage.ClearItemPoition();
					ChangItemTips tip = changItemTipsPanel.GetComponent<ChangItemTips>() as ChangItemTips;
					tip.CloseChange(false);
				}
				// Each listed object is destroyed and the list is then cleared, so it is empty
				// afterwards. The Count check only skips the loop when the list is already empty.
				if(mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                    {
                        GameObject.Destroy(mTSTIPSList[i]);
                    }
                    mTSTIPSList.Clear();
                }
				if(equipTipsPanel != null)
				{
					EquipTips tip = equipTipsPanel.GetComponent<EquipTips>() as EquipTips;
					tip.CloseShowEquipTips(true);
				}
				if(PowerAnimationObj != null){
					GameObject.Destroy(PowerAnimationObj.gameObject);
				}
				if(mthjPanel != null)
				{
					GameObject.Destroy(mthjPanel);	
					mthjPanel = null;
					MthjopenFlag = false;
					// SelectOnePlayer(false) runs only when the mthj panel existed.
					SelectOnePlayer(false);
					Debug.Log("destroy=====摩天幻境");
				}
				break;
			case InterSource.MsgCode.CHANGECHARACTER:
				// After BackToSelectChar, this runs the same teardown as CHANGELOGIN and also
				// closes the activity and activate tips with true.
				BackToSelectChar();
				_ChatMessage.Clear();
				if(activityTipsPanel != null){
					ActivityTips tip = activityTipsPanel.GetComponent<ActivityTips>() as ActivityTips;
					tip.CloseActivity(true);
				}
				if(activateTipsPanel != null){
					ActivateTips tip = activateTipsPanel.GetComponent<ActivateTips>() as ActivateTips;
					tip.CloseActivate(true);
				}
				if(changItemTipsPanel != null)
				{
					_ChatMessage.ClearItemPoition();
					ChangItemTips tip = changItemTipsPanel.GetComponent<ChangItemTips>() as ChangItemTips;
					tip.CloseChange(false);
				}
                if (mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                    {
                        GameObject.Destroy(mTSTIPSList[i]);
                    }
                    mTSTIPSList.Clear();
                }
				if(equipTipsPanel != null)
				{
					EquipTips tip = equipTipsPanel.GetComponent<EquipTips>() as EquipTips;
					tip.CloseShowEquipTips(true);
				}
				if(PowerAnimationObj != null){
					GameObject.Destroy(PowerAnimationObj.gameObject);
				}
				if(mthjPanel != null)
				{
					GameObject.Destroy(mthjPanel);	
					mthjPanel = null;
					MthjopenFlag = false;	
					SelectOnePlayer(false);
					Debug.Log("destroy=====摩天幻境");
				}
				break;
			case InterSource.MsgCode.CLOSEALLTIPS:
				// One optional bool payload drives the activity, activate and equip close calls.
				// flag is reset to true before each read, so all three get the same value.
				if(activityTipsPanel != null){
					ActivityTips tip = activityTipsPanel.GetComponent<ActivityTips>() as ActivityTips;
					flag = true;
					if(param.param != null){
						flag = (bool)param.param;
					}
					tip.CloseActivity(flag);
				}
				if(activateTipsPanel != null){
					ActivateTips tip = activateTipsPanel.GetComponent<ActivateTips>() as ActivateTips;
					flag = true;
					if(param.param != null){
						flag = (bool)param.param;
					}
					tip.CloseActivate(flag);
				}
				//目前没有不主动换装备提示时点击装备名字的提示框，因此加下面这个标记
				if(ChatMessage.isChangItem && changItemTipsPanel != null)
				{
					ChangItemTips tip = changItemTipsPanel.GetComponent<ChangItemTips>() as ChangItemTips;
					tip.ChangeItem_Click();
					ChatMessage.isChangItem = false;
				}
				if(mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                    {
                        GameObject.Destroy(mTSTIPSList[i]);
                    }
                    mTSTIPSList.Clear();
                }
				if(equipTipsPanel != null)
				{
					EquipTips tip = equipTipsPanel.GetComponent<EquipTips>() as EquipTips;
					flag = true;
					if(param.param != null){
						flag = (bool)param.param;
					}
					tip.CloseShowEquipTips(flag);
				}
				// FunPreNotice.Refresh runs last, whichever tips existed.
				FunPreNotice.Refresh();
				break; 
			case InterSource.MsgCode.NoNetworkRelinkClick:
			// Like the other login-flow panels, this closes the panel held in mLoginUIState and
			// becomes the new state. ConnectAgainRelinkClick follows the same steps.
			if(noNetworkTipsPanel == null){
					ClosePanel(mLoginUIState, true);
					mLoginUIState = NONETWORKTIPS;
					OpenLoginUI(NONETWORKTIPS, param.param);
				}
				break;
			case InterSource.MsgCode.CloseNoNetworkRelink:
				if(noNetworkTipsPanel != null)
				{
					ClosePanel(NONETWORKTIPS, true);
				}
				break;
			case InterSource.MsgCode.ConnectAgainRelinkClick:
				if(connectAgainTipsPanel == null){
					ClosePanel(mLoginUIState, true);
					mLoginUIState = CONNECTAGAINTIPS;
					OpenLoginUI(CONNECTAGAINTIPS, param.param);
				}
				break;
			case InterSource.MsgCode.ConnectAgainRelinkClickRefuse:
				ShowConnectAgainTips();
			break;
			case InterSource.MsgCode.CloseConnectAgainRelink:
				if(connectAgainTipsPanel != null)
				{
					ClosePanel(CONNECTAGAINTIPS, true);
				}
				break;
            case InterSource.MsgCode.ShowChinaLimitTips:
                // param.param must be a string for the label. SetDepth is applied with FCM and
                // NEWPLAYERTIPS before the object is shown.
                mChinaLimitTipsLab.text = (string)param.param;
                SetDepth(FCM, NEWPLAYERTIPS); 
                FCM.SetActive(true);
                break;
            case InterSource.MsgCode.CloseChinaLimitTips:
                FCM.SetActive(false);
                break;
			case  InterSource.MsgCode.PKCounttime:
				// The bundle is requested only while pkcounttimePanel is null, and the payload is
				// forwarded to loadPKCOUNT. SecPanel is cleared first.
				if(pkcounttimePanel == null)
				{
					SecPanel = false;
					loadAssetBundle("pkcounttime", loadPKCOUNT, param.param);
				}
				break;
		    case InterSource.MsgCode.PKCounttimeDestroy:
			if(pkcounttimePanel != null)
			{
				GameObject.Destroy(pkcounttimePanel);
				pkcounttimePanel = null;
				pkcountopenFlag = false;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
				break;
			case InterSource.MsgCode.RUNTOSELECTONE:
				// Expects an int payload, which is passed to ChangeRangeTarget.
				_DisplayGround.ChangeRangeTarget((int)param.param);
				break;
        case InterSource.MsgCode.NewFunctionUnlock:
            // While a guide panel is up, the string payload is parked in DelayNewFunctionParam and
            // nothing else happens. Otherwise any parked value is cleared and the unlock is shown
            // now.
            if (GuidePanel != null)
            {
                DelayNewFunctionParam = (string)param.param;
                return;
            }
            else
            {
                DelayNewFunctionParam = string.Empty;
            }
            if (mNewFunctionTipsSpecial != null)
            {
                // An existing special tips panel is finished with DestroyTheEnd and not replaced
                // in this call.
                mNewFunctionTipsSpecial.DestroyTheEnd();
            }
            else
            {
                // Otherwise a flagged change-item tip is dismissed first. Then the current panel
                // is cleared and a new NewFunctionTipsSpecial is created under Windows and
                // initialised with the string.
                if (ChatMessage.isChangItem && changItemTipsPanel != null)
                {
                    ChangItemTips tip = changItemTipsPanel.GetComponent<ChangItemTips>() as ChangItemTips;
                    tip.ChangeItem_Click();
                    ChatMessage.isChangItem = false;
                }
                PanelOut(true);

                FullShieldWindowMsg show1 = new FullShieldWindowMsg("close", null, null);
                InterSource.Msgparam showSetting1 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
                this.uiToui(showSetting1);
                GameObject NewFunction = (UnityEngine.GameObject)GameObject.Instantiate(Resources.Load("NewFunction/NewFunctionTipsSpecial"));
                mNewFunctionTipsSpecial = (NewFunctionTipsSpecial)NewFunction.GetComponent<NewFunctionTipsSpecial>();
                mNewFunctionTipsSpecial.transform.parent = Windows.transform;
                mNewFunctionTipsSpecial.transform.localScale = Vector3.one;
                // Vector2.zero converts implicitly to a Vector3 of (0, 0, 0).
                mNewFunctionTipsSpecial.transform.localPosition = Vector2.zero;
                mNewFunctionTipsSpecial.Init((string)param.param);
            }
            break;
        case InterSource.MsgCode.NewFunctionUnlockReceive:
            FunPreNotice.Initialze();
            break;
        case InterSource.MsgCode.DiscountShoppingLaunch:
            // From here, panels open the same way: PanelOut(true), a Click-direction message with
            // a null payload, then a bundle load whose callback builds the panel, sometimes with
            // the payload. show3 and showSetting3 are declared here and, because C# scopes them to
            // the whole switch block, later cases reassign them before use.
            PanelOut(true);
            FullShieldWindowMsg show3 = new FullShieldWindowMsg("close", null, null);
            InterSource.Msgparam showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);
            loadAssetBundle("discountshopping", loadDiscountShopping);
            break;
        case InterSource.MsgCode.CloseDiscountShoppingPanel:
            // Closing is done through PanelOut(true), and only when the panel reference is set.
            // The other Close cases below follow this.
            if (discountShoppingPanel != null)
            {
                PanelOut(true);
            }
            break;
        case InterSource.MsgCode.NewDungeonsOpen://副本开启
            // Skipped while the special tips panel is up. An existing dungeons panel is
            // re-initialised with the payload, and the bundle load still runs afterwards with the
            // same payload.
            if (mNewFunctionTipsSpecial != null)
            {
                return;
            }
            if (dungeonsPanel != null)
            {
                DungeonsPanel dungeons = dungeonsPanel.GetComponent<DungeonsPanel>();
                dungeons.Init(param.param);
            }
            PanelOut(true);

            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);
            loadAssetBundle("dungeonspanel", loadDungeonsPanel, param.param);
            break;
        case InterSource.MsgCode.CloseDungeonsPanel:
            if (dungeonsPanel != null)
            {
                PanelOut(true);
            }
            break;
        case InterSource.MsgCode.LotteryActivityOn:
            // Two messages go out in order: first the Click-direction message with a null payload,
            // then the window open message, both reusing show3 and showSetting3. OpenAttackList
            // and OpenSpringFashion below repeat this.
            PanelOut(true);
            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);
            show3 = new FullShieldWindowMsg("抽奖", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show3);
            this.uiToui(showSetting3);
            break;
        case InterSource.MsgCode.SmallAssistantShow:
            PanelOut(true);
            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);
            loadAssetBundle("smallassistantpanel", loadSmallAssistant);
            break;
        case InterSource.MsgCode.ItemRecommendPanelOpen:
            PanelOut(true);
            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);
            loadAssetBundle("itemrecommendpanel", loadItemRecommendPanel, param.param);
            break;
        case InterSource.MsgCode.ItemRecommendPanelClose:
            if (itemRecommendPanel != null)
            {
                PanelOut(true);
            }
            break;
		case InterSource.MsgCode.EquipQuickPushOpen:
			PanelOut(true);
			show3 = new FullShieldWindowMsg("close", null, null);
			showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
			this.uiToui(showSetting3);
			loadAssetBundle("equipquickpush", loadEquipQuickPush, param.param);
			break;
		case InterSource.MsgCode.EquipQuickPushClose:
			if (equipQuickPushPanel != null)
			{
				PanelOut(true);
			}
			break;
		case InterSource.MsgCode.NewUtimateSkillTipOpen:
			PanelOut(true);
			show3 = new FullShieldWindowMsg("close", null, null);
			showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
			this.uiToui(showSetting3);
			loadAssetBundle("utimateskilltippanel", loadUtimateSkillTipPanel, param.param);
			break;
		case InterSource.MsgCode.NewUtimateSkillTipClose:
			if (utimateSkillTipPanel != null)
			{
				PanelOut(true);
			}
			break;
		case InterSource.MsgCode.NewUnlockPanelOpen:
			// Works like NewFunctionUnlock: a NewUnlockDef payload is held in DelayNewUnlockParam
			// while a guide panel is up, and the held value is cleared before the panel opens. A
			// payload of another type makes the cast throw InvalidCastException.
			if (GuidePanel != null)
			{
				DelayNewUnlockParam = (NewUnlockDef)param.param;
				return;
			}
			DelayNewUnlockParam = null;
			PanelOut(true);
			show3 = new FullShieldWindowMsg("close", null, null);
			showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
			this.uiToui(showSetting3);
			loadAssetBundle("newunlockpanel", loadNewUnlockPanel, param.param);
			break;
		case InterSource.MsgCode.NewUnlockPanelClose:
			if (newUnlockPanel != null)
			{
				PanelOut(true);
			}
			break;
        case InterSource.MsgCode.SmallAssistantHide: //因副本需求隐藏助手
            // Hides the assistant through PanelOut(true), only when smallAssistantPanel is set.
            if (smallAssistantPanel != null)
            {
                PanelOut(true);
            }
            break;
        //新春相关：攻击战力榜
        case InterSource.MsgCode.OpenAttackList:
            // The ranking window opens through a direct uiToui call after the Click message, with
            // no bundle load.
            PanelOut(true);
            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);

            show3 = new FullShieldWindowMsg("神壕榜", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show3);
            this.uiToui(showSetting3);
            break;
        //新春相关：时装抢购
        case InterSource.MsgCode.OpenSpringFashion:
            // The fashion window opens the same way: a Click message, then a direct open message.
            PanelOut(true);
            show3 = new FullShieldWindowMsg("close", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null);
            this.uiToui(showSetting3);

            show3 = new FullShieldWindowMsg("新年时装", null, null);
            showSetting3 = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, show3);
            this.uiToui(showSetting3);
            break;
	}
    }
}
