// Stand-in for the platform SDK (SDKApi and its Android library com.brivania.library.SupportClass): sign-in, channel,
// SDK values and local notifications (printed), all kept on this machine. Not the SDK: no service is called, nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class SDKApi
{
    // How the SDK is set up: "version", "account" (signed in when the game asks), "pid", "channel" and the SDK_* values
    // the game asks for. Read from the "sdk" object of the game's settings file; the start program and tests may set them.
    public static readonly Dictionary<string, string> Settings = LoadSettings();

    // the SDK's Android library, as the game reaches it through AndroidJavaClass
    static SDKApi()
    {
        AndroidJavaClass.Classes["com.brivania.library.SupportClass"] = Call;
    }

    public static bool NotifyEnabled;
    public static readonly List<SDKNotification> Notifications = new List<SDKNotification>();

    public static string getVersion()
    {
        return Setting("version");
    }

    public static void U3D_SendToAndroid(string method, params object[] args)
    {
        Call(method, args);
    }

    public static T U3D_GetFromLibrary<T>(string method, params object[] args)
    {
        return (T)Call(method, args);
    }

    public static void setNotifyEnabled(bool enabled)
    {
        NotifyEnabled = enabled;
    }

    public static void clearOnceTimeNotify()
    {
        Notifications.RemoveAll(n => n.once);
    }

    // every day at hour:minute
    public static void addNotifyAt(int hour, int minute, string title, string message)
    {
        Notifications.Add(new SDKNotification { title = title, message = message, at = DateTime.Today.AddHours(hour).AddMinutes(minute) });
        Debug.Log("SDK notify every day at " + hour.ToString("00") + ":" + minute.ToString("00") + " " + title + ": " + message);
    }

    // once, seconds from now
    public static void addNotifyAfter(string title, string message, int seconds)
    {
        Notifications.Add(new SDKNotification { title = title, message = message, at = DateTime.Now.AddSeconds(seconds), once = true });
        Debug.Log("SDK notify in " + seconds + " s " + title + ": " + message);
    }

    // The library's static methods, as the game calls them through SDKApi or AndroidJavaClass.
    public static object Call(string method, object[] args)
    {
        switch (method)
        {
            case "A_Login":
            case "A_SwitchAccount":
                // signs in with the account it is set up with (even an empty one) and answers the game's receiver, as
                // the SDK does; with none set up, nobody signs in
                if (Settings.ContainsKey("account"))
                {
                    Dictionary<string, string> answer = new Dictionary<string, string>();
                    answer["uid"] = Setting("account");
                    answer["sessionId"] = Guid.NewGuid().ToString("N");
                    answer["pid"] = Setting("pid");
                    SDKAnswer.Send("AF_Recieve", "OnLogin", JsonSerializer.Serialize(answer));
                }
                return null;
            case "A_GetChannel":
                return Setting("channel");
            case "A_GetSDKValue":
                return Setting((string)args[0]);
            case "A_GetExtensions":
            case "A_GetMac":
            case "A_GetDeviceId":
            case "A_GetSerialNumber":
            case "A_GetAndroidId":
            case "A_GetImsi":
                return string.Empty; // no device
            case "A_MakeText":
            case "A_OpenAccountsManager":
            case "A_OnChoosedServer":
            case "A_OnRoleCreate":
            case "A_ExchangeGiftCode":
                // what the game hands the SDK (toasts, the chosen server, a created role, gift codes, ...) is printed
                Debug.Log("SDK " + method + " " + string.Join(" ", args));
                return null;
            default:
                throw new InvalidOperationException("SDK library has no method " + method);
        }
    }

    static string Setting(string key)
    {
        string value;
        return Settings.TryGetValue(key, out value) ? value : string.Empty;
    }

    static Dictionary<string, string> LoadSettings()
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        TextAsset file = Resources.Load("settings") as TextAsset;
        if (file == null) return settings;
        using (JsonDocument doc = JsonDocument.Parse(file.text))
        {
            JsonElement sdk;
            if (doc.RootElement.TryGetProperty("sdk", out sdk))
            {
                foreach (JsonProperty p in sdk.EnumerateObject())
                {
                    settings[p.Name] = p.Value.ToString();
                }
            }
        }
        return settings;
    }
}

public class SDKNotification
{
    public string title;
    public string message;
    public DateTime at;
    public bool once;
}

// Hands an SDK answer to a game object on the next frame, as the platform's UnitySendMessage does.
public class SDKAnswer : MonoBehaviour
{
    private string method;
    private string message;

    public static void Send(string objectName, string method, string message)
    {
        GameObject receiver = GameObject.Find(objectName);
        if (receiver == null) return;
        SDKAnswer answer = receiver.AddComponent<SDKAnswer>();
        answer.method = method;
        answer.message = message;
    }

    void Update()
    {
        Destroy(this);
        gameObject.SendMessage(method, message);
    }
}
