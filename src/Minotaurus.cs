using UnityEngine;


/// <summary>
/// A minotaur obstacle with several lives, placed on the Giant layer at ground height. Run chooses
/// its layer and velocity from where the player is and whether the player has hit it. After a
/// player hit, it chases the player. A rush makes it keep up at one and a half times the player's
/// speed for one second. Die subtracts lives, gives a short invulnerability, tilts the model and
/// returns the object to storage when no lives are left.
/// </summary>
public class Minotaurus : PlayObject
{
    private const float INVULNERABLE_TIME = 0.1f;
    private const float GROUND_Y = 3.384124f;

    private bool m_isFly;
    private bool hitFromPlayer;
    private int dead;
    private int additionalLifes;
    private int layerEvil;
    private int layerKind;
    private int layerCasper;
    private Rigidbody body;
    private Transform selfTransform;
    private GameInfo gameInfo;
    private PlayObjectStorage storage;

    private float rush;

    public float evilSpeed = 0.97f;
    public int MAX_LIFE = 2;
    public int ADDITIONAL_LIFE = 5;



    public override string GetKeyName()
    {
        return "_obstacles/Minotaurus";
    }


    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            this.body = this.rigidbody;
            layerCasper = LayerMask.NameToLayer("Casper");
            layerEvil = LayerMask.NameToLayer("_other/SheepFly");
            layerKind = LayerMask.NameToLayer("_obstacles/Giant");
            selfTransform = this.transform;
            gameInfo = GameInfo.GetInstance();
            storage = PlayObjectStorage.GetInstance();

            // This is a global layer setting, so Giant-layer objects and DeadBarrier stop
            // colliding for every object, not just this one.
            Physics.IgnoreLayerCollision(layerKind, LayerMask.NameToLayer("DeadBarrier"));
        }

        var p = selfTransform.position;
        p.y = GROUND_Y;
        selfTransform.position = p;

        hitFromPlayer = false;
        // Lives and state are reset on each Initialize, so a reused minotaur starts with MAX_LIFE
        // lives and no rush or player-hit state.
        dead = MAX_LIFE;
        additionalLifes = ADDITIONAL_LIFE;
        rush = 0;

        SetLayer(layerKind);

        SetLayer(layerCasper);
    }


    public override void KillPlayObject()
    {
        base.KillPlayObject();
    }


    public void Die(bool lethal = false, int lifes = 1)
    {
        if (lethal)
        {
            // As with the centaur, a lethal hit sets lives to zero and otherwise the given count
            // is subtracted. The invulnerability window and the 25-degree tilt are applied on
            // every call, even on the hit that hides it.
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

        SetInvulnerableTime(INVULNERABLE_TIME);
        this.transform.Rotate(new Vector3(0, 0, -25));
    }


    public void DieFromPlayer()
    { 
        // The bonus lives are added before one is taken. With the defaults, 2 becomes 7 and then
        // 6, so a player hit makes it much harder to remove. The hitFromPlayer flag also switches
        // Run to chase mode.
        hitFromPlayer = true;
        dead += additionalLifes;
        Die(false,1);
    }


    public void Hide()
    {
        storage.DeactivatePlayObject(this);
    }


    public void Rush()
    {
        var p = gameInfo.Player;

        // The rush starts only when the player is behind the minotaur. Either way the minotaur
        // loses one life.
        if (p.PlayTransform.position.x < PlayTransform.position.x)
        {
            rush = 1.0f;
        }

        Die(false, 1);
    }


    public void Run(float speed)
    {
        var p = gameInfo.Player;

        // Layer choice: Casper when the player is alive and more than 18 units behind; SheepFly
        // (layerEvil) once the player is ahead and has hit it; otherwise Giant.
        if (p != null && !(p is PlayerFall) && p.PlayTransform.position.x + 18 < PlayTransform.position.x)
        {
            SetLayer(layerCasper);
        }
        else if (p != null && p.PlayTransform.position.x > PlayTransform.position.x && hitFromPlayer)
        {
            SetLayer(layerEvil);
        }
        else
        {
            SetLayer(layerKind);
        }


        var vel = body.velocity;

        if (p != null && !(p is PlayerFall))
        {
            if (rush > 0.0f && p.rigidbody != null)
            {
                // The rush lasts about one second of frame time, and for that time the minotaur
                // moves at 1.5 times the player's horizontal velocity.
                rush -= Time.deltaTime;

                vel.x = p.rigidbody.velocity.x *1.5f;
            }
            else if (hitFromPlayer)
            {
                // After a player hit, it normally runs at three quarters of the given speed. When
                // it falls more than 3 units behind the player, it switches to evilSpeed times the
                // player's velocity, 0.97 by default, so it trails the player closely.
                vel.x = speed * 0.75f;
                if (transform.position.x + 3.0f < GameInfo.GetInstance().Player.transform.position.x && p.rigidbody != null)
                {
                    vel.x = GameInfo.GetInstance().Player.rigidbody.velocity.x * evilSpeed;
                }
            }
            else
            {
                vel.x = speed;
            }
        }
        else
        {
            vel.x = speed;
        }

        body.velocity = vel;
    }
}
