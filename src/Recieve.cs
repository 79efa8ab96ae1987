// The scripts name JsonData both with and without `using LitJson;` (AchieveSystem, RMBRankingPanel, ...): one global using
// serves them all.
global using LitJson;
using System.Collections.Generic;
using UnityEngine;

// The game's receiver of the platform SDK's answers, on the GameObject "AF_Recieve": signs in through the SDK, hands the
// account to the login, and tells the SDK what the player does (server chosen, role created, gift code, account switch).
public class Recieve : MonoBehaviour
{
    public string uid = string.Empty;

    void Start()
    {
        SDKApi.U3D_SendToAndroid("A_Login");
    }

    // SDK answer to a sign-in: {"uid":..,"sessionId":..,"pid":..}
    public void OnLogin(string message)
    {
        JsonData data = JsonMapper.ToObject(message);
        uid = (string)data["uid"];
        Dictionary<string, string> values = new Dictionary<string, string>();
        values["uid"] = uid;
        values["sessionId"] = (string)data["sessionId"];
        values["pid"] = (string)data["pid"];
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(InterSource.MsgCode.SUCCESSLOGIN, values));
    }

    public static string GetSDKValue(string key)
    {
        return SDKApi.U3D_GetFromLibrary<string>("A_GetSDKValue", key);
    }

    public string getChannel()
    {
        return SDKApi.U3D_GetFromLibrary<string>("A_GetChannel");
    }

    // 爱枫渠道的账号是游戏自己的：换账号打开爱枫登录界面，账号管理打开爱枫账号中心
    private bool IsAifeng
    {
        get { return getChannel().StartsWith("aifeng"); }
    }

    public void SwitchAccount()
    {
        if (IsAifeng)
            Global.uiMsgReceive.OpenLoginUI(UIMsgReceive.AIFENGLOGIN);
        else
            SDKApi.U3D_SendToAndroid("A_SwitchAccount");
    }

    public void OpenAccountsManager()
    {
        if (IsAifeng)
            Global.uiMsgReceive.OpenBrivaniaCenter();
        else
            SDKApi.U3D_SendToAndroid("A_OpenAccountsManager");
    }

    // 爱枫账号登录成功（爱枫登录界面关闭时）：以它的账号继续登录
    public void OnAifengLogin()
    {
        uid = aifengloginMethod.Now_Uid;
        Dictionary<string, string> values = new Dictionary<string, string>();
        values["uid"] = uid;
        values["sessionId"] = aifengloginMethod.Aifenglogin_token;
        values["pid"] = string.Empty;
        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(InterSource.MsgCode.SUCCESSLOGIN, values));
    }

    public void OnChoosedServer()
    {
        SDKApi.U3D_SendToAndroid("A_OnChoosedServer", PlayerPrefs.GetString("server_id"));
    }

    public void OnRoleCreate(string name, int job, int sex)
    {
        SDKApi.U3D_SendToAndroid("A_OnRoleCreate", name, job, sex);
    }

    public void ExchangeGiftCode(string code)
    {
        SDKApi.U3D_SendToAndroid("A_ExchangeGiftCode", code);
    }
}
