/*
 * Interpolator that exposes its current state and offers Show and Hide shortcuts, each of which
 * sets the state and plays.
 */
using UnityEngine;

public class LevelIntroInterpolator : Interpolator
{
	public InterpolationState State
	{
		get
		{
			return state;
		}	
	}
	
	public void Show()
	{
		SetState(InterpolationState.ShowUp);
		Play();
	}
	
	public void Hide()
	{
		SetState(InterpolationState.Hide);
		Play();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
}
