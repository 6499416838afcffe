/*
 * A centaur obstacle with two lives that runs at a speed given by its move logic. Run switches its
 * layer according to where the player is. Jump and LandGround set and clear the flying flag and
 * the drag. Die subtracts lives and returns the object to PlayObjectStorage once none are left.
 * Each Initialize snaps it to ground height, restores two lives and puts it on the Casper layer.
 */
using UnityEngine;


public class Kentaurus : PlayObject
{
    private const float INVULNERABLE_TIME = 0f;
    private const float GROUND_Y = 1.681512f;


    [SerializeField]
    private Collider collHead;
    [SerializeField]
    private Collider collBody;


    private bool m_isFly;
    private int dead;
    private Rigidbody body;
    private int layerCasper;
    private int layerKent;
    private GameInfo gameInfo;
    private PlayObjectStorage storage;
    private Transform selfTransform;

    public float jumpFromObstacles = 20f;




    public override string GetKeyName()
    {
        return "_obstacles/Kentaurus";
    }


    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            this.body = this.rigidbody;
            layerCasper = LayerMask.NameToLayer("Casper");
            layerKent = LayerMask.NameToLayer("_other/SheepFly");
            gameInfo = GameInfo.GetInstance();
            storage = PlayObjectStorage.GetInstance();
            selfTransform = this.transform;

            // Head and body colliders would otherwise hit each other.
            Physics.IgnoreCollision(collHead, collBody);
        }

        var p = selfTransform.position;
        p.y = GROUND_Y;
        selfTransform.position = p;

        // Two lives: a non-lethal hit of one life leaves it alive, and a second hit removes it.
        dead = 2;

        SetLayer(layerCasper);
    }


    public override void KillPlayObject()
    {
        base.KillPlayObject();
        Die();
    }


    public bool IsFly()
    {
        return this.m_isFly;
    }


    public void Run(float speed)
    {

        var p = gameInfo.Player;

        // When the player exists and is not a PlayerFall, the centaur goes on the Casper layer
        // once it is more than 18 units ahead of the player, and otherwise on the SheepFly layer.
        // With no player, or a fallen player, it always uses SheepFly.
        if (p != null && !(p is PlayerFall))
        {
            if (p.PlayTransform.position.x + 18 < PlayTransform.position.x)
            {
                SetLayer(layerCasper);
            }
            else
            {
                SetLayer(layerKent);
            }
        }
        else
        {
            SetLayer(layerKent);
        }


        var vel = body.velocity;

        // Only the horizontal velocity is replaced, so gravity and the vertical jump velocity
        // carry on.
        vel.x = speed;

        body.velocity = vel;
    }


    public void Stop()
    {
        body.velocity = Vector3.zero;
    }


    public void Die(bool lethal = false, int lifes = 1)
    {
        // A lethal hit sets lives to zero. Otherwise the given count is subtracted, so Die(false,
        // 3) removes the centaur even from full lives.
        if (lethal)
        {
            dead = 0;
        }
        else
        {
            dead -= lifes;
        }

        if (dead <= 0)
        {
            Hide();
        }
    }


    public void Jump(float vy)
    {
        this.m_isFly = true;
        var v = body.velocity;
        v.y = vy;
        body.velocity = v;
        // Drag is set to zero in the air and to 0.07 again on landing.
        body.drag = 0;
    }


    public void Hide()
    {
        storage.DeactivatePlayObject(this);
    }


    public void LandGround()
    {
        this.m_isFly = false;
        body.drag = 0.07f;

        var pos = selfTransform.position;
        // GROUND_Y is subtracted, so dust spawns below the centaur. At resting height 1.681512 it
        // spawns at y = 0.
        pos.y -= GROUND_Y;

        EffectManager.Instance.SpawDustSplash(pos, 0.017f, null, true);
    }


    public void Ride()
    {
        storage.DeactivatePlayObject(this);
    }
}
