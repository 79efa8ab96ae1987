/*
 * Handles a tip button click: plays a sound, runs the optional callback and closes the tip.
 * SetItemTipPanel must be called before any click.
 */
using UnityEngine;
public class ItemTipButtonMsg : MonoBehaviour
{
	private ItemTipPanel tipPanel;
	private ClickCallBack callBack;
	public delegate void ClickCallBack();
	public void SetItemTipPanel (ItemTipPanel tipPanel)
	{
		this.tipPanel = tipPanel;
	}
	public void SetCallBack (ClickCallBack callBack)
	{
		this.callBack = callBack;
	}
	private void OnClick ()
	{
		Global.OpenCloseSound ();
		if (callBack != null) 
		{
			tipPanel.readyClose = true;
			callBack ();
		} 
		if (tipPanel.readyClose) 
		{
			tipPanel.CloseTip ();
		}
	}
}
