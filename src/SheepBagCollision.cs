/*
 * Sends ground hits to SheepBag.LandGround, and turns the bag into a corpse when a Runner or a
 * dangerous SheepHappy hits it.
 */
using UnityEngine;

public class SheepBagCollision : ComponentBase
{
	SheepBag sheepBag;
	
	public override void Initialize (bool firstInit)
	{
		if (firstInit) {
			sheepBag = playObject as SheepBag;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		GameObject otherObj = other.gameObject;
		
		if (otherObj.CompareTag("Ground"))
		{
			sheepBag.LandGround();
		}
		else if (otherObj.CompareTag("Runner"))
		{
			PlayObject leftSheepBoom = sheepBag.ConvertToCorpse();
		}
		else if (otherObj.CompareTag("SheepHappy") && otherObj.GetComponent<SheepHappy>().IsDangerous(true))
		{
			PlayObject leftSheepBoom = sheepBag.ConvertToCorpse();
		}
	}
}
