// 登录用的数据：服务器列表中的一个服务器（getjson.php 的 getServerList / getServerInfo）、
// 一条公告（getNoticeList，类型 21 文字、22 图片），以及验证时上报的设备信息

// 一个服务器：各字段是服务器列表 JSON 中的原文（LoginController.ParseServerArea、NewLogin.ParseServerData）
public class ServerData
{
	public string id = string.Empty;			// zoneid，记作 server_id
	public string name = string.Empty;
	public string recommend = string.Empty;		// tj 推荐
	public string state = string.Empty;
	public string gamearea = string.Empty;		// area 游戏区号（ListCharacter）
	public string server = string.Empty;		// 登录验证地址（Global.server）
	public string ip = string.Empty;			// 游戏服务器地址
	public string res = string.Empty;			// 资源地址（Global.serverRes）
	public string area_id = string.Empty;
	public string playerstate = string.Empty;
	public string port = string.Empty;			// "0" 为服务器关闭
	public string serverhost = string.Empty;
	public string errormsg = string.Empty;		// 非空时不能进入，提示它
	public string nav = string.Empty;			// 所在的分页（列表的 nav 序号）
}

// 一条公告：时间是 "yyyy-MM-dd HH:mm:ss"（没有时为 null，Convert.ToDateTime 得到最小时间）
public class BullentinData : System.IComparable<BullentinData>
{
	public int ggID;
	public string Type;			// "21" 文字公告，"22" 图片公告
	public string startTime;
	public string endTime;
	public string title;
	public string textureUrl;	// 图片公告的图片地址

	// 公告列表按编号排列（BullentinController.InitBullentin）
	public int CompareTo(BullentinData other)
	{
		return ggID.CompareTo(other.ggID);
	}
}

// 验证时上报的设备信息（LoginController.GetDeviceData 拼成 JSON）
public class DeviceData
{
	public string uid = string.Empty;
	public string os = "android";
	public string u3d_id = string.Empty;
	public string mac = string.Empty;
	public string device_id = string.Empty;
	public string serial = string.Empty;
	public string android_id = string.Empty;
	public string imsi = string.Empty;
	public string aid = string.Empty;			// 广告标识，设备没有时为空
}
