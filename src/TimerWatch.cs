/*
 * Countdown timer advanced by Update with Time.deltaTime. TimeProcent is the elapsed fraction
 * capped at 1, so interval 2 with 0.5 left gives 0.75.
 */
using UnityEngine;

public class TimerWatch
{
	private float interval;
	private float timer;
	
	public TimerWatch(float interval)
	{
		this.interval = interval;
		this.timer = interval;
	}
	
	public bool Update()
	{
		timer -= Time.deltaTime;
		return timer > 0;
	}
	
	public void Restart()
	{
		timer = interval;
	}
	
	public float Interval {
		get {
			return interval;
		}
		set {
			interval = value;
			Restart ();
		}
	}
	
	public float TimeProcent {
		get {
			return Mathf.Min(1f, 1 - timer / interval);
		}
	}
}
