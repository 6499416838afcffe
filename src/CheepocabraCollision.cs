/*
 * Reacts to physics contacts of the Sheepocabra that owns this component, choosing the outcome by
 * the other object's tag. Ground contacts land it. Contacts with the player tags only bounce it
 * while it is airborne. Any other contact, unless the owner reports itself invulnerable, either
 * kills the owner or kills or converts the other object, and then bounces the owner if it is
 * airborne. The direction of every bounce depends on which side of the player the owner is on.
 */
using UnityEngine;

public class CheepocabraCollision : ComponentBase
{
    private Sheepocabra sheepocabra;
    private int germesLayer;
    private readonly static string[] MISS_COLLIDERS_TAG = new string[] { "Player", "PlayerSheepRider" };

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            // Cached only on the first initialization, so later re-initializations of the pooled
            // object keep the same owner and layer index.
            sheepocabra = playObject as Sheepocabra;
            germesLayer = LayerMask.NameToLayer("_other/Germes");
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        GameObject obj = other.gameObject;

        if (obj.CompareTag("Ground"))
        {
            sheepocabra.LandGround();
        }
        else
        {
            for (int i = 0; i < MISS_COLLIDERS_TAG.Length; ++i)
            {
                if (obj.CompareTag(MISS_COLLIDERS_TAG[i]))
                {
                    if (sheepocabra.IsFly())
                    {
                        // With the player to the left the jump drifts left at -2; otherwise it
                        // heads right at 13. Both use an upward speed of 25.
                        if (GameInfo.GetInstance().Player.transform.position.x < sheepocabra.transform.position.x)
                        {
                            sheepocabra.Jump(-2f, 25f);
                        }
                        else
                        {
                            sheepocabra.Jump(13f, 25f);
                        }
                    }

                    // A player contact never reaches the damage checks below, even when the owner
                    // is on the ground.
                    return;
                }
            }

            // A SheepHappy that reports itself not dangerous is ignored completely.
            if (obj.CompareTag("SheepHappy") && !obj.GetComponent<SheepHappy>().IsDangerous(true))
            {
                return;
            }

            if (!sheepocabra.IsInvulnerable())
            {
                if (obj.CompareTag("PlayerBullRider") || obj.CompareTag("SheepFly"))
                {
                    sheepocabra.Die();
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
                else if (obj.CompareTag("Kentaurus"))
                {
                    // A Kentaurus kills the owner only when it is more than one unit higher. There
                    // is no return, so an airborne owner that survives still bounces below.
                    if (sheepocabra.transform.position.y + 1 < obj.transform.position.y)
                        sheepocabra.Die();
                }
                else if (obj.CompareTag("Sheepocabra"))
                {
                    // A contact between two of these obstacles neither damages nor bounces.
                    return;
                }
                // Contacts with objects on the Germes layer do not trigger the bounce.
                if (sheepocabra.IsFly() && obj.layer != germesLayer)
                {
                    if (GameInfo.GetInstance().Player.transform.position.x < sheepocabra.transform.position.x)
                    {
                        sheepocabra.Jump(-2f, 25f);
                    }
                    else
                    {
                        sheepocabra.Jump(13f, 25f);
                    }
                }
            }
        }
    }
}
