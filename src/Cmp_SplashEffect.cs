/*
 * Spawns a dust splash at the object's position plus offset when it lands on a "Ground"-tagged
 * collider, once per landing: onGround blocks repeats until contact ends. Lock freezes the flag,
 * and Initialize restores both flags from their defaults.
 */
using UnityEngine;

public class Cmp_SplashEffect : ComponentBase 
{
    [SerializeField]
    private Vector3 offset = Vector3.zero;
    
    [SerializeField]
    private bool defaultOnGround = true;

    [SerializeField]
    private float scale;

    [SerializeField]
    private bool defaultLocked;

    private bool onGround;
    private bool locked;

    public void SetOnGround( bool onGround )
    {
        this.onGround = onGround;
    }

    public void Lock()
    {
        this.locked = true;
    }

    public void UnLock()
    {
        this.locked = false;
    }

	public override void Initialize( bool firstInit )
	{
        this.onGround = defaultOnGround;
        this.locked = defaultLocked;
	}

    private void OnCollisionStay( Collision other )
    {
        // OnCollisionStay fires on every physics step of a contact, so the flag is what limits it
        // to one splash.
        if ( !locked && !onGround && other.gameObject.CompareTag( "Ground" ) )
        {
            onGround = true;
            EffectManager.Instance.SpawDustSplash( transform.position + offset, scale );
        }
    }

    private void OnCollisionExit( Collision other )
    {
        if ( !locked && onGround && other.gameObject.CompareTag( "Ground" ) )
        {
            onGround = false;
        }
    }
}
