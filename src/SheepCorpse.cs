/*
 * Handles a sheep corpse as a physics object. Its events go to ISheepCorpse listeners: Play sends
 * Created, Run sends Fall, Stop sends Die, and ground contact sends LandGround and StayOnGround.
 * Its speed is capped at 20 on every physics step.
 */
using System.Collections.Generic;
using UnityEngine;

public class SheepCorpse : PlayObject
{
	public override string GetKeyName()
    {
        return "_other/SheepCorpse";
    }

	//-------------------
	private int layerSheepCorpse;
	private Rigidbody selfRigidBody;
	/// <summary>
	/// Never cleared, so listeners register only on first init and stay across reuse.
	/// </summary>
	private List<ISheepCorpse> listeners = new List<ISheepCorpse>();

	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			layerSheepCorpse = LayerMask.NameToLayer("SheepCorpse");
			selfRigidBody = rigidbody;
		}
		
		SetLayer(layerSheepCorpse);
	}
	
	public void AddListener(ISheepCorpse listener)
	{
		listeners.Add(listener);
	}
	
	public void Run(float vx, float vy)
	{
		// Adds 10 to horizontal speed; for example Run(5, 3) sets (15, 3, 0).
		selfRigidBody.velocity = new Vector3(vx + 10f, vy, 0);
		
		foreach (ISheepCorpse l in listeners)
		{
			l.Fall();
		}
	}
	
	public override void Play()
	{
		foreach (ISheepCorpse l in listeners)
		{
			l.Created();
		}
	}
	
	public void Stop()
	{
		selfRigidBody.velocity = Vector3.zero;
		
		foreach (ISheepCorpse l in listeners)
		{
			l.Die();
		}
	}

	public void LandGround()
    {
		foreach (ISheepCorpse l in listeners)
        {
            l.LandGround();
        }
    }

	public void StayOnGround()
    {
        foreach (ISheepCorpse l in listeners)
        {
            l.StayOnGround();
        }
    }

	public void SetVelocity(Vector2 velocity)
	{
		// The Vector2 converts to a Vector3 with z = 0.
		selfRigidBody.velocity = velocity;
	}
	
	void FixedUpdate()
	{
		Vector3 vel = selfRigidBody.velocity;
		// Compares squared speed against 400 to skip a square root; for example (30, 40) has
		// magnitude 50 and is scaled to (12, 16).
		if (vel.sqrMagnitude > 20 * 20)
		{
			selfRigidBody.velocity = vel.normalized * 20;
		}
	}
}
