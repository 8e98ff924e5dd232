using System;
using UnityEngine;

/// <summary>
/// A timer whose end moment is kept in PlayerPrefs under its key, so a new timer with the same key
/// resumes it, also after the game was closed. Its owner forwards its Unity messages.
/// </summary>
public class CountDownTimer
{
	private string mKey;
	private int mHours;
	private int mTickSeconds;
	private bool mIsCountingDown = false;
	private bool mIsPaused = false;
	private DateTime mNextTick;

	public event Action OnEnterFreeMode;
	public event Action OnEnterCountDownMode;
	public event Action OnCountingTimeDown;
	public event Action OnStoppingCountingTime;

	/// <summary>
	/// hours is the length of the count down; OnCountingTimeDown is raised every tickSeconds.
	/// </summary>
	public void ConstructBaseInfo(string key, int hours, int tickSeconds)
	{
		mKey = key;
		mHours = hours;
		mTickSeconds = tickSeconds;
	}

	public int HOUR
	{
		get { return (int)RemainingTime().TotalHours; }
	}

	public int MINUTE
	{
		get { return RemainingTime().Minutes; }
	}

	private TimeSpan RemainingTime()
	{
		string endTicks = PlayerPrefs.GetString(mKey);
		if (string.IsNullOrEmpty(endTicks))
		{
			return TimeSpan.Zero;
		}
		TimeSpan remaining = new DateTime(long.Parse(endTicks), DateTimeKind.Utc) - DateTime.UtcNow;
		return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
	}

	/// <summary>
	/// true starts a full count down from now; false clears it.
	/// </summary>
	public void SetTimerState(bool isRunning)
	{
		PlayerPrefs.SetString(mKey, isRunning ? DateTime.UtcNow.AddHours(mHours).Ticks.ToString() : string.Empty);
	}

	public void SwitchToCountingDownMode(bool isCountingDown)
	{
		mIsCountingDown = isCountingDown;
		if (isCountingDown)
		{
			if (OnEnterCountDownMode != null)
			{
				OnEnterCountDownMode();
			}
			Tick();
		}
		else if (OnEnterFreeMode != null)
		{
			OnEnterFreeMode();
		}
	}

	private void Tick()
	{
		mNextTick = DateTime.UtcNow.AddSeconds(mTickSeconds);
		if (OnCountingTimeDown != null)
		{
			OnCountingTimeDown();
		}
	}

	public void Start()
	{
		Resume();
	}

	public void OnEnable()
	{
		Resume();
	}

	/// <summary>
	/// The mode is taken again from the stored end moment, since the time ran on while paused.
	/// </summary>
	private void Resume()
	{
		mIsPaused = false;
		SwitchToCountingDownMode(RemainingTime() > TimeSpan.Zero);
	}

	public void LateUpdate()
	{
		if (mIsPaused || !mIsCountingDown)
		{
			return;
		}
		if (RemainingTime() <= TimeSpan.Zero)
		{
			mIsCountingDown = false;
			SetTimerState(false);
			if (OnStoppingCountingTime != null)
			{
				OnStoppingCountingTime();
			}
		}
		else if (DateTime.UtcNow >= mNextTick)
		{
			Tick();
		}
	}

	public void OnDisable()
	{
		mIsPaused = true;
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			mIsPaused = true;
		}
		else
		{
			Resume();
		}
	}

	public void OnApplicationQuit()
	{
		mIsPaused = true;
	}

	public void OnDestroy()
	{
		mIsPaused = true;
	}
}
