/*
 * A millisecond timer built on UTC ticks. IsUpdateTime and ResetTime move a rolling start mark,
 * while GetTime measures from the origin that only StartTime sets. Call StartTime first, because
 * both marks begin at tick zero.
 */
using System;

public class TimeInterval
{
	private long mStartTime;

	private long mOrgTime;

	public void StartTime()
	{
		this.mStartTime = System.DateTime.Now.ToUniversalTime().Ticks;
		this.mOrgTime = this.mStartTime;
	}

	public bool IsUpdateTime(int interval_time)
	{
		long ticks = System.DateTime.Now.ToUniversalTime().Ticks;
		// A tick is 100 ns, so dividing by 10000 gives milliseconds. For example, with
		// interval_time 500, a check made 600 ms after the mark returns true and moves the mark to
		// now.
		if ((ticks - this.mStartTime) / 10000L >= (long)interval_time)
		{
			this.mStartTime = ticks;
			return true;
		}
		return false;
	}

	public void ResetTime()
	{
		this.mStartTime = System.DateTime.Now.ToUniversalTime().Ticks;
	}

	public int GetTime()
	{
		long num = System.DateTime.Now.ToUniversalTime().Ticks - this.mOrgTime;
		return (int)(num / 10000L);
	}
}
