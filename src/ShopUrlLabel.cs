/*
 * Shows a shop name as a green underlined link. Clicking it stops movement and auto task, route
 * and fight modes. Three specific names open full-screen windows. Any other name starts auto
 * pathing to the map, position and NPC looked up from the PrivateShop when the name was set.
 */
using UnityEngine;

public class ShopUrlLabel : MonoBehaviour {

    public UILabel namelabel;
    private string name;

    private string x;
    private string y;
    private string map;
    private string openlevel;
    private string npcname;

    PrivateShop Preshop;
    #region UI点击事件

    private void OnClick()
    {
        HaddleClickEvent();
    }

    #endregion

    #region
    public void SetName(string name, PrivateShop shop) {
        Preshop = shop;
        this.name = name;
        this.namelabel.text = "[00FF00][u]"+name+"[/u][-]";
        // The lookup runs immediately, so the target fields must be filled before any click on a
        // default-case name.
        GetParamByName(name);
    }

    private void GetParamByName(string name)
    {
        ShopUrl sUrl = Preshop.GetShopUrlById(name);
        if (sUrl != null)
        {
            npcname = sUrl.name;
            map = sUrl.map;
            x = sUrl.x;
            y = sUrl.y;
            openlevel = sUrl.openlevel;
        }
        else {
            // On a miss the target fields keep their earlier values, which are null unless set
            // before.
            Debug.Log("找不到URL数据By" + name);
        }
    }

    private void HaddleClickEvent() {

        // Stops the current walk and clears automation flags so nothing competes with the route or
        // window opened below.
        if (DisplayMap.mTarget!=null)
            DisplayMap.mTarget.StopMove();
        DisplayMap.mIsDoTask = false;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;
        DisplayMap.mAutoFightState = 0;

        FullShieldWindowMsg fswindowMsg;
        InterSource.Msgparam MparamChat;

        switch (name)
        {
            case "怪物攻城":
                fswindowMsg = new FullShieldWindowMsg("定时活动", null, null, "menu_others");
                MparamChat = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, fswindowMsg);
                Global.mUIReceive.SendMessage("uiToui", MparamChat);
                break;
            case "皇城战":
                fswindowMsg = new FullShieldWindowMsg("皇城争霸", null, null, "menu_others");
                MparamChat = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, fswindowMsg);
                Global.mUIReceive.SendMessage("uiToui", MparamChat);
                break;
			case "公会捐献":
                OpenWindow("公会");
				break;
            default:
    			// Stores the destination in DisplayMap, then pathfinds to it; x and y are parsed
    			// from the strings stored by GetParamByName.
    			DisplayMap.mLastFindMap = map;
    			DisplayMap.mLastFindMapX = int.Parse(x);
    			DisplayMap.mLastFindMapY = int.Parse(y);
    			DisplayMap.mLastFindTargetName = npcname;
    			DisplayMap.mWalk = 1;
    			Global.uiMsgReceive._xmlDataParse.mFlyButtonState = 1;
                DisplayMap.CrossAutoFindRoad(map, int.Parse(x), int.Parse(y), npcname, 1, true);
                break;
        }
    }

    private void OpenWindow(string windowname)
    {
        FullShieldWindowMsg fswindowMsg;
        InterSource.Msgparam MparamChat;
        // Uses the three-argument form, without the "menu_others" argument that the two event
        // cases pass.
        fswindowMsg = new FullShieldWindowMsg(windowname, null, null);
        MparamChat = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, fswindowMsg);
        Global.mUIReceive.SendMessage("uiToui", MparamChat);
    }
    #endregion
}
