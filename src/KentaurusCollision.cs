using UnityEngine;



/// <summary>
/// Decides what happens when the centaur collides with something. Ground ends a jump. Harmless
/// happy sheep and the player's tags are ignored. The rest matters only while the centaur is not
/// invulnerable: barriers cost one life and bulls are lethal, and both return at once. Other tagged
/// objects get their own reaction first and then fall through to the shared ending: a flying
/// centaur bounces up, and a grounded one loses a life.
/// </summary>
public class KentaurusCollision : ComponentBase
{
    private Kentaurus kent;
    private static readonly string[] MISS_COLLIDERS_TAG = { "Player", "PlayerKentaurusRider" };


    public override void Initialize(bool firstInit)
    {
        if (firstInit) kent = playObject as Kentaurus;
    }


    private void OnCollisionEnter(Collision other)
    {
        GameObject obj = other.gameObject;

        // Landing is handled before any other check, so touching the ground never costs a life.
        if (obj.CompareTag("Ground"))
        {
            kent.LandGround();
            return;
        }

        if (obj.CompareTag("SheepHappy"))
        {
            var sheep = obj.GetComponent<SheepHappy>();

            // A happy sheep that reports itself as not dangerous is ignored completely. A
            // dangerous one goes on through the other checks.
            if(!sheep.IsDangerous(true))
            {
                return;
            }
        }

        foreach (var tag in MISS_COLLIDERS_TAG)
        {
            if (obj.CompareTag(tag)) return;
        }

        if (!kent.IsInvulnerable())
        {
            if (obj.CompareTag("Barrier") || obj.CompareTag("BigBarrier"))
            {
                kent.Die(false, 1);
                return;
            }
            else if (obj.CompareTag("PlayerBullRider") || obj.CompareTag("Bull"))
            {
                kent.Die(true, 1);
                return;
            }
            else if (obj.CompareTag("Minotaurus"))
            {
                obj.GetComponent<Minotaurus>().Die(false, 1);
            }
            else if (obj.CompareTag("Cyclopus"))
            {
                obj.GetComponent<Cyclopus>().Die(false, 1);
            }
            else if (obj.CompareTag("Sheep"))
            {
                obj.GetComponent<Sheep>().ChangeToCorpseSheep();
            }
            else if (obj.CompareTag("PowerLifter"))
            {
                obj.GetComponent<PowerLifter>().Die();
            }
            else if (obj.CompareTag("PowerLifterBag"))
            {
                obj.GetComponent<PowerLifterBag>().Bum();
            }
            else if (obj.CompareTag("SheepBag"))
            {
                // Three lives are more than the centaur's two, so a sheep bag removes it. The
                // shared ending below still runs afterwards.
                kent.Die(false, 3);
                obj.GetComponent<SheepBag>().Hide();
            }
            else if (obj.CompareTag("SheepFly"))
            {
                var p = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();

                if (p != null)
                {
                    var speed = PlayerVelocityInfo.Instance.GetVelocity();
                }
            }
            else if (obj.CompareTag("Sheepocabra"))
            {
                // Lethal only when the sheepocabra is more than 1 unit above the centaur.
                if (kent.transform.position.y + 1 < obj.transform.position.y)
                {
                    kent.Die(true, 1);
                }
            }




            // Every hit that reaches this point ends here. For example, a grounded centaur hitting
            // a Sheep turns it into a corpse and also loses one of its two lives, while a flying
            // one jumps again at jumpFromObstacles.
            if (kent.IsFly())
            {
                kent.Jump(kent.jumpFromObstacles);
            }
            else
            {
                kent.Die(false, 1);
            }
        }
    }

}
