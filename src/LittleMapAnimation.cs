/*
 * Slides two UI objects, shop and battery, 350 units to the right and back with TweenPosition
 * components. The static SendMsg drives it by forwarding an integer code to the currently enabled
 * instance. A flag per direction locks that direction for 0.6 seconds, so a repeat request in the
 * same direction is dropped. A move-out asked for during a move-in is retried after 0.7 seconds,
 * once that lock has lapsed. ResetPosition snaps both objects back to their resting X.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;

using UnityEngine;
using InterMsg;
using AF;

public class LittleMapAnimation : MonoBehaviour 
{
    /// <summary>
    /// Codes accepted by SendMsg; any other value is ignored.
    /// </summary>
    public const int RightOutScreen = 0;
    public const int RightTopIdle = 1;
    public const int Reset = 2;

    public GameObject shop;
    public GameObject battery;
    
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so SendMsg only reaches an enabled instance;
    /// disabling any instance clears it.
    /// </summary>
    private static LittleMapAnimation instance = null;
   
    /// <summary>
    /// Set when a tween starts and cleared 0.6 seconds later by AfterOut or AfterIn, just after the
    /// 0.5 second tween ends.
    /// </summary>
    private bool start_moveout = false;
    private bool start_movein = false;

    /// <summary>
    /// Resting X values; moving out adds offset, so shop goes from 6.68 to 356.68 and battery from
    /// -175.74 to 174.26.
    /// </summary>
    private const float offset = 350.0f;
    private const float shop_startx = 6.68f ;
    private const float battery_startx = -175.74f;

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void ResetPosition() 
    {
        TweenPosition tp_shop = shop.GetComponent<TweenPosition>();
        TweenPosition tp_battery = battery.GetComponent<TweenPosition>();
        
        Destroy(tp_shop);
        Destroy(tp_battery);

        StopCoroutine("AfterIn");
        StopCoroutine("AfterOut");
        StopCoroutine("MoveOutScreen");
        StopCoroutine("MoveIntoScreen");
        StopCoroutine("MoveOutScreenDelay");

        shop.transform.localPosition = 
            new Vector3(shop_startx,
                        shop.transform.localPosition.y,
                        shop.transform.localPosition.z);

        battery.transform.localPosition =
            new Vector3(battery_startx,
                        battery.transform.localPosition.y,
                        battery.transform.localPosition.z);
    }
    
    /// <summary>
    /// Run by AfterOut after the move-out lock is released.
    /// </summary>
    public delegate void MoveCompleted();
    private void MoveOutScreen(MoveCompleted completed = null)
    {
        if (start_moveout == true)
            return;

        // A move-in is running: retry after 0.7 seconds, which is past AfterIn's 0.6 second lock.
        if (start_movein == true)
        {
            StartCoroutine(MoveOutScreenDelay(0.7f,completed));    
            return;
        }
        
        start_moveout = true;

        // Any old tween is removed so one component drives the object. The from value is the
        // resting X, not the current one, so an object caught mid-move jumps to the start. Only X
        // changes.
        TweenPosition tp_shop = shop.GetComponent<TweenPosition>();
        if (tp_shop != null)
            Destroy(tp_shop);
        tp_shop = shop.AddComponent<TweenPosition>();
        tp_shop.from = new Vector3(shop_startx,
                                   shop.transform.localPosition.y,
                                   shop.transform.localPosition.z);
        tp_shop.to   = new Vector3(shop_startx + offset,
                                   shop.transform.localPosition.y,
                                   shop.transform.localPosition.z);
        tp_shop.duration = .5f;

        TweenPosition tp_battery = battery.GetComponent<TweenPosition>();
        if (tp_battery != null)
            Destroy(tp_battery);
        tp_battery = battery.AddComponent<TweenPosition>();
        tp_battery.from = new Vector3(battery_startx,
                                   battery.transform.localPosition.y,
                                   battery.transform.localPosition.z);
        tp_battery.to   = new Vector3(battery_startx + offset,
                                      battery.transform.localPosition.y,
                                      battery.transform.localPosition.z);
        tp_battery.duration = .5f;

        StartCoroutine(AfterOut(completed));
    }

    private IEnumerator MoveOutScreenDelay(float delaySec,MoveCompleted completed)
    {
        yield return new WaitForSeconds(delaySec);
        // Goes back through the guards, so the retry is dropped if a move-out began meanwhile.
        MoveOutScreen(completed);
    }

    private IEnumerator AfterOut(MoveCompleted completed)
    {
        yield return new WaitForSeconds(0.6f);
        start_moveout = false;

        if (completed != null)
            completed();
    }

    private IEnumerator AfterIn()
    {
        yield return new WaitForSeconds(.6f);
        start_movein = false;
    }

    /// <summary>
    /// Reverse of MoveOutScreen. It does not wait for a running move-out but replaces its tween,
    /// while the pending AfterOut still calls completed.
    /// </summary>
    private void MoveIntoScreen()
    {
        if (start_movein == true)
            return;

        start_movein = true;

        TweenPosition tp_shop = shop.GetComponent<TweenPosition>();
        if (tp_shop != null)
            Destroy(tp_shop);
        tp_shop = shop.AddComponent<TweenPosition>();
        tp_shop.from = new Vector3(shop_startx + offset,
                                   shop.transform.localPosition.y,
                                   shop.transform.localPosition.z);
        tp_shop.to   = new Vector3(shop_startx,
                                   shop.transform.localPosition.y,
                                   shop.transform.localPosition.z);
        tp_shop.duration = .5f;

        TweenPosition tp_battery = battery.GetComponent<TweenPosition>();
        if (tp_battery != null)
            Destroy(tp_battery);
        tp_battery = battery.AddComponent<TweenPosition>();
        tp_battery.from = new Vector3(battery_startx + offset,
                                      battery.transform.localPosition.y,
                                      battery.transform.localPosition.z);
        tp_battery.to   = new Vector3(battery_startx,
                                      battery.transform.localPosition.y,
                                      battery.transform.localPosition.z);
        tp_battery.duration = .5f;

        StartCoroutine(AfterIn());
    }

	/// <summary>
	/// Does nothing when no instance is enabled; completed is used only with RightOutScreen.
	/// </summary>
	public static void SendMsg(int msgtype,MoveCompleted completed = null)
    {
        if (instance == null)
            return;

        switch (msgtype)
        {
            case RightOutScreen:
                instance.MoveOutScreen(completed);
            break;

            case RightTopIdle:
                instance.MoveIntoScreen();
            break;

            case Reset:
                instance.ResetPosition();
            break;
        }
    }

}
