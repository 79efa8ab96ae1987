/*
 * Shows the flag with one sprite on accept and another on completion, sized to the sprite's
 * pixels, and activates the object.
 */
using System;
using System.Web;

using UnityEngine;
using InterMsg;
using AF;
using Object = System.Object;

public class npcflag : MonoBehaviour 
{
    public UISprite flag;
	
    public void npcFlagAccept()
    {
        flag.spriteName = "taskb";
        flag.MakePixelPerfect();
        gameObject.SetActive(true);
    }
    public void npcFlagComlete()
    {
        flag.spriteName = "taska";
        flag.MakePixelPerfect();
        gameObject.SetActive(true);
        
    }
}
