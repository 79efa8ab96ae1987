/*
 * Forwards a click or press on this GameObject to Target through Unity SendMessage. It calls
 * FunctionName with this object's name, the object itself or SendNumber, as sendMode selects.
 * trigger decides which event fires: OnClick serves the click trigger, and OnPress serves the
 * press-up and press-down triggers.
 */
using UnityEngine;
using System;

public class LeftTopSendMsg : MonoBehaviour {

    public enum Trigger
    {
        OnClick,
        OnPressUp,
        OnPressDown
    }
    public enum SendMode
    {
        Number,
        Name,
        gameObject
    }
    
    public GameObject Target;
    public string FunctionName = String.Empty;
    public SendMode sendMode = SendMode.Number;
    public float SendNumber;
    public Trigger trigger = Trigger.OnClick;

	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Acts only when trigger is OnClick; the press triggers are handled in OnPress.
    /// </summary>
    void OnClick()
    {
        if (trigger != Trigger.OnClick)
        {
            return;
        }

        if (sendMode == SendMode.Name)
        {
            Target.SendMessage(FunctionName, gameObject.name);
        }
        else if (sendMode == SendMode.gameObject)
        {
            Target.SendMessage(FunctionName, gameObject);
        }
        else if (sendMode == SendMode.Number)
        {
            Target.SendMessage(FunctionName, SendNumber);
        }
    }

    /// <summary>
    /// OnPressUp sends on release (isDown false) and OnPressDown on press, each with the same
    /// payload choice as OnClick.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (trigger != Trigger.OnPressUp && trigger != Trigger.OnPressDown)
        {
            return;
        }

        if (trigger == Trigger.OnPressUp && !isDown)
        {
            if (sendMode == SendMode.Name)
            {
                Target.SendMessage(FunctionName, gameObject.name);
            }
            else if (sendMode == SendMode.gameObject)
            {
                Target.SendMessage(FunctionName, gameObject);
            }
            else if (sendMode == SendMode.Number)
            {
                Target.SendMessage(FunctionName, SendNumber);
            }
        }
        else if (trigger == Trigger.OnPressDown && isDown)
        {
            if (sendMode == SendMode.Name)
            {
                Target.SendMessage(FunctionName, gameObject.name);
            }
            else if (sendMode == SendMode.gameObject)
            {
                Target.SendMessage(FunctionName, gameObject);
            }
            else if (sendMode == SendMode.Number)
            {
                Target.SendMessage(FunctionName, SendNumber);
            }
        }
    }
}
