/// <summary>
/// Payload for opening a full-shield window, cast from msg.param by the shortcut-bar handler when
/// msgDirection is 0. Only the four-argument constructor creates an option, storing the given file
/// name in it, so the other two constructors leave option null.
/// </summary>
public class FullShieldWindowMsg
{
	public string menu;

	public string submenu;

	public object param;

	public InterSource.Msgparam messageRollBack;

	public FullShieldOption option;

	public FullShieldWindowMsg()
	{
	}

	public FullShieldWindowMsg(string menu, string submenu = null, object param = null)
	{
		this.menu = menu;
		this.submenu = submenu;
		this.param = param;
	}

	public FullShieldWindowMsg(string menu, string submeun, object param, string fileName)
	{
		this.menu = menu;
		this.submenu = submeun;
		this.param = param;
		this.option = new FullShieldOption();
		this.option.jsonFileName = fileName;
	}
}
