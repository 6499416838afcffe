/*
 * A helmet that removes the happy sheep rider's shared hit delay. On the first Initialize, when a
 * mode matched, it sets the static delay to 0 seconds. On destroy it restores the default delay if
 * a sheep rider reference was bound.
 */
using UnityEngine;

public class HelmetMarquisBacon : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;
    
    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------



    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit && enabled)
        {
            Cmp_PlayerHappySheepRiderControl.SharedHitDelayInSeconds = 0.0f;
        }
    }

    //---------------------------------------------------------------------------

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (playerSheepRider)
            Cmp_PlayerHappySheepRiderControl.SharedHitDelayInSeconds = Cmp_PlayerHappySheepRiderControl.DefaultHitDelayInSeconds;
    }
}
