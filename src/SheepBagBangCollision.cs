/*
 * Sends ground hits to SheepBagBang.LandGround and calls Bum on any PowerLifterBag it touches.
 */
using UnityEngine;

public class SheepBagBangCollision : ComponentBase 
{
	SheepBagBang sheepBagBang;
	
	public override void Initialize (bool firstInit)
	{
		if (firstInit) {
			sheepBagBang = playObject as SheepBagBang;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		GameObject otherObj = other.gameObject;
		
		if (otherObj.CompareTag("Ground"))
		{
			sheepBagBang.LandGround();
		}
        else if (otherObj.CompareTag("PowerLifterBag"))
        {
            // Expects every object tagged PowerLifterBag to carry that component.
            otherObj.GetComponent<PowerLifterBag>().Bum();
        }
    }
}
