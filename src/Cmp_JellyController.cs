/*
 * Keeps the scale on a damped spring: height is pulled back toward 1, Impulse pushes it down, and
 * width is set to 2 − height.
 */
using UnityEngine;


public class Cmp_JellyController : ComponentBase
{
	private float vel;
	private float acc;
	private Transform self;
	float height = 1f;
		
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
			self = transform;

		vel = acc = 0f;
	}	

    void Update()
	{
        if (Time.timeScale <= 0)
            return;

		// Scales each step to a 60 fps frame, so t is 1 at 60 fps.
		float t = Time.deltaTime * 60;

		acc = (1f - height) * .5f;

		vel += acc * .75f * t;		
		// Clamps height to 0..2, then keeps 85% of its deviation from 1 as damping.
		height = (Mathf.Max(0f, Mathf.Min(2f, height + vel * t)) - 1f)*.85f + 1f;
				
		self.localScale = new Vector3(1f - height + 1f, height, 1f);
	}
	
	public void Impulse(float impulse = 15f)
	{
		vel -= impulse*Time.deltaTime;
	}
}
