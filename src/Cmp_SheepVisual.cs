/*
 * Drives the running sheep's animation. The walk animation plays at a speed equal to the
 * horizontal velocity. Jump plays jump_0, Update switches to jump_1 once the sheep falls, and
 * LandGround plays jump_2, after which Run resumes walking.
 */
using UnityEngine;

public class Cmp_SheepVisual : Cmp_VisualBase, ISheep
{
	const string JUMP_0 = "anim_sheep_jump_0";
	const string JUMP_1 = "anim_sheep_jump_1";
	const string JUMP_2 = "anim_sheep_jump_2";
	const string RUN = "anim_sheep_walk";
	
	exSpriteAnimation anim;
	Sheep sheep;
	Rigidbody selfRigidBody;
	bool isJump = false;
	
	public override void Initialize(bool firstInit)
    {
        base.Initialize (firstInit);
		if (firstInit) {
			sheep = playObject as Sheep;
			anim = GetComponent<exSpriteAnimation> ();
			selfRigidBody = sheep.rigidbody;
		}
		// Re-registered on every Initialize because Sheep.Initialize clears its listener list.
		sheep.AddSheepListener (this);
		Run ();
    }
	
	public void Run()
	{
		if (!anim.IsPlaying(RUN))
		{
			anim.Play(RUN);
		}
		
		// A speed of 0 holds the walk animation still while the sheep is airborne.
		anim.GetCurrentAnimation().speed = isJump ? 0 : selfRigidBody.velocity.x;
	}
	
	public void Jump()
	{
		anim.Play(JUMP_0);
		isJump = true;
	}
	
	public void Die()
	{
	}
	
	public void LandGround()
	{
		anim.Play(JUMP_2);
		isJump = false;
	}

	public void Ride()
	{
	}
	
	void Update()
	{
		if (anim.IsPlaying(JUMP_0) && selfRigidBody.velocity.y < 0)
		{   
			anim.Play(JUMP_1);
		}
		else if (anim.IsPlaying(JUMP_2))
		{
			exSpriteAnimState state = anim.GetCurrentAnimation();
			// time reaching length means the landing animation has finished.
			if (state.time >= state.length)
			{
				Run();
			}
		}
	}
}
