/*
 * Hand bullet that launches a happy sheep. Fire spawns one from storage at this position with the
 * given depth, marks it dangerous, sets its velocity and fires it. It then plays the launch sound
 * here and a hero line on the player's replic source.
 */
using UnityEngine;

public class HandBulletHappySheep : HandBulletModel
{
    //=============================================================
    #region Overrides
    //-------------------------------------------------------------
    public override void OnAwake()
    {
    }

    public override void Activate()
    {
        this.enabled = true;
        this.gameObject.SetActiveRecursively( true );
    }

    public override void Deactivate()
    {
        this.gameObject.SetActiveRecursively( false );
        this.enabled = false;
    }

    public override void Collect( int count )
    {
    }

    public override void Remove()
    {
    }

    public override void Fire( Vector3 velocity, float zCorrection )
    {
        Vector3 spawnPos = this.selfTransform.position;
        spawnPos.z = zCorrection;

        SheepHappy sheep = (SheepHappy)PlayObjectStorage.GetInstance().CreatePlayObjectByName( "_obstacles/SheepHappy", spawnPos, Quaternion.identity, null, false );
        // If storage returns nothing, the method ends with no velocity set and no sounds played.
        if( sheep )
        {
            sheep.AddDangerous( 1 );
            sheep.rigidbody.velocity = velocity;
            sheep.Fire();

            AudioSource source = this.gameObject.GetComponent<AudioSource>();
            // The AudioSource is added on first use and reused afterwards, with its volume reset
            // to full on each shot.
            if( source == null )
            {
                source = this.gameObject.AddComponent<AudioSource>();
            }
            source.volume = 1.0f;

            SoundsPlayer.Instance.PlayFolder( source, "Objects/Sheep/Fly/Start", QueueType.NotEnqueueForce );
            SoundsPlayer.Instance.PlayFolder( PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/JumpOn/Happy", QueueType.NotEnqueue );
        }
    }
    //-------------------------------------------------------------
    #endregion
    //=============================================================
}
