/*
 * Kills the owning BullMan on collision, unless it is already dead, the other object is Ground, or
 * it is a SheepHappy that is not dangerous.
 */
using UnityEngine;

public class BullManCollision : ComponentBase 
{
	BullMan bullMan;
	
	public override void Initialize(bool firstInit)
	{
		if(firstInit)
		{
			bullMan = playObject as BullMan;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		GameObject o = collision.gameObject;

		if(bullMan.IsDead() || o.CompareTag("Ground"))
			return;
		
		if(o.CompareTag("SheepHappy") && !o.GetComponent<SheepHappy>().IsDangerous(true))
			return;
		
		bullMan.Die();
	}
}
