/*
 * Reports the mega coin as collected when anything collides with it.
 */
using UnityEngine;

public class Cmp_MegaCoinCollision : ComponentBase
{

    private MegaCoin coin;


    public override void Initialize(bool firstInit)
    {
        if (firstInit) coin = playObject as MegaCoin;
    }


    private void OnCollisionEnter(Collision collision)
    {
        coin.OnCollected();
    }
}
