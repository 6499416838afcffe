/*
 * Freezes the parent rigidbody's rotation for half a second after each Initialize. It then
 * replaces that with freezes on Z position and X and Y rotation and deactivates this object's
 * hierarchy.
 */
using UnityEngine;

public class Cmp_FreezWhileCreating : ComponentBase
{

    float time = 0 ;
    float unFreezeTime = 0.5f ;

	public override void Initialize( bool firstInit )
	{
		transform.parent.rigidbody.freezeRotation = true ;
        time = 0;
	}
	
	void Update ()
	{
        time += Time.deltaTime;
        if( time > unFreezeTime )
        {
            transform.parent.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY ;
			gameObject.SetActiveRecursively( false ) ;
        }
	}
}
