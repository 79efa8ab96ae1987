using System.Collections.Generic;
using UnityEngine;

// 选择服务器窗口（全屏窗口“选择服务器”与 selectserverpanel 是同一界面）：向网站要服务器列表（getServerList，
// LoginController.ParseServerArea 解析），每个服务器一个按钮（以服务器名为名）；点中的服务器经 OPENLOGIN 交回
// 登录界面（NewLogin.Init），窗口关闭。
public class SelectServer : MonoBehaviour
{
    public GameObject mList;    // 服务器按钮的父对象

    void Start()
    {
        StartCoroutine(LoginController.FindServerInfo("getServerList", null, ShowServers, null));
    }

    bool ShowServers(bool response, byte[] bytes)
    {
        List<ServerArea> areas = LoginController.ParseServerArea(bytes);
        if (areas == null)
        {
            return false;
        }
        foreach (ServerArea area in areas)
        {
            foreach (ServerData server in area.servers)
            {
                GameObject button = NGUITools.AddChild(mList);
                button.name = server.name;
                button.AddComponent<BoxCollider>();
                UILabel label = button.AddComponent<UILabel>();
                label.text = area.navName + "  " + server.name;
                label.ResizeCollider();
                ServerData picked = server;
                UIEventListener.Get(button).onClick = delegate (GameObject go) { Pick(picked); };
            }
        }
        mList.GetComponent<UIGrid>().Reposition();
        return true;
    }

    void Pick(ServerData server)
    {
        UIMsgReceive ui = Global.uiMsgReceive;
        ui.fullShiledMgr.Close();
        ui.uiToui(new InterSource.Msgparam(InterSource.MsgCode.CLOSESELECTSERV, null));
        ui.uiToui(new InterSource.Msgparam(InterSource.MsgCode.OPENLOGIN, server));
    }
}
