/*
 * A helmet that writes a levitation power of 0.25 every frame while activated and resets it to 0
 * on destroy. HelmetGoldenWing writes the same static value without an activation check, so with
 * both present the result depends on which Update runs last.
 */
using UnityEngine;

public class HelmetHermes : HelmetBase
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
        PropertiesResolverLevitation.ValuePowerHelmet = 0;
    }
    public void Update()
    {
        if (isHelmetActivated)
        {
            PropertiesResolverLevitation.ValuePowerHelmet = 0.25f;
        }
    }
}
