/*
 * Handles a sheep's collisions. Ground calls LandGround. Player tags and harmless SheepHappy are
 * ignored. Anything else turns a sheep that is not invulnerable into a corpse, and a Runner hit
 * also launches that corpse.
 */
using UnityEngine;

public class SheepCollision : ComponentBase
{
	private static readonly string[] MISS_COLLIDERS_TAG = new string[] {"Player", "PlayerSheepRider"};
	
	private Sheep sheep;
	
	public override void Initialize(bool firstInit)
	{
		if (firstInit) {
			sheep = playObject as Sheep;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		GameObject otherObj = other.gameObject;

		if (otherObj.CompareTag("Ground"))
		{
			sheep.LandGround();
			return;
		}
		else
		{
			// Contacts with these tags leave the sheep untouched.
			foreach (string tag in MISS_COLLIDERS_TAG) {
				if (otherObj.CompareTag(tag)) {
					return;
				}
			}

			if (otherObj.CompareTag("SheepHappy") && !otherObj.GetComponent<SheepHappy>().IsDangerous(true))
				return;

			if (!sheep.IsInvulnerable()) {
				SheepCorpse leftSheepCorpse = sheep.ChangeToCorpseSheep();

				// A null corpse means the sheep had already died; Run(8, 12) becomes velocity (18,
				// 12) because SheepCorpse.Run adds 10 to x.
				if (leftSheepCorpse != null && otherObj.CompareTag("Runner"))
				{
					leftSheepCorpse.Run(8, 12);
				}
			}
		}
	}
}
