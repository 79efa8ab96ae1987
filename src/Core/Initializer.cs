using System;
using InterMsg;

/// <summary>启动时的服务器地址表，来自设置（config.PHPIP）</summary>
public class Initializer
{
    private static Initializer sInstance;

    public static Initializer GetInstance()
    {
        return sInstance ?? (sInstance = new Initializer());
    }

    /// <summary>PHP服务器 "主机:端口" 列表</summary>
    public readonly string[] Hosts;
    private readonly IpAddr[] mIps;

    private Initializer()
    {
        Hosts = config.PHPIP.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        mIps = Array.ConvertAll(Hosts, h => new IpAddr { ip = h.Split(':')[0], port = h.Contains(":") ? int.Parse(h.Split(':')[1]) : 80 });
    }

    public IpAddr[] GetAllIps()
    {
        return mIps;
    }
}
