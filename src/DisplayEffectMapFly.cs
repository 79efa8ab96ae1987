/*
 * A MonoBehaviour host for one pooled effect sprite on the map. It drives whichever effect
 * controller has registered itself in one of the public reference fields. FixedUpdate is throttled
 * by a TimeInterval against the map target's mNewUpdateGap, then forwards to the first non-null
 * controller in a fixed priority order; DestroyTheEnd walks the same order. Init clears every
 * reference and resets the sprite, so a controller must assign itself after Init. A separate
 * five-second cooldown is kept through BeginCD and IsCDOver.
 */
using UnityEngine;
using XEngine;
using InterMsg;
using System;
using XEngineActor;

public class DisplayEffectMapFly : MonoBehaviour
{
    TimeInterval mTimeInterval;

    public tk2dSprite mSprite;
    public DisplayEffectOwnerFlyTarget _OwnerFlyTarget;
    public DisplayEffectOwnerFlyPosition _OwnerFlyPosition;
    public DisplayEffectOwnerTarget _OwnerTarget;
    public DisplayEffectTarget _Target;
    public DisplayEffectOwnerPosition _OwnerPosition;
    public DisplayEffectFly _OnlyFly;
    public DisplayEffectMCAirPosition _MCAirPosition;
    public DisplayEffectMCPosition _MCPosition;
    public DisplayEffectWaitFlyPosition _WaitFlyPosition;

    public Vector3 startPos = Vector3.zero;
    /// <summary>
    /// Unix seconds at the last BeginCD call. 0 means it was never called, and IsCDOver treats that
    /// as already over.
    /// </summary>
    private long mBeginCDTime = 0;

    public void BeginCD()
    {
        mBeginCDTime = GetTimeStamp();
    }
    public bool IsCDOver()
    {
        if (mBeginCDTime == 0)
            return true;
        long curtime = GetTimeStamp();
        long diffTime = curtime - mBeginCDTime;
        // Timestamps are whole seconds, so a begin of 100 and a current time of 105 gives 5 and
        // the cooldown is over. Rounding in GetTimeStamp can shift the real wait by up to about a
        // second.
        return diffTime >= 5; //秒
    }
    void Start()
    {
        mTimeInterval = new TimeInterval();
        mTimeInterval.StartTime();
    }
    public void Init()
    {
        _OwnerFlyTarget = null;
        _OwnerFlyPosition = null;
        _OwnerTarget = null;
        _Target = null;
        _OwnerPosition = null;
        _MCAirPosition = null;
        _MCPosition = null;
        _WaitFlyPosition = null;
        _OnlyFly = null;
        // Resets the sprite to the "default" frame of DisplayMap.GameItem. It also re-enables the
        // component so that a reused host receives FixedUpdate again.
        mSprite.SetSprite(DisplayMap.GameItem, "default");
        enabled = true;
    }
    public void DestroyTheEnd()
    {
        // Same priority order as FixedUpdate, so the controller that was being stepped is the one
        // torn down.
        if (_OwnerFlyTarget != null)
        {
            _OwnerFlyTarget.DestroyTheEnd();
        }
        else if (_MCAirPosition != null)
        {
            _MCAirPosition.DestroyTheEnd();
        }
        else if (_OwnerFlyPosition != null)
        {
            _OwnerFlyPosition.DestroyTheEnd();
        }
        else if (_MCPosition != null)
        {
            // The plain position stage gets no DestroyTheEnd call here. Instead its loops are
            // cleared, its frame is set to mAnim.mFrameCount, and one TheUpdate runs at once,
            // ending it through its normal update path.
            _MCPosition.mLoop = 0;
            _MCPosition.mCurrentFrame = _MCPosition.mAnim.mFrameCount;
            _MCPosition.TheUpdate();
        }
        else if (_OwnerTarget != null)
        {
            _OwnerTarget.DestroyTheEnd();
        }
        else if (_Target != null)
        {
            _Target.DestroyTheEnd();
        }
        else if (_OwnerPosition != null)
        {
            _OwnerPosition.DestroyTheEnd();
        }
        else if (_WaitFlyPosition != null)
        {
            _WaitFlyPosition.DestroyTheEnd();
        }
        else if (_OnlyFly != null)
        {
            _OnlyFly.DestroyTheEnd();
        }
    }
    public void DestroyMaterial()
    {
    }
    void FixedUpdate()
    {
        // Nothing is stepped until a map target exists, because its mNewUpdateGap sets the step
        // interval.
        if (DisplayMap.mTarget == null)
            return;
        if (!mTimeInterval.IsUpdateTime(DisplayMap.mTarget.mNewUpdateGap))
            return;
        if (_OwnerFlyTarget != null)
        {
            _OwnerFlyTarget.TheUpdate();
        }
        else if (_MCAirPosition != null)
        {
            _MCAirPosition.TheUpdate();
        }
        else if (_OwnerFlyPosition != null)
        {
            _OwnerFlyPosition.TheUpdate();
        }
        else if (_MCPosition != null)
        {
            // This stage is drawn at startPos before each step, since no other code here supplies
            // its coordinates.
            _MCPosition.Draw(null, (int)startPos.x, (int)startPos.y);
            _MCPosition.TheUpdate();
        }
        else if (_OwnerTarget != null)
        {
            _OwnerTarget.TheUpdate();
        }
        else if (_Target != null)
        {
            _Target.TheUpdate();
        }
        else if (_OwnerPosition != null)
        {
            _OwnerPosition.TheUpdate();
        }
        else if (_WaitFlyPosition != null)
        {
            _WaitFlyPosition.TheUpdate();
        }
        else if (_OnlyFly != null)
        {
            _OnlyFly.TheUpdate();
        }
    }
    private static long GetTimeStamp(bool flag = true)
    {
        // Elapsed UTC time since the Unix epoch. Flag true returns seconds and false returns
        // milliseconds; Convert.ToInt64 rounds each to the nearest whole unit.
        TimeSpan cha = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0));
        long t;
        if (flag)
        {
            t = Convert.ToInt64(cha.TotalSeconds);
        }
        else
        {
            t = Convert.ToInt64(cha.TotalMilliseconds);
        }
        return t;
    }
}
