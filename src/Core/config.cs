using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// 启动设置：从 Resources/settings.json（TextAsset "settings"）读取，键名即字段名。
/// 地址都在设置文件里，代码中不写地址。
/// </summary>
public static class config
{
    public static string PHPIP = string.Empty;          // PHP服务器 主机:端口，多个用 ; 分隔
    public static string server = string.Empty;         // 默认服务器接口地址
    public static string serverIP = string.Empty;       // 默认游戏服务器
    public static int serverPort;
    public static string serverRes = string.Empty;      // 资源地址
    public static string serverkey = string.Empty;      // PHP接口签名密钥
    public static string aifengURL = string.Empty;      // 爱枫账号接口的地址（aifengloginType）
    public static string APP_Path = Application.persistentDataPath;
    public static string ASSERT_PATH = Application.streamingAssetsPath + "/android/";
    public static string AF_PATH = string.Empty;
    public static string INTER_ASSET_PATH = string.Empty;
    public static int TextureFormatMode;
    public static string PlatAsset = string.Empty;
    public static bool SongShen;                        // 封神版本的文字

    static config()
    {
        TextAsset settings = Resources.Load("settings", typeof(TextAsset)) as TextAsset;
        if (settings == null)
        {
            Debug.LogError("config: Resources/settings not found");
            return;
        }
        using (JsonDocument doc = JsonDocument.Parse(settings.text))
        {
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                FieldInfo field = typeof(config).GetField(p.Name, BindingFlags.Public | BindingFlags.Static);
                if (field != null)
                {
                    field.SetValue(null, p.Value.Deserialize(field.FieldType));
                }
            }
        }
    }
}
