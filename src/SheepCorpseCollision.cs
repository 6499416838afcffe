/*
 * Tracks a corpse's ground contact. The first frame in contact with Ground calls LandGround once,
 * each Update while grounded calls StayOnGround, and leaving Ground clears the flag so the next
 * contact lands again.
 */
using UnityEngine;

public class SheepCorpseCollision : ComponentBase
{
	private SheepCorpse sheepCorpse;
	private bool onGround = false;

	public override void Initialize(bool firstInit)
	{
		// Looked up on every Initialize, and the ground flag is reset so a reused corpse starts
		// airborne.
		sheepCorpse = playObject as SheepCorpse;
		onGround = false;
    }
	
	void OnCollisionStay(Collision other)
	{
        if (!onGround && other.gameObject.CompareTag("Ground"))
        {
            onGround = true;
            sheepCorpse.LandGround();
        }
    }

    void OnCollisionExit(Collision other)
    {
		if (onGround && other.gameObject.CompareTag("Ground"))
        {
            onGround = false;
        }
    }

    void Update()
    {
        if (onGround)
        {
            sheepCorpse.StayOnGround();
        }
    }
}
