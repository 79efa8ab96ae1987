/// <summary>
/// Names the thirteen states that NpcTalkSound.PlaySound accepts. Each value equals one of its case
/// labels and the name of the clip field that case selects, so callers can pass these instead of
/// literals.
/// </summary>
public class NPCTALKAUDIOSTATE
{
	public const string BIQICHENGZHU = "biqichengzhu";

	public const string CANGKU = "cangku";

	public const string CHUANSONGYUAN = "chuansongyuan";

	public const string JINGYANFUBEN = "jingyanfuben";

	public const string WULINZHENGBA = "wulinzhengba";

	public const string XINSHOUZHIDAOYUAN = "xinshouzhidaoyuan";

	public const string YAODIANSHANGREN = "yaodianshangren";

	public const string XIANGYAOFUMO = "xiangyaofumo";

	public const string SANZUDINGLI = "sanzudingli";

	public const string BOSSTIAOZHAN = "bosstiaozhan";

	public const string TUMOZHANCHANG = "tumozhanchang";

	public const string OPENMALL = "openmall";

	public const string CLOSEMALL = "closemall";
}
