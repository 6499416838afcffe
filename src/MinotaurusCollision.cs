using UnityEngine;



/// <summary>
/// Applies what happens when the minotaur collides with other objects. A flying sheep above it
/// costs a life, and a bull rider kills it. Then one tag-specific reaction runs from an else-if
/// chain. In collisions between two minotaurs, or with a cyclops, only the one in front is hurt.
/// </summary>
public class MinotaurusCollision : ComponentBase
{
    private Minotaurus minotaurus;


    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {
            this.minotaurus = this.playObject as Minotaurus;
        }
    }


    void OnCollisionEnter(Collision other)
    {
        var obj = other.gameObject;

        if (obj.CompareTag("SheepFly"))
        {
            // Only a flying sheep higher than the minotaur hurts it. The same collision also
            // reaches the SheepFly branch of the chain below, which converts the sheep.
            if (obj.transform.position.y > minotaurus.transform.position.y)
            {
                minotaurus.Die();
            }
        }

        if (obj.CompareTag("PlayerBullRider"))
        {
            minotaurus.Die(true);
        }

        if (obj.CompareTag("Minotaurus"))
        {
            // This minotaur hurts the other one only if it is behind it on x, so the one in front
            // takes the life and the pair do not hit each other twice.
            if (minotaurus.transform.position.x < obj.transform.position.x)
            {
                obj.GetComponent<Minotaurus>().Die();
            }
        }
        else if (obj.CompareTag("Cyclopus"))
        {
            if (minotaurus.transform.position.x < obj.transform.position.x)
            {
                obj.GetComponent<Cyclopus>().Die();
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
            // Three lives exceed the default MAX_LIFE of 2, so a power lifter bag removes the
            // minotaur unless a player hit has added extra lives.
            minotaurus.Die(false, 3);
        }
        else if (obj.CompareTag("SheepBag"))
        {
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
    }
}
