/*
 * Plays sprites named 0 to 6, one per 0.1 seconds of deltaTime divided by timeScale, then hides
 * the object; Init restarts from 0 and shows it.
 */
using System;
using System.Web;

using UnityEngine;
using InterMsg;
using AF;
using Object = System.Object;

public class TargetPointer : MonoBehaviour 
{
    public UISprite _TargetPointer;
    private int PointerSprStatus;
    private float _time;
	
	// Update is called once per frame
	void Update () {

        _time = _time + Time.deltaTime / Time.timeScale;

	    if (_time > 0.1f)
	    {
	        _time = 0;
	        _TargetPointer.spriteName = PointerSprStatus.ToString();
	        PointerSprStatus ++;
            if (PointerSprStatus > 6)
            {
                PointerSprStatus= 0;
                gameObject.SetActive(false);
            }
	    }
	}
    public void Init()
    {
        PointerSprStatus = 0;
        gameObject.SetActive(true);
    }
}
