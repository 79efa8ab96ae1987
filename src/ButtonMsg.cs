/*
 * Relays NGUI click or press events to functionName on target, firing only for the event selected
 * in trigger.
 */
using UnityEngine;

public class ButtonMsg : MonoBehaviour 
{
	public GameObject target;
	public string functionName;

	public Trigger trigger;
	public string Msg;
	public enum Trigger
	{
		OnClick,
		OnPressUp,
		OnPressDown,
	}
	void OnClick()
	{
		if(trigger == Trigger.OnClick)	
		{
			SendMsg();
		}
	}
	
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			if(trigger == Trigger.OnPressDown)
			{
				SendMsg();
			}
		}
		else
		{
			if(trigger == Trigger.OnPressUp)
			{
				SendMsg();
			}
		}
	}
	
	void SendMsg()
	{
		// A non-null Msg is passed as the argument; otherwise the method is called without one.
		if(Msg != null)
		{
			target.SendMessage(functionName, Msg);
		}
		else
		{
			target.SendMessage(functionName);
		}
	}
}
