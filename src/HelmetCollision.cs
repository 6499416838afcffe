/*
 * Turns the helmet's physics collisions into game events. Ground contact is passed to the Helmet
 * component, which hands it on to its listeners. Hitting tagged runners, sheep, barriers and other
 * obstacles adds one point to the matching objective progress group. Initialize must run before
 * any collision, since both handlers use the cached Helmet.
 */
using UnityEngine;

public class HelmetCollision : ComponentBase
{
    private Helmet helmet;


    public override void Initialize(bool firstInit)
    {
        helmet = playObject.GetComponent<Helmet>();
    }

    //-----------------------------------------------------------------------------

    void OnCollisionEnter(Collision collision)
    {
        GameObject other = collision.gameObject;
        // Tags are checked in order and only the first match counts, so each collision raises at
        // most one group, by one.
        if (other.CompareTag("Ground"))
        {
            helmet.LandGround();
        }
        else if(other.CompareTag("Runner"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1);
        }
        else if(other.CompareTag("Sheep"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
            // Only a plain Sheep hit also turns that sheep into a corpse; this expects the tagged
            // object to carry a Sheep component.
            other.GetComponent<Sheep>().ChangeToCorpseSheep();
        }
        else if (other.CompareTag("Barrier"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1);
        }
        else if(other.CompareTag("BullMan"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1);
        }
        else if (other.CompareTag("PowerLifter"))
        {
            // The lifter, its bag and its stick all count toward the same PowerLifterHit group.
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (other.CompareTag("PowerLifterBag"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (other.CompareTag("PowerLifterStick"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (other.CompareTag("SheepBag"))
        {
            // SheepBag, SheepRope, SheepFly and SheepFly_Ground all feed SheepHit, but unlike
            // Sheep they leave the hit object as it is.
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (other.CompareTag("Ropers"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1);
        }
        else if (other.CompareTag("SheepRope"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (other.CompareTag("SheepFly"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (other.CompareTag("SheepFly_Ground"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        GameObject other = collision.gameObject;
        if (other.CompareTag("Ground"))
        {
            // Called on every physics step while the helmet touches the ground, which lets
            // listeners such as HelmetVisual emit dust while it slides.
            helmet.OnStayGround();
        }
    }
}
