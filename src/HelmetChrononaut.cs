/*
 * A helmet that sets StadionManager.nychthemeronDistancesMultiplier to its Multiplier each frame,
 * and forces a meter checker refresh only when the value actually changes. A static counter tracks
 * live instances through Awake and OnDestroy. The multiplier goes back to 1, with a refresh, only
 * when the last instance is destroyed.
 */
using UnityEngine;

public class HelmetChrononaut : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;
    private static int instancesCounter = 0;
    [SerializeField]
    private float Multiplier = 0.1f;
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
    }
    
    //---------------------------------------------------------------------------
    private void Awake()
    {
        instancesCounter++;
    }
    //---------------------------------------------------------------------------
    private void Update()
    {
        if (StadionManager.Instance != null)
        {
            if (StadionManager.nychthemeronDistancesMultiplier != Multiplier)
            {
                StadionManager.nychthemeronDistancesMultiplier = Multiplier;
                StadionManager.Instance.ForceUpdateMeterChecker();
            }
            else
            {
                StadionManager.nychthemeronDistancesMultiplier = Multiplier;
            }

        }
        
    }

    protected override void OnDestroy()
    {
        instancesCounter--;


        // With two instances alive, destroying one leaves the count at 1 and the multiplier
        // untouched; destroying the second drops the count to 0 and resets the multiplier.
        if (StadionManager.Instance != null && instancesCounter < 1)
        {
            StadionManager.nychthemeronDistancesMultiplier = 1f;
            StadionManager.Instance.ForceUpdateMeterChecker();
        }

        base.OnDestroy();
    }
}
