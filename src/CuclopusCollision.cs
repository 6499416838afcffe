/*
 * Decides what a cyclopus collision does from the other object's tag. Some hits kill the cyclopus,
 * others kill or transform the other object, and a happy sheep that is not dangerous is ignored
 * outright.
 */
using UnityEngine;

public class CuclopusCollision : ComponentBase
{
	Cyclopus cyclopus;
    public override void Initialize( bool firstInit )
    {
        if (firstInit)
        {
            this.cyclopus = playObject as Cyclopus;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        GameObject obj = other.gameObject;
        // Returning here skips every rule below, so a harmless happy sheep neither hurts nor is
        // hurt.
        if (obj.CompareTag("SheepHappy") && !obj.GetComponent<SheepHappy>().IsDangerous(true))
        {
            return;
        }

        // A flying sheep kills the cyclopus here and is also converted by the last branch of the
        // chain below.
        if (obj.CompareTag("SheepFly") )
        {
            if ( obj.GetComponent<SheepFly>().IsFly() )
            {
            }
            cyclopus.Die(false, 1);
        }
        if (obj.CompareTag("PlayerBullRider"))
        {
            cyclopus.Die(true, 1);
        }

        if (obj.CompareTag("Minotaurus"))
        {
            // Only a creature further right than this cyclopus dies; one behind it is unaffected.
            if (cyclopus.transform.position.x < obj.transform.position.x)
            {
                obj.GetComponent<Minotaurus>().Die(false, 1);
            }
        }else if (obj.CompareTag("Cyclopus"))
        {
            if (cyclopus.transform.position.x < obj.transform.position.x)
            {
                obj.GetComponent<Cyclopus>().Die(false, 1);
            }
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
            cyclopus.Die(false, 3);
        }
        else if (obj.CompareTag("SheepBag"))
        {
            obj.GetComponent<SheepBag>().Hide();
        }
        else if (obj.CompareTag("SheepFly"))
        {
            PlayObject bag = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();
            if (bag != null)
            {
                float velocity = PlayerVelocityInfo.Instance.GetVelocity();
            }
        }
    }
}
