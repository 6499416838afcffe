/*
 * A helmet that sets the Hermes Solrizo power value to its power setting, 1 by default, every
 * frame while activated, and puts it back to 0 when destroyed. The per-frame write reapplies the
 * value after any other change.
 */
using UnityEngine;

public class HelmetSolrizoPower : HelmetBase
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    [SerializeField]
    int power = 1;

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
        PropertiesResolverHermes.ValueSolrizoPowerHelmet = 0;
    }
    public void Update()
    {
        if (isHelmetActivated)
        {
            PropertiesResolverHermes.ValueSolrizoPowerHelmet = power;
        }
    }
}
