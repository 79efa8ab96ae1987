/*
 * Update payload naming a menu, submenu and method plus an argument; the shortcut-bar update
 * handler casts msg.param to this type.
 */
using AFEngine;

public class FullShieldUpdateMsg
{
	public string menu;

	public string submenu;

	public string method;

	public object param;

	private FullShieldOption option;

	public FullShieldUpdateMsg(string menu, string submenu, string method, object param)
	{
		this.menu = menu;
		this.submenu = submenu;
		this.method = method;
		this.param = param;
	}
}
