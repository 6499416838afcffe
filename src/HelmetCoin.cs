/*
 * A helmet that doubles the coin per-combo multiplier. Update writes 2 every frame while the
 * helmet is activated, and OnDestroy puts the multiplier back to 1.
 */
using UnityEngine;

public class HelmetCoin : HelmetBase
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
        if (firstInit)
        {

        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        PropertiesResolverCoins.ValuePerComboMultiplier = 1;
    }
    public void Update()
    {
        // Rewriting every frame reapplies the value after any other code changes it.
        if (isHelmetActivated)
        {

            PropertiesResolverCoins.ValuePerComboMultiplier = 2;
        }
    }
}
