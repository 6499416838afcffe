/*
 * Collects the owning coin on any collision, whatever the other object is.
 */
using UnityEngine;

public class Cmp_CoinCollision : ComponentBase
{
	private Coin coin;

	public override void Initialize( bool firstInit )
    {
        if( firstInit )
        {
            this.coin = this.playObject as Coin;
        }

	}


    private void OnCollisionEnter( Collision collision )
    {
        this.coin.OnCollected();
	}


}
